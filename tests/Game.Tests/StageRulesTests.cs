using System;
using System.IO;
using GameServer;
using Xunit;

// The stand-in server's stage rules as the game's own requests meet them (StageProtocol.RequestStartStage):
// a stage not yet open and a blessing the user cannot pay for are refused; the first stage starts.
public class StageRulesTests
{
    static bool Call(Action<Action<bool>> request)
    {
        bool? result = null;
        request(ok => result = ok);
        GameLoop.RunUntil(() => result.HasValue);
        return result.Value;
    }

    [Fact]
    public void LockedStageAndUnpaidBlessingAreRefused_TheFirstStageStarts()
    {
        int port = GameLoop.FreePort();
        var settings = ServerSettings.Read(new[] { "--port", port.ToString(), "--relay-port", GameLoop.FreePort().ToString() });
        GameLoop.PointGameAt(port, settings.AKey, settings.BKey);
        var log = new StringWriter();
        using var server = new Server(settings, log);
        ProtocolManager protocols = ProtocolManager.Instance;
        UserInfo user = SingletonBase<GameInfo>.Instance._userInfo;

        Assert.True(Call(done => protocols.userProtocol.RequestLoginInform(null, 0, done)));
        ServerListManager servers = SingletonBase<ServerListManager>.Instance;
        servers._curSelectInfo = servers._lastLoginInfo;
        user.SetServerID(servers._curSelectInfo._serverConfigIdx);
        Assert.True(Call(done => protocols.userProtocol.RequestLogin(user._ZenvalorID, done)));
        Assert.True(Call(done => protocols.characterProtocol.RequestCreateCharacter(300000001, "Stager", done)));
        Assert.True(Call(done => protocols.characterProtocol.RequestInformCharacters(done)));
        int seq = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterList()[0]._Sequence;
        Assert.True(Call(done => protocols.characterProtocol.RequestInformLoginCharacter(seq, done)));

        StageProtocol stages = protocols.stageProtocol;
        Assert.False(Call(done => stages.RequestStartStage(611010002, 0, 0, 0, false, true, 0, false, done)));
        Assert.False(Call(done => stages.RequestStartStage(611010001, 330100001, 0, 0, false, true, 0, false, done)));
        Assert.True(Call(done => stages.RequestStartStage(611010001, 0, 0, 0, false, true, 0, false, done)));
        Assert.Contains("started stage 611010001, stamina 61 -> 59", log.ToString());
    }
}
