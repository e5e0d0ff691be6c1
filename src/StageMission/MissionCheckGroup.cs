/*
 * Condition checkers turn live stage-play counters into a mission eState. StageConditionBase
 * stores the raw table fields and reports Process on both the periodic refresh and the
 * end-of-stage check. CountMission reads one counter, chosen by _Type, _subType and sometimes
 * _objectData, from the FieldPlayManager, CharacterManager or StageManager singletons. It then
 * compares that counter to _count with a Positive or Negative pattern. SubMission mirrors the
 * stage's sub-mission flag. Complete, Fail, Process and Reset are virtual wrappers around the
 * state values.
 */
namespace StageMission
{
    namespace Checker
    {
        public class StageConditionBase
        {
            /// <summary>
            /// These are raw table ints that subclasses cast to DataSet enums. _Type picks the
            /// eSubType1 family, _subType the eSubType2 counter, _objectData refines Hit and
            /// HpCheck, _checkPattern is the comparison, _count the target, and _checkPoint 1 means
            /// decide only at the end.
            /// </summary>
            protected int _Type;
            protected int _subType;
            protected int _objectData;
            protected int _checkPattern;
            protected int _count;
            protected int _checkPoint;
            public StageConditionBase(int type, int subType, int data, int pattern, int Count, int CheckPoint)
            {
                _Type = type;
                _subType = subType;
                _objectData = data;
                _checkPattern = pattern;
                _count = Count;
                _checkPoint = CheckPoint;
            }
            /// <summary>
            /// Called repeatedly during play. The base always reports Process, so a plain base
            /// checker never finishes.
            /// </summary>
            public virtual eState ConditionRefresh()
            {
                return Process();
            }
            /// <summary>
            /// Called once when the stage ends. The base still reports Process here.
            /// </summary>
            public virtual eState ConditionEndCheck()
            {
                return Process();
            }
            protected virtual int GetCheckValue()
            {
                return 0;
            }
            protected virtual eState Complete()
            {
                return eState.Complete;
            }
            protected virtual eState Fail()
            {
                return eState.Fail;
            }
            protected virtual eState Process()
            {
                return eState.Process;
            }
            protected virtual eState Reset()
            {
                return eState.None;
            }
        }

        public class CountMission : StageConditionBase
        {
            public CountMission(int type, int subType, int data, int pattern, int Count, int CheckPoint)
                : base(type, subType, data, pattern, Count, CheckPoint)
            {
            }
            /// <summary>
            /// With _checkPoint 1 the result is held back until ConditionEndCheck, so the live
            /// check always stays Process.
            /// </summary>
            public override eState ConditionRefresh()
            {
                if (_checkPoint == 1)
                    return Process();
                else
                {
                    int nowCount = GetCheckValue();
                    switch ((DataSet.eCheckPattern)_checkPattern)
                    {
                        // Positive completes as soon as the counter reaches the target; for
                        // example, with a target of 10 kills, the 10th kill gives Complete. Below
                        // the target it keeps Process until the end check.
                        case DataSet.eCheckPattern.Positive: if (nowCount >= _count) return Complete(); break;
                        // Negative fails as soon as the counter exceeds the limit; with a limit of
                        // 2 potions, the third gives Fail. Staying within the limit never
                        // completes early, because it could still be passed.
                        case DataSet.eCheckPattern.Negative: if (nowCount > _count) return Fail(); break;
                    }
                }
                // Also reached when the pattern matches neither case.
                return Process();
            }
            /// <summary>
            /// The end check settles both patterns. Positive with 7 of 10 gives Fail, and Negative
            /// with 2 against a limit of 2 gives Complete. Only an unknown pattern returns Process.
            /// </summary>
            public override eState ConditionEndCheck()
            {
                int nowCount = GetCheckValue();
                switch ((DataSet.eCheckPattern)_checkPattern)
                {
                    case DataSet.eCheckPattern.Positive: return nowCount >= _count ? Complete() : Fail();
                    case DataSet.eCheckPattern.Negative: return nowCount > _count ? Fail() : Complete();
                }
                return Process();
            }
            /// <summary>
            /// An unmatched _Type leaves the count at 0. At the end, that fails a Positive target
            /// above 0 and passes a Negative mission with a non-negative limit.
            /// </summary>
            protected override int GetCheckValue()
            {
                int count = 0;
                switch ((DataSet.eSubType1)_Type)
                {
                    case DataSet.eSubType1.Potion:
                        count = GetPotionCheckValue();
                        break;
                    case DataSet.eSubType1.Object:
                        count = GetObjectCheckValue();
                        break;
                    case DataSet.eSubType1.Action:
                        count = GetActionCheckValue();
                        break;
                    case DataSet.eSubType1.Etc:
                        count = GetEtcCheckValue();
                        break;
                }
                return count;
            }

