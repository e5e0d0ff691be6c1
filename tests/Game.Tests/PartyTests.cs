using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

// The party dungeon (job 7): "Ally" and "Hero" made friends (friends-ally.txt, party-befriend.txt,
// friends-accept.txt), then both at once: Hero invites Ally from the first stage's prepare screen, Ally
// refuses, then accepts; both meet on the party server and start the stage together.
public class PartyTests
{
    [Fact]
    public void TwoFriends_InviteRefusedThenAccepted_EnterTheStageTogether()
    {
        string heroLog = null, allyLog = null;
        string server = HostProcess.WithServer(new string[0], player =>
        {
            HostProcess.NoQuit(player("ally", true, "jobs/friends-ally.txt"));
            HostProcess.NoQuit(player("hero", true, "new-user.txt", "jobs/party-befriend.txt"));
            HostProcess.NoQuit(player("ally", false, "jobs/login.txt", "jobs/friends-accept.txt"));
            var allyRun = Task.Run(() => player("ally", false, "jobs/login.txt", "jobs/party-ally.txt"));
            heroLog = player("hero", false, "jobs/login.txt", "jobs/party-hero.txt");
            allyLog = allyRun.Result;
        });
        HostProcess.InOrder(server,
            "game server: Hero may invite Ally to stage 611010001",
            "channel server: party invite from Hero to character 1 for stage 611010001 delivered",
            "channel server: party invite answer 1 from character 1 to character 2 delivered",
            "channel server: party invite from Hero to character 1 for stage 611010001 delivered",
            "channel server: party invite answer 0 from character 1 to character 2 delivered",
            "party server: characters 2 and 1 make party 1 for stage 611010001",
            "game server: Mode.InformPVPUser");
        Assert.Equal(2, Regex.Matches(server, "Stage.StartStage [^\n]*\"party_play\":1[^\n]*-> ok").Count);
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
    }
}
