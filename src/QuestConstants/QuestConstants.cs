/*
 * Quest constants: stream types, quest state, completion conditions with fixed numeric codes,
 * interaction and owner types, UI visibility, condition operators, and fixed counts and tutorial
 * quest codes. The completion codes are set one by one rather than in sequence, so each value must
 * be read from its own member.
 */
using UnityEngine;

namespace QuestConstants
{
    public enum QuestStreamType
    {
        Tutorial,
        Main,
        Sub,
    }

    public enum QuestState
    {
        None,
        Give,
        Progress,
        /// <summary>
        /// Complete jumps to 100, while None, Give and Progress take 0 to 2.
        /// </summary>
        Complete = 100,
    }

    public enum QuestCompleteType
    {
        /// <summary>
        /// None is 0; every other code is set explicitly and not in numeric order, e.g. Talking_Npc
        /// 90 is listed before Stage_Clear 8.
        /// </summary>
        None,
        Talking_Npc = 90,
        Stage_Clear = 8,
        Kill_Monster = 15,
        Item_Extract_All = 30,
        /// <summary>
        /// The per-grade extract codes run from 69 to 73, apart from Item_Extract_All at 30.
        /// </summary>
        Item_Extract_Green = 69,
        Item_Extract_Blue = 70,
        Item_Extract_Purple = 71,
        Item_Extract_Gold = 72,
        Item_Extract_Red = 73,
        Item_Levelup = 31,
        Item_Evolve_All = 32,
        Item_Evolve_B = 33,
        Item_Evolve_A = 34,
        Item_Evolve_S = 35,
        Item_Evolve_SS = 36,
        Item_Evolve_SSS = 37,
        Item_Enchant = 38,
        Item_OptionChange = 39,
        Skill_Levelup = 17,
        Skill_Evolve_All = 18,
        Pet_Levelup = 23,
        Pet_Evolve_All = 24,
        Pet_Evolve_Green = 74,
        Pet_Evolve_Blue = 75,
        Pet_Evolve_Purple = 76,
        Pet_Evolve_Orange = 77,
        Pet_Enchant_All = 25,
        /// <summary>
        /// The per-level pet enchant codes run from 78 to 81, apart from Pet_Enchant_All at 25.
        /// </summary>
        Pet_Enchant_2 = 78,
        Pet_Enchant_3 = 79,
        Pet_Enchant_4 = 80,
        Pet_Enchant_5 = 81,
        Rune_Compose_All = 20,
        Rune_Compose_D = 82,
        Rune_Compose_C = 83,
        Rune_Compose_B = 84,
        Rune_Compose_A = 85,
        Rune_Compose_S = 86,
        Rune_Compose_SS = 87,
        Rune_Compose_SSS = 88,
        Play_InfiniteBattel = 44,
        Play_BossRelay = 46,
        Play_BossRaid = 48,
        Play_SyncPvP = 42,
        /// <summary>
        /// The two async PvP codes are 40 and 41, beside sync PvP at 42.
        /// </summary>
        Play_AsyncPvP_1 = 40,
        Play_AsyncPvP_2 = 41,
        Play_DailyDungeon = 89,
    }

    public enum QuestInteractionType
    {
        Give,
        Confirm,
        /// <summary>
        /// Count is 2, one past Confirm.
        /// </summary>
        Count
    }

    public enum QuestOwnerType
    {
        User,
        Character,
    }

    public enum QuestShowUI
    {
        UnVisible,
        Visible,
    }

    public enum OperatorType
    {
        And,
        Or,
    }

    public struct QuestConstantInfo
    {
        public const int _QuestCount = 3;
        public const int _QuestEventCount = 2;

        /// <summary>
        /// The default tutorial quest code is one below the first tutorial quest code.
        /// </summary>
        public const int _DefaultTutorialQuestCode = 500100001;
        public const int _FirstTutorialQuestCode = 500100002;
    }

}
