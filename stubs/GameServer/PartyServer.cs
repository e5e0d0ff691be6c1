// Stand-in for the game's party server (the ProudNet server of PartyNetManager): a ProudNet relay whose one
// RMI to the server is HSPartyC2S RequestRegisterInfo(charSeq, heroScore, level, classCode, stageCode,
// maxNormalStageCode, maxHardStageCode, targetCharSeq, mac_address). The player is the character playing with
// that session key (its heroScore kept as its gear score), whatever charSeq says. A friend's party is made of
// the two friends who each name the other as target (the host with the stage it chose, the guest with the
// invite's): when the second registers, both are put in the party's own P2P group and answered with HSPartyS2C
// NotifyRegisterInfoComplete (p2pGroupID, uid = the party's number, serverVersion, stageCode, errType 0); until
// then the first waits. A wrong session key is answered at once with errType 1. Their P2P frames then go
// through the relay to their party's group alone.
using System.Collections.Generic;
using System.IO;
using Nettention.Proud;

namespace GameServer
{
    public sealed class PartyServer
    {
        sealed class Waiting { public HostID Host; public int CharSeq, Stage, Target; }

        readonly TextWriter _log;
        readonly ProudRelay _relay;
        readonly GameState _state;
        readonly string _version;
        readonly Dictionary<int, Waiting> _waiting = new Dictionary<int, Waiting>(); // by character seq
        int _lastParty;

        /// <summary> The registration's reading: the session key last; a good key is answered once matched. </summary>
        public static ProudRelay.Registration Registration(string serverVersion) => new ProudRelay.Registration
        {
            ReadSessionKey = m =>
            {
                for (int i = 0; i < 8; i++) Marshaler.Read(m, out int _);
                Marshaler.Read(m, out string key);
                return key;
            },
            Answer = (host, error) => error == 0 ? null : Complete(HostID.HostID_None, 0, serverVersion, 0, error),
        };

        public PartyServer(ProudRelay relay, GameState state, string serverVersion, TextWriter log)
        {
            _log = log;
            _relay = relay;
            _state = state;
            _version = serverVersion;
            relay.OneGroup = false;
            relay.Registered = Register;
            relay.Left = host =>
            {
                foreach (var w in new List<Waiting>(_waiting.Values))
                    if (w.Host == host) _waiting.Remove(w.CharSeq);
            };
        }

        void Register(HostID host, Message m)
        {
            Marshaler.Read(m, out int _);
            Marshaler.Read(m, out int heroScore);
            for (int i = 0; i < 2; i++) Marshaler.Read(m, out int _);
            Marshaler.Read(m, out int stage);
            Marshaler.Read(m, out int _);
            Marshaler.Read(m, out int _);
            Marshaler.Read(m, out int target);
            Marshaler.Read(m, out string key);
            GameCharacter c = _state.PlayingCharacterOfKey(key);
            if (c == null)
            {
                _relay.Send(host, Complete(HostID.HostID_None, 0, _version, 0, 1));
                _log.WriteLine("party server: host " + (int)host + " refused: no character is playing with its session key");
                return;
            }
            int charSeq = c.Seq;
            bool friend;
            lock (_state)
            {
                c.GearScore = heroScore;
                friend = c.Friends.Contains(target);
            }
            var me = new Waiting { Host = host, CharSeq = charSeq, Stage = stage, Target = target };
            if (friend && _waiting.TryGetValue(target, out Waiting other) && other.Target == charSeq)
            {
                _waiting.Remove(target);
                int party = ++_lastParty;
                // The stage is the host's, which the invite carried to the guest.
                int partyStage = other.Stage != 0 ? other.Stage : stage;
                HostID group = ProudRelay.Group + party;
                _relay.JoinGroup(other.Host, group);
                _relay.JoinGroup(host, group);
                _relay.Send(other.Host, Complete(group, party, _version, partyStage, 0));
                _relay.Send(host, Complete(group, party, _version, partyStage, 0));
                _log.WriteLine("party server: characters " + other.CharSeq + " and " + charSeq + " make party " + party + " for stage " + partyStage);
                return;
            }
            _waiting[charSeq] = me;
            _log.WriteLine("party server: character " + charSeq + " (gear score " + heroScore + ") waits for character " + target
                           + (friend ? "" : ", not a friend of it,") + " (stage " + stage + ")");
        }

        static Message Complete(HostID group, int party, string version, int stage, int error)
        {
            var w = new Message();
            w.Write(ProudRelay.NotifyRegisterInfo);
            Marshaler.Write(w, group);
            Marshaler.Write(w, party);
            Marshaler.Write(w, version);
            Marshaler.Write(w, stage);
            Marshaler.Write(w, error);
            return w;
        }
    }
}
