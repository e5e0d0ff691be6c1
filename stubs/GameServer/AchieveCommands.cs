// Stand-in for the game's server: achievements and daily missions (table 52). Their progress is counted
// from what the server keeps of the player's deeds: the days the character came to the village, its
// account's characters, its level, its stage clears and the daily missions it was rewarded for. A reward (the table's) is
// given once, when its progress is reached; a daily mission's once a day.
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
        public readonly HashSet<DateTime> VisitDays = new HashSet<DateTime>();                      // days it came to the village
        public readonly HashSet<int> AchievesRewarded = new HashSet<int>();
        public readonly Dictionary<int, DateTime> DailyRewarded = new Dictionary<int, DateTime>(); // mission, day rewarded
        public int DailyRewardCount;                                                              // daily missions rewarded in all
        public readonly List<DateTime> ClearDays = new List<DateTime>();                          // the day of each stage clear, instant ones too
    }

    public sealed partial class GameService
    {
        public const ServerError AchieveNotReady = (ServerError)9264; // progress not reached, or already rewarded

        const int AchieveTable = 52, DailyCategory = 0;
        const int StateProgress = 2, StateGetReady = 100, StateComplete = 110; // AchieveState

        void AddAchieveCommands()
        {
            On(Protocols.Achievement.AchiveInform, r => Achieves(PlayingCharacter(r), false, null));
            On(Protocols.Achievement.DailyInform, r => Achieves(Visited(PlayingCharacter(r)), true, null));
            On(Protocols.Achievement.AchiveReward, r => RewardAchieves(r, false));
            On(Protocols.Achievement.DailyReward, r => RewardAchieves(r, true));
        }

        static DateTime Today => DateTime.UtcNow.Date;

        static GameCharacter Visited(GameCharacter c)
        {
            lock (c) c.VisitDays.Add(Today);
            return c;
        }

        static bool IsDaily(DataRow row) => Convert.ToInt32(row["code"]) / 10000 - AchieveTable * 1000 == DailyCategory;

        /// <summary> The progress of an AchieveCheckType, from the server's state. </summary>
        int AchieveValue(GameCharacter c, int checkType, bool daily)
        {
            switch (checkType)
            {
                case 1: return daily ? (c.VisitDays.Contains(Today) ? 1 : 0) : c.VisitDays.Count;      // Achieve_GameConnect
                case 2: return _state.CharactersOf(c.UserSeq, c.ServerID).Count;                         // Achieve_CreateCharacter
                case 5: return c.LevelCode - GameState.FirstLevelCode + 1;                               // Achieve_LevelUp
                case 8: return daily ? c.ClearDays.Count(d => d == Today) : c.Stages.Values.Sum(s => s.PlayCount); // Achieve_StageClear
                case 50: return Rows(AchieveTable.ToString()).Count(a => IsDaily(a) && Int(a, "achieve_type") != 50 && Rewarded(c, a)); // Achieve_DailyMissionPage1_Complete
                case 52: return c.DailyRewardCount;                                                      // Achieve_DailyMissionAccumulateCompleteCount
                default: return 0;                                                                       // deeds the server does not count
            }
        }

        bool Rewarded(GameCharacter c, DataRow row)
            => IsDaily(row) ? c.DailyRewarded.TryGetValue(Int(row, "code"), out var day) && day == Today : c.AchievesRewarded.Contains(Int(row, "code"));

        int AchieveState(GameCharacter c, DataRow row)
            => Rewarded(c, row) ? StateComplete
             : AchieveValue(c, Int(row, "achieve_type"), IsDaily(row)) >= Int(row, "complete_value") ? StateGetReady : StateProgress;

        /// <summary> The daily missions or the achievements: each one's progress and state, and how many wait for their reward. </summary>
        Dictionary<string, object> Achieves(GameCharacter c, bool daily, Session rewarded)
        {
            lock (c)
            {
                var rows = Rows(AchieveTable.ToString()).Where(a => IsDaily(a) == daily).ToList();
                var reply = Map("count", rows.Count(a => AchieveState(c, a) == StateGetReady),
                    "achieve", new ArrayList(rows.Select(a => (object)Map("table_code", Int(a, "code"),
                        "value", AchieveValue(c, Int(a, "achieve_type"), daily), "state", AchieveState(c, a))).ToList()));
                if (rewarded != null) reply["property"] = Property(rewarded, c);
                return reply;
            }
        }

        object RewardAchieves(Request r, bool daily)
        {
            GameCharacter c = PlayingCharacter(r);
            var codes = r.Has("table_code") ? r.Fields["table_code"] as ArrayList : null;
            if (codes == null || codes.Count == 0) throw new CommandError(ServerError.BadRequest, "no table_code");
            lock (c)
            {
                var rows = codes.Cast<object>().Select(code => _tables.Tables[AchieveTable.ToString()]?.Rows.Find(Convert.ToInt32(code))).ToList();
                if (rows.Any(a => a == null || IsDaily(a) != daily || AchieveState(c, a) != StateGetReady))
                    throw new CommandError(AchieveNotReady, "achievement not ready: " + string.Join(",", codes.Cast<object>()));
                foreach (DataRow a in rows)
                {
                    GiveReward(r.LoggedIn, c, RewardTypes.IndexOf(Convert.ToString(a["reward_type"])), Int(a, "reward_count"));
                    if (daily) { c.DailyRewarded[Int(a, "code")] = Today; c.DailyRewardCount++; }
                    else c.AchievesRewarded.Add(Int(a, "code"));
                    _log.WriteLine("game server: character " + c.Seq + (daily ? " daily mission " : " achievement ") + Int(a, "code")
                                   + " rewarded: " + a["reward_type"] + " x" + Int(a, "reward_count"));
                }
                return Achieves(c, daily, r.LoggedIn);
            }
        }

        /// <summary> The reward types of table 52 (reward_type), in Constants.RewardType's order. </summary>
        static readonly List<string> RewardTypes = new List<string> { "", "gem", "gold", "herocoin" };

        /// <summary> The display data's achievement and daily mission counters: rewards waiting. </summary>
        Dictionary<string, object> AchieveCounters(GameCharacter c, bool daily) => Map("count", Achieves(c, daily, null)["count"]);
    }
}
