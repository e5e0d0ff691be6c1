// Stand-in for the game's server: the rankings of boss relay's screen (Mode.InformBossRelays, UIBossRelay's league and
// friend tabs; real-time PvP's screen ranks by its points the same way, PvpCommands.cs), from what the server holds of
// all characters: the league list holds every character of the asker's league (table 31 mode_bossrelay_league of its
// level), the friend list the asker and its friends, each by the season's points, a tie sharing its rank; the asker's
// own rank counts in the league.
using System;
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
            Rankings(c, league, friends, o => o.BossRelayPoint, data);
            _log.WriteLine("game server: boss relay ranking of league " + BossRelayLeague(c) + ": " + RankingText(league, o => o.BossRelayPoint));
        }

        /// <summary> A mode's rankings by its points: the league's and the friends' lists, the character's rank in the
        /// league and the league's count. </summary>
        void Rankings(GameCharacter c, List<GameCharacter> league, List<GameCharacter> friends, Func<GameCharacter, int> point, Dictionary<string, object> data)
        {
            data["lists"] = Map("total", Ranking(league, point), "friend", Ranking(friends, point));
            data["rank"] = RankOf(c, league, point);
            data["participant"] = league.Count;
        }

        static string RankingText(List<GameCharacter> list, Func<GameCharacter, int> point)
            => string.Join(", ", list.OrderBy(o => RankOf(o, list, point)).Select(o => RankOf(o, list, point) + ". " + o.Name + " " + point(o)));

        static int RankOf(GameCharacter c, List<GameCharacter> list, Func<GameCharacter, int> point) => 1 + list.Count(o => point(o) > point(c));

        /// <summary> A ranking as ModeProtocol reads its rows, the best first. </summary>
        ArrayList Ranking(List<GameCharacter> list, Func<GameCharacter, int> point) => new ArrayList(list.OrderBy(o => RankOf(o, list, point)).Select(o => (object)Map(
            ProtocolKey.UserSeq, o.UserSeq, ProtocolKey.CharacterSeq, o.Seq, "character_code", o.ClassCode, "character_name", o.Name,
            "character_level_code", o.LevelCode, "character_paragon_code", o.ParagonCode, "vip_code", VipCode(_state.AccountOfUser(o.UserSeq)),
            "point", point(o), "rank", RankOf(o, list, point))).ToList());
    }
}
