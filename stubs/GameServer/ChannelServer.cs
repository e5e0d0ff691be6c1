// Stand-in for the game's channel server (the ProudNet server of ChannelNetClient): its answers to the
// RMIs a client sends it (BraveNor's C2S proxy), read and written as the game's HSChannelS2C stub reads
// them. Every client is in the channel relay's one P2P group, which is channel 1; the players' moves
// and looks go between the clients through that group (HSChannelC2C), relayed by ProudRelay.
using System.Collections.Generic;
using System.IO;
using Nettention.Proud;

namespace GameServer
{
    public sealed class ChannelServer
    {
        const int Channel = 1;
        readonly TextWriter _log;

        public ChannelServer(TextWriter log) { _log = log; }

        public IEnumerable<Message> Answer(HostID from, Message rmi)
        {
            var m = new Message(rmi.ToArray());
            if (!m.Read(out RmiID id)) yield break;
            switch ((int)id)
            {
                // RequestRegisterInfo (2001) is the relay's: it checks the session key (ProudRelay.Register).
                case 2003: // RequestJoinChannel -> NotifyJoinChannel(channel, groupID, 1 = joined)
                    _log.WriteLine("channel server: host " + (int)from + " joined channel " + Channel);
                    yield return Reply(3002, w => { Marshaler.Write(w, Channel); Marshaler.Write(w, ProudRelay.Group); Marshaler.Write(w, 1); });
                    break;
                case 2005: // RequestChangeChannel(channel) -> NotifyChangeChannel: only channel 1 is open (-1 refused)
                    Marshaler.Read(m, out int channel);
                    yield return Reply(3003, w => { Marshaler.Write(w, channel); Marshaler.Write(w, ProudRelay.Group); Marshaler.Write(w, channel == Channel ? 1 : -1); });
                    break;
                case 2004: // RequestLeaveChannel: the group stays as the relay keeps it
                    break;
                default:
                    _log.WriteLine("channel server: RMI " + (int)id + " from host " + (int)from + ": not answered");
                    break;
            }
        }

        static Message Reply(int id, System.Action<Message> write)
        {
            var w = new Message();
            w.Write((RmiID)id);
            write(w);
            return w;
        }
    }
}
