using System.IO;
using GameServer;
using Nettention.Proud;
using UnityEngine;
using Xunit;

// An RMI sent through the game's generated proxy over the stand-in NetClient and the stand-in
// server's relay reaches the game's generated stub on a second client with its arguments intact.
public class ProudNetTests
{
    static NetClient Join(int port, HostID[] groupOf, int index)
    {
        var client = new NetClient();
        client.P2PMemberJoinHandler = (member, group, count, field) => groupOf[index] = group;
        Assert.True(client.Connect(new NetConnectionParam { protocolVersion = new Nettention.Proud.Guid(ProudRelay.ProtocolVersion), serverIP = "127.0.0.1", serverPort = (ushort)port }));
        return client;
    }

    [Fact]
    public void HeroChangeState_FromProxy_ReachesStubOfOtherClient()
    {
        int port = GameLoop.FreePort();
        using var relay = new ProudRelay("channel", port, ProudRelay.Channel("1.0.0"), key => key == "KEY", TextWriter.Null);
        var groups = new HostID[2];
        using NetClient sender = Join(port, groups, 0), receiver = Join(port, groups, 1);
        var register = new BraveNor.Proxy();
        var proxy = new HSChannelC2C.Proxy();
        sender.AttachProxy(register);
        var stub = new HSChannelC2C.Stub();
        sender.AttachProxy(proxy);
        receiver.AttachStub(stub);
        object[] got = null;
        stub.HeroChangeState = (remote, context, position, direction, state) =>
        {
            got = new object[] { context.sentFrom, position, direction, state };
            return true;
        };

        GameLoop.RunUntil(() =>
        {
            sender.FrameMove();
            receiver.FrameMove();
            return groups[0] != HostID.HostID_None && groups[1] != HostID.HostID_None;
        });
        // The sender registers with its login's session key first, as ChannelNetClient does.
        Assert.True(register.RequestRegisterInfo(HostID.HostID_Server, RmiContext.ReliableSend, 1, "Hero", "KEY"));
        Assert.True(proxy.HeroChangeState(receiver.LocalHostID, RmiContext.ReliableSend, new Vector3(1.5f, 0, -2), Vector3.forward, 7));
        GameLoop.RunUntil(() => { receiver.FrameMove(); return got != null; });

        Assert.Equal(new object[] { sender.LocalHostID, new Vector3(1.5f, 0, -2), Vector3.forward, 7 }, got);
    }

    class Net : RealtimeNetManager<Net>
    {
        protected override void SetNetworkCallback() { }
        protected override void NetClientAttachProxy() { }
        protected override void NetClientAttachSub() { }
        protected override void OnJoinServerComplete(bool hasConnection) { }
        protected override void OnLeaveServer() { }
    }

    // A connect callback that tries again after a failed join is told the retry's result too.
    [Fact]
    public void RealtimeConnect_RetriedFromItsFailedCallback_ReportsTheRetry()
    {
        ushort port = (ushort)GameLoop.FreePort();
        bool? retried = null;
        Assert.True(Net.Instance.Connect("127.0.0.1", port, ok => Net.Instance.Connect("127.0.0.1", port, again => retried = again)));
        GameLoop.RunUntil(() => retried.HasValue);
        Assert.False(retried);
    }
}
