// Stand-in for the game's PvP server (the ProudNet server of PVPNetManager): a ProudNet relay whose RMIs to the server
// are HSPVPC2S RequestRegisterInfo(charSeq, targetCharSeq, maxHP, gameServerIP, neteaseID, userSeq, matchingValue,
// mac_address), RequestDecreaseHP(uid, deltaHP), RequestDecreaseLife(uid), RequestJudgement(uid, endType) and
// RequestFinishMatch(uid). The player is the character playing with that session key, whatever charSeq says. A
// registered player waits in a match of its own (GameCharacter.PvpWaiting) until a second player comes whom it pairs
// with: two looking for a random opponent (targetCharSeq not set), or two who each name the other. Both are then put
// in the match's P2P group and answered HSPVPS2C NotifyRegisterInfoComplete (p2pGroupID, uid = the first one's
// character, whom the game makes the match's master, serverVersion, errType 0); their games exchange their infos and
// the map through the relay. A wait ends when the player leaves the relay or Mode.PVPLeave. A wrong session key is
// answered at once with errType 1.
// In the match the server keeps each player's HP (the maxHP registered, moved by RequestDecreaseHP's delta, whole
// again with each life lost, RequestDecreaseLife). At the master's RequestJudgement (endType 1 time over, 0 a
// knock-out) it answers both NotifyJudgement(endType, winner): the one that lost fewer lives, then the one that kept
// more HP; none on a tie (a draw). A player who leaves an unjudged match loses: the other is answered
// NotifyJudgement(2, its own character); so does one whose game asks for its result before the judgement (Mode.PVPResult:
// the game ends a match it leaves, SceneManager.PVPDisconnectLose, while it stays on the relay). The judgement goes to the game server (GameService.PvpJudged), which keeps
// the points and the record. RequestFinishMatch takes the player out of its match.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nettention.Proud;

namespace GameServer
{
    public sealed class PvpServer
    {
        sealed class Player { public HostID Host; public GameCharacter Character; public int Target, Wait, MaxHP, Hp, LivesLost; public Match Match; public bool Gone; }
        sealed class Match { public int Number; public Player[] Players; public bool Judged; }

        const int RequestDecreaseHP = 2002, RequestDecreaseLife = 2003, RequestJudgement = 2004, RequestFinishMatch = 2005;
        const int NotifyJudgement = 3002, EndDisconnect = 2;

        readonly TextWriter _log;
        readonly ProudRelay _relay;
        readonly GameState _state;
        readonly GameService _game;
        readonly string _version;
        readonly Dictionary<HostID, Player> _players = new Dictionary<HostID, Player>();
        int _lastMatch;

        /// <summary> The registration's reading: the session key last; a good key is answered once paired. </summary>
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

        public PvpServer(ProudRelay relay, GameState state, GameService game, string serverVersion, TextWriter log)
        {
            _log = log;
            _relay = relay;
            _state = state;
            _game = game;
            _version = serverVersion;
            relay.OneGroup = false;
            relay.Registered = Register;
            relay.Answer = (host, rmi) => { Serve(host, rmi); return Enumerable.Empty<Message>(); };
            relay.Left = host =>
            {
                if (!_players.Remove(host, out Player p)) return;
                lock (_state) if (p.Character.PvpWaiting == p.Wait) p.Character.PvpWaiting = 0;
                _log.WriteLine("pvp server: character " + p.Character.Seq + " left " + (p.Match != null ? "match " + p.Match.Number : "the PvP server"));
                Leave(p);
            };
            // Asked on the HTTP thread (Mode.PVPResult): under the relay's lock, as Register, Left and Serve run.
            game.PvpMatchLeft = c =>
            {
                lock (relay.Lock)
                {
                    Player p = _players.Values.FirstOrDefault(o => o.Character == c && o.Match != null && !o.Match.Judged);
                    if (p == null) return;
                    _log.WriteLine("pvp server: character " + c.Seq + " ended match " + p.Match.Number + " before its judgement");
                    Leave(p);
                }
            };
        }

        /// <summary> A player out of its match: an unjudged match is the other's (told), unless both are gone. </summary>
        void Leave(Player p)
        {
            p.Gone = true;
            Player other = p.Match?.Players.First(o => o != p);
            if (p.Match != null && !other.Gone)
                Judge(p.Match, EndDisconnect, other);
        }

