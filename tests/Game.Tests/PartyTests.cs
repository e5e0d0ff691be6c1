using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

// The party dungeon (job 7): "Ally" and "Hero" made friends (friends-ally.txt, party-befriend.txt,
// friends-accept.txt), Ally wearing the Squire Sword from the bag (party-sword.txt; the server's --start-items
// gives it), then both at once: Hero invites Ally from the first stage's prepare screen, Ally refuses, then
// accepts; both meet on the party server and start the stage together. Then Hero takes Ally's AI into the stage
// from the invite screen (party-ai.txt) and, at the next login, twice more, the third refused by the game
// (party-ai-again.txt).
public class PartyTests
{
    [Fact]
    public void TwoFriends_InviteRefusedThenAccepted_EnterTheStageTogether_ThenTheFriendsAITakenAlongThreeTimesADay()
    {
        string heroLog = null, allyLog = null, aiLog = null, aiAgainLog = null;
        string server = HostProcess.WithServer(new[] { "--start-items", "100010002" }, player =>
        {
            HostProcess.NoQuit(player("ally", true, "jobs/friends-ally.txt"));
            string befriendLog = player("hero", true, "new-user.txt", "jobs/party-befriend.txt");
            HostProcess.NoQuit(befriendLog);
            // Before Ally accepts, Hero's party invite screen lists no friend and says so.
            Assert.Contains("_txtEmpty  [SpriteText]  \"No friends to invite.\"", befriendLog);
            HostProcess.NoQuit(player("ally", false, "jobs/login.txt", "jobs/friends-accept.txt", "jobs/party-sword.txt"));
            var allyRun = Task.Run(() => player("ally", false, "jobs/login.txt", "jobs/party-ally.txt"));
            heroLog = player("hero", false, "jobs/login.txt", "jobs/party-hero.txt");
            allyLog = allyRun.Result;
            aiLog = player("hero", false, "jobs/login.txt", "jobs/party-ai.txt");
            aiAgainLog = player("hero", false, "jobs/login.txt", "jobs/party-ai-again.txt");
        });
        // Ally's figure, in Hero's game as its partner and as its AI, wears the sword beside the shield (one prefab, 210002).
        HostProcess.InOrder(server, "game server: character 1 wears item 5 (100010002)",
            "game server: Hero may invite Ally to stage 611010001",
            "channel server: party invite from Hero to character 1 for stage 611010001 delivered",
            "channel server: party invite answer 1 from character 1 to character 2 delivered",
            "channel server: party invite from Hero to character 1 for stage 611010001 delivered",
            "channel server: party invite answer 0 from character 1 to character 2 delivered",
            "party server: characters 2 and 1 make party 1 for stage 611010001",
            "game server: Mode.InformPVPUser");
        Assert.Equal(2, Regex.Matches(server, "Stage.StartStage [^\n]*\"party_play\":1[^\n]*\"reward_target_seq\":0[^\n]*-> ok").Count);
        // Hero's clear (user 2); Ally's races with the blank level's placeholder fail (party-ally.txt).
        Assert.Contains("Stage.ClearStage {\"user_seq\":2", server);
        foreach (string log in new[] { heroLog, allyLog })
        {
            HostProcess.NoQuit(log);
            Assert.Contains("FieldLoadingComplete", log);
            Assert.DoesNotContain("puppet is null", log);
        }
        // Hero's invite list shows Ally; the refusal is told; Ally is invited twice by Hero; Hero reaches the
        // clear's result.
        Assert.Contains("_txtName  [SpriteText]  \"Lv.1  Ally\"", heroLog);
        Assert.Contains("\"Ally declined the party invite.\"", heroLog);
        Assert.Equal(2, Regex.Matches(allyLog, Regex.Escape("_txtDesc  [SpriteText]  \"Hero invites you to a party.\"")).Count);
        Assert.DoesNotContain("did not open", heroLog);

        // A friend's AI: the server answers with Ally's character, counts the day's AI invites as each stage starts with
        // it (friend_call, reward_target_seq Ally), the count kept to the next login; the fourth is not asked for.
        HostProcess.InOrder(server, "game server: Hero takes Ally's AI along, AI invites used today 0 of 3",
            "Mode.InformRandomAIPlayer {\"target_seq\":1", "with character 1's AI, AI invites used today 1 of 3",
            "\"reward_target_seq\":1, \"friend_call\":1", "Stage.ClearStage {\"user_seq\":2",
            "AI invites used today 1 of 3", "with character 1's AI, AI invites used today 2 of 3", "Stage.ClearStage {\"user_seq\":2",
            "with character 1's AI, AI invites used today 3 of 3", "Stage.ClearStage {\"user_seq\":2");
        Assert.Equal(3, Regex.Matches(server, "Mode.InformRandomAIPlayer ").Count);
        foreach (string log in new[] { aiLog, aiAgainLog })
        {
            HostProcess.NoQuit(log);
            Assert.DoesNotContain("did not open", log);
            Assert.DoesNotContain("doesn't exist", log);
        }
        // The invite screen and the AI button's question count the invites left; the prepare screen shows Ally as the
        // partner; the result; at the next login one fewer is left.
        HostProcess.InOrder(aiLog, "UIPartyInvite/_btnBg/_txtTip  [SpriteText]  \"AI invites left today: 3 of 3\"",
            "_btnMentBg  [BTButton]  \"Take this friend's AI along? AI invites left today: 3 of 3\"",
            "_otherCharacter/_imgNameBg/_txtName  [SpriteText]  \"[#C4DF9B]Lv.1  Ally\"", "_group/_btnReturn  [UIButton]  \"Return\"");
        HostProcess.InOrder(aiAgainLog, "_txtTip  [SpriteText]  \"AI invites left today: 2 of 3\"", "_txtTip  [SpriteText]  \"AI invites left today: 1 of 3\"",
            "_txtTip  [SpriteText]  \"AI invites left today: 0 of 3\"",
            "_btnMentBg  [BTButton]  \"No AI invites are left today.\"");
    }
}
