/*
 * Drives the lich boss. It registers its state machine, attaches effects to bones of its mesh, and
 * spawns a blood-sucking fog each time its HP falls through 75, 50 or 25 percent. It also pulls
 * the main camera back once a boss intro direction completes and pushes it forward again on death.
 * Update first drops null fog entries, then runs the base update; the HP and camera checks run
 * only while the actor is created, active and alive. On death it clears its bone effects, ends
 * every fog object and starts the camera return.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using Constants;
using OBTARIX;
public class ObdeniaLich : ObdeniaMonsterRootBase
{
  /// <summary>
  /// Set as soon as the Away coroutine starts, so the intro check in Update starts it only once.
  /// </summary>
  protected bool _isAwayStart;
  protected bool _isNearStart;

  /// <summary>
  /// Holds the bone-attached effects created in InitMeshObjectComponent, which ClearNormalEffects
  /// deletes together.
  /// </summary>
  protected List<SimpleEffect> _normalEffects = new List<SimpleEffect>();
  /// <summary>
  /// HP percentage thresholds still waiting to trigger a fog. Each is removed once passed, so it
  /// fires only once.
  /// </summary>
  protected List<float> _hpPercents = new List<float>();

  /// <summary>
  /// Looks the name up in LichEffect first and uses the base class's key when that returns 0 or
  /// less.
  /// </summary>
  public override int GetEffectPathKey(string effectName)
  {
    int effectCode = LichEffect.GetEffectPathKey(effectName);
    if (0 < effectCode)
      return effectCode;

    return base.GetEffectPathKey(effectName);
  }

  public override float _Radius { get { return GameUtil.GetRadius(0.012f, this); } }

  /// <summary>
  /// Fog list held by the lich. Update removes entries that compare equal to null, and DieProcess
  /// empties it.
  /// </summary>
  public List<LeechFog> _Fogs { get; protected set; }

  #region override methods

  protected override void Awake()
  {
    // The list is created here so Update and DestroyFog always have a list to iterate, even before
    // any fog exists.
    base.Awake();
    _Fogs = new List<LeechFog>();
  }
  protected override void SetTypes()
  {
    _ExistType |= ActorExistType.Boss;
    _ExistType |= ActorExistType.Monster;
  }
  protected override void InitNavMeshAgent()
  {
    base.InitNavMeshAgent();
    _NavAgentController.angularSpeed = 90.0f;
    _NavAgentController.radius = GameUtil.GetRadius(0.01F, this);
  }

  public override void InitActorParameter()
  {
    base.InitActorParameter();

    // Reports the maximum HP to the stage play info as the boss HP, truncated to an int.
    SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.SetBossMonHp((int)_MaxHp);
    _damageSoundPathKey = GetDamageSoundPathKey();
    // For example, _Scale 8 gives a height of 0.5.
    _Height = 0.0625f * _Scale;

    _hpPercents.Add(25);
    _hpPercents.Add(50);
    _hpPercents.Add(75);
  }

  public static int GetDamageSoundPathKey()
  {
    return 455312;
  }

  public override void InitMeshObjectComponent()
  {
    base.InitMeshObjectComponent();

    // Without a mesh object, no shadow, animation controller or bone effects are created.
    if (_PartsController._MeshObject == null)
      return;

    _Shadow = ShadowManager.Instance.CreateShadow(gameObject, 2.0f, 0.0f, Constants.ShadowType.Default);
    _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
    if (_AnimationController == null)
    {
      _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
    }
    _AnimationController.Initialize(this, "lich_", "Characters/" + "Monster/lich/Animation/");

    Transform dummy = null;
    Transform parent = _PartsController._MeshObject.transform;

    // Each of the four effects is created at a bone found by name in the mesh hierarchy. Its key
    // is resolved through this class's GetEffectPathKey, and it is kept in _normalEffects for
    // later removal.
    dummy = GameUtil.FindTransformByName(parent, "Bone_cloth_L_002");
    _normalEffects.Add(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetEffectPathKey("normal_l"),
        "AssetBundleCacheAutoDelete",
        dummy));

    dummy = GameUtil.FindTransformByName(parent, "Bone_cloth_R_002");
    _normalEffects.Add(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetEffectPathKey("normal_r"),
        "AssetBundleCacheAutoDelete",
        dummy));

    dummy = GameUtil.FindTransformByName(parent, "Bone_skirt_B_002");
    _normalEffects.Add(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetEffectPathKey("normal_b"),
        "AssetBundleCacheAutoDelete",
        dummy));

    dummy = GameUtil.FindTransformByName(parent, "Dummy001");
    _normalEffects.Add(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetEffectPathKey("normal"),
      "AssetBundleCacheAutoDelete",
      dummy));
  }

  /// <summary>
  /// Deletes each effect through the effect manager by its hash code, walking from the end, then
  /// empties the list so a second call does nothing.
  /// </summary>
  public void ClearNormalEffects()
  {
    for (int i = _normalEffects.Count - 1; 0 <= i; --i)
      SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_normalEffects[i].GetHashCode());
    _normalEffects.Clear();
  }

  /// <summary>
  /// Registers all states before changing to ActorStart at the end. There is no IsNoDirection check
  /// here, so the lich always begins in its start state.
  /// </summary>
  public override void InitStateMachine()
  {
    LichGlobalState globalState = new LichGlobalState(this);
    _StateMachine.SetGlobalState(globalState);

    LichStartState start = new LichStartState(this);
    _StateMachine.AddState(ObjectState.ActorStart, start);

    LichIdleState idle = new LichIdleState(this);
    _StateMachine.AddState(ObjectState.ActorIdle, idle);

    LichPatrolState patrol = new LichPatrolState(this);
    _StateMachine.AddState(ObjectState.ActorPatrol, patrol);

    LichPrepareCombatState combatPrepare = new LichPrepareCombatState(this);
    _StateMachine.AddState(ObjectState.ActorPrepareCombat, combatPrepare);

    LichMoveToPositionState moveToPos = new LichMoveToPositionState(this);
    _StateMachine.AddState(ObjectState.ActorMoveToPosition, moveToPos);

    // Skill states 1 to 5 and 0 are added only when the data table has a valid code in the
    // matching column.
    if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
    {
      LichSkillActionState skillAction = new LichSkillActionState(this);
      _StateMachine.AddState(ObjectState.ActorSkillAction, skillAction);
      skillAction.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
    }
    if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
    {
      LichSkillAction2State skillAction2 = new LichSkillAction2State(this);
      _StateMachine.AddState(ObjectState.ActorSkillAction2, skillAction2);
      skillAction2.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
    }
    if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
    {
      LichSkillAction3State skillAction3 = new LichSkillAction3State(this);
      _StateMachine.AddState(ObjectState.ActorSkillAction3, skillAction3);
      skillAction3.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
    }
    if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
    {
      LichSkillAction4State skillAction4 = new LichSkillAction4State(this);
      _StateMachine.AddState(ObjectState.ActorSkillAction4, skillAction4);
      skillAction4.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
    }
    if (IsVaildSkillCode(_ObjectCode, "monster_skill5_code"))
    {
      LichSkillAction5State skillAction5 = new LichSkillAction5State(this);
      _StateMachine.AddState(ObjectState.ActorSkillAction5, skillAction5);
      skillAction5.SetActionValue(GetSkillInfo("monster_skill5_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill5_code"), this));
    }
    if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
    {
      LichSkillAction0State skillAction0 = new LichSkillAction0State(this);
      _StateMachine.AddState(ObjectState.ActorSkillAction0, skillAction0);
      // Skill 0 gets its skill info only, without the buff list the other skill states receive.
      skillAction0.SetActionValue(GetSkillInfo("monster_skill0_code"));
    }
    LichAttackDelayState delayAttack = new LichAttackDelayState(this);
    _StateMachine.AddState(ObjectState.ActorAttackDelay, delayAttack);

    LichDamagedState damage = new LichDamagedState(this);
    _StateMachine.AddState(ObjectState.ActorDamaged, damage);

    LichKnockBackState knockback = new LichKnockBackState(this);
    _StateMachine.AddState(ObjectState.ActorKnockBack, knockback);

    LichStunState stun = new LichStunState(this);
    _StateMachine.AddState(ObjectState.ActorStun, stun);

    LichReturnToSpawnPosState returnToSpawnPos = new LichReturnToSpawnPosState(this);
    _StateMachine.AddState(ObjectState.ActorReturnPosition, returnToSpawnPos);

    LichDieState die = new LichDieState(this);
    _StateMachine.AddState(ObjectState.ActorDie, die);

    LichNextActionThinkState nextAction = new LichNextActionThinkState(this);
    _StateMachine.AddState(ObjectState.ActorNextActionThink, nextAction);

    MonsterMagnetState magnet = new MonsterMagnetState(this);
    _StateMachine.AddState(ObjectState.ActorMagnet, magnet);

    MonsterStoneState stone = new MonsterStoneState(this);
    _StateMachine.AddState(ObjectState.ActorStone, stone);

    MonsterFrozenState frozen = new MonsterFrozenState(this);
    _StateMachine.AddState(ObjectState.ActorFrozen, frozen);

    MonsterFearState fear = new MonsterFearState(this);
    _StateMachine.AddState(ObjectState.ActorFear, fear);

    MonsterSleepState sleep = new MonsterSleepState(this);
    _StateMachine.AddState(ObjectState.ActorSleep, sleep);

    ObdeniaMonsterChaseState chase = new ObdeniaMonsterChaseState(this);
    _StateMachine.AddState(ObjectState.ActorChase, chase);

    MonsterDetourChaseState detourChase = new MonsterDetourChaseState(this);
    _StateMachine.AddState(ObjectState.ActorDetourChase, detourChase);

    ObdeniaMonsterReadyOrderState readyOrder = new ObdeniaMonsterReadyOrderState(this);
    _StateMachine.AddState(ObjectState.ActorReadyOrder, readyOrder);

    LichIntroBossState introBoss = new LichIntroBossState(this);
    _StateMachine.AddState(ObjectState.ActorBossIntro, introBoss);

    MonsterArmorBreaked armorBreak = new MonsterArmorBreaked(this);
    _StateMachine.AddState(ObjectState.ActorArmorBreak, armorBreak);

    ChangeState(ObjectState.ActorStart);
  }

  /// <summary>
  /// Slots 1 to 5 map to stored attack clip names, while 0 and anything else give an empty string.
  /// LichSkillAction0State plays its roar clip directly instead.
  /// </summary>
  public override string GetSkillAnimationName(int skillNum)
  {
    string aniName = string.Empty;
    switch (skillNum)
    {
      case 1: aniName = _atk01; break;
      case 2: aniName = _atk02; break;
      case 3: aniName = _atk03; break;
      case 4: aniName = _atk04; break;
      case 5: aniName = _atk05; break;
    }

    return aniName;
  }

  public override string GetDirectionIdleClipName()
  {
    return string.Empty;
  }
  public override string GetDirectionSkillActionClipName()
  {
    return string.Empty;
  }

  /// <summary>
  /// In party play only the network master spawns, so the fog is created once rather than on every
  /// client. It appears at the lich's current position and is then announced through NetProxy.
  /// </summary>
  public void SpawnBloodSuckingFog(Vector3? pos = null)
  {
    if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
    {
      if (!SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
      {
        return;
      }
    }

    ObjectBase newFog = ObjectManager.Instance.SpawnObject(0, 451120501, transform.position, Quaternion.identity);
    NetProxy.ObjectProxy.Spawn(451120501, newFog, false);
  }

  /// <summary>
  /// Puts each entry equal to fog into CommonEnd but does not remove it from _Fogs. Removal happens
  /// only in Update's null sweep or DieProcess's Clear.
  /// </summary>
  public void DestroyFog(LeechFog fog)
  {
    for (int i = _Fogs.Count - 1; 0 <= i; --i)
    {
      if (_Fogs[i] == fog)
        _Fogs[i].ChangeState(ObjectState.CommonEnd);
    }
  }

  protected override void Update()
  {
    // Walks backwards so RemoveAt does not shift entries that have not been checked yet.
    for (int i = _Fogs.Count - 1; 0 <= i; --i)
    {
      if (_Fogs[i] == null)
        _Fogs.RemoveAt(i);
    }

    base.Update();

    // The HP thresholds and the camera trigger are skipped until creation completes and the actor
    // is active, and they stop entirely once it has died.
    if (!_IsCompleteCreate || !_IsActive)
      return;

    if (_IsDie)
      return;

    if (0 < _hpPercents.Count)
    {
      // For example, 3000 of 10000 HP gives 30. That is at or below both 75 and 50, so two fogs
      // spawn in the same frame and only 25 remains.
      float hpPercent = _CurrentHp / _MaxHp * 100.0f;
      for (int i = _hpPercents.Count - 1; 0 <= i; --i)
      {
        if(hpPercent <= _hpPercents[i])
        {
          SpawnBloodSuckingFog();
          // Removes the passed threshold so it cannot fire again; walking backwards keeps the
          // lower, unvisited indices valid.
          _hpPercents.Remove(_hpPercents[i]);
        }
      }
    }

    if (!_isAwayStart)
    {
      {
        // Each frame this looks for a completed boss intro direction under the stage controller.
        // Once one is found, Away starts, and the flag it sets stops further checks.
        MapControllerBase mapController = MapControllerBase.GetStageController();
        if (mapController != null)
        {
          Direction_StageMentBoss baseMentDirection = mapController.GetComponentInChildren<Direction_StageMentBoss>();
          if (baseMentDirection != null && baseMentDirection._IsDirectionComplete)
          {
            // StartCoroutine runs Away up to its first yield immediately, so _isAwayStart is
            // already true when Update next runs.
            StartCoroutine("Away");
          }
        }
      }
    }
  }

  /// <summary>
  /// Snaps the camera's local position to zero. Then, at each end of frame, it moves the camera
  /// along local z at -0.07 per second until it reaches -0.07, which takes about one second.
  /// </summary>
  IEnumerator Away()
  {
    _isAwayStart = true;
    Camera.main.transform.localPosition = Vector3.zero;

    while (true)
    {
        yield return new WaitForEndOfFrame();

        float vel = -0.07f;

        float cameraZ = Camera.main.transform.localPosition.z;
        cameraZ += vel * Time.deltaTime;
        // The clamp keeps the last step from passing -0.07, so the break condition below is met
        // exactly.
        if (cameraZ < -0.07f)
            cameraZ = -0.07f;

        Camera.main.transform.localPosition = new Vector3(0, 0, cameraZ);

        if (cameraZ <= -0.07f)
            break;
    }
  }

  /// <summary>
  /// Moves the camera's local z towards 0 at 0.21 per second and stops at 0; starting from -0.07
  /// this takes about a third of a second.
  /// </summary>
  IEnumerator Near()
  {
    _isNearStart = true;

    while (true)
    {
        yield return new WaitForEndOfFrame();

        float vel = 0.21f;

        float cameraZ = Camera.main.transform.localPosition.z;
        cameraZ += vel * Time.deltaTime;
        if (cameraZ > 0)
            cameraZ = 0;

        Camera.main.transform.localPosition = new Vector3(0, 0, cameraZ);

        if (cameraZ == 0)
            break;
    }
  }

  public void StartNear()
  {
    if (_isNearStart)
      return;

    StartCoroutine("Near");
  }

  /// <summary>
  /// Fogs are found by type across ObjectManager's whole object list, so fogs that are not in _Fogs
  /// are ended too.
  /// </summary>
  public override void DieProcess()
  {
    base.DieProcess();

    ClearNormalEffects();

    List<ObjectBase> objectList = ObjectManager.Instance.GetObjectList(Constants.ObjectType.All);
    for (int i = objectList.Count - 1; 0 <= i; --i)
    {
      LeechFog fog = objectList[i] as LeechFog;
      if (fog != null)
      {
        fog.ChangeState(ObjectState.CommonEnd);
      }
    }

    StartNear();

    _Fogs.Clear();
  }
  #endregion
}