        void Register(HostID host, Message m)
        {
            Marshaler.Read(m, out int _);
            Marshaler.Read(m, out int target);
            Marshaler.Read(m, out int maxHP);
            for (int i = 0; i < 2; i++) Marshaler.Read(m, out string _);
            Marshaler.Read(m, out int _);
            Marshaler.Read(m, out int matching);
            Marshaler.Read(m, out string key);
            GameCharacter c = _state.PlayingCharacterOfKey(key);
            if (c == null)
            {
                _relay.Send(host, Complete(HostID.HostID_None, 0, _version, 1));
                _log.WriteLine("pvp server: host " + (int)host + " refused: no character is playing with its session key");
                return;
            }
            var me = new Player { Host = host, Character = c, Target = target, MaxHP = maxHP, Hp = maxHP };
            _players[host] = me;
            // The one waiting still (no Mode.PVPLeave since) that pairs with this one: both at random, or each naming the other.
            Player other = _players.Values.FirstOrDefault(o => o.Match == null && o.Wait != 0 && o.Character.PvpWaiting == o.Wait && o.Character != c
                && (o.Target <= 0 && target <= 0 || o.Target == c.Seq && target == o.Character.Seq));
            if (other == null)
            {
                me.Wait = ++_lastMatch;
                lock (_state) c.PvpWaiting = me.Wait;
                _log.WriteLine("pvp server: character " + c.Seq + " (" + c.Name + ", " + matching + " points) registered" + (target > 0 ? " for character " + target : "")
                               + ", waits in match " + me.Wait + " for an opponent");
                return;
            }
            var match = new Match { Number = other.Wait, Players = new[] { other, me } };
            HostID group = ProudRelay.Group + match.Number;
            lock (_state)
            {
                other.Character.PvpWaiting = 0;
                other.Character.PvpOpponent = c.Seq;
                c.PvpOpponent = other.Character.Seq;
            }
            foreach (Player p in match.Players)
            {
                p.Match = match;
                _relay.JoinGroup(p.Host, group);
            }
            // The one that waited is the master (uid): it chooses the map and asks for the judgement.
            foreach (Player p in match.Players)
                _relay.Send(p.Host, Complete(group, other.Character.Seq, _version, 0));
            _log.WriteLine("pvp server: character " + c.Seq + " (" + c.Name + ", " + matching + " points) registered, paired with character "
                           + other.Character.Seq + " (" + other.Character.Name + ") in match " + match.Number + ", max HP " + other.MaxHP + " and " + maxHP);
        }

        /// <summary> The match's RMIs to the server, from a player in a match. </summary>
        void Serve(HostID host, Message rmi)
        {
            var m = new Message(rmi.ToArray());
            m.Read(out RmiID id);
            Marshaler.Read(m, out int uid);
            if (!_players.TryGetValue(host, out Player p) || p.Match == null)
            {
                _log.WriteLine("pvp server: RMI " + (int)id + " from host " + (int)host + ", in no match: not answered");
                return;
            }
            switch ((int)id)
            {
                case RequestDecreaseHP:
                    Marshaler.Read(m, out int delta);
                    p.Hp = System.Math.Clamp(p.Hp + delta, 0, p.MaxHP);
                    _log.WriteLine("pvp server: character " + p.Character.Seq + " HP " + (delta >= 0 ? "+" : "") + delta + ", " + p.Hp + " of " + p.MaxHP);
                    break;
                case RequestDecreaseLife:
                    // The hero gets up whole (UserPlayerResurrectionState) for the next round.
                    p.LivesLost++;
                    p.Hp = p.MaxHP;
                    _log.WriteLine("pvp server: character " + p.Character.Seq + " lost a life (" + p.LivesLost + ")");
                    break;
                case RequestJudgement when p == p.Match.Players[0] && !p.Match.Judged:
                    Marshaler.Read(m, out int endType);
                    Player a = p.Match.Players[0], b = p.Match.Players[1];
                    int order = b.LivesLost != a.LivesLost ? b.LivesLost.CompareTo(a.LivesLost) : a.Hp.CompareTo(b.Hp);
                    Judge(p.Match, endType, order > 0 ? a : order < 0 ? b : null);
                    break;
                case RequestFinishMatch:
                    _log.WriteLine("pvp server: character " + p.Character.Seq + " finished match " + p.Match.Number);
                    p.Match = null;
                    break;
                default:
                    _log.WriteLine("pvp server: RMI " + (int)id + " from character " + p.Character.Seq + " not answered");
                    break;
            }
        }

        /// <summary> Both players told the judgement (endType, the winner's character or 0), and the game server told. </summary>
        void Judge(Match match, int endType, Player winner)
        {
            lock (match)
            {
                if (match.Judged) return;
                match.Judged = true;
            }
            int winnerSeq = winner?.Character.Seq ?? 0;
            foreach (Player p in match.Players.Where(p => !p.Gone))
            {
                var w = new Message();
                w.Write((RmiID)NotifyJudgement);
                Marshaler.Write(w, endType);
                Marshaler.Write(w, winnerSeq);
                _relay.Send(p.Host, w);
            }
            _log.WriteLine("pvp server: match " + match.Number + " judged (end " + endType + "): " + string.Join(", ", match.Players.Select(p =>
                p.Character.Name + " " + p.Hp + " of " + p.MaxHP + " HP, " + p.LivesLost + " lives lost")) + "; " + (winner == null ? "a draw" : winner.Character.Name + " wins"));
            _game.PvpJudged(match.Players[0].Character, match.Players[1].Character, winner?.Character);
        }

        static Message Complete(HostID group, int uid, string version, int error)
        {
            var w = new Message();
            w.Write(ProudRelay.NotifyRegisterInfo);
            Marshaler.Write(w, group);
            Marshaler.Write(w, uid);
            Marshaler.Write(w, version);
            Marshaler.Write(w, error);
            return w;
        }
    }
}
