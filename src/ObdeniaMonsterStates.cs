/*
 * Holds the state objects that drive monsters through their state machine, plus one monster type,
 * DragonuteLancer, with its skill states and an elite variant. The monster's InitStateMachine
 * registers one state per ObjectState and then enters Idle. From then on the machine calls Enter,
 * Update, Leave and OnMessage on the current state, and animation and move events reach the states
 * through OnMessage. The magnet and die states read and then clear the owner's _TempEvent, so a
 * buff event is used by at most one Enter. Effect and sound keys for the monster come from static
 * tables that are built the first time they are asked for and then shared by every instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Constants;
using Holoville.HOTween;

// 자석에 붙은 상태
public class ObdeniaMonsterMagnetState : ObdeniaBaseMonsterState
{
    /// <summary>
    /// Stun effect made in Enter and parented to _meshObjTrans; Leave destroys it through
    /// SelfDestroy.
    /// </summary>
    protected SimpleEffect _stunEffect = null;

    /// <summary>
    /// Seconds left in the state, set from the magnet buff's _BuffTotalTime and counted down in
    /// Update.
    /// </summary>
    protected float _time = 0.0f;

    /// <summary>
    /// Cached on the first Enter and reused on later entries: the parts controller's mesh object
    /// transform when one exists, otherwise the owner's own transform.
    /// </summary>
    protected Transform _meshObjTrans = null;

    public ObdeniaMonsterMagnetState(MonsterRootBase owner) : base(owner)
    {
    }

    /// <summary>
    /// Needs _meshObjTrans to be set first, which is why Enter calls it only after resolving that
    /// transform. The effect is moved up in world Y by _Height + 0.006; with _Height 0.015 that is
    /// 0.021.
    /// </summary>
    public void SetStunEffect()
    {
        _stunEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StunEffect), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _meshObjTrans);
        _stunEffect.transform.position += new Vector3(0.0f, _owner._Height + 0.006f, 0.0f);
    }

    /// <summary>
    /// Enter always stops movement and starts the stun effect and stun loop. It stays in this state
    /// only when _TempEvent carries a Magnet buff. Otherwise it switches at once to
    /// NextActionThink, or to ReadyOrder when the owner is playing by order.
    /// </summary>
    public override void Enter()
    {
        base.Enter();

        // Resolved only once, so a mesh object that appears after the first entry is not picked
        // up.
        if (_meshObjTrans == null)
        {
            _meshObjTrans = _owner.transform;
            if (_owner._PartsController != null && _owner._PartsController._MeshObject != null)
            {
                _meshObjTrans = _owner._PartsController._MeshObject.transform;
            }
        }

        // All three movement sources are stopped first, so the constant-velocity pull below is the
        // only movement while pulled.
        _owner._NavAgentController.Stop();
        _owner._MoveController.Stop();
        _owner._MoveController.StopOutsideForceMoveID();
        SetStunEffect();
        _owner._AnimationController.Play(ActorCommonAniName.stun_001.FastToString(), WrapMode.Loop);

        if (_owner._TempEvent != null &&
            _owner._TempEvent._BuffCode == (int)BuffCodes.Magnet)
        {
            // Pulls toward the position of the buff's owner. The second argument is that owner's
            // _Radius, raised to 0.003 when smaller. The third is _BuffValue * 0.01, so a buff
            // value of 50 gives 0.5.
            _owner._MoveController.MoveToTargetPositionConstVel(
                        _owner._TempEvent._Owner.transform.position,
                        _owner._TempEvent._Owner._Radius < 0.003f ? 0.003f : _owner._TempEvent._Owner._Radius,
                        _owner._TempEvent._BuffValue * 0.01f);

            // The buff's total time becomes the countdown. Clearing _TempEvent makes sure the same
            // event is not applied again on a later entry.
            _time = _owner._TempEvent._BuffTotalTime;
            _owner._TempEvent = null;
        }
        else if (_owner.IsPlayingByOrder() == false)
        {
            _owner.ChangeState(ObjectState.ActorNextActionThink);
        }
        else
        {
            _owner.ChangeState(ObjectState.ActorReadyOrder);
        }
    }

    public override void Update()
    {
        base.Update();

        // Counts down by frame time. Leaving needs _time to go strictly below zero, and it picks
        // the next state the same way Enter does.
        _time -= Time.deltaTime;
        if (0.0f > _time)
        {
            if (_owner.IsPlayingByOrder() == false)
            {
                _owner.ChangeState(ObjectState.ActorNextActionThink);
            }
            else
            {
                _owner.ChangeState(ObjectState.ActorReadyOrder);
            }
        }
    }

    public override void Leave()
    {
        base.Leave();

        // Stopping the move controller here ends a pull that is still running when the state is
        // left early.
        _time = 0.0f;
        _owner._MoveController.Stop();
        if (_stunEffect != null)
        {
            _stunEffect.SelfDestroy();
        }
    }

    /// <summary>
    /// Only MoveEvent.Complete, sent when the pull finishes, is handled here, by a shake; the state
    /// itself stays until _time runs out. Any other event, or a null one, goes to the base state.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool bResult = false;

        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.MoveEvent:
                    {
                        MoveEvent moveEvent = evt as MoveEvent;

                        switch (moveEvent._moveEventType)
                        {
                            case MoveEventType.Complete:
                                {
                                    _owner._MoveController.Stop();
                                    // Existing tweens on the mesh are killed first so shakes don't
                                    // pile up. The shake moves localPosition by a relative 0.01 on
                                    // local Z, with duration 1, and ResetLocalPosition runs when
                                    // it finishes.
                                    Holoville.HOTween.HOTween.Kill(_owner._PartsController._MeshObject.transform);
                                    Holoville.HOTween.HOTween.Shake(_owner._PartsController._MeshObject.transform, 1.0f, new TweenParms().Prop("localPosition", new Holoville.HOTween.Plugins.Core.PlugVector3(new Vector3(0, 0, 1) * 0.01f, true)).TimeScale(1.0f).OnComplete(ResetLocalPosition), 1.0f, 10.0f);
                                    bResult = true;
                                }
                                break;
                        }
                    }
                    break;
            }
        }

        if (bResult == false)
        {
            return base.OnMessage(senderObj, evt);
        }

        return bResult;
    }

    /// <summary>
    /// Tween completion callback. It puts the mesh's local offset back to zero. The null checks
    /// cover an owner, parts controller or mesh object that is gone by the time the tween ends.
    /// </summary>
    protected void ResetLocalPosition()
    {
        if (this == null) return;
        if (_owner == null) return;
        if (_owner._PartsController == null) return;
        if (_owner._PartsController._MeshObject == null) return;

        _owner._PartsController._MeshObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
    }
}

// 스폰 위치로 돌아가기
public class ObdeniaMonsterReturnToSpawnPosState : ObdeniaBaseMonsterState
{
    protected float _returnSpeed = 20.0f;

    public ObdeniaMonsterReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
    {
    }

    /// <summary>
    /// Only ends combat. No destination is set in this state; Update just watches the nav agent's
    /// remaining distance.
    /// </summary>
    public override void Enter()
    {
        _owner.EndCombat();
    }

    public override void Update()
    {
        // A remaining distance of 0.001 or less counts as arrived, and the next state is chosen
        // the same way as in the magnet state.
        if (0.001f >= _owner._NavAgentController.remainingDistance)
        {
            if (_owner.IsPlayingByOrder() == false)
            {
                _owner.ChangeState(ObjectState.ActorNextActionThink);
            }
            else
            {
                _owner.ChangeState(ObjectState.ActorReadyOrder);
            }
        }
    }
}

// 리스폰 상태
public class ObdeniaMonsterReSpawnState : ObdeniaBaseMonsterState
{
    protected float _respawnTime = 5.0f;

    public ObdeniaMonsterReSpawnState(MonsterRootBase owner) : base(owner)
    {
    }
}

// 죽는 상태
public class ObdeniaMonsterDieState : ObdeniaBaseMonsterState
{
    /// <summary>
    /// Latch set once the death animation has stopped, so DestroyActor is scheduled only once.
    /// </summary>
    protected bool _isDied = false;

    public ObdeniaMonsterDieState(MonsterRootBase owner) : base(owner)
    {
    }

    /// <summary>
    /// Order of Enter: end push buffs, shrink the nav radius, report the state, stop, play the
    /// death animation once, tell ObjectManager, remove the HP bar, apply knockback, grant
    /// experience, then reset aggro.
    /// </summary>
    public override void Enter()
    {
        // Every Oust buff is marked finished and movement is stopped for each. With no such buffs
        // the loop body never runs. The Oust2 loop below does the same.
        List<Buff> pBuffs = _owner.GetBuffs((int)BuffCodes.Oust);
        for (int indexBuff = 0, maxBuff = pBuffs.Count; indexBuff < maxBuff; ++indexBuff)
        {
            pBuffs[indexBuff]._IsFinished = true;
            _owner._MoveController.Stop();
            _owner._MoveController.StopOutsideForceMoveID();
        }

        pBuffs = _owner.GetBuffs((int)BuffCodes.Oust2);
        for (int indexBuff = 0, maxBuff = pBuffs.Count; indexBuff < maxBuff; ++indexBuff)
        {
            pBuffs[indexBuff]._IsFinished = true;
            _owner._MoveController.Stop();
            _owner._MoveController.StopOutsideForceMoveID();
        }

        if (_owner._NavAgentController != null)
        {
            // A radius of zero means the dying actor's nav agent no longer takes up room for
            // avoidance.
            _owner._NavAgentController.radius = 0.0f;
        }

        NetProxy.ObjectProxy.State(_owner);
        _owner._MoveController.Stop();
        _owner._AnimationController.Play(ActorCommonAniName.die_001.FastToString(), WrapMode.Once);
        SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);
        _owner.DestroyHpBar();

        // A KnockBack event is always cleared here. It only changes the death animation when
        // resistance is above 1, and that check also keeps the division below from using zero.
        if (_owner._TempEvent != null &&
            _owner._TempEvent._BuffCode == (int)BuffCodes.KnockBack)
        {
            // 넉백회피값보다 높은 상태에서만 넉백처리
            if (1.0f < _owner._KnockBackResistance)
            {
                // Ratio of push to resistance. With value 30 and resistance 10 the ratio 3 is
                // applied. With value 5 and resistance 10 the ratio 0.5 is below 1 and ignored.
                float fKnockBackValue = _owner._TempEvent._BuffValue / _owner._KnockBackResistance;

                if (1.0f <= fKnockBackValue)
                {
                    _owner._AnimationMoving.SetAnyRatio(fKnockBackValue);
                }
            }

            _owner._TempEvent = null;
        }

        // Minions grant no experience. Otherwise the hero gets delayed experience at the Paragon
        // level type in hard mode and the Normal type in other modes.
        if (_owner._IsMinion == false)
        {
            if (SingletonGameObjectBase<StageManager>.Instance._IsHardMode == true)
            {
                SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp(_owner, LevelType.Paragon);
            }
            else
            {
                SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp(_owner, LevelType.Normal);
            }
        }

        SingletonGameObjectBase<ObjectManager>.Instance.ResetAggro(_owner);
    }

    /// <summary>
    /// Waits for the once-played death animation to stop. It then disables the nav agent and hands
    /// the actor to DestroyActor.
    /// </summary>
    public override void Update()
    {
        if (_isDied == true)
        {
            return;
        }

        if (_owner._AnimationController._IsPlaying == false)
        { 
            _isDied = true;
            _owner._NavAgentController.enabled = false;
            DestroyActor();
        }
    }

    /// <summary>
    /// Virtual, so subclasses can change how removal happens. It adds an ActorDestroy component to
    /// the owner's GameObject and initializes it with the owner and 0.5.
    /// </summary>
    public virtual void DestroyActor()
    {
        ActorDestroy actorDestory = _owner.gameObject.AddComponent<ActorDestroy>();
        actorDestory.ActorInit(_owner, 0.5f);
    }

    /// <summary>
    /// Turns back on the nav agent that Update disabled, in case the die state is left.
    /// </summary>
    public override void Leave()
    {
        _owner._NavAgentController.enabled = true;
    }
}

///////////////////////////////////////
public class DragonuteLancerSound
{
    /// <summary>
    /// Static and built on the first GetSoundPaths call. Every caller gets the same array instance,
    /// so a change made by one caller is seen by all. It includes the key that
    /// DragonuteLancer.GetDamageSoundPathKey returns.
    /// </summary>
    private static int[] _soundPaths = null;
    private static void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[]
            {
                451403,
                451406,
                451407,
                451300,
                451301,
                451302,
                455401,
				456500
            };
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}

public class DragonuteLancerEffect
{
    /// <summary>
    /// Effect name to key tables for ordinary and boss use. Each is built on first request for its
    /// kind. The boss table also holds the attack_03_link, attack_04 and attack_04_link names that
    /// the elite skill states ask for.
    /// </summary>
    protected static Dictionary<string, int> _effectPathKeys = null;

    protected static Dictionary<string, int> _effectPathKeysBoss = null;

    /// <summary>
    /// Builds only the table that was asked for, and the null check keeps it from being rebuilt.
    /// Both tables get an eye effect entry through MonsterRootBase.AddEyeEffectPathkey with 3040.
    /// </summary>
    private static void SetEffects(bool isBoss)
    {
        if (isBoss == true)
        {
            if (_effectPathKeysBoss == null)
            {
                _effectPathKeysBoss = new Dictionary<string, int>();
                _effectPathKeysBoss.Add("attack_01"         , 1093);
                _effectPathKeysBoss.Add("attack_02"         , 1094);
                _effectPathKeysBoss.Add("attack_03"         , 1095);
                _effectPathKeysBoss.Add("attack_03_link"    , 1096);
                _effectPathKeysBoss.Add("attack_04"         , 1348);
                _effectPathKeysBoss.Add("attack_04_link"    , 1349);
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3040);
            }
        }
        else
        {
            if (_effectPathKeys == null)
            {
                _effectPathKeys = new Dictionary<string, int>();
                _effectPathKeys.Add("attack_01"             , 1097);
                _effectPathKeys.Add("attack_02"             , 1098);
                _effectPathKeys.Add("attack_03"             , 1099);
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3040);
            }
        }
    }

    /// <summary>
    /// Returns the chosen table's values as an array through GenericHelper.DicToArray, building the
    /// table first if needed.
    /// </summary>
    public static int[] GetEffectPaths(bool isBoss)
    {
        SetEffects(isBoss);
        if (isBoss == true)
        {
            return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);
        }

        return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
    }

    /// <summary>
    /// Returns 0 for a name that is not in the chosen table; for example, "attack_04" without the
    /// boss flag gives 0. DragonuteLancer.GetEffectPathKey treats 0 as not found.
    /// </summary>
    public static int GetEffectPathKey(string effectName, bool boss = false)
    {
        SetEffects(boss);

        if (boss == true)
        {
            return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
        }

        return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
    }
}

public class DragonuteLancer : MonsterRootBase
{
    public override int GetEffectPathKey(string effectName)
    {
        // The boss table is chosen when the Boss or Elite flag is set, as the elite's effects are
        // prepared from it. A lookup that returns 0 falls back to the base class's keys.
        int pathKey = DragonuteLancerEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)(ActorExistType.Boss | ActorExistType.Elite)));
        if (0 < pathKey)
        {
            return pathKey;
        }

        return base.GetEffectPathKey(effectName);
    }

    /// <summary>
    /// Flags are ORed in, so bits that are already set stay. The elite subclass overrides this and
    /// adds Elite instead of Normal.
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType |= ActorExistType.Normal;
        _ExistType |= ActorExistType.Monster;
    }

    /// <summary>
    /// Without a mesh object it returns right after the base call, leaving the shadow and animation
    /// controller unset. Otherwise it reuses an AnimationControllerBase already on the mesh, or
    /// adds one, and initializes it with an animation name prefix and a resource folder.
    /// </summary>
    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        if (_PartsController._MeshObject == null)
        {
            return;
        }

        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 1.3f, 0.0f, Constants.ShadowType.Default);

        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        }

        _AnimationController.Initialize(this, "kobold_lancer_", "SP/" + "Characters/" + "Monster/dragonute_champion/Animation/");
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        // The nav radius comes from GameUtil.GetRadius with a base of 0.005 and this actor.
        _NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
    }

    /// <summary>
    /// _Height grows with _Scale: a scale of 2 gives 0.03. States such as ObdeniaMonsterMagnetState
    /// use _Height to place effects.
    /// </summary>
    public override void InitActorParameter()
    {
        base.InitActorParameter();
        _damageSoundPathKey = GetDamageSoundPathKey();
        _Height = 0.015f * _Scale;
    }

    /// <summary>
    /// Static, so the key can be read without an instance.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return 455401;
    }

    /// <summary>
    /// Sets the global state and then registers each state under its ObjectState. Skill states 1 to
    /// 3 are added only when the data table row for _ObjectCode has a valid code in the matching
    /// column. It ends by entering Idle, so every state must be registered before that last line.
    /// </summary>
    public override void InitStateMachine()
    {
        _StateMachine.SetGlobalState(new DragonuteLancerGlobalState(this));

        DragonuteLancerIdleState pIdleState = new DragonuteLancerIdleState(this);
        _StateMachine.AddState(ObjectState.ActorIdle, pIdleState);

        DragonuteLancerPatrolState pPatrolState = new DragonuteLancerPatrolState(this);
        _StateMachine.AddState(ObjectState.ActorPatrol, pPatrolState);

        DragonuteLancerPrepareCombatState pPrepareCombatState = new DragonuteLancerPrepareCombatState(this);
        _StateMachine.AddState(ObjectState.ActorPrepareCombat, pPrepareCombatState);

        DragonuteLancerChaseState pChaseState = new DragonuteLancerChaseState(this);
        _StateMachine.AddState(ObjectState.ActorChase, pChaseState);

        // Detour, magnet, stone, frozen, fear, sleep and armor-break use the shared monster states
        // unchanged.
        MonsterDetourChaseState pDetourState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(ObjectState.ActorDetourChase, pDetourState);

        DragonuteLancerMoveToPositionState pMoveToPositionState = new DragonuteLancerMoveToPositionState(this);
        _StateMachine.AddState(ObjectState.ActorMoveToPosition, pMoveToPositionState);

        // 공격 스킬
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code") == true)
        {
            DragonuteLancerSkillActionState pAction = new DragonuteLancerSkillActionState(this);
            _StateMachine.AddState(ObjectState.ActorSkillAction, pAction);
            // The skill state gets its skill info and a buff list. The list is built by
            // GameUtil.GetBuffs from the same column's value cast to int.
            pAction.SetActionValue(
                  GetSkillInfo("monster_skill1_code")
                , GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this)
                );
        }

        // 폭풍 공격
        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code") == true)
        {
            DragonuteLancerSkillAction2State pAction = new DragonuteLancerSkillAction2State(this);
            _StateMachine.AddState(ObjectState.ActorSkillAction2, pAction);
            pAction.SetActionValue(
                  GetSkillInfo("monster_skill2_code")
                , GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this)
                );
        }

        // 강력한 일격
        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code") == true)
        {
            DragonuteLancerSkillAction3State pAction = new DragonuteLancerSkillAction3State(this);
            _StateMachine.AddState(ObjectState.ActorSkillAction3, pAction);
            pAction.SetActionValue(
                  GetSkillInfo("monster_skill3_code")
                , GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this)
                );
        }

        // 공격 딜레이
        DragonuteLancerAttackDelayState pAttackDelayState = new DragonuteLancerAttackDelayState(this);
        _StateMachine.AddState(ObjectState.ActorAttackDelay, pAttackDelayState);

        DragonuteLancerDamagedState pDamagedState = new DragonuteLancerDamagedState(this);
        _StateMachine.AddState(ObjectState.ActorDamaged, pDamagedState);

        DragonuteLancerKnockBackState pKnockbackState = new DragonuteLancerKnockBackState(this);
        _StateMachine.AddState(ObjectState.ActorKnockBack, pKnockbackState);

        DragonuteLancerStunState pStunState = new DragonuteLancerStunState(this);
        _StateMachine.AddState(ObjectState.ActorStun, pStunState);

        DragonuteLancerReturnToSpawnPosState pReturnPosState = new DragonuteLancerReturnToSpawnPosState(this);
        _StateMachine.AddState(ObjectState.ActorReturnPosition, pReturnPosState);

        DragonuteLancerDieState pDieState = new DragonuteLancerDieState(this);
        _StateMachine.AddState(ObjectState.ActorDie, pDieState);

        DragonuteLancerNextActionThinkState pNextActionState = new DragonuteLancerNextActionThinkState(this);
        _StateMachine.AddState(ObjectState.ActorNextActionThink, pNextActionState);

        MonsterMagnetState pMagnetState = new MonsterMagnetState(this);
        _StateMachine.AddState(ObjectState.ActorMagnet, pMagnetState);

        MonsterStoneState pStoneState = new MonsterStoneState(this);
        _StateMachine.AddState(ObjectState.ActorStone, pStoneState);

        MonsterFrozenState pFrozenState = new MonsterFrozenState(this);
        _StateMachine.AddState(ObjectState.ActorFrozen, pFrozenState);

        MonsterFearState pFearState = new MonsterFearState(this);
        _StateMachine.AddState(ObjectState.ActorFear, pFearState);

        MonsterSleepState pSleepState = new MonsterSleepState(this);
        _StateMachine.AddState(ObjectState.ActorSleep, pSleepState);

        MonsterArmorBreaked pStateArmorBreak = new MonsterArmorBreaked(this);
        _StateMachine.AddState(ObjectState.ActorArmorBreak, pStateArmorBreak);

        ChangeState(Constants.ObjectState.ActorIdle);
    }

    protected override float GetHpbarRatio()
    {
        return 0.7f;
    }

    /// <summary>
    /// The skill states pass 1 to 4. Any skillNum that matches none of the Skill1 to Skill4 cases
    /// returns string.Empty.
    /// </summary>
    public override string GetSkillAnimationName(int skillNum)
    {
        string resultAni = string.Empty;

        switch (skillNum)
        {
            case Constants.ActorSkillSlot.Skill1:
                {
                    resultAni = MonsterRootBase._atk01;
                }
                break;

            case Constants.ActorSkillSlot.Skill2:
                {
                    resultAni = MonsterRootBase._atk02;
                }
                break;

            case Constants.ActorSkillSlot.Skill3:
                {
                    resultAni = MonsterRootBase._atk03;
                }
                break;

            case Constants.ActorSkillSlot.Skill4:
                {
                    resultAni = MonsterRootBase._atk04;
                }
                break;
        }

        return resultAni;
    }

}

/// <summary>
/// Runs alongside every state. PlaySound animation events go to the owner's audio controller here,
/// whatever the current state is; all other events fall through to MonsterGlobalState.
/// </summary>
public class DragonuteLancerGlobalState : MonsterGlobalState
{
    public DragonuteLancerGlobalState(MonsterRootBase owner) : base(owner)
    {
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool bResult = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvent = evt as AnimationEvent;

                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.PlaySound:
                            {
                                bResult = true;
                                _owner._ObjectAudioController.PlaySound(aniEvent);
                            }
                            break;
                    }
                }
                break;
        }

        if (bResult == true)
        {
            return bResult;
        }

        return base.OnMessage(senderObj, evt);
    }
}

/// <summary>
/// Like the other DragonuteLancer states that only have a constructor, it inherits all behavior
/// from its Monster base state.
/// </summary>
public class DragonuteLancerIdleState : MonsterIdleState
{
    public DragonuteLancerIdleState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class DragonuteLancerPatrolState : MonsterPatrolState
{
    public DragonuteLancerPatrolState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class DragonuteLancerPrepareCombatState : MonsterPrepareCombatState
{
    public DragonuteLancerPrepareCombatState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class DragonuteLancerMoveToPositionState : MonsterMoveToPositionState
{
    public DragonuteLancerMoveToPositionState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class DragonuteLancerChaseState : MonsterChaseState
{
    public DragonuteLancerChaseState(MonsterRootBase owner) : base(owner)
    {

    }
}

public class DragonuteLancerNextActionThinkState : MonsterNextActionThinkState
{
    public DragonuteLancerNextActionThinkState(MonsterRootBase owner) : base(owner)
    {

    }
}

/// <summary>
/// Basic attack. The attack_01 effect is made when the skill animation starts and is parented to
/// the owner. Leave deletes it through EffectManager by hash code and stops the nav agent.
/// </summary>
public class DragonuteLancerSkillActionState : MonsterSkillStateBase
{
    protected SimpleEffect _effect = null;

    public DragonuteLancerSkillActionState(MonsterRootBase owner) : base(owner)
    {
    }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(1);
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();

        // _owner.GetEffectPathKey is virtual, so for this monster it resolves through
        // DragonuteLancer's table lookup.
        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_01"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform);
    }

    public override void Leave()
    {
        base.Leave();

        if (_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
            _effect = null;
        }

        _owner._NavAgentController.Stop();
    }
}

// 폭풍공격
public class DragonuteLancerSkillAction2State : MonsterSkillStateBase
{
    /// <summary>
    /// Storm attack. Unlike skill 1, the effect is made only when an animation SpawnEffect event
    /// with key "attack_02" arrives. _isElite is read on every Enter.
    /// </summary>
    protected SimpleEffect _effect = null;
    protected bool _isElite = false;

    public DragonuteLancerSkillAction2State(MonsterRootBase owner) : base(owner)
    {
    }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(2);
    }

    public override void Enter()
    {
        base.Enter();
        _isElite = GameUtil.IsMarked((int)_owner._ExistType, (int)ActorExistType.Elite);
    }

    public override void Leave()
    {
        base.Leave();

        _owner._NavAgentController.Stop();

        if (_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
            _effect = null;
        }
    }

    public override void Update()
    {
        base.Update();
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool bResult = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvent = evt as AnimationEvent;

                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.SpawnEffect:
                            {
                                switch (aniEvent._KeyName)
                                {
                                    case "attack_02":
                                        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(aniEvent._KeyName.ToLower()), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform);
                                        if (_isElite == true)
                                        {
                                            // Elite effects are enlarged 1.6 times: a local scale
                                            // of 1 becomes 1.6.
                                            _effect.transform.localScale *= 1.6f;
                                        }
                                        bResult = true;
                                        break;
                                }
                            }
                            break;
                    }
                }
                break;
        }

        // Events not handled here, including SpawnEffect events with other keys, go to
        // MonsterSkillStateBase.
        if (bResult == true)
        {
            return bResult;
        }

        return base.OnMessage(senderObj, evt);
    }
}

// 강력한 일격
public class DragonuteLancerSkillAction3State : MonsterSkillStateBase
{
    /// <summary>
    /// Heavy strike. Elites get super armor and a second effect on the "Dummy001" bone, if that
    /// bone exists. Elite lookups use the boss table, which holds attack_03_link.
    /// </summary>
    protected SimpleEffect _effect = null;
    protected SimpleEffect _linkDummyEff = null;

    public DragonuteLancerSkillAction3State(MonsterRootBase owner) : base(owner)
    {
    }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(3);
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();

        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_03"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform);

        bool isElite = GameUtil.IsMarked((int)_owner._ExistType, (int)ActorExistType.Elite);
        if (isElite == true)
        {
            _owner.SetSuperArmor(true);
            Transform dummyTransform = GameUtil.FindTransformByName(_owner.transform, "Dummy001");
            if (null != dummyTransform)
            {
                _linkDummyEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_03_link"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, dummyTransform);
                // The link effect's local scale is set to one under the bone's transform.
                _linkDummyEff.transform.localScale = Vector3.one;
            }
        }
    }

    public override void Leave()
    {
        base.Leave();

        // Super armor is turned off on every Leave, including for non-elites where it was never
        // turned on.
        _owner.SetSuperArmor(false);
        _owner._NavAgentController.Stop();

        if (_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
            _effect = null;
        }

        if (_linkDummyEff != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_linkDummyEff.GetHashCode());
            _linkDummyEff = null;
        }
    }

    /// <summary>
    /// The SpawnEffect case does nothing, so bResult stays false and every event is passed on to
    /// the base class.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool bResult = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvent = evt as AnimationEvent;

                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.SpawnEffect:
                            {

                            }
                            break;
                    }
                }
                break;
        }

        if (bResult == true)
        {
            return bResult;
        }

        return base.OnMessage(senderObj, evt);
    }
}

// 회오리 돌격
public class DragonuteLancerSkillAction4State : MonsterSkillStateBase
{
    /// <summary>
    /// Whirlwind charge, registered only by the elite. Super armor and two effects last from
    /// animation start until Leave. Animation events switch the repeated self attack on and off,
    /// deal buffs, and move the actor forward at the end.
    /// </summary>
    protected SimpleEffect _effect = null;
    protected SimpleEffect _linkEff = null;

    protected Transform _leftHandTrans = null;

    protected bool _isAtk = false;

    /// <summary>
    /// Farthest distance ahead, in world units, that GetWarpPos tries.
    /// </summary>
    protected float _maxMoveLength = 0.07f;

    public DragonuteLancerSkillAction4State(MonsterRootBase owner) : base(owner)
    {
    }

    /// <summary>
    /// Tries points straight ahead of the owner, starting at 0 and stepping by 0.01 up to
    /// _maxMoveLength, about eight candidates. Each candidate is checked with NavMesh.CalculatePath
    /// from the current position on the agent's walkable mask. It stops at the first candidate for
    /// which that call returns false and returns that candidate; if none fails it returns the last
    /// one tried, about 0.07 ahead.
    /// </summary>
    protected Vector3 GetWarpPos()
    {
        NavMeshPath pPath = new NavMeshPath();

        float fFoundLength = 0.0f;
        float addValue = 0.01f;
        Vector3 foundPos = _owner.transform.position;
        while (fFoundLength <= _maxMoveLength)
        {
            foundPos = _owner.transform.position + _owner.transform.forward * fFoundLength;
            if (NavMesh.CalculatePath(_owner.transform.position, foundPos, _owner._NavAgentController.walkableMask, pPath) == false)
            {
                break;
            }

            fFoundLength += addValue;
        }

        return foundPos;
    }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(4);
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();
        _owner.SetSuperArmor(true);
        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_04"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform);

        // The charge link effect goes on the left-hand bone; if that bone isn't found, only the
        // main effect is made.
        _leftHandTrans = GameUtil.FindTransformByName(_owner.transform, "Bip001 L Hand");
        if (_leftHandTrans)
        {
            _linkEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
                  _owner.GetEffectPathKey("attack_04_link")
                , Constants.AssetCacheType.AssetBundleCacheAutoDelete
                , _leftHandTrans
                );
        }

        // Reset so that self attacks begin only after the StartAni event.
        _isAtk = false;
    }

    public override void Leave()
    {
        base.Leave();

        _owner.SetSuperArmor(false);
        _owner._NavAgentController.Stop();

        if (_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
            _effect = null;
        }

        if (_linkEff != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_linkEff.GetHashCode());
            _linkEff = null;
        }
    }

    public override void Update()
    {
        base.Update();

        if (_isAtk == true)
        {
            // While _isAtk is true, OrderSelfAttack is called once per frame.
            _owner.OrderSelfAttack();
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool bResult = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvent = evt as AnimationEvent;

                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.StartAni:
                            {
                                _isAtk = true;
                            }
                            break;
                        case AnimationEventType.EndAni:
                            {
                                _isAtk = false;
                            }
                            break;
                        case AnimationEventType.Attack:
                            {
                                // Each Attack event sends a list made by GameUtil.CloneBuffList
                                // from _BuffEvents. The list is registered on the owner and then
                                // handed to ObjectManager for distribution.
                                List<BuffEvent> kAddBuffEvents = GameUtil.CloneBuffList(_BuffEvents);
                                _owner.SetSendBuffEvents(kAddBuffEvents);
                                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(kAddBuffEvents);
                                bResult = true;
                            }
                            break;
                        case AnimationEventType.Other:
                            {
                                if (aniEvent._KeyName == "move")
                                {

                                }
                                else if (aniEvent._KeyName == "start")
                                {

                                }
                                else if (aniEvent._KeyName == "end")
                                {
                                    Vector3 targetPos = GetWarpPos();
                                    // NavMeshAgent.Move takes an offset, so the target is turned
                                    // into a delta from the current position.
                                    _owner._NavAgentController.Move(targetPos - _owner.transform.position);
                                }
                            }
                            break;

                        case AnimationEventType.MovingStart:
                            {

                            }
                            break;
                        case AnimationEventType.MovingEnd:
                            {
                                Vector3 targetPos = GetWarpPos();
                                _owner._NavAgentController.Move(targetPos - _owner.transform.position);
                            }
                            break;
                    }
                }
                break;
        }

        // No event is passed to the base class here. The method returns true only for Attack
        // events.
        return bResult;
    }

}

// 0번 공격
public class DragonuteLancerSkillAction0State : MonsterSkillAction5Base
{
    /// <summary>
    /// Circle-then-slash attack; all behavior comes from MonsterSkillAction5Base, and it is set up
    /// with skill info only, without buffs.
    /// </summary>
    public DragonuteLancerSkillAction0State(MonsterRootBase owner) : base(owner)
    {
    }
}

public class DragonuteLancerAttackDelayState : MonsterAttackDelayState
{
    public DragonuteLancerAttackDelayState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class DragonuteLancerDamagedState : MonsterDamagedState
{
    public DragonuteLancerDamagedState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class DragonuteLancerKnockBackState : MonsterKnockBackState
{
    public DragonuteLancerKnockBackState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class DragonuteLancerStunState : MonsterStunState
{
    public DragonuteLancerStunState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class DragonuteLancerReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
    public DragonuteLancerReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class DragonuteLancerDieState : MonsterDieState
{
    public DragonuteLancerDieState(MonsterRootBase owner) : base(owner)
    {
    }
}

/// <summary>
/// Elite variant. SetTypes marks it Elite and Monster, which makes the effect lookups use the boss
/// table and turns on the elite branches in the skill states. InitStateMachine lets the base
/// register everything and enter Idle, then adds skills 4 and 0 when their data columns are valid.
/// </summary>
public class DragonuteLancer_Elite : DragonuteLancer
{
    protected override void SetTypes()
    {
        _ExistType |= ActorExistType.Elite;
        _ExistType |= ActorExistType.Monster;
    }

    public override void InitStateMachine()
    {
        base.InitStateMachine();

        // 회오리 돌격
        if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code") == true)
        {
            DragonuteLancerSkillAction4State pAction = new DragonuteLancerSkillAction4State(this);
            _StateMachine.AddState(ObjectState.ActorSkillAction4, pAction);
            pAction.SetActionValue(
                  GetSkillInfo("monster_skill4_code")
                , GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this)
                );
        }

        // 동그라미 -> 삭삭
        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code") == true)
        {
            DragonuteLancerSkillAction0State pAction = new DragonuteLancerSkillAction0State(this);
            _StateMachine.AddState(ObjectState.ActorSkillAction0, pAction);
            pAction.SetActionValue(
                  GetSkillInfo("monster_skill0_code")
                );
        }
    }
}
