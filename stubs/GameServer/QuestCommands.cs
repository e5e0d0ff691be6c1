// Stand-in for the game's server: the character's quests (table 50) and hero training (table 51).
// Quests: the first ones of the table (those no other quest leads to) are open for a new character;
// accepting one starts it, an NPC talk it asks for completes it, its reward (the table's) is given once
// and only when it is complete, and the quests it leads to open. Training: the character's training
// starts when it is first asked for; its jobs (one a day, table 51 training_number) are done as the
// server's clock passes their day (a day is ServerSettings.TrainingDaySeconds), and each reward is given
// once, and only when its job is done.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    /// <summary> A quest a character holds: its condition (QuestConstants.QuestState: 1 given, 2 in
    /// progress, 100 complete) and the progress of its three conditions. </summary>
    public sealed class HeldQuest
    {
        public int Code;
        public int Condition = QuestGiven;
        public readonly int[] Values = new int[3];

        public const int QuestGiven = 1, QuestProgress = 2, QuestComplete = 100;
    }

    public sealed partial class GameCharacter
    {
        public readonly Dictionary<int, HeldQuest> Quests = new Dictionary<int, HeldQuest>();
        public readonly HashSet<int> QuestsRewarded = new HashSet<int>();
        public bool QuestsOpened;
        public DateTime? TrainingStart;
        public readonly HashSet<int> TrainingRewarded = new HashSet<int>();
    }

    public sealed partial class GameService
    {
        public const ServerError QuestNotHeld = (ServerError)9261;    // no such quest held
        public const ServerError QuestNotDone = (ServerError)9262;    // not in the state the request needs
        public const ServerError TrainingNotDone = (ServerError)9263; // the training job's time has not passed

        const int TalkingNpc = 90;                    // QuestConstants.QuestCompleteType.Talking_Npc
        const int TrainingStateFailed = 0, TrainingStateIng = 1, TrainingStateComplete = 2, TrainingStateReward = 3, TrainingStateNone = -1;

        void AddQuestCommands()
        {
            On(Protocols.Quest.QuestInforms, r => Map("quests", new ArrayList(Quests(PlayingCharacter(r)).Select(q => (object)QuestData(q)).ToList())));
            On(Protocols.Quest.QuestAccept, r => AcceptQuest(PlayingCharacter(r), r.Int("quest_code"), false));
            On(Protocols.Quest.QuestAcceptNpc, r => AcceptQuest(PlayingCharacter(r), r.Int("quest_code"), true));
            On(Protocols.Quest.QuestReward, r => RewardQuest(r.LoggedIn, PlayingCharacter(r), r.Int("quest_code")));
            On(Protocols.Quest.TrainingInforms, r => TrainingData(PlayingCharacter(r)));
            On(Protocols.Quest.TrainingDisplay, r => { PlayingCharacter(r); return TrainingDisplay(); });
            On(Protocols.Quest.TrainingReward, r => RewardTraining(r.LoggedIn, PlayingCharacter(r), r.Int("code")));
            AddAchieveCommands();
            AddEventCommands();
        }

        // ---- quests ----

        /// <summary> The quests of table 50 (not the tutorials, sort type 0) that open by themselves: none leads to them. </summary>
        IEnumerable<DataRow> FirstQuests()
        {
            var quests = Rows("50").Where(q => Int(q, "sort_type") != 0).ToList();
            var next = new HashSet<int>(quests.SelectMany(q => Enumerable.Range(1, 4).Select(i => Int(q, "next_quest_" + i))));
            return quests.Where(q => !next.Contains(Int(q, "code")));
        }

        List<HeldQuest> Quests(GameCharacter c)
        {
            lock (c)
            {
                if (!c.QuestsOpened)
                {
                    c.QuestsOpened = true;
                    foreach (DataRow row in FirstQuests()) c.Quests[Int(row, "code")] = new HeldQuest { Code = Int(row, "code") };
                }
                return c.Quests.Values.OrderBy(q => q.Code).ToList();
            }
        }

        static Dictionary<string, object> QuestData(HeldQuest q) => Map(
            "quest_code", q.Code, "quest_condition", q.Condition,
            "require_value1", q.Values[0], "require_value2", q.Values[1], "require_value3", q.Values[2]);

        HeldQuest Held(GameCharacter c, int code)
        {
            Quests(c);
            return c.Quests.TryGetValue(code, out var q) ? q : throw new CommandError(QuestNotHeld, "quest " + code + " is not held");
        }

        DataRow QuestRow(int code) => _tables.Tables["50"].Rows.Find(code);

        /// <summary> A given quest is started; an NPC talk completes the started quest whose condition it is. </summary>
        object AcceptQuest(GameCharacter c, int code, bool npc)
        {
            lock (c)
            {
                HeldQuest q = Held(c, code);
                DataRow row = QuestRow(code);
                if (!npc)
                {
                    if (q.Condition != HeldQuest.QuestGiven) throw new CommandError(QuestNotDone, "quest " + code + " was already accepted");
                    q.Condition = HeldQuest.QuestProgress;
                }
                else
                {
                    if (q.Condition != HeldQuest.QuestProgress) throw new CommandError(QuestNotDone, "quest " + code + " is not in progress");
                    for (int i = 1; i <= 3; i++)
                        if (Int(row, "quest_complete_type_" + i) == TalkingNpc) q.Values[i - 1] = Math.Max(1, Int(row, "complete_value_" + i));
                    if (Enumerable.Range(1, 3).All(i => Int(row, "quest_complete_type_" + i) == 0 || q.Values[i - 1] >= Int(row, "complete_value_" + i)))
                        q.Condition = HeldQuest.QuestComplete;
                }
                _log.WriteLine("game server: character " + c.Seq + " quest " + code + " condition " + q.Condition);
                return Map("quest", Map("quest_code", code, "quest_condition", q.Condition));
            }
        }

        /// <summary> The table's reward of a complete quest, once; the quests it leads to open. </summary>
        object RewardQuest(Session session, GameCharacter c, int code)
        {
            lock (c)
            {
                HeldQuest q = Held(c, code);
                if (q.Condition != HeldQuest.QuestComplete || c.QuestsRewarded.Contains(code))
                    throw new CommandError(QuestNotDone, "quest " + code + " is not complete");
                DataRow row = QuestRow(code);
                int exp = Int(row, "get_xp"), gem = Int(row, "get_gem"), gold = Int(row, "get_gold"), coin = Int(row, "get_coin");
                c.Exp += exp;
                c.Gold += gold;
                c.HeroCoin += coin;
                session.Account.GiveFreeGems(gem);
                c.QuestsRewarded.Add(code);
                c.Quests.Remove(code);
                var reply = Map("quest_code", code, "exp", exp, "cash", gem, "gold", gold, "hero_coin", coin);
                int item = Int(row, "get_item");
                if (item > 0)
                    reply["item_add"] = Map("item", List(ItemData(Give(c, item, Math.Max(1, Int(row, "get_item_count"))))));
                for (int i = 1; i <= 4; i++)
                {
                    int next = Int(row, "next_quest_" + i);
                    if (next > 0 && QuestRow(next) != null && !c.QuestsRewarded.Contains(next)) c.Quests[next] = new HeldQuest { Code = next };
                }
                _log.WriteLine("game server: character " + c.Seq + " quest " + code + " rewarded: exp " + exp + ", gold " + gold + ", gems " + gem + ", hero coins " + coin);
                return reply;
            }
        }

        /// <summary> The display data's quest counters: quests given and not yet accepted, and quests complete. </summary>
        Dictionary<string, object> QuestCounters(GameCharacter c)
        {
            var quests = Quests(c);
            return Map("create", quests.Count(q => q.Condition == HeldQuest.QuestGiven), "complate", quests.Count(q => q.Condition == HeldQuest.QuestComplete));
        }

        // ---- hero training ----

        /// <summary> The training jobs (table 51), in the order of their day. </summary>
        List<DataRow> TrainingRows() => Rows("51").OrderBy(t => Int(t, "training_number")).ToList();

        /// <summary> The day of the training the server's clock is in (1 on the day it started). </summary>
        int TrainingDay(GameCharacter c, out int remainSeconds)
        {
            double seconds = (DateTime.UtcNow - c.TrainingStart.Value).TotalSeconds;
            int day = (int)(seconds / _settings.TrainingDaySeconds);
            remainSeconds = (int)Math.Ceiling((day + 1) * (double)_settings.TrainingDaySeconds - seconds);
            return day + 1;
        }

        /// <summary> A job is done when its day has passed; its state as UITrainingListItem shows it. </summary>
        int TrainingState(GameCharacter c, DataRow row, int day)
        {
            int number = Int(row, "training_number");
            if (c.TrainingRewarded.Contains(Int(row, "code"))) return TrainingStateReward;
            if (number < day) return TrainingStateComplete;
            return number == day ? TrainingStateIng : TrainingStateNone;
        }

        Dictionary<string, object> TrainingJob(GameCharacter c, DataRow row, int day) => Map(
            "code", Int(row, "code"), "complete", TrainingState(c, row, day) >= TrainingStateComplete ? Int(row, "complete_value") : 0,
            "state", TrainingState(c, row, day), "num", Int(row, "training_number"));

        object TrainingData(GameCharacter c)
        {
            lock (c)
            {
                if (c.TrainingStart == null)
                {
                    c.TrainingStart = DateTime.UtcNow;
                    _log.WriteLine("game server: character " + c.Seq + " training started, a day is " + _settings.TrainingDaySeconds + " s");
                }
                int day = TrainingDay(c, out int remain);
                var jobs = new ArrayList(TrainingRows().Select(t => (object)TrainingJob(c, t, day)).ToList());
                return Map("training", List(jobs), "remain", remain, "daily", day);
            }
        }

        static Dictionary<string, object> TrainingDisplay() => Map("training_flag", 1);

        object RewardTraining(Session session, GameCharacter c, int code)
        {
            lock (c)
            {
                DataRow row = TrainingRows().FirstOrDefault(t => Int(t, "code") == code)
                              ?? throw new CommandError(ServerError.BadRequest, "no training " + code);
                if (c.TrainingStart == null || TrainingState(c, row, TrainingDay(c, out _)) != TrainingStateComplete)
                    throw new CommandError(TrainingNotDone, "training " + code + " is not done");
                GiveReward(session, c, Int(row, "get_type"), Int(row, "get_count"));
                c.TrainingRewarded.Add(code);
                _log.WriteLine("game server: character " + c.Seq + " training " + code + " rewarded: " + (Constants.RewardType)Int(row, "get_type") + " x" + Int(row, "get_count"));
                return Map("training", TrainingJob(c, row, TrainingDay(c, out _)), "property", Property(session, c));
            }
        }

        /// <summary> A reward of a Constants.RewardType in currency; gems are given free (the cash log). </summary>
        static void GiveReward(Session session, GameCharacter c, int type, int count)
        {
            if (type == (int)Constants.RewardType.Gem) session.Account.GiveFreeGems(count);
            else Currency(session, c, type) += count;
        }

        /// <summary> The held currency of a Constants.RewardType the server keeps (gold, gems, hero coins, powder, premium powder; the shops'
        /// PvP coins, league coins (async PvP's), guild coins and friend points). </summary>
        static ref int Currency(Session session, GameCharacter c, int type)
        {
            switch ((Constants.RewardType)type)
            {
                case Constants.RewardType.Gold: return ref c.Gold;
                case Constants.RewardType.Gem: return ref session.Account.Cash;
                case Constants.RewardType.HeroCoin: return ref c.HeroCoin;
                case Constants.RewardType.FairyPowder: return ref c.Powder;
                case Constants.RewardType.LuxuryFairyPowder: return ref c.PremiumPowder;
                case Constants.RewardType.PVPCoin: return ref c.PvpCoin;
                case Constants.RewardType.AsyncPVPCoin: return ref c.AsyncLeagueCoin;
                case Constants.RewardType.GuildCoin: return ref c.GuildCoin;
                case Constants.RewardType.FriendPoint: return ref c.FriendPoint;
                default: throw new CommandError(ServerError.BadRequest, "reward type " + type + " is not kept");
            }
        }

        /// <summary> The currencies as ItemManager.ParseGoldData reads a "property" block. </summary>
        static Dictionary<string, object> Property(Session session, GameCharacter c) => Map(
            "gem", session.Account.Cash, "gold", c.Gold, "hero_coin", c.HeroCoin, "fairy_powder", c.Powder, "luxury_fairy_powder", c.PremiumPowder,
            "sync_pvp_coin", c.PvpCoin, "async_pvp_league_coin", c.AsyncLeagueCoin, "guild_coin", c.GuildCoin, "friend_coin", c.FriendPoint);
    }
}
