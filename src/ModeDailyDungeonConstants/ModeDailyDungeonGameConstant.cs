/*
 * Daily dungeon mode constants: weekdays from Monday, the mode's states, dungeon and difficulty
 * types, spawn object kinds and result types.
 */
using UnityEngine;

namespace ModeDailyDungeonConstants
{
    public enum TodayType
    {
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Sunday,
        /// <summary>
        /// Count ends up as 7, one past Sunday at 6.
        /// </summary>
        Count,
    }

    public enum ModeDailyDungeonStateType
    {
        None = 0,
        Init,
        WaitAssetBundleLoaded,
        Ready,
        Start,
        Play,
        TimeOver,
        HeroDie,
        FailDefenseObject,
        GameOver,

    }
    public enum DungeonType
    {
        Gold = 0,
        Powder,
        Material_1,
        Material_2,

    }

    public enum DungeonDifficultyType
    {
        /// <summary>
        /// Difficulty values rise from C at 0 to SSS at 5.
        /// </summary>
        C = 0,
        B,
        A,
        S,
        SS,
        SSS,

    }

    public enum SpawnObjectType
    {
        Special_Monster,
        Lucky_Prob,
        Boss,
        SpawnCircle1,
        SpawnCircle2,
        DefenseObject,
        /// <summary>
        /// Max is 6, one past DefenseObject at 5.
        /// </summary>
        Max,
    }

    public enum ResultType
    {
        GameEndAlert = 0,
        GameSuccess,
        GameFail
    }

}
