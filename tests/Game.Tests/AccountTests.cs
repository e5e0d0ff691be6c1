using System.Linq;
using Xunit;

// The account jobs (host/jobs/settings.txt, account.txt, dropout.txt, logout.txt and logout-whisper.txt with logout-rival.txt), each played by the host as its
// own process after host/new-user.txt. A job that goes on at the next start plays against one stand-in
// server run apart, as two starts of the game on one device do (--no-server, the same --data).
public class AccountTests
{
    [Fact]
    public void Settings_AreKeptAcrossARestart()
    {
        var (server, hosts) = HostProcess.InTurn(new string[0],
            ("player", true, new[] { "new-user.txt", "jobs/settings.txt" }), ("player", false, new[] { "jobs/settings-again.txt" }));
        // PvP off and push off; night push refused while push is off; Community opens the English page (table 82);
        // closing sends the flags the server keeps.
        HostProcess.InOrder(hosts[0], "press _btnOff#1", "press _btnOff#4", "press _btnOn#5", "press _btnCommunity",
            "Application.OpenURL: https://community.example/us", "press _btnClose");
        // The next start signs in by itself and the screen reads the options back: PvP is still off.
        HostProcess.InOrder(server, "created character 1 'Hero'", "user 1 options: pvp 0, party 1", "User.Login", "user 1 options: pvp 0, party 1");
    }

    [Fact]
    public void CashLogAndAccountLink_AnswerFromTheServerAndTheSignInStandIns()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/account.txt" }, environment: ("GAME_START_GEMS", "50"));
        HostProcess.NoQuit(log);
        // The start gems, the server's gift, count as free; none are bought; the total is both.
        HostProcess.InOrder(log, "user 1 cash log: 50 gems in all, 0 bought today, 50 free", "User.CashLog", "UIPurchaseLog/_btnPopUpBg  [BTButton]  \"50\"",
            "\"Link this guest account to a sign-in service?\"", "host> press _btnGoogle", "\"Could not sign in. Please try again.\"",
            "FB: no Facebook service, not signed in", "\"Could not sign in. Please try again.\"");
    }

    [Fact]
    public void Dropout_StopsTheNextStartUntilItIsCancelled()
    {
        var (server, hosts) = HostProcess.InTurn(new string[0],
            ("player", true, new[] { "new-user.txt", "jobs/dropout.txt" }), ("player", false, new[] { "jobs/dropout-cancel.txt" }));
        string first = hosts[0], second = hosts[1];
        // A wrong name leaves the dropout screen's OK disabled; the hero's name sends the request.
        HostProcess.InOrder(first, "type _tefInput Villain", "UIDropOut/_btnPopUpBg/_btnOk is disabled", "type _tefInput Hero", "\"The account will be deleted.");
        HostProcess.InOrder(second, "\"This account is waiting to be deleted. Cancel the deletion?\"", "host> press UISystemPopUp/_btnPopUpBg/_btnOk", "_btnStartGame",
            "host> press _btnStartGame", "host> list", "_txtNick  [SpriteText]");
        Assert.DoesNotContain("UICtnLoadingScene3", second.Substring(second.LastIndexOf("host> list")));
        HostProcess.InOrder(server, "user 1 asked to drop out", "User.UserInfo", "user 1 cancelled the dropout", "User.UserInfo",
            "Character.InformLoginCharacter", "Guild.Inform");
        Assert.Single(server.Split('\n'), l => l.Contains("cancelled the dropout"));
    }

    [Fact]
    public void Logout_SignsInAgainAndEntersTheVillage_WhereChatWorksAgain()
    {
        var (server, logs) = HostProcess.AtOnce(new string[0], 4000, new[] { "new-user.txt", "jobs/logout.txt", "jobs/logout-whisper.txt" },
                                                new[] { "new-user.txt", "jobs/logout-rival.txt" });
        string log = logs[0];
        HostProcess.NoQuit(log);
        HostProcess.NoQuit(logs[1]);
        // Back at the intro: the terms and the guest sign-in again, then the same character's village, loaded to its end.
        HostProcess.InOrder(log, "host> press _btnInBg/_btnLogout", "host> press _btnAgree", "host> press _btnGuest", "host> list",
            "_txtNick  [SpriteText]  \"RGBA(0.000, 1.000, 0.718, 1.000)Hero\"");
        HostProcess.InOrder(server, "world chat server: host 2 left its channel", "User.UserInfo", "User.Login",
            "Character.InformLoginCharacter {\"user_seq\":1, \"server_id\":1, \"character_seq\":1", "Character.DisplayData", "Achievement.DailyInform", "Guild.Inform");
        Assert.DoesNotContain("UICtnLoadingScene3", log.Substring(log.LastIndexOf("host> list")));
        // The channel client, connected again at the intro with no character, asks to join unregistered: told to
        // register again, it registers and joins; world chat, which waits for the channel, joins too; the
        // whisper to Rival after it is delivered and shows on Rival's whisper page.
        string again = System.Text.RegularExpressions.Regex.Match(server, @"channel server: host (\d+) asked to join before it registered: told to register again").Groups[1].Value;
        HostProcess.InOrder(server, "world chat server: host 2 left its channel", "channel server: host " + again + " asked to join before it registered",
            "proud relay (channel): host " + again + " registered with its login's session key", "channel server: host " + again + " joined channel 1",
            "channel server: whisper from Hero to Rival delivered to host");
        Assert.Equal(3, server.Split('\n').Count(l => l.StartsWith("world chat server: host") && l.EndsWith("joined channel 1")));
        Assert.DoesNotContain("not relayed", server);
        Assert.Contains("_txtChat  [SpriteText]  \" Back again\"", log.Substring(log.LastIndexOf("host> list")));
        HostProcess.InOrder(logs[1].Substring(logs[1].LastIndexOf("host> list")), "_txtChat  [SpriteText]  \" Back again\"", "_txtName  [SpriteText]  \"[Hero]\"");
    }
}
