using System.IO;
using System.Linq;
using GameServer;
using Xunit;

// The stand-in server's sign-in and character rules as the game's own requests meet them: the user's sign-in
// (UserInfo, then Login on the listed server), then CreateCharacter and InformCharacters.
public class CharacterRulesTests
{
    // A social platform without a token a sign-in issued is refused, a guest passes; an empty name is refused, a valid
    // character is listed afterwards; a request that names its user but carries no session link (as the game sends
    // before its login) reaches no session, though the user is logged in.
    [Fact]
    public void SocialSignInWithoutToken_EmptyName_AndRequestWithoutSessionLink_AreRefused()
    {
        int port = GameLoop.FreePort();
        var settings = ServerSettings.Read(new[] { "--port", port.ToString() });
        GameLoop.PointGameAt(port, settings.AKey, settings.BKey);
        var log = new StringWriter();
        using var server = new Server(settings, TextWriter.Synchronized(log));
        ProtocolManager protocols = ProtocolManager.Instance;
        UserInfo user = SingletonBase<GameInfo>.Instance._userInfo;

        Assert.False(GameLoop.Call(done => protocols.userProtocol.RequestLoginInform("player", (int)LoginConstants.LoginType.Facebook, done)));
        Assert.True(GameLoop.Call(done => protocols.userProtocol.RequestLoginInform(null, (int)LoginConstants.LoginType.Guest, done)));
        // What the server list screen does on "start game" (UIServerList.OnClickStartGame).
        ServerListManager servers = SingletonBase<ServerListManager>.Instance;
        servers._curSelectInfo = servers._lastLoginInfo;
        user.SetServerID(servers._curSelectInfo._serverConfigIdx);
        Assert.True(GameLoop.Call(done => protocols.userProtocol.RequestLogin(user._ZenvalorID, done)));

        const int classCode = 300000001;
        Assert.False(GameLoop.Call(done => protocols.characterProtocol.RequestCreateCharacter(classCode, "", done)));
        Assert.True(GameLoop.Call(done => protocols.characterProtocol.RequestCreateCharacter(classCode, "Tester", done)));
        Assert.True(GameLoop.Call(done => protocols.characterProtocol.RequestInformCharacters(done)));
        Assert.Equal(new[] { "Tester" },
            SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterList().Select(c => c._Name).ToArray());

        NetworkManager.instance.C = 0;
        Assert.False(GameLoop.Call(done => protocols.characterProtocol.RequestInformCharacters(done)));
        HostProcess.InOrder(log.ToString(), "-> error NotLoggedIn: platform 2 without a token a sign-in issued", "User.Login", "Character.InformCharacters {\"user_seq\":");
        Assert.EndsWith("-> error NotLoggedIn: not logged in", log.ToString().TrimEnd());
    }
}
