// Stand-in for the game's world chat server (the ProudNet server of WorldChatNetClient): its answers to
// the RMIs a client sends it (HSWorldChatC2S), read and written as the game's HSWorldChatS2C stub reads
// them. Every client is in the world chat relay's one group; a client joins the channel it asks for.
using System.Collections.Generic;
using System.IO;
using Nettention.Proud;

namespace GameServer
{
    public sealed class WorldChatServer
    {
        readonly TextWriter _log;

        public WorldChatServer(TextWriter log) { _log = log; }

        public IEnumerable<Message> Answer(HostID from, Message rmi)
        {
            var m = new Message(rmi.ToArray());
            if (!m.Read(out RmiID id)) yield break;
            switch ((int)id)
            {
                // RequestRegisterInfo (2001) is the relay's: it checks the session key (ProudRelay.Register).
                case 2007: // RequestJoinChannel(channel) -> NotifyJoinChannel(channel, groupID, 0 = joined)
                    Marshaler.Read(m, out int channel);
                    _log.WriteLine("world chat server: host " + (int)from + " joined channel " + channel);
                    var w = new Message();
                    w.Write((RmiID)3007);
                    Marshaler.Write(w, channel);
                    Marshaler.Write(w, ProudRelay.Group);
                    Marshaler.Write(w, 0);
                    yield return w;
                    break;
                default:
                    _log.WriteLine("world chat server: RMI " + (int)id + " from host " + (int)from + ": not answered");
                    break;
            }
        }
    }
}
