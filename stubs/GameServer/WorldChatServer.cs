// Stand-in for the game's world chat server (the ProudNet server of WorldChatNetClient): its answers to
// the RMIs a client sends it (HSWorldChatC2S), read and written as the game's HSWorldChatS2C stub reads
// them. Every client is in the world chat relay's one group; a client joins the channel it asks for. A
// megaphone line (RequestMegaphone) costs the sender's character one megaphone (ChatManager._MegaPhoneCode),
// which the server takes, and goes to every client, whatever its channel, under the character's name. An
// item's announcement (RequestGetItem) and an enchant's (RequestIntensify) go to every client on the
// sender's channel, under the character's name, with the item data (and place) the sender sent, the item
// being one the character holds.
// The notice the server holds (ServerSettings.Notice, none by default) goes to a client as it joins a
// channel (NotifyGMMessage).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nettention.Proud;

namespace GameServer
{
    public sealed class WorldChatServer
    {
        /// <summary> The megaphone item (table 10) a world line costs. </summary>
        public const int MegaphoneCode = 100210010;
        readonly TextWriter _log;
        readonly ProudRelay _relay;
        readonly GameState _state;
        readonly string _notice;
        /// <summary> The session key each registered client gave (RequestRegisterInfo(mac_address)). </summary>
        readonly Dictionary<HostID, string> _keys = new Dictionary<HostID, string>();
        /// <summary> The channel each client joined (RequestJoinChannel). </summary>
        readonly Dictionary<HostID, int> _channels = new Dictionary<HostID, int>();

        public WorldChatServer(ProudRelay relay, GameState state, string notice, TextWriter log)
        {
            _notice = notice;
            _log = log;
            _relay = relay;
            _state = state;
            relay.Answer = Answer;
            relay.Registered = (host, m) => { Marshaler.Read(m, out string key); _keys[host] = key; };
            relay.Left = host => { _keys.Remove(host); _channels.Remove(host); };
        }

        public IEnumerable<Message> Answer(HostID from, Message rmi)
        {
            var m = new Message(rmi.ToArray());
            if (!m.Read(out RmiID id)) yield break;
            switch ((int)id)
            {
                // RequestRegisterInfo (2001) is the relay's: it checks the session key (ProudRelay.Register).
                case 2002: // RequestMegaphone(channel, name, msg) -> NotifyMegaphone(names, msgs) to every client
                {
                    Marshaler.Read(m, out int channel);
                    Marshaler.Read(m, out string _);
                    Marshaler.Read(m, out string message);
                    GameCharacter c = _state.PlayingCharacterOfKey(_keys[from]);
                    ServerItem megaphone = c?.Items.FirstOrDefault(i => i.Code == MegaphoneCode && i.Count > 0);
                    if (megaphone == null)
                    {
                        _log.WriteLine("world chat server: megaphone line from host " + (int)from + " refused: " + (c == null ? "no character playing" : c.Name + " holds no megaphone"));
                        break;
                    }
                    lock (_state)
                    {
                        if (--megaphone.Count == 0) c.Items.Remove(megaphone);
                    }
                    var w = new Message();
                    w.Write((RmiID)3002);
                    // The lists as the game writes and reads them (its Proud.Marshaler: a count, then each string).
                    global::Proud.Marshaler.Write(w, new List<string> { c.Name });
                    global::Proud.Marshaler.Write(w, new List<string> { message });
                    List<HostID> hosts = _keys.Keys.ToList();
                    foreach (HostID host in hosts) _relay.Send(host, w);
                    _log.WriteLine("world chat server: megaphone line from " + c.Name + " (channel " + channel + ", " + megaphone.Count
                                   + " megaphone(s) left) to " + hosts.Count + " host(s): " + message);
                    break;
                }
                case 2004: // RequestGetItem(channel, name, itemData, place) -> NotifyGetItem(names, itemDatas, places) to the channel
                case 2005: // RequestIntensify(channel, name, itemData) -> NotifyIntensify(names, itemDatas) to the channel
                {
                    Marshaler.Read(m, out int _);
                    Marshaler.Read(m, out string _);
                    Marshaler.Read(m, out string itemData);
                    string place = null;
                    if (id == (RmiID)2004) Marshaler.Read(m, out place);
                    Announce(from, (int)id + 1000, itemData, place);
                    break;
                }
                case 2007: // RequestJoinChannel(channel) -> NotifyJoinChannel(channel, groupID, 0 = joined)
                {
                    Marshaler.Read(m, out int channel);
                    _channels[from] = channel;
                    _log.WriteLine("world chat server: host " + (int)from + " joined channel " + channel);
                    var w = new Message();
                    w.Write((RmiID)3007);
                    Marshaler.Write(w, channel);
                    Marshaler.Write(w, ProudRelay.Group);
                    Marshaler.Write(w, 0);
                    yield return w;
                    if (string.IsNullOrEmpty(_notice)) break;
                    _log.WriteLine("world chat server: notice to host " + (int)from + ": " + _notice);
                    var n = new Message();
                    n.Write((RmiID)3006); // NotifyGMMessage(msg)
                    Marshaler.Write(n, _notice);
                    yield return n;
                    break;
                }
                case 2008: // RequestLeaveChannel: no answer (the protocol has none); the client leaves the relay next
                    _log.WriteLine("world chat server: host " + (int)from + " left its channel");
                    break;
                default:
                    _log.WriteLine("world chat server: RMI " + (int)id + " from host " + (int)from + ": not answered");
                    break;
            }
        }