            private int GetPotionCheckValue()
            {
                int count = 0;
                switch ((DataSet.eSubType2)_subType)
                {
                    case DataSet.eSubType2.HP_Potion: count = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._UseHpPotionCount; break;
                    case DataSet.eSubType2.MP_Potion: count = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._UseMpPotionCount; break;
                    // All_Potion uses the play info's total counter instead of one potion kind.
                    case DataSet.eSubType2.All_Potion: count = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.GetUseTotalPotionCount(); break;
                }
                return count;
            }
            private int GetObjectCheckValue()
            {
                int count = 0;
                switch ((DataSet.eSubType2)_subType)
                {
                    case DataSet.eSubType2.TreasureBox: count = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._TakeTreasureBoxCount; break;
                    case DataSet.eSubType2.MonsterKill: count = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._MonsterKillCount; break;
                    case DataSet.eSubType2.PropDestroy: count = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._PropDestroyCount; break;
                }
                return count;
            }
            private int GetActionCheckValue()
            {
                int count = 0;
                switch ((DataSet.eSubType2)_subType)
                {
                    case DataSet.eSubType2.Skill: count = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._useSkillCount; break;
                    case DataSet.eSubType2.Rolling: count = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._useRollingCount; break;
                    // Combo reads the best combo reached, so Positive means reaching at least that
                    // combo once.
                    case DataSet.eSubType2.Combo: count = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._MaximumCombo; break;
                    case DataSet.eSubType2.Feber: count = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._useFeverCount; break;
                    case DataSet.eSubType2.PetSkill: count = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._usePetSkillCount; break;
                    // Death comes from the hero object in CharacterManager, not from the stage
                    // play info.
                    case DataSet.eSubType2.Death: count = SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroDeadCount; break;
                    case DataSet.eSubType2.ConditionChange: count = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._ConditionChangeCount; break;
                    case DataSet.eSubType2.Hit:
                        // Hit is split further by _objectData into monster, trap or total hits;
                        // any other value leaves 0.
                        switch ((DataSet.eHitDataType)_objectData)
                        {
                            case DataSet.eHitDataType.Monster: count = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._MonsterHitCount; break;
                            case DataSet.eHitDataType.Trap: count = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._TrapHitCount; break;
                            case DataSet.eHitDataType.All: count = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.TotalHitCount(); break;
                        }
                        break;
                }
                return count;
            }
            private int GetEtcCheckValue()
            {
                int count = 0;
                switch ((DataSet.eSubType2)_subType)
                {
                    // Time compares GetClearTime with _count, so a Negative pattern fails once
                    // that value exceeds the limit.
                    case DataSet.eSubType2.Time: count = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.GetClearTime(); break;
                    case DataSet.eSubType2.Buff: count = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._useBuffCount; break;
                    // PartyPlay becomes 1 or 0. Positive with target 1 therefore requires party
                    // play, and Negative with limit 0 requires solo play.
                    case DataSet.eSubType2.PartyPlay: count = SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay ? 1 :  0; break;
                    case DataSet.eSubType2.HpCheck:
                        switch ((DataSet.eHpCheckDataType)_objectData)
                        {
                            case DataSet.eHpCheckDataType.MyHero:
                                // Converts the hero's current over max HP into a percentage
                                // truncated to int, comparable with the NPC and object percentages
                                // below.
                                count = (int)((SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._CurrentHp /
                                            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._MaxHp) * 100);
                                break;
                            case DataSet.eHpCheckDataType.Npc:
                                count = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._EscortNpcHpPer;
                                break;
                            case DataSet.eHpCheckDataType.StageObject:
                                count = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._DefenseObjectHpPer;
                                break;
                        }
                        break;

                }
                return count;
            }
        }

        /// <summary>
        /// Only the pattern slot is filled, from checkType; the counting fields stay 0.
        /// </summary>
        public class SubMission : StageConditionBase
        {
            private int _nameCode;

            public SubMission(int checkType, int nameCode)
                : base(0, 0, 0, checkType, 0, 0)
            {
                _nameCode = nameCode;
            }
            /// <summary>
            /// Clear and Fail map directly, and any other flag keeps Process. With no
            /// ConditionEndCheck override, the base returns Process at stage end, so the state
            /// stays Process.
            /// </summary>
            public override eState ConditionRefresh()
            {
                if (SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._SubMissionClear ==
                    Constants.StagePlayingInfo.SubMissionState.Clear)
                    return Complete();

                if (SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._SubMissionClear ==
                    Constants.StagePlayingInfo.SubMissionState.Fail)
                    return Fail();

                return Process();
            }
        }
    }
}
