// Stand-in for the game's party server (the ProudNet server of PartyNetManager): a ProudNet relay whose one
// RMI to the server is HSPartyC2S RequestRegisterInfo(charSeq, heroScore, level, classCode, stageCode,
// maxNormalStageCode, maxHardStageCode, targetCharSeq, mac_address). A friend's party is made of the two
// players who each name the other as target (the host with the stage it chose, the guest with the
// invite's): when the second registers, both are answered with HSPartyS2C NotifyRegisterInfoComplete
// (p2pGroupID, uid = the party's number, serverVersion, stageCode, errType 0); until then the first waits.
// A wrong session key is answered at once with errType 1. Their P2P frames then go through the relay's group.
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
            Answer = (host, error) => error == 0 ? null : Complete(0, serverVersion, 0, error),
        };

        public PartyServer(ProudRelay relay, string serverVersion, TextWriter log)
        {
            _log = log;
            _relay = relay;
            _version = serverVersion;
            relay.Registered = Register;
            relay.Left = host =>
            {
                foreach (var w in new List<Waiting>(_waiting.Values))
                    if (w.Host == host) _waiting.Remove(w.CharSeq);
            };
        }

        void Register(HostID host, Message m)
        {
            Marshaler.Read(m, out int charSeq);
            for (int i = 0; i < 3; i++) Marshaler.Read(m, out int _);
            Marshaler.Read(m, out int stage);
            Marshaler.Read(m, out int _);
            Marshaler.Read(m, out int _);
            Marshaler.Read(m, out int target);
            var me = new Waiting { Host = host, CharSeq = charSeq, Stage = stage, Target = target };
            if (_waiting.TryGetValue(target, out Waiting other) && other.Target == charSeq)
            {
                _waiting.Remove(target);
                int party = ++_lastParty;
                // The stage is the host's, which the invite carried to the guest.
                int partyStage = other.Stage != 0 ? other.Stage : stage;
                _relay.Send(other.Host, Complete(party, _version, partyStage, 0));
                _relay.Send(host, Complete(party, _version, partyStage, 0));
                _log.WriteLine("party server: characters " + other.CharSeq + " and " + charSeq + " make party " + party + " for stage " + partyStage);
                return;
            }
            _waiting[charSeq] = me;
            _log.WriteLine("party server: character " + charSeq + " waits for character " + target + " (stage " + stage + ")");
        }

        static Message Complete(int party, string version, int stage, int error)
        {
            var w = new Message();
            w.Write(ProudRelay.NotifyRegisterInfo);
            Marshaler.Write(w, ProudRelay.Group);
            Marshaler.Write(w, party);
            Marshaler.Write(w, version);
            Marshaler.Write(w, stage);
            Marshaler.Write(w, error);
            return w;
        }
    }
}