        /// <summary> An item's or an enchant's announcement (NotifyGetItem 3004, NotifyIntensify 3005; place null for
        /// the enchant's): the sender's character, on a channel, must hold the item the data names (its sequence and
        /// code, ProtocolItemInfo's first two fields); then it goes to every client on that channel. </summary>
        void Announce(HostID from, int notify, string itemData, string place)
        {
            string what = notify == 3004 ? "item announcement" : "enchant announcement";
            GameCharacter c = _state.PlayingCharacterOfKey(_keys[from]);
            string[] fields = (itemData ?? "").Split('_');
            int seq = 0, code = 0;
            bool held = fields.Length > 1 && int.TryParse(fields[0], out seq) && int.TryParse(fields[1], out code) && c != null;
            lock (_state) held = held && c.Items.Any(i => i.Seq == seq && i.Code == code);
            string refusal = c == null ? "no character playing" : !_channels.ContainsKey(from) ? c.Name + " is on no channel"
                           : !held ? c.Name + " holds no item " + seq + " of code " + code : null;
            if (refusal != null)
            {
                _log.WriteLine("world chat server: " + what + " from host " + (int)from + " refused: " + refusal);
                return;
            }
            int channel = _channels[from];
            var w = new Message();
            w.Write((RmiID)notify);
            global::Proud.Marshaler.Write(w, new List<string> { c.Name });
            global::Proud.Marshaler.Write(w, new List<string> { itemData });
            if (place != null) global::Proud.Marshaler.Write(w, new List<string> { place });
            List<HostID> hosts = _channels.Where(h => h.Value == channel).Select(h => h.Key).ToList();
            foreach (HostID host in hosts) _relay.Send(host, w);
            _log.WriteLine("world chat server: " + what + " from " + c.Name + " (item " + seq + " of code " + code
                           + (place == null ? "" : ", place " + place) + ") to " + hosts.Count + " host(s) on channel " + channel);
        }
    }

    public sealed partial class GameState
    {
        /// <summary> The character played in the session a login handed this key (mac_address) out to. </summary>
        public GameCharacter PlayingCharacterOfKey(string key)
        {
            lock (this)
            {
                Session session = _sessions.Values.FirstOrDefault(s => s.MacAddress == key);
                return session == null ? null : _characters.FirstOrDefault(c => c.Seq == session.CharacterSeq);
            }
        }
    }
}
