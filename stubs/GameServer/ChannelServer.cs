// Stand-in for the game's channel server (the ProudNet server of ChannelNetClient): its answers to the
// RMIs a client sends it (BraveNor's C2S proxy), read and written as the game's HSChannelS2C stub reads
// them. Every client is in the channel relay's one P2P group, which is channel 1; the players' moves
// and looks go between the clients through that group (HSChannelC2C), relayed by ProudRelay, as do
// their channel chat lines. A whisper (RequestSecret) goes through the server, which knows each client's
// character as the one its registration's session key plays (not the seq and name the client claims); so does a
// friend's party invite (RequestPartyFriendInvite) and its answer, routed by that character's seq. A join asked
// before the client registered is answered "register again" (-2), as ChannelNetClient.NotifyJoinChannel reads it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nettention.Proud;

namespace GameServer
{
    public sealed class ChannelServer
    {
        const int Channel = 1;
        readonly TextWriter _log;
        readonly ProudRelay _relay;
        /// <summary> The name of the character each registered client's session key plays. </summary>
        readonly Dictionary<HostID, string> _names = new Dictionary<HostID, string>();
        /// <summary> The seq of that character. </summary>
        readonly Dictionary<HostID, int> _seqs = new Dictionary<HostID, int>();

        public ChannelServer(ProudRelay relay, GameState state, TextWriter log)
        {
            _log = log;
            _relay = relay;
            relay.Answer = Answer;
            relay.AnswerUnregistered = (from, rmi) => ProudRelay.RmiIDOf(rmi) == 2003 ? new[] { JoinAnswer(from, -2) } : null;
            // RequestRegisterInfo(characterSeq, characterName, mac_address), its key checked by the relay; a key
            // whose session plays no character gives the client no name.
            relay.Registered = (host, m) =>
            {
                Marshaler.Read(m, out int _);
                Marshaler.Read(m, out string _);
                Marshaler.Read(m, out string key);
                GameCharacter c = state.PlayingCharacterOfKey(key);
                if (c == null) return;
                _names[host] = c.Name;
                _seqs[host] = c.Seq;
            };
            relay.Left = host => { _names.Remove(host); _seqs.Remove(host); };
        }

        /// <summary> NotifyJoinChannel(channel, groupID, result): 1 joined, -2 not registered (the client registers again). </summary>
        Message JoinAnswer(HostID from, int result)
        {
            _log.WriteLine("channel server: host " + (int)from + (result == 1 ? " joined channel " : " asked to join before it registered: told to register again for channel ") + Channel);
            return Reply(3002, w => { Marshaler.Write(w, Channel); Marshaler.Write(w, ProudRelay.Group); Marshaler.Write(w, result); });
        }

