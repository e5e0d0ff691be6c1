/*
 * Runs a monster actor's setup. It assigns force groups and the nav area mask, resolves level and
 * default buff from the current scene or test setup, shows an elite marker on spawn and removes it
 * on death, ignores HP changes in boss raids, and turns hostile objects in sight into threat.
 * InitActorParameter sets _Level and sometimes _DefaultBuffCode before calling InitNpcParameter,
 * which then reads the patrol scope.
 */
using System.Collections.Generic;
using UnityEngine;
using Ralrerix;

public class MonsterRootBase : NpcRootBase
{
	/// <summary>
	/// Attack animation names, shared across monsters.
	/// </summary>
	public static readonly string _atk01 = "atk01";
    public static readonly string _atk02 = "atk02";
    public static readonly string _atk03 = "atk03";
    public static readonly string _atk04 = "atk04";
    public static readonly string _atk05 = "atk05";

    public SimpleEffect _eliteEffect;
    public float _PatrolScope;

    public static void AddEyeEffectPathkey(Dictionary<string, int> targetDic, int pathkey)
    {
        if (SingletonGameObjectBase<StageManager>.Instance._IsHardMode == false)
        {
            return;
        }

        // Only in hard mode; Dictionary.Add throws if "eye" is already a key.
        targetDic.Add("eye", pathkey);
    }

    public override void DieProcess()
    {
        base.DieProcess();

        if (_eliteEffect != null)
        {
            // The effect is deleted by its hash code and the field cleared, so a later death does
            // not delete it again.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_eliteEffect.GetHashCode(), 0.0f);
            _eliteEffect = null;
        }
    }

    public override void AddHp( int deltaHp, bool dontSendToNetwork = false )
    {
        // In boss raid scenes every HP change is dropped, whatever dontSendToNetwork is.
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.BossRaid)
        {
            return;
        }

