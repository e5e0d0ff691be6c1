// Stand-in for the game's PvP server (the ProudNet server of PVPNetManager): a ProudNet relay whose one RMI to the
// server is HSPVPC2S RequestRegisterInfo(charSeq, targetCharSeq, maxHP, gameServerIP, neteaseID, userSeq,
// matchingValue, mac_address). The player is the character playing with that session key, whatever charSeq says. A
// registered player gets a match of its own: a P2P group it waits in alone, answered at once with HSPVPS2C
// NotifyRegisterInfoComplete (p2pGroupID, uid = the match's number, serverVersion, errType 0), the character kept
// waiting in it (GameCharacter.PvpWaiting) until it leaves the relay or Mode.PVPLeave. It pairs no one: a match needs
// a second player's peer messages and the PvP map's spawn points (level design). A wrong session key is answered
// with errType 1.
using System.Collections.Generic;
using System.IO;
using Nettention.Proud;

namespace GameServer
{
    public sealed class PvpServer
    {
        readonly TextWriter _log;
        readonly ProudRelay _relay;
        readonly GameState _state;
        readonly string _version;
        readonly Dictionary<HostID, (GameCharacter Character, int Match)> _waiting = new Dictionary<HostID, (GameCharacter Character, int Match)>();
        int _lastMatch;

        /// <summary> The registration's reading: the session key last; a good key is answered with its match. </summary>
        public static ProudRelay.Registration Registration(string serverVersion) => new ProudRelay.Registration
        {
            ReadSessionKey = m =>
            {
                for (int i = 0; i < 3; i++) Marshaler.Read(m, out int _);
                for (int i = 0; i < 2; i++) Marshaler.Read(m, out string _);
                for (int i = 0; i < 2; i++) Marshaler.Read(m, out int _);
                Marshaler.Read(m, out string key);
                return key;
            },
            Answer = (host, error) => error == 0 ? null : Complete(HostID.HostID_None, 0, serverVersion, error),
        };

        public PvpServer(ProudRelay relay, GameState state, string serverVersion, TextWriter log)
        {
            _log = log;
            _relay = relay;
            _state = state;
            _version = serverVersion;
            relay.OneGroup = false;
            relay.Registered = Register;
            relay.Left = host =>
            {
                if (!_waiting.Remove(host, out var wait)) return;
                lock (_state) if (wait.Character.PvpWaiting == wait.Match) wait.Character.PvpWaiting = 0;
                _log.WriteLine("pvp server: character " + wait.Character.Seq + " left match " + wait.Match);
            };
        }

        void Register(HostID host, Message m)
        {
            Marshaler.Read(m, out int _);
            Marshaler.Read(m, out int target);
            Marshaler.Read(m, out int _);
            for (int i = 0; i < 2; i++) Marshaler.Read(m, out string _);
            for (int i = 0; i < 2; i++) Marshaler.Read(m, out int _);
            Marshaler.Read(m, out string key);
            GameCharacter c = _state.PlayingCharacterOfKey(key);
            if (c == null)
            {
                _relay.Send(host, Complete(HostID.HostID_None, 0, _version, 1));
                _log.WriteLine("pvp server: host " + (int)host + " refused: no character is playing with its session key");
                return;
            }
            int match = ++_lastMatch;
            HostID group = ProudRelay.Group + match;
            lock (_state) c.PvpWaiting = match;
            _waiting[host] = (c, match);
            _relay.JoinGroup(host, group);
            _relay.Send(host, Complete(group, match, _version, 0));
            _log.WriteLine("pvp server: character " + c.Seq + " (" + c.Name + ") registered" + (target > 0 ? " for character " + target : "")
                           + ", waits in match " + match + " for an opponent; the stand-in pairs no one");
        }

        static Message Complete(HostID group, int match, string version, int error)
        {
            var w = new Message();
            w.Write(ProudRelay.NotifyRegisterInfo);
            Marshaler.Write(w, group);
            Marshaler.Write(w, match);
            Marshaler.Write(w, version);
            Marshaler.Write(w, error);
            return w;
        }
    }
}
