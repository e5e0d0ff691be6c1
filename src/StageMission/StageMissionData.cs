/*
 * Stage mission enums: a mission's progress state, a type with two levels of subtype, a check
 * pattern and check timing, the data kinds for hit and HP checks, and a reward's unlock state.
 * StageMission.eState and StageMission.Reward.eState share a name, so code using both must qualify
 * them.
 */
using System;
using UnityEngine;
using StageMission.DataSet;

namespace StageMission
{
    public enum eState
    {
        None = 0,
        Process,
        Complete,
        Fail,
        /// <summary>
        /// Max is 4, one past Fail.
        /// </summary>
        Max,
    }

    namespace DataSet
    {

        public enum eType
        {
            None = 0,
            Count,
            Sub,
            Max
        }

        public enum eSubType1
        {
            None = 0,
            Potion,
            Object,
            Action,
            Etc,
            Max
        }

        /// <summary>
        /// Codes are grouped in hundreds that line up with eSubType1 values: 101 to 103 under
        /// Potion (1), 201 to 203 under Object (2), 301 to 308 under Action (3), and 401 to 404
        /// under Etc (4).
        /// </summary>
        public enum eSubType2
        {
            None = 0,
            //Potion
            HP_Potion = 101,
            MP_Potion = 102,
            All_Potion = 103,

            //Object
            TreasureBox = 201,
            MonsterKill = 202,
            PropDestroy = 203,

            //Action
            Skill = 301,
            Rolling = 302,
            Combo = 303,
            Feber = 304,
            PetSkill = 305,
            Death = 306,
            ConditionChange = 307,
            Hit = 308,

            //Etc
            Time = 401,
            Buff = 402,
            HpCheck = 403,
            PartyPlay = 404
        }

        public enum eCheckPattern
        {
            /// <summary>
            /// Check patterns start at 1, so 0 matches neither.
            /// </summary>
            Positive = 1,
            Negative = 2,
        }

        public enum eCheck_Point
        {
            /// <summary>
            /// Constantly is 0, the default when no check point is set.
            /// </summary>
            Constantly = 0,
            EndOnly = 1,
        }

        public enum eHitDataType
        {
            None = 0,
            Monster,
            Trap,
            All,
            Max
        }

        public enum eHpCheckDataType
        {
            /// <summary>
            /// HP check data starts at MyHero 0 and has no None member, unlike eHitDataType.
            /// </summary>
            MyHero = 0,
            Npc,
            StageObject,
            Max
        }

    }

    namespace Reward
    {

        public enum eState
        {
            /// <summary>
            /// Lock is 0, the default for a reward state.
            /// </summary>
            Lock = 0,
            UnLock,
            Rewarded,
        }

    }
}
