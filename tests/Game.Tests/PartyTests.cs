using System.IO;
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
        int port = GameLoop.FreePort();
        string root = Path.Combine(Path.GetTempPath(), "game-tests-party-" + System.Guid.NewGuid().ToString("N"));
        string ally = Path.Combine(root, "ally"), hero = Path.Combine(root, "hero");
        var serverLog = new StringWriter();
        string heroLog, allyLog;
        using (new GameServer.Server(GameServer.ServerSettings.Read(new[] { "--port", port.ToString() }), TextWriter.Synchronized(serverLog)))
        {
            HostProcess.NoQuit(HostProcess.Run(new[] { "jobs/friends-ally.txt" }, port, ally));
            HostProcess.NoQuit(HostProcess.Run(new[] { "new-user.txt", "jobs/party-befriend.txt" }, port, hero));
            HostProcess.NoQuit(HostProcess.Run(new[] { "jobs/login.txt", "jobs/friends-accept.txt" }, port, ally, false));
            var allyRun = Task.Run(() => HostProcess.Run(new[] { "jobs/login.txt", "jobs/party-ally.txt" }, port, ally, false));
            heroLog = HostProcess.Run(new[] { "jobs/login.txt", "jobs/party-hero.txt" }, port, hero, false);
            allyLog = allyRun.Result;
        }
        string server = serverLog.ToString();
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
