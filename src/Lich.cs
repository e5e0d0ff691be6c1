/*
 * Runs a boss monster whose state machine, HP-threshold fog spawns and fury switch all come from
 * its data-table row. The sort_type column fills the threshold list and turns on fury at 6, and
 * the monster_skillN_code columns decide which skill states get registered. Each frame Update
 * prunes dead fogs, spawns an object for every threshold the HP ratio has crossed, and starts a
 * main-camera pull-back once the stage's boss direction completes. Death clears the bone effects
 * and fogs and starts the camera move back in. Skill 1 fires three lightning projectiles, each
 * driven by its own ready, play and finish state machine that applies cloned buffs along a from-to
 * segment on a timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Proud;
using System;

/// <summary>
/// Boss actor whose spawn-time setup reads the data table by _ObjectCode. Per-frame work stops once
/// it is inactive, incomplete or dead, except for the fog-list pruning.
/// </summary>
public class Lich : MonsterRootBase
{
    /// <summary>
    /// Set by Away on its first step, so Update starts the pull-back coroutine at most once.
    /// </summary>
    protected bool _isAwayStart;
    /// <summary>
    /// Guards StartNear so the camera move-in coroutine is started at most once, even if DieProcess
    /// runs again.
    /// </summary>
    protected bool _isNearStart;

    /// <summary>
    /// Effects parented to mesh bones in InitMeshObjectComponent; ClearNormalEffects deletes them
    /// and empties the list.
    /// </summary>
    protected List<SimpleEffect> _normalEffects = new List<SimpleEffect>();

    /// <summary>
    /// HP thresholds in percent; an entry is removed when crossed, so each one triggers a single
    /// spawn for the life of the actor.
    /// </summary>
    protected List<float> _hpPercents = new List<float>();

    /// <summary>
    /// The Lich-specific table is tried first; any result of zero or below falls through to the
    /// base lookup.
    /// </summary>
    public override int GetEffectPathKey(string effectName)
    {
        int ret = LichEffect.GetEffectPathKey(effectName);
        if(0 < ret)
        {
            return ret;
        }

        return base.GetEffectPathKey(effectName);
    }
    public override float _Radius
    {
        get
        {
            // The nav agent radius in InitNavMeshAgent uses the same helper with a rate of 0.01.
            float rate = 0.012f;
            return GameUtil.GetRadius(rate, this);
        }
    }

    /// <summary>
    /// Update drops entries that compare equal to null, DestroyFog ends matching entries, and
    /// DieProcess empties the list.
    /// </summary>
    public List<LeechFog> _Fogs
    {
        get;protected set;
    }


    protected override void Awake()
    {
        base.Awake();
        // Created in Awake so Update's pruning loop and DieProcess never see a null list.
        _Fogs = new List<LeechFog>();

    }

    protected override void SetTypes()
    {
        // Flags are ORed in, so the actor carries both the Boss and the Monster bits.
        _ExistType |= Constants.ActorExistType.Boss;
        _ExistType |= Constants.ActorExistType.Monster;
    }
    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        // NavMeshAgent angular speed is in degrees per second, so a half turn takes about two
        // seconds.
        _NavAgentController.angularSpeed = 90;
        _NavAgentController.radius = GameUtil.GetRadius(0.01f, this);
    }


    public override void InitActorParameter()
    {
        base.InitActorParameter();
        // The max HP is truncated to int when handed to the stage info as the boss HP.
        SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.SetBossMonHp((int)_MaxHp);
        _damageSoundPathKey = GetDamageSoundPathKey();
        // Height scales linearly with _Scale; a scale of 2 gives 0.125.
        _Height = 0.0625f * _Scale;

        // sort_type 5 gives one threshold at 50, and 6 gives 25, 50 and 75. Any other value leaves
        // the list empty, so Update's threshold block never runs.
        int sortType = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "sort_type");
        switch (sortType)
        {
            case 5:
                _hpPercents.Add(50);
                break;
            case 6:
                _hpPercents.Add(25);
                _hpPercents.Add(50);
                _hpPercents.Add(75);
                break;
        }

    }
    /// <summary>
    /// Static and constant, so the key is available without an instance and InitActorParameter
    /// stores it on the actor.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return 455312;
    }
    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();
        // With no mesh object there is nothing to attach the shadow, animation controller or bone
        // effects to, so all of that is skipped.
        if (_PartsController._MeshObject == null)
        {
            return;
        }

        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2, 0, Constants.ShadowType.Default);

        // An existing controller on the mesh is reused; one is added only when none is present.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
        {

            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

        }
        _AnimationController.Initialize(this, "lich_", "Characters/Monster/lich/Animation/");


        //이펙트
        Transform parent = null;
        // Each effect is parented to a named bone of the mesh so it follows that bone's animation.
        Transform top = _PartsController._MeshObject.transform;
        parent = GameUtil.FindTransformByName(top, "Bone_cloth_L_002");
        _normalEffects.Add(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetEffectPathKey("normal_l"), "AssetBundleCacheAutoDelete", parent));

        parent = GameUtil.FindTransformByName(top, "Bone_cloth_R_002");
        _normalEffects.Add(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetEffectPathKey("normal_r"), "AssetBundleCacheAutoDelete", parent));

        parent = GameUtil.FindTransformByName(top, "Bone_skirt_B_002");
        _normalEffects.Add(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetEffectPathKey("normal_b"), "AssetBundleCacheAutoDelete", parent));

        parent = GameUtil.FindTransformByName(top, "Dummy001");
        _normalEffects.Add(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetEffectPathKey("normal"), "AssetBundleCacheAutoDelete", parent));
    }
    public void ClearNormalEffects()
    {
        // Effects are deleted by their hash code, the key EffectManager takes here. Clearing
        // afterwards makes a second call a no-op.
        for(int i = _normalEffects.Count - 1; i >= 0; --i)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_normalEffects[i].GetHashCode());
        }
        _normalEffects.Clear();
    }

    /// <summary>
    /// Skill 0 receives only its skill info, while skills 1 to 5 also receive the buff list built
    /// from their own code column. Every other state is always registered. The final ChangeState
    /// comes after all AddState calls so that ActorStart, and every state it may lead to, already
    /// exists.
    /// </summary>
    public override void InitStateMachine()
    {
        _StateMachine.SetGlobalState(new LichGlobalState(this));

        LichStartState lichStartState = new LichStartState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStart, lichStartState);

        LichIdleState idleState = new LichIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

        LichPatrolState patrolState = new LichPatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

        LichPrepareCombatState prepareCombatState = new LichPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

        LichChaseState chaseState = new LichChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

        // Detour chase, magnet, stone, frozen, fear, sleep and armor break use the generic monster
        // states rather than Lich subclasses.
        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

        LichMoveToPositionState moveToPositionState = new LichMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

        // When a column has no valid skill code, no state is registered under that skill's key.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
        {
            LichSkillAction0State lichSkillAction0State = new LichSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, lichSkillAction0State);
            lichSkillAction0State.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }


        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            LichSkillActionState lichSkillActionState = new LichSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, lichSkillActionState);

            // The buff list comes from the same column's code as the skill info, so both describe
            // the same skill.
            lichSkillActionState.SetActionValue(GetSkillInfo("monster_skill1_code"),
                GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            LichSkillAction2State lichSkillAction2State = new LichSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, lichSkillAction2State);

            lichSkillAction2State.SetActionValue(GetSkillInfo("monster_skill2_code"),
                GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));

        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            LichSkillAction3State lichSkillAction3State = new LichSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, lichSkillAction3State);

            lichSkillAction3State.SetActionValue(GetSkillInfo("monster_skill3_code"),
                GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));

        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
        {
            LichSkillAction4State lichSkillAction4State = new LichSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, lichSkillAction4State);

            lichSkillAction4State.SetActionValue(GetSkillInfo("monster_skill4_code"),
                GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
        }


        if (IsVaildSkillCode(_ObjectCode, "monster_skill5_code"))
        {
            LichSkillAction5State lichSkillAction5State = new LichSkillAction5State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction5, lichSkillAction5State);

            lichSkillAction5State.SetActionValue(GetSkillInfo("monster_skill5_code"),
                GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill5_code"), this));
        }


        LichAttackDelayState lichAttackDelayState = new LichAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, lichAttackDelayState);

        LichDamagedState lichdamagedState = new LichDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, lichdamagedState);

        LichKnockBackState lichKnockBackState = new LichKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, lichKnockBackState);

        LichStunState stunState = new LichStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

        LichReturnToSpawnPosState returnState = new LichReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnState);

        LichDieState dieState = new LichDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

        LichNextActionThinkState lichNextActionThinkState = new LichNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, lichNextActionThinkState);

        MonsterMagnetState magnetState = new MonsterMagnetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);

        MonsterStoneState stoneState = new MonsterStoneState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);

        MonsterFrozenState frozenState = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);

        MonsterFearState fearState = new MonsterFearState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);

        MonsterSleepState sleepState = new MonsterSleepState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);

        LichIntroBossState bossIntroState = new LichIntroBossState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorBossIntro, bossIntroState);

        MonsterArmorBreaked breakArmorState = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, breakArmorState);

        // Entered with the extra flag set to true, after the whole table of states is in place.
        ChangeState(Constants.ObjectState.ActorStart, true);
    }


    public override string GetIdleAnimationName()
    {
        // Side effect: on the first call with sort_type 6, this sets _bFuryState and calls
        // ChangeFury through a new MonsterGlobalState bound to this actor. Later calls skip it
        // because the flag is already set. The returned name is always idle_001.
        int boss = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "sort_type");
        if (!_bFuryState && boss == 6)
        {
            _bFuryState = true;
            MonsterGlobalState globalState = new MonsterGlobalState(this);
            globalState.ChangeFury();
        }

        return Constants.ActorCommonAniName.idle_001.ToString();
    }

    public override string GetSkillAnimationName(int skillNum)
    {
        // Skill numbers 1 to 5 map to _atk01 to _atk05; any other number returns an empty string.
        string aniName = string.Empty;

        switch (skillNum)
        {
            case 1:
                aniName = _atk01;
                break;
            case 2:
                aniName = _atk02;
                break;
            case 3:
                aniName = _atk03;
                break;
            case 4:
                aniName = _atk04;
                break;
            case 5:
                aniName = _atk05;
                break;

        }

        return aniName;
    }

    /// <summary>
    /// Both direction clip names are empty for this monster.
    /// </summary>
    public override string GetDirectionIdleClipName()
    {
        return string.Empty;
    }

    public override string GetDirectionSkillActionClipName()
    {
        return string.Empty;
    }

    public void SpawnBloodSuckingFog(Vector3? pos = null)
    {
        // Spawns the object at the Lich's current position with identity rotation in the MAIN
        // field.
        SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(Constants.FieldCode.MAIN, 451120501, transform.position, Quaternion.identity);
    }

    public void DestroyFog(LeechFog fog)
    {
        // Matches by reference and switches matches to CommonEnd instead of removing them; Update
        // prunes them once they compare equal to null.
        for (int i = _Fogs.Count - 1; i>= 0; --i)
        {
            if (_Fogs[i] == fog)
            {
                _Fogs[i].ChangeState(Constants.ObjectState.CommonEnd);
            }
        }
    }

    protected override void Update()
    {
        // remove null object
        for (int i = _Fogs.Count - 1; i >= 0; --i)
        {
            // Reverse iteration keeps RemoveAt from shifting entries that have not been visited
            // yet. This runs before base.Update and the active and death checks, so pruning also
            // happens while inactive or dead.
            if (_Fogs[i] == null)
            {
                _Fogs.RemoveAt(i);
            }
        }

        base.Update();
        if (!_IsCompleteCreate || !_IsActive)
        {
            return;
        }

        if (_IsDie)
        {
            return;
        }

        if(_hpPercents.Count > 0)
        {
            // Several thresholds can fire in one frame. A hit that drops HP from above 75 to 20
            // percent passes 75, 50 and 25, which spawns three times in that frame.
            float percent = (_CurrentHp / _MaxHp) * 100;
            // Iterating backwards lets entries be removed inside the loop without skipping any.
            for(int i = _hpPercents.Count - 1; i >= 0; --i)
            {
                if(percent <= _hpPercents[i])
                {
                    SpawnBloodSuckingFog();
                    // Remove deletes the first equal value, which is the entry at i because the
                    // listed thresholds are distinct.
                    _hpPercents.Remove(_hpPercents[i]);
                }
            }
        }
        if (!_isAwayStart)
        {
            // Polls every frame until the stage controller has a Direction_StageMentBoss child
            // whose direction is complete.
            MapControllerBase map = MapControllerBase.GetStageController();
            if (map != null)
            {
                Direction_StageMentBoss direction = map.GetComponentInChildren<Direction_StageMentBoss>();
                if (direction != null && direction._IsDirectionComplete)
                {
                    // StartCoroutine runs Away up to its first yield immediately, so _isAwayStart
                    // is true before the next Update.
                    StartCoroutine("Away");
                }
            }
        }
    }

    /// <summary>
    /// Snaps the main camera's local position to the origin, then moves z toward -0.07 at 0.07
    /// units per second. Reaching the end takes about one second, and x and y are held at 0 on
    /// every step.
    /// </summary>
    IEnumerator Away()
    {
        _isAwayStart = true;
        Camera.main.transform.localPosition = Vector3.zero;
        while (true)
        {

            // Each step runs after rendering, once per frame.
            yield return new WaitForEndOfFrame();

            float vel = -0.07f;
            float z = Camera.main.transform.localPosition.z + vel * Time.deltaTime;

            // The clamp lands the last step exactly on -0.07 so the exit check fires.
            if (z < -0.07f)
            {
                z = -0.07f;
            }

            Camera.main.transform.localPosition = new Vector3(0, 0, z);

            if (z <= -0.07f)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Moves z from wherever the camera sits toward 0 at 0.21 units per second. From -0.07 that
    /// takes about a third of a second, and the clamp to 0 makes the equality exit reachable.
    /// </summary>
    IEnumerator Near()
    {
        _isNearStart = true;
        while (true)
        {

            yield return new WaitForEndOfFrame();

            float vel = 0.21f;
            float z = Camera.main.transform.localPosition.z + vel * Time.deltaTime;

            if(z > 0)
            {
                z = 0;
            }

            Camera.main.transform.localPosition = new Vector3(0, 0, z);

            if (z == 0)
            {
                break;
            }
        }
    }

    public void StartNear()
    {
        if (_isNearStart)
        {
            return;
        }

        // The flag is also set inside Near on its first step; setting it here as well covers the
        // guard.
        StartCoroutine("Near");
        _isNearStart = true;
    }

    public override void DieProcess()
    {
        // Runs after the base death handling: the bone effects go first, then every LeechFog in
        // the object manager's full list, not only those in _Fogs, is sent to CommonEnd.
        base.DieProcess();
        ClearNormalEffects();
        List<ObjectBase> objeList = SingletonGameObjectBase<ObjectManager>.Instance.GetObjectList(Constants.ObjectType.All);
        for(int i = objeList.Count - 1; i>=0; --i)
        {

            LeechFog obj = objeList[i] as LeechFog;
            if (obj != null)
            {
                obj.ChangeState(Constants.ObjectState.CommonEnd);
            }
        }

        // Starts the camera move back in after the earlier pull-back.
        StartNear();


        // Cleared after the fogs have been told to end, so the list holds no references to them
        // afterwards.
        _Fogs.Clear();
    }
}

/// <summary>
/// Component holding a single radius value.
/// </summary>
public class LichLightningRadiusInfo : MonoBehaviour
{
    public float _Radius;
}

/// <summary>
/// Global state for the Lich: it stops the actor facing its attacker and routes taken buffs through
/// the boss handler.
/// </summary>
public class LichGlobalState : MonsterGlobalState
{
    public LichGlobalState(MonsterRootBase owner)
        : base(owner)
    {
        _owner._IsLookAttacker = false;
        _afterTakeBuff = new System.Action<BuffEvent>(AfterTakeBuffBoss);
    }

    protected override void ChangeNextActionState()
    {
        // The next action goes through NextActionThink via _AbsoluteStatKey rather than a direct
        // ChangeState call.
        _owner._AbsoluteStatKey = Constants.ObjectState.ActorNextActionThink;
    }
}


/// <summary>
/// Plays start_001 once with an effect on the owner, then hands over to idle when the clip
/// finishes.
/// </summary>
public class LichStartState : BaseMonsterState
{
    protected SimpleEffect _effect;
    public LichStartState(MonsterRootBase owner) : base(owner)
    {
    }
    public override void Enter()
    {
        base.Enter();
        // Clears any effect left from an earlier entry before creating a new one, so at most one
        // start effect exists.
        ClearEffects();
        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start"), "AssetBundleCacheAutoDelete", _owner.transform);
        _owner._AnimationController.Play(EnumHelper.FastToString(Constants.ActorCommonAniName.start_001), WrapMode.Once, true);
    }

    public override void Update()
    {
        base.Update();
        // Polled every frame; the clip ending is the only way out of this state.
        if (!_owner._AnimationController._IsPlaying)
        {
            _owner.ChangeState(Constants.ObjectState.ActorIdle);
        }
    }

    private void ClearEffects()
    {
        if (_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
            _effect = null;
        }
    }

    public override void Leave()
    {
        base.Leave();
        // Leaving by any route deletes the start effect.
        ClearEffects();
    }
}

/// <summary>
/// The idle, patrol, prepare-combat, move, chase and think states add nothing to their bases; the
/// constructors only forward the owner.
/// </summary>
public class LichIdleState : MonsterIdleState
{
    public LichIdleState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class LichPatrolState : MonsterPatrolState
{
    public LichPatrolState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class LichPrepareCombatState : MonsterPrepareCombatState
{
    public LichPrepareCombatState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class LichMoveToPositionState : MonsterMoveToPositionState
{
    public LichMoveToPositionState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class LichChaseState : MonsterChaseState
{
    public LichChaseState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class LichNextActionThinkState : MonsterNextActionThinkState
{
    public LichNextActionThinkState(MonsterRootBase owner) : base(owner)
    {
    }
}

/// <summary>
/// Skill 1 plays the first attack clip and, on its Attack animation event, launches three lightning
/// projectiles 120 degrees apart.
/// </summary>
public class LichSkillActionState : MonsterSkillStateBase
{
    protected SimpleEffect _effect;
    protected List<SimpleEffect> _atkEffects;

    public LichSkillActionState(MonsterRootBase owner) : base(owner)
    {
        
    }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(1);
    }

    private void ClearEffects()
    {
        if (_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
            _effect = null;
        }

        for (int i = _atkEffects.Count - 1; i >= 0; --i)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_atkEffects[i].GetHashCode());
        }

        _atkEffects.Clear();
    }

    public override void Enter()
    {
        base.Enter();
        // Allocated on first entry because ClearEffects iterates the list and would fail on null.
        if(_atkEffects == null)
        {
            _atkEffects = new List<SimpleEffect>();
        }
        ClearEffects();
    }



    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();
        // The cast effect stays attached to the owner until the next Enter's ClearEffects deletes
        // it.
        _effect =
  SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("1"), "AssetBundleCacheAutoDelete", _owner.transform);


    }

    public override void Leave()
    {
        base.Leave();
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isProcessed = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                AnimationEvent aniEvent = evt as AnimationEvent;
                switch (aniEvent._AniEventType)
                {
                    case AnimationEventType.Attack:

                        // One projectile per iteration; all three start at the owner's position.
                        for(int i = 0; i < 3; ++i)
                        {
                            Proj.EffectProjectileInfo projInfo = GameUtil.GetDefaultEffectProjectileInfo(_owner, _BuffEvents);
                            SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("1_lighting"), "AssetBundleCacheAutoDelete", _owner.transform);
                            // The effect is stopped, dropped from EffectManager's tracking by hash
                            // code and attached to the projectile; LichSkill1PlayState.Enter plays
                            // it.
                            effect.Stop();
                            SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(effect.GetHashCode());
                            projInfo._Effect = effect;

                            // The first buff's tick time becomes the projectile's attack interval
                            // and is zeroed on the buff, so repeats come from the projectile's
                            // timer. projInfo._Buffs must therefore hold at least one entry.
                            projInfo._AttackTickTime = projInfo._Buffs[0]._BuffTickTime;
                            projInfo._Buffs[0]._BuffTickTime = 0;

                            for (int j = 0; j < projInfo._Buffs.Count; ++j)
                            {
                                // Rectangle areas match the beam segment that LichSkill1PlayState
                                // measures between its from and to points.
                                projInfo._Buffs[j]._BuffAreaType = BuffAreaType.Rectangle;
                            }

                            Vector3 dir = Vector3.zero;
                            // Case 0 is the owner's forward; cases 1 and 2 rotate it 120 and 240
                            // degrees about Y, spacing the three beams evenly.
                            switch (i)
                            {
                                case 0:
                                    dir = _owner.transform.forward;
                                    break;
                                case 1:
                                    
                                    dir = _owner.transform.rotation * Quaternion.Euler(new Vector3(0, 120, 0)) * Vector3.forward;
                                    break;
                                case 2:
                                    dir = _owner.transform.rotation * Quaternion.Euler(new Vector3(0, 240, 0)) * Vector3.forward;
                                    break;
                            }

                            // Each projectile gets its own machine: CommonStart waits, CommonMove
                            // travels and hits, CommonEnd hides. The states are built without an
                            // owner, and their SetOwner overrides cache the EffectProjectile once
                            // bound.
                            StateMachine<Constants.ObjectState, System.Object> stm = new StateMachine<Constants.ObjectState, object>();

                            stm.SetGlobalState(new EffectProjectileGlobalState());

                            stm.AddState(Constants.ObjectState.CommonStart, new LichSkill1ReadyState());
                            stm.AddState(Constants.ObjectState.CommonMove, new LichSkill1PlayState());
                            stm.AddState(Constants.ObjectState.CommonEnd, new LichSkill1FinishState());

                            Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(Constants.FieldCode.MAIN, null, _owner.transform.position, projInfo, stm, _owner.transform);
                            // Reparenting under the object manager detaches the projectile from
                            // the owner, so it keeps its world position and no longer follows the
                            // Lich.
                            projectile.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;

                            projectile.transform.forward = dir;

                        }

                        isProcessed = true;
                        break;
                }
                break;
        }

        if (isProcessed)
        {
            return true;
        }

        // Events other than the Attack animation event fall through to the base handler.
        return base.OnMessage(senderObj, evt);
    }

    /// <summary>
    /// Counts down the projectile's _DelayTime and then switches to CommonMove; a delay of zero or
    /// less switches on the first Update.
    /// </summary>
    public class LichSkill1ReadyState : BaseProjectileState
    {
        protected float _delayTime;
        protected EffectProjectile _effectProjectile;

        public LichSkill1ReadyState()
        {

        }

        public LichSkill1ReadyState(Projectile owner)
            : base(owner)
        {
            _effectProjectile = _owner as EffectProjectile;
        }

        public override void SetOwner(Projectile owner)
        {
            base.SetOwner(owner);
            _effectProjectile = _owner as EffectProjectile;
        }

        public override void Enter()
        {
            // Falls back to the owner cast when SetOwner has not cached the projectile yet.
            if (_effectProjectile == null)
            {
                _effectProjectile = _owner as EffectProjectile;
            }
            _delayTime = _effectProjectile._DelayTime;
        }

        public override void Update()
        {
            if (_delayTime > 0)
            {
                _delayTime -= Time.deltaTime;
            }
            if (_delayTime <= 0)
            {
                _owner.ChangeState(Constants.ObjectState.CommonMove);
            }
        }

        public override void Leave()
        {
            _delayTime = 0;
        }
    }

    /// <summary>
    /// Moves the projectile along its forward at _Velocity and sends itself an Attack event every
    /// _AttackTickTime. It ends when the effect animation stops.
    /// </summary>
    public class LichSkill1PlayState : BaseProjectileState
    {
        protected float _elapsedTime;
        protected EffectProjectile _effectProjectile;
        protected Transform _from;
        protected Transform _to;

        protected Vector3 _prevPosition = Vector3.zero;

        public LichSkill1PlayState()
        {

        }

        public LichSkill1PlayState(Projectile owner)
            : base(owner)
        {
            _effectProjectile = _owner as EffectProjectile;
        }

        public override void SetOwner(Projectile owner)
        {
            base.SetOwner(owner);
            _effectProjectile = _owner as EffectProjectile;
        }

        public override void Enter()
        {
            base.Enter();
            _effectProjectile.transform.localScale = Vector3.one;
            _effectProjectile._Effect.Play();
            _elapsedTime = 0;
            _prevPosition = _effectProjectile.transform.position;

            // For example, a life value of 2 at velocity 4 gives 0.5 seconds, so a 1-second bar
            // clip is played at speed 2 to span the flight.
            float duration = _effectProjectile._LifeValue / _effectProjectile._Velocity;

            if (duration > 0)
            {
                Animation effectAni = GameUtil.FindTransformByName(_owner.transform, "lich_atk1_effect_lightingbar").animation;

                if (effectAni == null)
                {
                    // Only the speed fitting is skipped; the effect is already playing.
                    return;
                }

                float animationSpeed = effectAni[effectAni.clip.name].length / duration;
                effectAni[effectAni.clip.name].speed = animationSpeed;
            }
        }

        public override void Update()
        {
            _elapsedTime += Time.deltaTime;
            // With a tick of 0.2 this fires about five times a second. Resetting to 0 drops the
            // overshoot, so the interval stretches slightly with frame time.
            if (_elapsedTime >= _effectProjectile._AttackTickTime)
            {
                _elapsedTime = 0;
                _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack, 0));
            }

            _effectProjectile.transform.position += _effectProjectile.transform.forward * _effectProjectile._Velocity * Time.deltaTime;

            // The projectile ends with the effect animation rather than with a distance check; the
            // speed fitting in Enter ties the two together.
            if (!_effectProjectile._Effect._IsAnimationPlaying)
            {
                _effectProjectile.ChangeState(Constants.ObjectState.CommonEnd);
            }

        }

        public override bool OnMessage(object sender, BaseEvent evt)
        {
            bool isProcessed = false;

            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    AnimationEvent aniEvent = evt as AnimationEvent;
                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            // The from and to transforms are looked up once and cached; until both
                            // are found, Attack events are not processed.
                            if(_from == null)
                            {
                                _from = GameUtil.FindTransformByName(_owner.transform, "from");
                            }
                            if (_to == null)
                            {
                                _to = GameUtil.FindTransformByName(_owner.transform, "to");
                            }

                            if(_from != null && _to != null)
                            {
                                for(int i = 0; i < _owner._Buffs.Count; ++i)
                                {
                                    // Each buff's reach is set to the from-to distance so the
                                    // rectangle covers the beam's length; it is set on the owner's
                                    // buffs before they are cloned.
                                    _owner._Buffs[i]._BuffReach = Vector3.Distance(_from.position, _to.position);
                                }

                                // Cloning gives each distribution its own buff instances instead
                                // of reusing the owner's list.
                                List<BuffEvent> cloneBuffs = GameUtil.CloneBuffList(_owner._Buffs);

                                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(cloneBuffs, _from.position, (_to.position - _from.position).normalized);

                                //보간
                                if (Vector3.Distance(_effectProjectile.transform.position, _prevPosition) >= 0.01f)
                                {
                                    // When the projectile has moved 0.01 or more since the last
                                    // hit, extra hits fill the gap back along forward in steps of
                                    // 0.003. A move of 0.01 gives offsets 0.003, 0.006, 0.009 and
                                    // 0.012: four extra distributions, the last overshooting
                                    // slightly.
                                    float val = Vector3.Distance(_effectProjectile.transform.position, _prevPosition);
                                    float accVal = 0;
                                    float interval = 0.003f;

                                    while(accVal < val)
                                    {
                                        accVal += interval;
                                        List<BuffEvent> cloneBuffs2 = GameUtil.CloneBuffList(_owner._Buffs);

                                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(cloneBuffs2, _from.position - _effectProjectile.transform.forward * accVal, (_to.position - _from.position).normalized);
                                           
                                    }
                                }

                                // Updated only when a hit was applied, so a frame without from and
                                // to widens the next gap.
                                _prevPosition = _effectProjectile.transform.position;
                                isProcessed = true;
                            }
                            break;

                    }
                    break;
            }

            // Returns false when from or to is missing, so the caller sees the event as unhandled.
            return isProcessed;
        }
    }


    /// <summary>
    /// Shrinks the projectile to zero scale to hide it, then marks it finished.
    /// </summary>
    public class LichSkill1FinishState : BaseProjectileState
    {
        public LichSkill1FinishState()
        {
        }

        public LichSkill1FinishState(Projectile owner)
            : base(owner)
        {
        }

        public override void Enter()
        {
            _owner.transform.localScale = new Vector3(0, 0, 0);
            _owner.SetFinished(true);
        }
    }

}
