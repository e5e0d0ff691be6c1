/*
 * Holds fixed connection settings and the string keys that name fields in stage request and
 * response dictionaries. Every member is a compile-time or read-only constant, so nothing here
 * holds state and callers only read the values.
 */
using UnityEngine;

namespace Constants.Networks
{
    public class WebConstant
    {
        /// <summary>
        /// Connection timeout kept as a float; its unit is set by the code that reads it.
        /// </summary>
        public const float ServerConnectionTimeOut = 60.0f;
        public const int MaxPacketRetryCount = 3;
        /// <summary>
        /// 102400 is exactly 100 * 1024, so the packet size ceiling is 100 KiB.
        /// </summary>
        public const int MaxPacketSize = 102400;
        /// <summary>
        /// Declared static readonly rather than const, so the value is read at run time and is not
        /// copied into the assemblies that reference it, as const values are.
        /// </summary>
        public static readonly string ServiceAddress = "https://game-server.example";
        public static readonly string ServiceAddressCheat = string.Empty;
        public static readonly string dataField = "DATA";
    }

    /// <summary>
    /// Key names for stage messages. The string values are the field names on the wire, so changing
    /// one breaks the match with the other side of the protocol even if every member name stays the
    /// same.
    /// </summary>
    public class ProtocolKeyStage
    {
        public const string StageCode = "stage_code";
        public const string StageIdx = "stage_idx";
        /// <summary>
        /// Buff keys come in numbered pairs: buff1_use goes with buff1_code, and buff2_use with
        /// buff2_code.
        /// </summary>
        public const string BuffUse1 = "buff1_use";
        public const string BuffUse2 = "buff2_use";
        public const string BuffCode1 = "buff1_code";
        public const string BuffCode2 = "buff2_code";

        public const string SkipItem = "skip_item";
        public const string SkipItemUsed = "skip_item_used";
        public const string BuyTicket = "buy_ticket";
        public const string RewardInfo = "reward_info";

        /// <summary>
        /// The numbered keys below, for boxes, clear rewards and achievements, follow one pattern:
        /// one key per slot, counted from 1.
        /// </summary>
        public const string MonsterReward = "monster";
        public const string SubBossReward = "subboss";
        public const string BossReward = "boss";
        public const string TreasureBox = "treasurebox";
        public const string Box1 = "box1";
        public const string Box2 = "box2";
        public const string TreasureBox1 = "treasurebox1";
        public const string TreasureBox2 = "treasurebox2";
        public const string ClearGold = "clear_gold";
        public const string ClearExp = "clear_xp";
        public const string ExpNormal = "normal";
        public const string ExpParagon = "paragon";
        public const string ClearReward = "clear_reward";
        public const string ClearReward1 = "clear_reward1";
        public const string ClearReward2 = "clear_reward2";
        public const string ClearReward3 = "clear_reward3";
        public const string ClearReward4 = "clear_reward4";
        public const string StageEnterIndex = "stage_enter_idx";
        public const string Reward = "reward";
        public const string RewardCount = "reward_count";
        public const string DropCount = "drop_count";
        public const string RewardItem = "reward_item";
        public const string StageAchieve1 = "stage_achieve1";
        public const string StageAchieve2 = "stage_achieve2";
        public const string StageAchieve3 = "stage_achieve3";
        public const string StageTicketCount = "stage_ticket_count";
        /// <summary>
        /// The member name drops the word daily that the wire value keeps, so search by value when
        /// tracing this key.
        /// </summary>
        public const string StageTicketBuyCount = "stage_ticket_daily_buy_count";
        /// <summary>
        /// Here too the wire value, drop_item, differs from the member name, as does
        /// reward_area_code on the next line.
        /// </summary>
        public const string StageClearResultItem = "drop_item";
        public const string ChapterRewardCode = "reward_area_code";
        public const string DungeonReviveCount = "dungeon_revival_count";
        public const string FreeReviveCount = "free_revival_count";

        public const string PartyPlay = "party_play";
        public const string PartyCondition = "party_condition";
        public const string RewardTargetSeq = "reward_target_seq";
        public const string FriendCall = "friend_call";
        public const string Monsters = "monsters";
        public const string MonsterCode = "monster_code";
        public const string MonsterCount = "monster_count";
        public const string BuffRage = "buff_rage";
        public const string UsePotion = "use_potion";
        public const string UsePet = "use_pet";
    }
}