        base.AddHp(deltaHp, dontSendToNetwork);
    }

    public override void SetSuperArmor(bool bSet)
    {
        // A request to clear super armor is ignored when armor exists and is destroyed; setting it
        // always goes through.
        if (armor.Max > 0 && !bSet && armor.IsDestroyArmor())
        {
            return;
        }
        base.SetSuperArmor(bSet);
    }

    public override void SightObservation()
    {
        // No scan happens while the observation delay is positive.
        if (_observationDelay > 0.0f)
        {
            return;
        }

        Constants.ForceGroupType hostileForceGroup = Constants.ForceGroupType.None;

        if (IsDefenseObject() == true)
        {
            // Defense objects also treat their own force group as hostile.
            hostileForceGroup |= _ForceGroup;
        }

        hostileForceGroup |= _HostileForceGroup;

        List<ObjectBase> findList = SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList(this, _NotifySight, hostileForceGroup, 360f, 0.099999994f, Constants.ObjectType.All, true);

        for (int i = 0, cnt = findList.Count; i < cnt; i++)
        {
            // Inactive objects and dead actors are skipped; non-actor objects get threat as long
            // as they are active.
            if (findList[i].isActiveAndEnabled == false)
            {
                continue;
            }

            Actor targetActor = findList[i] as Actor;

            if (targetActor != null && targetActor._IsDie == true)
            {
                continue;
            }
            
            SetThreat(findList[i]);
        }
    }

    public override void InitActorParameter()
    {
        // In the test play type with no stage code, the level comes from the boss-raid test scene,
        // the daily dungeon table, or falls back to 1.
        if (SingletonBase<GameInfo>.Instance._GamePlayType == GamePlayType.Test
            && SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode <= 0)
        {
            if (Application.loadedLevelName == "BossRaidTest")
            {
                _Level = SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._MonsterLevel;
            }
            else if (SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.TableData.DungeonCode > 0)
            {
                if (_ObjectCode == SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.TableData.BossMonsterCode)
                {
                    _Level = SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.TableData.BossMonsterSpawnLevel;
                }
                else
                {
                    _Level = SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.TableData.MonsterLevel;
                }
                
                // These daily-dungeon branches set _DefaultBuffCode without calling
                // ApplyDefaultBuff.
                if (SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.TableData.EliteMonsterCodeList.Contains(_ObjectCode) == true)
                {
                    _DefaultBuffCode = EliteMonsterSpawnManager.GetRandomBuff();
                }
            }
            else
            {
                _Level = 1;
            }
        }
        else
        {
            switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
            {
                case SceneType.ModeInfinity:
                    // Main, sub and elite codes are compared in that order, so if two are equal
                    // the first match sets the level.
                    if (_ObjectCode == SingletonGameObjectBase<ModeInfinityManager>.Instance._TableInfo._MonsterCode)
                    {   
                        _Level = SingletonGameObjectBase<ModeInfinityManager>.Instance._TableInfo._MonsterLevel;
                    }
                    else if (_ObjectCode == SingletonGameObjectBase<ModeInfinityManager>.Instance._TableInfo._SubMonsterCode)
                    {
                        _Level = SingletonGameObjectBase<ModeInfinityManager>.Instance._TableInfo._SubMonsterLevel;
                    }
                    else if (_ObjectCode == SingletonGameObjectBase<ModeInfinityManager>.Instance._TableInfo._EliteMonsterCode)
                    {
                        _Level = SingletonGameObjectBase<ModeInfinityManager>.Instance._TableInfo._EliteMonsterLevel;
                        _DefaultBuffCode = EliteMonsterSpawnManager.GetRandomBuff();
                        ApplyDefaultBuff();
                    }
                    else
                    {
                        _Level = 1;
                    }
                    break;

                case SceneType.ModeBossRelay:
                    // Every boss-relay monster gets a random buff applied.
                    _Level = SingletonGameObjectBase<ModeBossRelayManager>.Instance.GetMonsterLevel(_ObjectCode);
                    _DefaultBuffCode = SingletonGameObjectBase<ModeBossRelayManager>.Instance.GetRandomBuff();
                    ApplyDefaultBuff();
                    break;

                case SceneType.ModeDailyDungeon:
                    if (_ObjectCode == SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.TableData.BossMonsterCode)
                    {
                        _Level = SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.TableData.BossMonsterSpawnLevel;
                    }
                    else
                    {
                        _Level = SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.TableData.MonsterLevel;
                    }

                    if (SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.TableData.EliteMonsterCodeList.Contains(_ObjectCode) == true)
                    {
                        _DefaultBuffCode = EliteMonsterSpawnManager.GetRandomBuff();
                    }
                    break;

                case SceneType.BossRaid:
                    _Level = SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._MonsterLevel;
                    break;

                default:
                {
                    int sortType = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "sort_type");
                    // A sort_type of 2 takes level and buff from the selected elite info and also
                    // makes ShowEliteMonsterEffect show the marker. If that info is null, _Level
                    // is left unchanged.
                    if (sortType == 2)
                    {
                        var eliteInfo = SingletonGameObjectBase<FieldPlayManager>.Instance._eliteSpawnManager._selectMonsterInfo;
                        if (eliteInfo != null)
                        {
                            _Level = eliteInfo._level;
                            _DefaultBuffCode = eliteInfo._buffCode;
                            ApplyDefaultBuff();
                        }
                    }
                    else
                    {
                        int stageCode = SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode;
                        // Other monsters use the current stage's monster_level.
                        int level = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(stageCode, "monster_level");
                        _Level = level;
                    }
                    
                    break;
                }
            }
        }

        InitNpcParameter();
    }

    protected override void InitNpcParameter()
    {
        base.InitNpcParameter();

        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_statDataTableCode, "patrol_scope"))
        {
            // The table value is scaled by 0.01, so 300 gives 3.0. Without the column,
            // _PatrolScope keeps its previous value.
            _PatrolScope = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "patrol_scope") * 0.01f;
        }
    }

    protected override void _Spawn()
    {
        base._Spawn();

        // The marker is added after base spawn so it attaches to the spawned transform.
        ShowEliteMonsterEffect();
    }

    void ShowEliteMonsterEffect()
    {
        // Test play without a stage code never shows the marker.
        if (SingletonBase<GameInfo>.Instance._GamePlayType == GamePlayType.Test &&
            SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode <= 0)
            return;

        switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
        {
            case SceneType.ModeInfinity:
                if (_ObjectCode != SingletonGameObjectBase<ModeInfinityManager>.Instance._TableInfo._EliteMonsterCode)
                {
                    return;
                }
                break;
            case SceneType.ModeBossRelay:
                // Every boss-relay monster shows the marker, matching the random buff each one
                // gets.
                break;
            case SceneType.ModeDailyDungeon:
                if (SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.TableData.EliteMonsterCodeList.Contains(_ObjectCode) == false)
                {
                    return;
                }
                break;
            default:
            {
                int sortType = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "sort_type");
                if (sortType != 2)
                {
                    return;
                }
                break;
            }
        }
        
        SetEliteEffect();
    }

    protected override void SetForceGroup()
    {
        // Hostile groups are OR-ed in, so bits set earlier are kept.
        _ForceGroup = Constants.ForceGroupType.Monster;
        _HostileForceGroup |= Constants.ForceGroupType.Player;
        _HostileForceGroup |= Constants.ForceGroupType.DefenseObject;
    }

	protected override void InitNavMeshAgent()
    {
		base.InitNavMeshAgent();

        if (IsDefenseObject())
        {
            // Defense objects may walk every area and stop 0.06 short; other monsters use mask 7,
            // areas 0 to 2.
            _NavAgentController.walkableMask = int.MaxValue;
            _NavAgentController.stoppingDistance = 0.06f;
        }
        else
        {
            _NavAgentController.walkableMask = 7;
        }
    }

    /// <summary>
    /// An empty hook for subclasses.
    /// </summary>
    protected virtual void InitCommonState()
    {

    }

    void Start()
    {
        // Every child goes to the Monster layer before _Start runs.
        GameUtil.SetTransformChildrenLayer(transform, LayerMask.NameToLayer("Monster"));
        _Start();
    }

    void SetEliteEffect()
    {
        // The Large marker is the default for any size type not listed below.
        int eliteEffectPathKey = Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.EliteMonsterMarkerLarge);

        switch (_SizeType)
        {
            case Constants.ActorSizeType.Small:
                eliteEffectPathKey = Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.EliteMonsterMarkerSmall);
                break;

            case Constants.ActorSizeType.Medium:
                eliteEffectPathKey = Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.EliteMonsterMarkerMedium);
                break;

            case Constants.ActorSizeType.Large:
            case Constants.ActorSizeType.SuperLarge:
                eliteEffectPathKey = Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.EliteMonsterMarkerLarge);
                break;
        }

        _eliteEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(eliteEffectPathKey, "AssetBundleCacheAutoDelete", transform);
        // The marker is tinted from _DefaultBuffCode as it stands at this call.
        EliteMonsterSpawnManager.SetEffectColor(_eliteEffect.transform, _DefaultBuffCode);
    }
}