        public IEnumerable<Message> Answer(HostID from, Message rmi)
        {
            var m = new Message(rmi.ToArray());
            if (!m.Read(out RmiID id)) yield break;
            switch ((int)id)
            {
                // RequestRegisterInfo (2001) is the relay's: it checks the session key (ProudRelay.Register).
                case 2003: // RequestJoinChannel
                    yield return JoinAnswer(from, 1);
                    break;
                case 2005: // RequestChangeChannel(channel) -> NotifyChangeChannel: only channel 1 is open (-1 refused)
                    Marshaler.Read(m, out int channel);
                    yield return Reply(3003, w => { Marshaler.Write(w, channel); Marshaler.Write(w, ProudRelay.Group); Marshaler.Write(w, channel == Channel ? 1 : -1); });
                    break;
                case 2004: // RequestLeaveChannel: the group stays as the relay keeps it
                    break;
                case 2006: // RequestSecret(toHostID, toName, fromName, message): to the player of that name only
                {
                    Marshaler.Read(m, out HostID _);
                    Marshaler.Read(m, out string toName);
                    Marshaler.Read(m, out string _);
                    Marshaler.Read(m, out string message);
                    string fromName = _names.GetValueOrDefault(from);
                    HostID to = _names.Where(n => n.Value == toName).Select(n => n.Key).FirstOrDefault();
                    // NotifySecretMessage(fromHostID, fromName, message) to the receiver, under the sender's character's name.
                    bool delivered = fromName != null && to != HostID.HostID_None && to != from
                        && _relay.Send(to, Reply(3005, w => { Marshaler.Write(w, from); Marshaler.Write(w, fromName); Marshaler.Write(w, message); }));
                    _log.WriteLine("channel server: whisper from " + fromName + " to " + toName + (delivered ? " delivered to host " + (int)to : ": no such player on the channel"));
                    // NotifySecretResult(toHostID, toName, 1 = delivered, 0 = not online)
                    yield return Reply(3004, w => { Marshaler.Write(w, delivered ? to : HostID.HostID_None); Marshaler.Write(w, toName); Marshaler.Write(w, delivered ? 1 : 0); });
                    break;
                }
                case 2010: // RequestPartyFriendInvite(targetCharSeq, sendCharName, sendCharSeq, classCode, normalLevel, paragonLevel, stageCode)
                {
                    Marshaler.Read(m, out int target);
                    Marshaler.Read(m, out string sendName);
                    var args = new int[5];
                    for (int i = 0; i < args.Length; i++) Marshaler.Read(m, out args[i]);
                    HostID to = HostOf(target);
                    // NotifyPartyFriendInvite(sendCharName, sendCharSeq, classCode, normalLevel, paragonLevel, stageCode)
                    bool delivered = to != HostID.HostID_None && to != from
                        && _relay.Send(to, Reply(3011, w => { Marshaler.Write(w, sendName); foreach (int a in args) Marshaler.Write(w, a); }));
                    _log.WriteLine("channel server: party invite from " + sendName + " to character " + target + " for stage " + args[4]
                                   + (delivered ? " delivered to host " + (int)to : ": not on the channel"));
                    // NotifyPartyFriendInviteResponse(target, CannotFindInvitee = -1) to the inviter
                    if (!delivered) yield return Reply(3012, w => { Marshaler.Write(w, target); Marshaler.Write(w, -1); });
                    break;
                }
                case 2011: // RequestPartyFriendInviteResponse(sendCharSeq, targetCharSeq, response) -> NotifyPartyFriendInviteResponse(sendCharSeq, response)
                {
                    Marshaler.Read(m, out int sender);
                    Marshaler.Read(m, out int target);
                    Marshaler.Read(m, out int response);
                    HostID to = HostOf(target);
                    bool delivered = to != HostID.HostID_None && to != from
                        && _relay.Send(to, Reply(3012, w => { Marshaler.Write(w, sender); Marshaler.Write(w, response); }));
                    _log.WriteLine("channel server: party invite answer " + response + " from character " + sender + " to character " + target
                                   + (delivered ? " delivered to host " + (int)to : ": not on the channel"));
                    break;
                }
                case 2009: // RequestAnglerList(channel) -> NotifyAnglerList: fishing (RequestFishingStart) is served by no
                           // stand-in, so the channel has no angler
                    Marshaler.Read(m, out int anglerChannel);
                    _log.WriteLine("channel server: host " + (int)from + " asked for channel " + anglerChannel + "'s anglers: none");
                    yield return Reply(3010, w => global::Proud.Marshaler.Write(w, new List<Angler>()));
                    break;
                default:
                    _log.WriteLine("channel server: RMI " + (int)id + " from host " + (int)from + ": not answered");
                    break;
            }
        }

        HostID HostOf(int seq) => _seqs.Where(s => s.Value == seq).Select(s => s.Key).FirstOrDefault();

        static Message Reply(int id, System.Action<Message> write)
        {
            var w = new Message();
            w.Write((RmiID)id);
            write(w);
            return w;
        }
    }
}
