using Xunit;

// The sign-in answers and the gates at the intro: social sign-in, maintenance, forced update.
public class SignInTests
{
    // host/jobs/sign-in.txt: Google and Facebook answer "not signed in" and the game starts its intro over
    // to the account screen; no social sign-in reaches the server; then a guest signs in.
    [Fact]
    public void SocialSignIn_AnswersNotSignedIn_AndTheGameComesBackToItsAccountScreen()
    {
        string log = HostProcess.Run(new[] { "jobs/sign-in.txt" }, frames: 20000);
        HostProcess.NoQuit(log);
        HostProcess.InOrder(log, "host> press _btnGoogle", "\"Could not sign in. Please try again.\"",
            "host> press _btnFaceBook", "FB: no Facebook service, not signed in", "\"Could not sign in. Please try again.\"",
            "host> press _btnGuest", "User.UserInfo {\"platform_type\":99", "UIServerList/_serverListContainer/_btnCurServer/_btnStartGame");
        Assert.Single(log.Split('\n'), l => l.Contains("User.UserInfo"));
        Assert.DoesNotContain("no open control", log);
    }

    // host/jobs/maintenance.txt: the one server under maintenance (a server setting) stops a guest's
    // sign-in at the game's maintenance screen, whose button opens the community page.
    [Fact]
    public void ServerUnderMaintenance_ShowsTheMaintenanceScreen()
    {
        string log = HostProcess.Run(new[] { "jobs/maintenance.txt" }, frames: 20000, environment: ("GAME_SERVER_STATE", "2"));
        HostProcess.NoQuit(log);
        HostProcess.InOrder(log, "User.UserInfo {\"platform_type\":99", "UIControlManager/UIMaintenance/_btnOutBG",
            "Application.OpenURL: https://community.example/us", "_btnStartGame did not open");
        Assert.DoesNotContain("User.Login", log);
    }

    // host/jobs/forced-update.txt: a server of another version that names a market URL makes
    // LoadTableState show the update popup, whose OK opens the store; the intro goes no further.
    [Fact]
    public void ServerOfAnotherVersion_ShowsTheForcedUpdatePopup()
    {
        string log = HostProcess.Run(new[] { "jobs/forced-update.txt" }, frames: 20000,
            environment: new[] { ("GAME_APP_VERSION", "1.0.1"), ("GAME_MARKET_URL", "https://store.example/game") });
        HostProcess.NoQuit(log);
        HostProcess.InOrder(log, "Version.CheckVersion", "\"A new version is available. Please update from the store.\"",
            "Application.OpenURL: https://store.example/game", "_btnAgree did not open");
        Assert.DoesNotContain("User.UserInfo", log);
    }
}
