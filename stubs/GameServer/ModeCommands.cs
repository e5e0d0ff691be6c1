// Stand-in for the game's server: the modes (Mode.*). Boss relay's screen (Mode.InformBossRelays) is
// answered from what the server keeps of the character: the relay tickets used today against the day's
// limit (its VIP row's bossrelay_count, table 39), and a start spends one (Mode.StartBossRelay); a run's result
// (Mode.ResultBossRelay) scores the bosses killed by the league's rows of table 74, gives the row reached as a pocket
// and adds the score to the season's points. Its ranking lists are made in RankingCommands.cs, and the season ends
// with the month. Infinity's screen (Mode.InformInfinites) is answered likewise (the limit: infinite_count; the
// purchases its VIP row's infinite_count_refresh allows, none at level 0, so Mode.PurchaseInfinityTicket is not
// served), with its rankings of every character by its best run; a start spends a ticket (Mode.StartInfinite), and a
// run's end (Mode.ResultInfinite: the round reached, the monsters killed in it) gives the rounds cleared (table 72):
// their hero coins, the last one's exp, their scores and the reached round's share by its kills as the run's points,
// the best run's points kept for the season.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameCharacter
    {
        public DateTime ModeTicketDay; // the day ModeTicketsUsed counts
        public readonly Dictionary<string, int> ModeTicketsUsed = new Dictionary<string, int>(); // tickets used that day, by mode (its table 39 column, or its own key)
        public bool BossRelayPlaying;  // a run started and not yet reported
        public int BossRelayPoint;     // the season's points
        public bool InfinityPlaying;   // an infinity run started and not yet reported
        public int InfinityPoint;      // infinity's season points: the best run's
    }

    public sealed partial class GameService
    {
        const string BossRelayTickets = "bossrelay_count", InfinityTickets = "infinite_count"; // table 39: a mode's tickets a day
        const string InfinityRounds = "72";

        void AddModeCommands()
        {
            On(Protocols.Mode.InformBossRelays, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                var (used, limit) = TicketsToday(r, c, BossRelayTickets);
                _log.WriteLine("game server: character " + c.Seq + " boss relay tickets used " + used + " of " + limit);
                var data = Map("point", c.BossRelayPoint, "league", BossRelayLeague(c),
                    "daily", Map("ticket", used, "ticket_limit", limit,
                        "refresh_remain", 0, "purchase_ticket", 0, "purchase_ticket_limit", 0),
                    "current_season", Map("remain", SeasonDaysLeft()));
                BossRelayRankings(c, data);
                return data;
            });
            // A start spends one of the day's tickets; with none left it is refused.
            On(Protocols.Mode.StartBossRelay, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                var reply = SpendModeTicket(c, BossRelayTickets, "boss relay", TicketsToday(r, c, BossRelayTickets));
                c.BossRelayPlaying = true;
                return reply;
            });
            // Infinity's screen (UIInfinityController.EnterInfinity): the day's tickets, the purchases the VIP row allows,
            // the rankings (every character of the server, and the friends) by the season's points; a run starts at round 1.
            On(Protocols.Mode.InformInfinites, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                var (used, limit) = TicketsToday(r, c, InfinityTickets);
                DataRow vip = VipRow(r.LoggedIn.Account);
                _log.WriteLine("game server: character " + c.Seq + " infinity tickets used " + used + " of " + limit);
                var data = Map("point", c.InfinityPoint,
                    "daily", Map("ticket", used, "ticket_limit", limit, "purchase_ticket_limit", vip == null ? 0 : Int(vip, "infinite_count_refresh")),
                    "start_round", 1, "current_season", Map("remain", SeasonDaysLeft()));
                List<GameCharacter> all = _state.CharactersWhere(o => o.ServerID == c.ServerID);
                Rankings(c, all, _state.CharactersWhere(o => o == c || c.Friends.Contains(o.Seq)), o => o.InfinityPoint, data);
                _log.WriteLine("game server: infinity ranking: " + RankingText(all, o => o.InfinityPoint));
                return data;
            });
            // A start spends one of the day's tickets; with none left it is refused.
            On(Protocols.Mode.StartInfinite, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                var reply = SpendModeTicket(c, InfinityTickets, "infinity", TicketsToday(r, c, InfinityTickets));
                c.InfinityPlaying = true;
                return reply;
            });
            // A run's end: the round reached (from 1 to the last, table 72 round_max) and its monsters killed (at most its
            // monster1_max_count). The rounds before it are cleared, and the last too when all its first monsters are
            // killed (ModeInfinityResultState): their reward_herocoin given, the last one's reward_exp (the game counts exp
            // so, ModeInfinityManager.NextRoundInfinity), their clear_score and round_score the run's points, with an
            // uncleared reached round's round_score shared among its monsters for each killed (UpdateKillMonsterCount; the
            // result screen shows _TotalScore + _CurRoundScore).
            On(Protocols.Mode.ResultInfinite, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                if (!c.InfinityPlaying)
                    throw new CommandError(ServerError.BadRequest, "infinity: no run started");
                int round = r.Int("round"), killed = r.Int("monster");
                int last = Rows(InfinityRounds).Where(row => Int(row, "round_max") == 1).Select(row => Int(row, "round")).DefaultIfEmpty(0).Max();
                DataRow reached = Rows(InfinityRounds).FirstOrDefault(row => Int(row, "round") == round);
                if (reached == null || round < 1 || round > last)
                    throw new CommandError(ServerError.BadRequest, "infinity: round " + round + " is not a round of 1 to " + last);
                int monsters = Int(reached, "monster1_max_count") + Int(reached, "monster2_max_count");
                if (killed < 0 || killed > Int(reached, "monster1_max_count"))
                    throw new CommandError(ServerError.BadRequest, "infinity: " + killed + " monsters killed in round " + round);
                c.InfinityPlaying = false;
                bool allCleared = round == last && monsters > 0 && killed == Int(reached, "monster1_max_count");
                List<DataRow> cleared = Rows(InfinityRounds).Where(row => Int(row, "round") < round || allCleared && row == reached).OrderBy(row => Int(row, "round")).ToList();
                int coin = cleared.Sum(row => Int(row, "reward_herocoin"));
                int exp = cleared.Select(row => Int(row, "reward_exp")).LastOrDefault();
                int point = cleared.Sum(row => Int(row, "clear_score") + Int(row, "round_score"))
                    + (monsters > 0 && !allCleared ? Int(reached, "round_score") * killed / monsters : 0);
                List<GameCharacter> all = _state.CharactersWhere(o => o.ServerID == c.ServerID);
                int rankBefore = RankOf(c, all, o => o.InfinityPoint);
                c.HeroCoin += coin;
                GainExp(c, exp);
                c.InfinityPoint = Math.Max(c.InfinityPoint, point);
                _log.WriteLine("game server: character " + c.Seq + " infinity ended at round " + round + ", " + killed + " monsters, " + point
                    + " points (season " + c.InfinityPoint + "), hero coins +" + coin + " (" + c.HeroCoin + "), exp +" + exp);
                return Map("coin", coin, "exp", exp, "round", round, "point", point, "rank", rankBefore,
                    "character", Map("point", c.InfinityPoint, "rank", RankOf(c, all, o => o.InfinityPoint)));
            });
            // A run's end: the bosses killed, at most the league's rounds (table 73), score by table 74 (clear_score of
            // each kill count reached); the row of the count reached is the pocket, its reward item given.
            On(Protocols.Mode.ResultBossRelay, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                if (!c.BossRelayPlaying)
                    throw new CommandError(ServerError.BadRequest, "boss relay: no run started");
                int league = 10 * BossRelayLeague(c) + 1;
                int rounds = Rows("73").Count(row => Int(row, "code") / 10000 % 1000 == league);
                int killed = r.Int("monster");
                if (killed < 0 || killed > rounds)
                    throw new CommandError(ServerError.BadRequest, "boss relay: " + killed + " bosses killed of " + rounds + " rounds");
                c.BossRelayPlaying = false;
                var scores = Rows("74").Where(row => Int(row, "code") / 10000 % 1000 == league && Int(row, "monster_value") <= killed).ToList();
                int point = scores.Where(row => Int(row, "monster_value") > 0).Sum(row => Int(row, "clear_score"));
                c.BossRelayPoint += point;
                var reward = Map("receive", new ArrayList());
                var pocket = scores.FirstOrDefault(row => Int(row, "monster_value") == killed && Int(row, "reward_item_code") > 0);
                if (pocket != null)
                {
                    int count = Int(pocket, "reward_item_count");
                    ServerItem item = Give(c, Int(pocket, "reward_item_code"), count);
                    ((ArrayList)reward["receive"]).Add(Map("code", Int(pocket, "code"), "item_code", item.Code, "item_count", count));
                    reward["inven"] = Changed(item);
                }
                _log.WriteLine("game server: character " + c.Seq + " boss relay ended, " + killed + " bosses, " + point + " points, season " + c.BossRelayPoint);
                return Map("reward", reward, "exp", 0, "point", point, "monster", killed, "character", Map("point", c.BossRelayPoint));
            });
        }

        /// <summary> The character's boss relay league: table 31 mode_bossrelay_league of its level. </summary>
        int BossRelayLeague(GameCharacter c) => Int(_tables.Tables["31"].Rows.Find(c.LevelCode), "mode_bossrelay_league");

        /// <summary> The days left of the season, which ends with the month. </summary>
        static int SeasonDaysLeft()
        {
            DateTime today = DateTime.UtcNow.Date;
            return (int)(new DateTime(today.Year, today.Month, 1).AddMonths(1) - today).TotalDays;
        }

        /// <summary> A mode's tickets today: those the character used, and the day's limit, its user's VIP row's column. </summary>
        (int Used, int Limit) TicketsToday(Request r, GameCharacter c, string column)
        {
            DataRow vip = VipRow(r.LoggedIn.Account);
            return (TicketsUsed(c, column), vip == null ? 0 : Int(vip, column));
        }

        /// <summary> A mode's start: one of the day's tickets (used, limit) spent; with none left it is refused. The reply. </summary>
        Dictionary<string, object> SpendModeTicket(GameCharacter c, string mode, string name, (int Used, int Limit) today)
        {
            var (used, limit) = today;
            if (used >= limit)
                throw new CommandError(ServerError.BadRequest, name + ": the day's " + limit + " tickets are used");
            c.ModeTicketsUsed[mode] = ++used;
            _log.WriteLine("game server: character " + c.Seq + " started " + name + ", tickets used " + used + " of " + limit);
            return Map("daily", Map("ticket", used, "ticket_limit", limit));
        }

        /// <summary> The tickets of a mode (by its key) the character used today; the count starts afresh with a new day. </summary>
        static int TicketsUsed(GameCharacter c, string mode)
        {
            if (c.ModeTicketDay != Today) { c.ModeTicketDay = Today; c.ModeTicketsUsed.Clear(); }
            return c.ModeTicketsUsed.TryGetValue(mode, out int used) ? used : 0;
        }
    }
}
