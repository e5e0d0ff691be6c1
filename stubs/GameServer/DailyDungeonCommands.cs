// Stand-in for the game's server: the daily dungeon (Mode.InformDailyDungeon, StartDailyDungeon, ResultDailyDungeon),
// answered from table 75 and what the server keeps of the character. A dungeon type (75 dungeon_type 1-4, the game's
// ModeDailyDungeonConstants.DungeonType + 1) is open on the week days its rows open (day1_open Monday .. day7_open
// Sunday, by the server's clock); its group lists the codes open today, one a difficulty, the tickets used today
// against the type's ticket_limit, and the highest difficulty the character may play (one past the highest cleared).
// A start spends one of the type's tickets for a dungeon open today whose level and difficulty the character has
// reached; with none left it is refused. A result ends the run started: a cleared run (result 1) gives the row's
// reward_exp and its reward_item{n}_code x reward_item{n}_count, and opens the next difficulty; a run left or lost
// gives nothing.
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
        public readonly Dictionary<int, int> DailyDungeonRank = new Dictionary<int, int>();    // by type: the highest difficulty open to play
        public int DailyDungeonPlaying;   // the dungeon of the run started and not yet reported, or 0
    }

    public sealed partial class GameService
    {
        const string DailyDungeonTable = "75";
        const int DailyDungeonTypes = 4, DailyDungeonRewardSlots = 3;

        void AddDailyDungeonCommands()
        {
            On(Protocols.Mode.InformDailyDungeon, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                var groups = Map();
                for (int type = 1; type <= DailyDungeonTypes; type++)
                {
                    List<int> open = DungeonsOpenToday(type).Select(row => Int(row, "code")).ToList();
                    groups["group_" + (type - 1)] = Map("ticket", DailyDungeonTicketsUsed(c, type), "ticket_limit", DailyDungeonTicketLimit(type),
                        "refresh_remain", 0, "clear_max_rank", DailyDungeonRank(c, type), "dayoff", open.Count > 0 ? 1 : 0, "lists", new ArrayList(open));
                }
                _log.WriteLine("game server: character " + c.Seq + " daily dungeons today: " + string.Join("; ", Enumerable.Range(1, DailyDungeonTypes)
                    .Select(t => "type " + t + " " + DungeonsOpenToday(t).Count() + " open, tickets used " + DailyDungeonTicketsUsed(c, t) + " of " + DailyDungeonTicketLimit(t))));
                return Map("daily", groups);
            });
            On(Protocols.Mode.StartDailyDungeon, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                int code = r.Int("round");
                DataRow row = Rows(DailyDungeonTable).FirstOrDefault(d => Int(d, "code") == code)
                    ?? throw new CommandError(ServerError.BadRequest, "daily dungeon: no dungeon " + code);
                int type = Int(row, "dungeon_type");
                List<int> open = DungeonsOpenToday(type).Select(d => Int(d, "code")).ToList();
                if (!open.Contains(code))
                    throw new CommandError(ServerError.BadRequest, "daily dungeon: " + code + " is not open today");
                if (open.IndexOf(code) > DailyDungeonRank(c, type))
                    throw new CommandError(ServerError.BadRequest, "daily dungeon: " + code + "'s difficulty is not open to the character");
                if (Level(c) < Int(row, "need_level"))
                    throw new CommandError(ServerError.BadRequest, "daily dungeon: " + code + " needs level " + Int(row, "need_level"));
                int used = DailyDungeonTicketsUsed(c, type), limit = DailyDungeonTicketLimit(type);
                if (used >= limit)
                    throw new CommandError(ServerError.BadRequest, "daily dungeon: the day's " + limit + " tickets are used");
                c.ModeTicketsUsed[DailyDungeonTickets(type)] = ++used;
                c.DailyDungeonPlaying = code;
                _log.WriteLine("game server: character " + c.Seq + " started daily dungeon " + code + ", tickets used " + used + " of " + limit);
                return Map("ticket", used, "ticket_limit", limit);
            });
            On(Protocols.Mode.ResultDailyDungeon, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                DataRow row = Rows(DailyDungeonTable).FirstOrDefault(d => Int(d, "code") == c.DailyDungeonPlaying)
                    ?? throw new CommandError(ServerError.BadRequest, "daily dungeon: no run started");
                c.DailyDungeonPlaying = 0;
                int normal = r.Int("normal_monster_count"), elite = r.Int("elite_monster_count"), boss = r.Int("boss_monster_count");
                if (normal < 0 || elite < 0 || boss < 0)
                    throw new CommandError(ServerError.BadRequest, "daily dungeon: negative kill counts");
                int score = normal * Int(row, "normal_monster_score") + elite * Int(row, "elite_monster_score") + boss * Int(row, "boss_monster_score");
                bool cleared = r.Int("result") == 1;
                int exp = 0;
                var reward = Map("receive", new ArrayList());
                var inven = Map();
                if (cleared)
                {
                    exp = Int(row, "reward_exp");
                    GainExp(c, exp);
                    for (int n = 1; n <= DailyDungeonRewardSlots; n++)
                    {
                        int item = Int(row, "reward_item" + n + "_code"), count = Int(row, "reward_item" + n + "_count");
                        if (item <= 0 || count <= 0) continue;
                        Merge(inven, Changed(Give(c, item, count)));
                        ((ArrayList)reward["receive"]).Add(Map("item_code", item, "item_count", count));
                    }
                    reward["inven"] = inven;
                    int type = Int(row, "dungeon_type");
                    List<int> open = DungeonsOpenToday(type).Select(d => Int(d, "code")).ToList();
                    c.DailyDungeonRank[type] = Math.Max(DailyDungeonRank(c, type), Math.Min(open.IndexOf(Int(row, "code")) + 1, open.Count - 1));
                }
                _log.WriteLine("game server: character " + c.Seq + " daily dungeon " + Int(row, "code") + (cleared ? " cleared" : " left") + ", score " + score
                    + ", exp +" + exp + ", items: " + string.Join(", ", ((ArrayList)reward["receive"]).Cast<Dictionary<string, object>>()
                        .Select(i => i["item_code"] + " x" + i["item_count"]).DefaultIfEmpty("none")));
                return Map("point", Map("normal_score", score, "special_score", 0),
                    "monsters", Map("normal_monster", normal, "elite_monster", elite, "boss_monster", boss),
                    "exp", exp, "gold", 0, "powder", 0, "reward", reward);
            });
        }

        /// <summary> A dungeon type's rows open on the server's week day, in the order of their codes (the difficulties). </summary>
        IEnumerable<DataRow> DungeonsOpenToday(int type)
        {
            int day = ((int)Today.DayOfWeek + 6) % 7 + 1; // Monday 1 .. Sunday 7, as day{N}_open counts
            return Rows(DailyDungeonTable).Where(d => Int(d, "dungeon_type") == type && Int(d, "day" + day + "_open") == 1).OrderBy(d => Int(d, "code"));
        }

        /// <summary> A dungeon type's tickets a day: its rows' ticket_limit. </summary>
        int DailyDungeonTicketLimit(int type)
            => Rows(DailyDungeonTable).Where(d => Int(d, "dungeon_type") == type).Select(d => Int(d, "ticket_limit")).DefaultIfEmpty(0).Max();

        /// <summary> A dungeon type's tickets used today, among the mode tickets (ModeCommands.cs). </summary>
        static int DailyDungeonTicketsUsed(GameCharacter c, int type) => TicketsUsed(c, DailyDungeonTickets(type));

        static string DailyDungeonTickets(int type) => "daily_dungeon_" + type;

        static int DailyDungeonRank(GameCharacter c, int type) => c.DailyDungeonRank.TryGetValue(type, out int rank) ? rank : 0;
    }
}
