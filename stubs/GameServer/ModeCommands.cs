// Stand-in for the game's server: the modes (Mode.*). Boss relay's screen (Mode.InformBossRelays) is
// answered from what the server keeps of the character: the relay tickets used today against the day's
// limit (its VIP row's bossrelay_count, table 39), and a start spends one (Mode.StartBossRelay); a run's result
// (Mode.ResultBossRelay) scores the bosses killed by the league's rows of table 74, gives the row reached as a pocket
// and adds the score to the season's points. Its ranking lists are made in RankingCommands.cs, and the season ends
// with the month. Infinity's screen (Mode.InformInfinites) is answered likewise (the limit: infinite_count), its start
// not served (so no ticket spent, no points, and its ranking lists are empty).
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
    }

    public sealed partial class GameService
    {
        const string BossRelayTickets = "bossrelay_count", InfinityTickets = "infinite_count"; // table 39: a mode's tickets a day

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
                var (used, limit) = TicketsToday(r, c, BossRelayTickets);
                if (used >= limit)
                    throw new CommandError(ServerError.BadRequest, "boss relay: the day's " + limit + " tickets are used");
                c.ModeTicketsUsed[BossRelayTickets] = ++used;
                c.BossRelayPlaying = true;
                _log.WriteLine("game server: character " + c.Seq + " started boss relay, tickets used " + used + " of " + limit);
                return Map("daily", Map("ticket", used, "ticket_limit", limit));
            });
            // Infinity's screen (UIInfinityController.EnterInfinity): the day's tickets; a run starts at round 1.
            On(Protocols.Mode.InformInfinites, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                var (used, limit) = TicketsToday(r, c, InfinityTickets);
                _log.WriteLine("game server: character " + c.Seq + " infinity tickets used " + used + " of " + limit);
                return Map("lists", Map("total", new ArrayList(), "friend", new ArrayList()),
                    "daily", Map("ticket", used, "ticket_limit", limit,
                        "refresh_remain", 0, "purchase_ticket", 0, "purchase_ticket_limit", 0),
                    "start_round", 1, "current_season", Map("remain", SeasonDaysLeft()));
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

        /// <summary> The tickets of a mode (by its key) the character used today; the count starts afresh with a new day. </summary>
        static int TicketsUsed(GameCharacter c, string mode)
        {
            if (c.ModeTicketDay != Today) { c.ModeTicketDay = Today; c.ModeTicketsUsed.Clear(); }
            return c.ModeTicketsUsed.TryGetValue(mode, out int used) ? used : 0;
        }
    }
}
