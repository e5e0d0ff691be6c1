// Stand-in for the game's server: the rankings of boss relay's screen (Mode.InformBossRelays, UIBossRelay's league and
// friend tabs), from what the server holds of all characters: the league list holds every character of the asker's
// league (table 31 mode_bossrelay_league of its level), the friend list the asker and its friends, each by the season's
// points, a tie sharing its rank; the asker's own rank counts in the league.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameState
    {
        public Account AccountOfUser(int userSeq)
        {
            lock (this) return _accountsByUid.Values.FirstOrDefault(a => a.UserSeq == userSeq);
        }
    }

    public sealed partial class GameService
    {
        /// <summary> Boss relay's rankings (Mode.InformBossRelays) for the character: its league's and its friends' lists,
        /// its rank in the league and the league's count. </summary>
        void BossRelayRankings(GameCharacter c, Dictionary<string, object> data)
        {
            List<GameCharacter> league = _state.CharactersWhere(o => o.ServerID == c.ServerID && BossRelayLeague(o) == BossRelayLeague(c));
            List<GameCharacter> friends = _state.CharactersWhere(o => o == c || c.Friends.Contains(o.Seq));
            data["lists"] = Map("total", Ranking(league), "friend", Ranking(friends));
            data["rank"] = RankOf(c, league);
            data["participant"] = league.Count;
            _log.WriteLine("game server: boss relay ranking of league " + BossRelayLeague(c) + ": "
                           + string.Join(", ", league.OrderBy(o => RankOf(o, league)).Select(o => RankOf(o, league) + ". " + o.Name + " " + o.BossRelayPoint)));
        }

        static int RankOf(GameCharacter c, List<GameCharacter> list) => 1 + list.Count(o => o.BossRelayPoint > c.BossRelayPoint);

        /// <summary> A ranking as ModeProtocol reads its rows, the best first. </summary>
        ArrayList Ranking(List<GameCharacter> list) => new ArrayList(list.OrderBy(o => RankOf(o, list)).Select(o => (object)Map(
            ProtocolKey.UserSeq, o.UserSeq, ProtocolKey.CharacterSeq, o.Seq, "character_code", o.ClassCode, "character_name", o.Name,
            "character_level_code", o.LevelCode, "character_paragon_code", o.ParagonCode, "vip_code", VipCode(_state.AccountOfUser(o.UserSeq)),
            "point", o.BossRelayPoint, "rank", RankOf(o, list))).ToList());
    }
}
