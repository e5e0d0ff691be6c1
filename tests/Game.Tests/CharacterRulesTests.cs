using System;
using System.IO;
using System.Linq;
using GameServer;
using Xunit;

// The stand-in server's character rules as the game's own requests meet them: the user's sign-in
// (UserInfo, then Login on the listed server), then CreateCharacter and InformCharacters.
public class CharacterRulesTests
{
    static bool Call(Action<Action<bool>> request)
    {
        bool? result = null;
        request(ok => result = ok);
        GameLoop.RunUntil(() => result.HasValue);
        return result.Value;
    }

    [Fact]
    public void EmptyNameIsRefused_ValidCharacterIsListedAfterwards()
    {
        int port = GameLoop.FreePort();
        var settings = ServerSettings.Read(new[] { "--port", port.ToString(), "--relay-port", GameLoop.FreePort().ToString() });
        GameLoop.PointGameAt(port, settings.AKey, settings.BKey);
        using var server = new Server(settings, TextWriter.Null);
        ProtocolManager protocols = ProtocolManager.Instance;
        UserInfo user = SingletonBase<GameInfo>.Instance._userInfo;

        Assert.True(Call(done => protocols.userProtocol.RequestLoginInform(null, 0, done)));
        // What the server list screen does on "start game" (UIServerList.OnClickStartGame).
        ServerListManager servers = SingletonBase<ServerListManager>.Instance;
        servers._curSelectInfo = servers._lastLoginInfo;
        user.SetServerID(servers._curSelectInfo._serverConfigIdx);
        Assert.True(Call(done => protocols.userProtocol.RequestLogin(user._ZenvalorID, done)));

        const int classCode = 300000001;
        Assert.False(Call(done => protocols.characterProtocol.RequestCreateCharacter(classCode, "", done)));
        Assert.True(Call(done => protocols.characterProtocol.RequestCreateCharacter(classCode, "Tester", done)));
        Assert.True(Call(done => protocols.characterProtocol.RequestInformCharacters(done)));
        Assert.Equal(new[] { "Tester" },
            SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterList().Select(c => c._Name).ToArray());
    }
}
