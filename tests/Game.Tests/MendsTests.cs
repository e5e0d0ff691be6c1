using System.IO;
using System.Linq;
using GameServer;
using Nettention.Proud;
using Xunit;

// Issue 17 and issue 18's sign-in answers and gates at the intro.
public class MendsTests
{
    // A channel client registers with the session key (mac_address) its login handed out; a key no login
    // handed out is refused (NotifyRegisterInfo with an error, as ChannelNetClient reads it) and let go.
    [Fact]
    public void ChannelRelay_RefusesASessionKeyNoLoginHandedOut()
    {
        int port = GameLoop.FreePort();
        var state = new GameState();
        Session session = state.Login(state.AccountOf("device"), GameState.ServerID);
        var log = new StringWriter();
        using var relay = new ProudRelay("channel", port, ProudRelay.Channel("1.0.0"), state.IsSessionKey, TextWriter.Synchronized(log));

        int?[] errors = new int?[2];
        bool[] left = new bool[2];
        var clients = new NetClient[2];
        string[] keys = { session.MacAddress, "0123456789ABCDEF" };
        for (int i = 0; i < 2; i++)
        {
            int at = i;
            clients[i] = new NetClient();
            clients[i].LeaveServerHandler = _ => left[at] = true;
            var stub = new HSChannelS2C.Stub();
            stub.NotifyRegisterInfo = (remote, context, host, version, errType) => { errors[at] = errType; return true; };
            var proxy = new BraveNor.Proxy();
            clients[i].AttachStub(stub);
            clients[i].AttachProxy(proxy);
            Assert.True(clients[i].Connect(new NetConnectionParam { protocolVersion = new Nettention.Proud.Guid(ProudRelay.ProtocolVersion), serverIP = "127.0.0.1", serverPort = (ushort)port }));
            GameLoop.RunUntil(() => { clients[at].FrameMove(); return clients[at].LocalHostID != HostID.HostID_None; });
            proxy.RequestRegisterInfo(HostID.HostID_Server, RmiContext.ReliableSend, 1, "Hero", keys[i]);
        }
        GameLoop.RunUntil(() => { clients[0].FrameMove(); clients[1].FrameMove(); return errors[0] != null && errors[1] != null && left[1]; });

        Assert.Equal(0, errors[0]);
        Assert.Equal(1, errors[1]);
        Assert.False(left[0]);
        Assert.Contains("refused: session key '0123456789ABCDEF'", log.ToString());
        foreach (NetClient client in clients) client.Dispose();
    }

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
    // sign-in at the game's maintenance screen.
    [Fact]
    public void ServerUnderMaintenance_ShowsTheMaintenanceScreen()
    {
        string log = WithServer("jobs/maintenance.txt", "--server-state", "2");
        HostProcess.NoQuit(log);
        HostProcess.InOrder(log, "User.UserInfo {\"platform_type\":99", "UIControlManager/UIMaintenance/_btnOutBG", "_btnStartGame did not open");
        Assert.DoesNotContain("User.Login", log);
    }

    // host/jobs/forced-update.txt: a server of another version that names a market URL makes
    // LoadTableState show the update popup, whose OK opens the store; the intro goes no further.
    [Fact]
    public void ServerOfAnotherVersion_ShowsTheForcedUpdatePopup()
    {
        string log = WithServer("jobs/forced-update.txt", "--app-version", "1.0.1", "--market-url", "https://store.example/game");
        HostProcess.NoQuit(log);
        HostProcess.InOrder(log, "Version.CheckVersion", "\"A new version is available. Please update from the store.\"",
            "Application.OpenURL: https://store.example/game", "_btnAgree did not open");
        Assert.DoesNotContain("User.UserInfo", log);
    }

    /// <summary> Plays a script against a stand-in server of these settings, started here as the script's
    /// header says; the server's log and then the host's. </summary>
    static string WithServer(string script, params string[] settingsArgs)
    {
        var settings = ServerSettings.Read(new[] { "--port", GameLoop.FreePort().ToString(), "--relay-port", GameLoop.FreePort().ToString() }
            .Concat(settingsArgs).ToArray());
        var log = new StringWriter();
        string hostLog;
        using (new Server(settings, TextWriter.Synchronized(log)))
            hostLog = HostProcess.Run(new[] { script }, port: settings.Port, frames: 20000);
        return log + hostLog;
    }

    static bool Call(System.Action<System.Action<bool>> request)
    {
        bool? result = null;
        request(ok => result = ok);
        GameLoop.RunUntil(() => result.HasValue);
        return result.Value;
    }

    // The server's sign-in rules as the game's own requests meet them: a social platform without a token
    // a sign-in issued is refused, a guest passes; a request that names its user but carries no session
    // link (as the game sends before its login) reaches no session, though the user is logged in.
    [Fact]
    public void SocialPlatformWithoutToken_AndRequestWithoutSessionLink_AreRefused()
    {
        int port = GameLoop.FreePort();
        var settings = ServerSettings.Read(new[] { "--port", port.ToString(), "--relay-port", GameLoop.FreePort().ToString() });
        GameLoop.PointGameAt(port, settings.AKey, settings.BKey);
        var log = new StringWriter();
        using var server = new Server(settings, TextWriter.Synchronized(log));
        ProtocolManager protocols = ProtocolManager.Instance;
        UserInfo user = SingletonBase<GameInfo>.Instance._userInfo;

        Assert.False(Call(done => protocols.userProtocol.RequestLoginInform("player", (int)LoginConstants.LoginType.Facebook, done)));
        Assert.True(Call(done => protocols.userProtocol.RequestLoginInform(null, (int)LoginConstants.LoginType.Guest, done)));
        ServerListManager servers = SingletonBase<ServerListManager>.Instance;
        servers._curSelectInfo = servers._lastLoginInfo;
        user.SetServerID(servers._curSelectInfo._serverConfigIdx);
        Assert.True(Call(done => protocols.userProtocol.RequestLogin(user._ZenvalorID, done)));

        NetworkManager.instance.C = 0;
        Assert.False(Call(done => protocols.characterProtocol.RequestInformCharacters(done)));
        HostProcess.InOrder(log.ToString(), "-> error NotLoggedIn: platform 2 without a token a sign-in issued", "User.Login", "Character.InformCharacters {\"user_seq\":");
        Assert.EndsWith("-> error NotLoggedIn: not logged in", log.ToString().TrimEnd());
    }
}
