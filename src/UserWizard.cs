/*
 * Defines the player-controlled wizard actor and the state objects it runs in. UserWizard
 * registers one state object per ObjectState key, for both manual and auto-battle play, and starts
 * in idle. Most wizard states only forward to shared UserPlayer base states. The basic-attack
 * state runs the combo. It picks an "atk_NNN" clip from the shared attack count, opens a combo
 * input window, and turns animation events into bullets, buff distribution, a wave projectile and
 * camera shake. Its Leave undoes the super armor and navigation changes made on the final hit. The
 * knockback attack fires three bolts, each driven by a nested move state that checks for hits in
 * distance steps and lingers after a crash.
 */
using Coffee.UIExtensions;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Wizard actor that fills the shared state machine with wizard-specific state objects and is
/// flagged as a Player.
/// </summary>
public class UserWizard : WizardBase
{
    public UserWizard() : base() { }

    /// <summary>
    /// Adds the Player flag with a bitwise OR, so flags already set on _ExistType are kept, then
    /// lets the base class continue its own type setup.
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Player;
        base.SetTypes();
    }

    // 상태머신 초기화
    public override void InitStateMachine()
    {
        // The global state is registered separately from the keyed states below and is not reached
        // through ChangeState.
        _StateMachine.SetGlobalState(new UserWizardGlobalState(this));
        // 기본 상태
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, new UserWizardIdleState(this));
        // Each key maps to exactly one state object built with this actor. Actor* keys serve
        // manual play and AutoPlayer* keys serve auto battle; the attack state picks between the
        // two families when its clip ends.
        _StateMachine.AddState(Constants.ObjectState.ActorRun, new UserWizardRunState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, new UserWizardMoveToPositionState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, new UserWizardSkillActionState(this));
        // 공격
        _StateMachine.AddState(Constants.ObjectState.ActorAttack, new UserWizardAttackState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, new UserWizardAttackDelayState(this));
        // 공통 상태
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, new UserWizardDamagedState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, new UserWizardKnockBackState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBackAttack, new UserWizardKnockBackAttackState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorDie, new UserWizardDieState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorEndGame, new UserWizardEndGameState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorLevelUp, new UserWizardLevelUpState(this));
        // Stun, stone, frozen, sleep, fear, resurrection, winpose, fishing, auto-move and
        // fury-start use UserPlayer* classes rather than wizard subclasses.
        _StateMachine.AddState(Constants.ObjectState.ActorStun, new UserPlayerStunState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, new UserWizardMagnetState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorStone, new UserPlayerStoneState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, new UserPlayerFrozenState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, new UserPlayerSleepState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorFear, new UserPlayerFearState(this));
        // 부활
        _StateMachine.AddState(Constants.ObjectState.ActorResurrection, new UserPlayerResurrectionState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorWinpose, new UserPlayerWinposeState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorFish, new UserPlayerFishingState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorAutoMoveToObject, new UserPlayerAutomaticMove2PosState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorFuryStart, new UserPlayerFuryStartState(this));

        // 자동전투 관련 상태
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerIdle, new AutoBattleWizardIdleState(this));    // 기본 대기     
                                                                                                            // 실제는 몬스터를 추격만 하는 상태
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToAttack, new AutoBattleWizardMoveToAttackState(this));
        // 실제는 타겟 없이 지점만 찍고 이동하는 상태
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToTarget, new AutoBattleWizardMoveToTargetState(this));
        // Detour, way-point, next-action, crowd-control and resurrection auto states use
        // AutoBattlePlayer* classes; the rest of the auto set is wizard-specific.
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDetour, new AutoBattlePlayerDetourState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerSkillAction, new AutoBattleWizardSkillActionState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttack, new AutoBattleWizardAttackState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackAfterIdle, new AutoBattleWizardAttackAfterIdleState(this));        // 공격 후 대기
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackDelay, new AutoBattleWizardAttackDelayState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDamaged, new AutoBattleWizardDamagedState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockback, new AutoBattleWizardKnockBackState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockbackAttack, new AutoBattleWizardKnockBackAttackState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDie, new AutoBattleWizardDieState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerEndGame, new AutoBattleWizardEndGameState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToWayPoint, new AutoBattlePlayerMoveToWayPointState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerNextActionThink, new AutoBattlePlayerNextActionThinkState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerStun, new AutoBattlePlayerStunState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMagnet, new AutoBattlePlayerMagnetState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerStone, new AutoBattlePlayerStoneState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerFrozen, new AutoBattlePlayerFrozenState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerSleep, new AutoBattlePlayerSleepState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerFear, new AutoBattlePlayerFearState(this));
        // 부활
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerResurrection, new AutoBattlePlayerResurrectionState(this));
        // 보스전 연출
        _StateMachine.AddState(Constants.ObjectState.ActorBossDirection, new AutoBattlePlayerDirectionWaitState(this));


        // Must come after the AddState calls, because ActorIdle has to be registered before the
        // machine can switch to it.
        ChangeState(Constants.ObjectState.ActorIdle, true);
    }
}


// Global
public class UserWizardGlobalState : UserPlayerGlobalState
{
    /// <summary>
    /// Only forwards the owner to the shared player global state.
    /// </summary>
    public UserWizardGlobalState(Player owner) : base(owner) { }
}

// Idle
public class UserWizardIdleState : UserPlayerIdleState
{
    /// <summary>
    /// Holds a spawned object that CleanObject destroys; this class never assigns it itself.
    /// </summary>
    protected GameObject _magicBallObj = null;
    protected UserWizard _wizardRoot = null;

    public UserWizardIdleState(Player owner) : base(owner)
    {
        // GetComponent returns null when the owner has no UserWizard component, which leaves
        // _wizardRoot null.
        _wizardRoot = _owner.GetComponent<UserWizard>();
    }

    /// <summary>
    /// Destroys the held object with zero delay through ResourceManager and clears the field, so a
    /// second call does nothing.
    /// </summary>
    protected void CleanObject()
    {
        if (_magicBallObj != null)
        {
            ResourceManager.Instance.DestroyObject(_magicBallObj, 0.0f);
            _magicBallObj = null;
        }
    }

    /// <summary>
    /// Enter and Leave only defer to the base idle state; they are the points where wizard-specific
    /// idle behaviour would go.
    /// </summary>
    public override void Enter()
    {
        base.Enter();
    }
    public override void Leave()
    {
        base.Leave();
    }
}

// 달려갈때
public class UserWizardRunState : UserPlayerRunState
{
    protected GameObject _magicBallObj = null;
    protected UserWizard _wizardRoot = null;

    /// <summary>
    /// Caches the owner's UserWizard component once, because the state object is reused for every
    /// run.
    /// </summary>
    public UserWizardRunState(Player owner) : base(owner)
    {
        _wizardRoot = _owner.GetComponent<UserWizard>();
    }

    /// <summary>
    /// Same cleanup as the idle state: destroy with zero delay, then null the field so repeated
    /// calls are harmless.
    /// </summary>
    protected void CleanObject()
    {
        if (_magicBallObj != null)
        {
            ResourceManager.Instance.DestroyObject(_magicBallObj, 0.0f);
            _magicBallObj = null;
        }
    }

    public override void Enter()
    {
        base.Enter();
    }
    public override void Leave()
    {
        base.Leave();
    }
}

// 달려갈때 공격
public class UserWizardRunAttackState : UserPlayerRunAttackState
{
    /// <summary>
    /// Deleted by Leave if set; this class itself does not create it.
    /// </summary>
    protected SimpleEffect _attackEffect = null;
    protected Transform _attackSocketTrans = null;

    public UserWizardRunAttackState(Player owner)
        : base(owner)
    {}

    public override void Enter()
    {
        base.Enter();
        if (_attackSocketTrans == null)
        {
            // The "shot_dummy" child transform is looked up only on the first entry and stays
            // cached, because the state object outlives each run attack.
            _attackSocketTrans = GameUtil.FindTransformByName(_owner.transform, "shot_dummy");
        }
    }

    /// <summary>
    /// Swallows SpawnEffect animation events whose key name is "runattack" (matched
    /// case-insensitively through ToLower), so the base state never spawns anything for them. Every
    /// other event goes to the base handler.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        // 메세지 처리
        if (evt == null)
            return false;

        bool isMsgUse = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent _aniEvent = evt as AnimationEvent;
                    switch (_aniEvent._AniEventType)
                    {
                        // 총알 날라감
                        case AnimationEventType.SpawnEffect:
                            {
                                switch (_aniEvent._KeyName.ToLower())
                                {
                                    case "runattack":
                                        {
                                            isMsgUse = true;
                                        }
                                        break;
                                }
                            }
                            break;
                    }
                }
                break;
        }

        // Anything not consumed above, including other SpawnEffect keys, is handled by the base
        // run-attack state.
        if (!isMsgUse)
            return base.OnMessage(senderObj, evt);

        return isMsgUse;
    }
    public override void Leave()
    {
        base.Leave();
        // The effect is looked up by its hash code and deleted with no delay, and the field is
        // cleared so a later Leave does nothing.
        if (_attackEffect != null)
        {
            EffectManager.Instance.DeleteEffect(_attackEffect.GetHashCode(), 0f);
            _attackEffect = null;
        }
    }
}

// 해당위치로 이동하는 상태
public class UserWizardMoveToPositionState : UserPlayerMoveToPositionState
{
    public UserWizardMoveToPositionState(Player owner)
        : base(owner)
    {
    }
}

// 스킬시전 중
public class UserWizardSkillActionState : UserPlayerSkillActionState
{
    public UserWizardSkillActionState(Player owner) : base(owner) { }
}

// 기본 공격 중
public class UserWizardAttackState : UserPlayerAttackState
{
    /// <summary>
    /// Seconds left in the current attack clip, taken from the Play return value in Enter and
    /// counted down in Update.
    /// </summary>
    protected float _attackAniTime = 0.0f;                              // 애니 유지 시간
    protected bool _isSpasticity = false;                               // 경직 애니메이션인지
    /// <summary>
    /// Set through SetActionValue before entry; when true, Enter restarts the combo at attack 1.
    /// </summary>
    protected bool _isResetCount = true;
    protected UserWizard _wizardRoot = null;
    protected GameObject _curMagicBallObj = null;
    /// <summary>
    /// Effect created by a SpawnEffect event. It is either handed to the wave projectile on the
    /// "nondel" event or deleted in Leave.
    /// </summary>
    protected SimpleEffect _shootingEffect = null;
    protected Transform _attackSocketTrans = null;
    /// <summary>
    /// Makes AddAttackCount run at most once per entry, even when an animation sends several Attack
    /// events.
    /// </summary>
    protected bool _isAttackCount = false;
    /// <summary>
    /// True when this entry is the final combo step; Leave then resets the shared attack count.
    /// </summary>
    private bool _isLastCombo = false;
    /// <summary>
    /// -1 means no avoidance priority has been saved, so Leave has nothing to restore.
    /// </summary>
    protected int _orgAvoidancePriority = -1;
    /// <summary>
    /// Reassigned to the same three values on every Enter.
    /// </summary>
    public float[] _shakeInfo;

    public UserWizardAttackState(Player owner)
        : base(owner)
    {
        _wizardRoot = owner.GetComponent<UserWizard>();
    }

    /// <summary>
    /// Also sets _isResetCount back to true. A false passed through SetActionValue therefore
    /// applies only to the next Enter, which reads the flag before calling this.
    /// </summary>
    protected void ResetValue()
    {
        _owner._isNextAttack = false;
        _attackAniTime = 0.0f;
        _isSpasticity = false;
        _isResetCount = true;
        _isAttackCount = true;
    }

    /// <summary>
    /// Reads args[0] without checking the length, so at least one argument is expected; a non-bool
    /// first argument leaves the flag unchanged.
    /// </summary>
    public override void SetActionValue(params object[] args)
    {
        if (args[0] is bool)
            _isResetCount = (bool)args[0];
    }

    /// <summary>
    /// Order matters here: find the target and face it, stop movement, settle the combo count,
    /// reset per-entry values, then play the clip and derive the input window from its length.
    /// </summary>
    public override void Enter()
    {
        base.Enter();
        if (_attackSocketTrans == null)
        {
            _attackSocketTrans = GameUtil.FindTransformByName(_wizardRoot.transform, "shot_dummy");
        }

        // When no target comes back, _selectObject keeps its current value, which is null after a
        // previous Leave.
        GameUtil.PositionInfo selectTargetInfo = _wizardRoot.CorrectPlayerAngle();

        if (selectTargetInfo != null && selectTargetInfo._selectObj != null)
        {
            _selectObject = selectTargetInfo._selectObj;
        }

        // 바라볼 방향 수정
        RotateSelectObj();
        // 이동 정지
        _wizardRoot._MoveController.Stop();


        // 공격 횟수 초기화
        if (_isResetCount)
            _wizardRoot._CurAttackCount = 1;

        // Runs after the _isResetCount check, because it sets the flag back to true.
        ResetValue();

        // 공격 진행
        string animationName = _wizardRoot._CurAttackCount.ToString("000");
        // The count is zero-padded to three digits, so count 3 plays "atk_003". The clip is played
        // once at attack speed, and the returned length becomes the countdown.
        _attackAniTime = _wizardRoot._AnimationController.Play("atk_" + animationName, _wizardRoot._AtkSpeed, WrapMode.Once);

        // 유저인 경우만 처리
        SingletonGameObjectBase<InputController>.Instance.StartInputAllowCheck(_attackAniTime - _wizardRoot._beforeComboAllowTime, _attackAniTime + _wizardRoot._afterComboAllowTime);

        // With a clip length of 0.8, _beforeComboAllowTime 0.2 and _afterComboAllowTime 0.3, the
        // input window above runs from 0.6 to 1.1, and the next combo time set here is 1.1.
        _owner.SetNextComboTime(_attackAniTime + _wizardRoot._afterComboAllowTime);

        // Compared through _wizardRoot here and through _owner below; both refer to the same
        // actor's counts.
        if (_wizardRoot._CurAttackCount == _wizardRoot._MaxAttackCount)
            _isLastCombo = true;

        _shakeInfo = new[] { 0.05f, 0.04f, 0.04f };

        // On the final hit the wizard gets super armor, and its NavMeshAgent avoidance priority
        // drops to 5. A lower number ranks as more important in Unity's 0–99 range. The original
        // value is saved so Leave can restore it.
        if (_owner._CurAttackCount == _owner._MaxAttackCount)
        {
            _wizardRoot.SetSuperArmor(true);
            _orgAvoidancePriority = _wizardRoot._NavAgentController._Agent.avoidancePriority;
            _wizardRoot._NavAgentController._Agent.avoidancePriority = 5;
        }
    }

    /// <summary>
    /// Keeps facing the target every frame. When the clip time runs out, switches to the
    /// attack-delay state that matches the current play mode.
    /// </summary>
    public override void Update()
    {
        base.Update();
        // 바라볼 방향 수정
        RotateSelectObj();

        // Any time at or below zero, including a clip that returned zero length, leads straight to
        // the delay state on this frame.
        if (0.0f < _attackAniTime)
        {
            // The clip timer only runs down while the animation is not paused. A paused
            // animation holds the state.
            if (_wizardRoot._AnimationController.GetAnimaionSpeed() > 0.0f)
                _attackAniTime -= Time.deltaTime;
        }
        else
        {
            // Auto play goes to the AutoPlayer delay state and manual play to the Actor one, so
            // both state families must be registered.
            if (SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
                _wizardRoot.ChangeState(Constants.ObjectState.AutoPlayerAttackDelay, true);
            else
                _wizardRoot.ChangeState(Constants.ObjectState.ActorAttackDelay, true);
        }
    }

    /// <summary>
    /// Spawns one basic-attack bullet for a combo step. It sets the damage for atkIndex and a spawn
    /// point, optionally attaches table buffs, and gives the bullet its own ready → move → finish
    /// state machine. delay is passed to the ready state.
    /// </summary>
    private void ShootBullet(int atkIndex, float delay = 0f)
    {
        Proj.ProjectileInfo defaultInfo = GameUtil.GetDefaultProjectileInfo(_owner, _owner.GetAttackDamage(atkIndex));
        Vector3 attackPosition = new Vector3(0.0f, 0.0f, 0.0f);

        if (_attackSocketTrans != null)
        {
            attackPosition = _attackSocketTrans.position;
        }
        else
        {
            // Without a socket, the bullet starts 0.005 units along the move direction and 0.01
            // units up from the owner.
            attackPosition = _owner.transform.position + (defaultInfo._MoveDirection * 0.5f * 0.01f) + (Vector3.up * 0.01f);
        }

        List<BuffEvent> buffs = null;
        // For atkIndex 1 this is 323999001 + 0 + 100 = 323999101, and for atkIndex 2 it is
        // 323999102. Buffs are attached only if the data table holds that code.
        int buffCode = 323999001 + atkIndex - 1 + 100;
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(buffCode))
        {
            buffs = GameUtil.GetBuffs(buffCode, _owner as Player);
            _owner.SetSendBuffEvents(buffs);
        }

        StateMachine<Constants.ObjectState, object> states = new StateMachine<Constants.ObjectState, object>();
        WizardDefaultAttackReadyState wizardDefaultAttackReadyState = new WizardDefaultAttackReadyState(atkIndex);
        // The second bullet of steps 1 and 2 passes 0.1 here, so it follows the first one later.
        wizardDefaultAttackReadyState.SetActionValue(delay);
        states.AddState(Constants.ObjectState.CommonStart, wizardDefaultAttackReadyState);
        // The move state receives the current camera shake mode and the buffs, which may be null
        // when the table has no code.
        states.AddState(Constants.ObjectState.CommonMove, new WizardDefaultAttackMoveState(atkIndex, (int)_shakeCameraMode, buffs));
        states.AddState(Constants.ObjectState.CommonEnd, new WizardDefaultAttackFinishState(atkIndex));

        Projectile attackBullet = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_wizardRoot.GetEffectPathKey("attack"), "AssetBundleCacheAutoDelete", attackPosition, defaultInfo, states);
        // Turns the bullet so its forward axis points along its move direction.
        attackBullet.transform.LookAt(attackBullet.transform.position + defaultInfo._MoveDirection);

        // 그림자
        GameObject shadowObj = SingletonBase<ShadowManager>.Instance.CreateShadow(attackBullet.gameObject, 0.7f, 0, Constants.ShadowType.Projectile);
        // The shadow is created on the bullet at scale 0.7. Its local rotation is reset so it does
        // not inherit the bullet's facing.
        shadowObj.transform.localRotation = Quaternion.identity;

        Vector3 sPos = shadowObj.transform.localPosition;
        // Drops the shadow toward the owner's ground height. With the owner at y 0 and the spawn
        // at y 1.2, the local y becomes -0.72.
        sPos.y = (_owner.transform.position.y - attackPosition.y) * 0.6f;
        shadowObj.transform.localPosition = sPos;
    }

    // 메세지 처리
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        if (evt == null)
            return false;

        bool isMsgUse = false;

        // Handles attack-input events and animation events. Whatever is left unconsumed goes to
        // the base attack state.
        switch (evt._commonEventType)
        {
            case CommonEventType.InputActionEvent:
                {
                    InputActionEvnet evnet = evt as InputActionEvnet;

                    if (evnet != null)
                    {
                        // Action code 1 is the attack input. It queues the next combo step only
                        // inside the input window and when the owner allows the next combo;
                        // otherwise it is not consumed and reaches the base handler.
                        if (evnet._actionCode == 1)
                        {
                            if (SingletonGameObjectBase<InputController>.Instance._IsInputAllow && _owner.IsEnabledNextCombo())
                            {
                                _owner._isNextAttack = true;
                                isMsgUse = true;
                            }
                        }
                        else
                        {
                            // Any other code is treated as a skill. If the wizard accepts it, the
                            // combo values are reset and the state switches to skill action. The
                            // event is consumed even when the skill is refused.
                            if (_wizardRoot.SetUsingSkill(evnet._actionCode))
                            {
                                ResetValue();
                                _wizardRoot.ChangeState(Constants.ObjectState.ActorSkillAction, true);
                            }

                            isMsgUse = true;
                        }
                    }
                }
                break;
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent _aniEvent = evt as AnimationEvent;
                    switch (_aniEvent._AniEventType)
                    {
                        // 커스텀 처리
                        case AnimationEventType.Other:
                            {
                                // On the "nondel" key, the held shooting effect is turned into a
                                // moving wave projectile. The effect is taken off EffectManager,
                                // buffs for 323999008 are loaded and their damage events are
                                // marked as effect-type, and a clone of the list is sent with the
                                // projectile.
                                if (_aniEvent._KeyName.ToLower() == "nondel" && _shootingEffect != null)
                                {
                                    EffectManager.Instance.RemoveEffect(_shootingEffect.GetHashCode());

                                    List<BuffEvent> buffs = GameUtil.GetBuffs(323999008, _owner as Player);

                                    for (int i = 0, imax = buffs.Count; i < imax; i++)
                                    {
                                        ProjDamageEvent pde = buffs[i] as ProjDamageEvent;
                                        if (pde != null)
                                            pde._ProjType = Proj.Type.Effect;
                                    }

                                    // A clone is sent so the projectile carries its own buff list,
                                    // separate from the one returned by GetBuffs.
                                    List<BuffEvent> sendBuffs = GameUtil.CloneBuffList(buffs);
                                    _owner.SetSendBuffEvents(sendBuffs);

                                    // 발사체 이펙트
                                    Proj.EffectProjectileInfo projInfo = GameUtil.GetDefaultEffectProjectileInfo(_wizardRoot, sendBuffs);
                                    projInfo._Effect = _shootingEffect;
                                    // The field is cleared once the projectile carries the effect,
                                    // so Leave does not delete an effect the projectile now uses.
                                    _shootingEffect = null;

                                    StateMachine<Constants.ObjectState, object> states = new StateMachine<Constants.ObjectState, object>();
                                    states.AddState(Constants.ObjectState.CommonStart, new EffectProjectileReadyState());
                                    states.AddState(Constants.ObjectState.CommonMove, new WizardWavePlayState());
                                    states.AddState(Constants.ObjectState.CommonEnd, new EffectProjectileFinishState());

                                    // No path key or bundle name is passed; the visual is the
                                    // existing effect stored in projInfo._Effect. The projectile
                                    // starts at the owner and faces the owner's forward direction.
                                    Projectile effectProj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, null, _owner.transform.position, projInfo, states);
                                    effectProj.transform.forward = _owner.transform.forward;
                                }
                            }
                            // Every Other event is consumed, whatever its key name.
                            isMsgUse = true;
                            break;
                        // 공격
                        case AnimationEventType.Attack:
                            {
                                // Key indices of zero or below are consumed and ignored.
                                if (_aniEvent._KeyIndex <= 0)
                                {
                                    return true;
                                }

                                // Counts the combo step once per entry, and only for key indices
                                // within the maximum.
                                if (_isAttackCount == true && _aniEvent._KeyIndex <= _owner._MaxAttackCount)
                                {
                                    _isAttackCount = false;
                                    _wizardRoot.AddAttackCount(1);
                                }

                                // Steps below the maximum fire bullets, and steps 1 and 2 fire a
                                // second one 0.1 later. With a maximum of 4, steps 1 and 2 fire
                                // two bullets, step 3 fires one, and step 4 takes the last-attack
                                // branch.
                                if (_aniEvent._KeyIndex < _owner._MaxAttackCount)
                                {
                                    ShootBullet(_aniEvent._KeyIndex,0);

                                    if(_aniEvent._KeyIndex == 1 || _aniEvent._KeyIndex == 2)
                                        ShootBullet(_aniEvent._KeyIndex, 0.1f);
                                }
                                // 마지막 공격
                                else
                                {
                                    // 용
                                    int buffCode = 323999001 + (_aniEvent._KeyIndex - 1);

                                    // Key index 4 gives 323999004 by the formula; key index 5 is
                                    // set explicitly to 323999005.
                                    if (_aniEvent._KeyIndex == 5)
                                    {
                                        buffCode = 323999005;
                                    }

                                    bool isCode = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(buffCode);

                                    // With no table entry for the code, the event is consumed and
                                    // nothing is fired.
                                    if (isCode == false)
                                        return true;

                                    List<BuffEvent> buffs = GameUtil.GetBuffs(buffCode, _owner as Player);

                                    // An empty buff list fires nothing.
                                    if (buffs.Count > 0)
                                    {
                                        List<BuffEvent> sendBuffs = GameUtil.CloneBuffList(buffs);
                                        _owner.SetSendBuffEvents(sendBuffs);

                                        Proj.ProjectileInfo defaultInfo = GameUtil.GetDefaultProjectileInfo(_owner, _owner.GetAttackDamage(_aniEvent._KeyIndex));
                                        Vector3 attackPosition = new Vector3(0f, 0f, 0f);
                                        // Key index 6 centres on the wizard's own position; other
                                        // indices use the socket or the fallback offset.
                                        if (_aniEvent._KeyIndex == 6) //서먼
                                        {
                                            attackPosition = _wizardRoot.transform.position;
                                        }
                                        else
                                        {
                                            if (_attackSocketTrans != null)
                                            {
                                                attackPosition = _attackSocketTrans.position;
                                            }
                                            else
                                            {
                                                attackPosition = _owner.transform.position + (defaultInfo._MoveDirection * 0.5f * 0.01f) + (Vector3.up * 0.01f);
                                            }
                                        }
                                        List<ObjectBase> buffActors = new List<ObjectBase>();

                                        // Key index 5 distributes the buffs from the owner's
                                        // position; every other index uses the attack position
                                        // computed above. Both aim along the owner's forward
                                        // direction.
                                        if (_aniEvent._KeyIndex == 5) { //창
                                            buffActors = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(sendBuffs, _owner.transform.position, _owner.transform.forward);
                                        }
                                        else { 
                                            buffActors = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(sendBuffs, attackPosition, _owner.transform.forward);
                                        }

                                        // The camera shakes only when the distribution hit at
                                        // least one actor.
                                        if(buffActors != null && buffActors.Count > 0)
                                        {
                                            ShakeCamera();
                                        }
                                    }
                                }
                            }
                            // Attack events return true directly, so the base handler never
                            // receives them.
                            return true;
                        case AnimationEventType.MovingStart:
                            {
                                // Starts a constant-velocity move along the normalized forward
                                // direction at speed 0.01.
                                _owner._MoveController.MoveToDirectionConstVel(_owner.transform.forward.normalized, 0.01f);
                            }
                            return true;
                        // 종료
                        case AnimationEventType.EndAni:
                            {
                            }
                            // EndAni is consumed without action; the state ends through the clip
                            // timer in Update.
                            return true;
                        // 경직
                        case AnimationEventType.Spasticity:
                            {
                                // The stiffness animation plays only when _isSpasticity is true.
                                // ResetValue clears it, and this class does not set it. The event
                                // is not consumed, so the base handler also receives it.
                                if (!_isSpasticity)
                                    break;

                                _wizardRoot.SpasticityAnimation();
                            }
                            break;
                        case AnimationEventType.SpawnEffect:
                            {
                                // The animation key name, lower-cased, selects an effect path key;
                                // zero or negative means there is no effect.
                                string effKey = _aniEvent._KeyName.ToLower();

                                int key = _owner.GetEffectPathKey(effKey);

                                if (0 < key)
                                {
                                    // The effect is parented to the owner's transform and replaces
                                    // the current _shootingEffect reference. Its playback speed
                                    // follows attack speed.
                                    _shootingEffect = EffectManager.Instance.CreateEffect(key, "AssetBundleCacheAutoDelete", _owner.transform);

                                    if (_shootingEffect != null)
                                    {
                                        _shootingEffect.SetOwner(_owner);
                                        _shootingEffect.SetAnimationSpeed(_owner._AtkSpeed);
                                    }
                                }
                            }
                            // Not consumed, so the base state also sees SpawnEffect events.
                            break;
                    }
                }
                break;
        }

        if (!isMsgUse)
            return base.OnMessage(senderObj, evt);

        return isMsgUse;
    }

    // 상태 해제
    public override void Leave()
    {
        // Sets the flag the delay state reads to start processing movement input again.
        _wizardRoot.isAttackInputUpdate = true;
        _attackAniTime = 0.0f;
        // 이동 정지
        _wizardRoot._MoveController.Stop();

        // 이펙트 지우기
        if (_shootingEffect != null)
        {
            EffectManager.Instance.DeleteEffect(_shootingEffect.GetHashCode(), 0f);
            _shootingEffect = null;
        }

        // The target is cleared before base.Leave, and the next Enter picks a new target.
        _selectObject = null;
        base.Leave();
        // Super armor is turned off on every exit, whether or not this entry was the final hit.
        _wizardRoot.SetSuperArmor(false);
        // Restores the saved priority only once, then sets the sentinel back to -1.
        if (_orgAvoidancePriority != -1)
        {
            _wizardRoot._NavAgentController._Agent.avoidancePriority = _orgAvoidancePriority;
            _orgAvoidancePriority = -1;
        }
        // After the final combo step the shared attack count is reset, so the next combo starts
        // fresh.
        if (_isLastCombo)
        {
            _owner.ResetAttackCount();
            _isLastCombo = false;
        }
    }
}

// 공격후 후딜시 상태
public class UserWizardAttackDelayState : UserPlayerAttackDelayState
{
    public UserWizardAttackDelayState(Player owner)
        : base(owner)
    { }

    /// <summary>
    /// Runs the base delay logic first. After an attack has released input, it then lets the
    /// player's movement input run each frame, passing null.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (_owner.isAttackInputUpdate)
        {
            _owner.MoveInputProcess(null);
        }
    }
}

// 피격
public class UserWizardDamagedState : UserPlayerDamagedState
{
    public UserWizardDamagedState(Player owner) : base(owner) { }
}

// 넉백
public class UserWizardKnockBackState : UserPlayerKnockBackState
{
    public UserWizardKnockBackState(Player owner) : base(owner)
    {
        // Both timing values are set per instance in the constructor.
        _checkPointRatio = 0.59f;
        _totalPlayTime = 1.125f;        // 뒹구는 애니메이션(frame60=1s50f) - 기상시간(frame60=0s10f)
    }
}

// 넉백 공격
public class UserWizardKnockBackAttackState : UserPlayerKnockBackAttackState
{
    protected SimpleEffect _attackEffect = null;
    protected Transform _attackSocketTrans = null;

    public UserWizardKnockBackAttackState(Player owner)
        : base(owner)
    {
    }

    /// <summary>
    /// Caches the "shot_dummy" socket on the first entry. ShootBolt uses it without a null check,
    /// so the socket must exist.
    /// </summary>
    public override void Enter()
    {
        base.Enter();
        if (_attackSocketTrans == null)
        {
            _attackSocketTrans = GameUtil.FindTransformByName(_owner.transform, "shot_dummy");
        }
    }

    // 메세지 처리
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        // 메세지 처리
        if (evt == null)
            return false;

        bool isMsgUse = false;

        // SpawnEffect events are consumed without spawning anything. Attack events fire the bolt
        // volley and play a sound. Other events go to the base handler.
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent _aniEvent = evt as AnimationEvent;
                    switch (_aniEvent._AniEventType)
                    {
                        // 공격
                        case AnimationEventType.SpawnEffect:
                            {
                                isMsgUse = true;
                            }
                            break;
                        case AnimationEventType.Attack:
                            {
                                ShootBolt();
                                SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(454044, 1.0f, false);
                                isMsgUse = true;
                            }
                            break;
                    }
                }
                break;
        }

        if (!isMsgUse)
            return base.OnMessage(senderObj, evt);

        return isMsgUse;
    }

    // 볼트 쏘는거
    protected void ShootBolt()
    {
        // Fires three bolts from the socket. Bolt 0 goes straight ahead with no offset. Bolt 1
        // turns 30° and shifts 0.005 along the socket's right axis. Bolt 2 turns -30° and shifts
        // 0.005 to the left.
        Vector3 rotateVector = Vector3.zero;

        for (int i = 0; i < 3; i++)
        {
            float rotOffset = 0f;
            if (i == 1){
                rotOffset = 30f;
                rotateVector = _attackSocketTrans.right * 0.005f;
            }
            else if (i == 2){
                rotOffset = -30f;
                rotateVector = _attackSocketTrans.right *0.005f * -1f;
            }


            // Each bolt gets fresh projectile info built from the owner's knockback-attack buffs;
            // bolt 0 keeps the default direction.
            Proj.ProjectileInfo defaultInfo = GameUtil.GetDefaultProjectileInfo(_owner, _owner._KnockBackAttackBuffs);

            StateMachine<Constants.ObjectState, object> states = new StateMachine<Constants.ObjectState, object>();
            states.AddState(Constants.ObjectState.CommonStart, new ProjectileReadyState());
            states.AddState(Constants.ObjectState.CommonMove, new KnockBackAttackProjectileMoveState(_owner));
            states.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinishState());

            if (rotOffset != 0f)
            {
                // Applies the yaw offset on top of the owner's local rotation. The forward vector
                // is then flattened onto the XZ plane so the bolt travels horizontally.
                Quaternion rotation = _owner.transform.localRotation * Quaternion.Euler(0f, rotOffset, 0f);
                Vector3 shootVector = rotation * Vector3.forward;
                defaultInfo._MoveDirection = new Vector3(shootVector.x, 0f, shootVector.z);
            }

            Projectile bolt = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("knockbackattack"), "AssetBundleCacheAutoDelete", _attackSocketTrans.position + rotateVector, defaultInfo, states);
            // Turns each bolt to face its own move direction.
            bolt.transform.LookAt(bolt.transform.position + defaultInfo._MoveDirection);
        }
    }

    // 상태 해제
    public override void Leave()
    {
        base.Leave();
        if (_attackEffect != null)
        {
            EffectManager.Instance.DeleteEffect(_attackEffect.GetHashCode(), 0f);
            _attackEffect = null;
        }
    }

    #region KnockBackAttackProjectileMoveState


    /// <summary>
    /// Bolt movement state. The bolt flies straight until a hit check succeeds, then stays in place
    /// ticking attacks until its lifetime runs out.
    /// </summary>
    public class KnockBackAttackProjectileMoveState : ProjectileMoveState
    {
        /// <summary>
        /// Once set, stays true until the next Enter, so the bolt stops moving for the rest of its
        /// life.
        /// </summary>
        private bool _isCrashed = false;
        /// <summary>
        /// The largest _BuffReach among the bolt's buffs; hits are checked only after the bolt has
        /// moved farther than this.
        /// </summary>
        private float _TickLenth = 0;
        private Vector3 _prevPosition = Vector3.zero;
        private Transform _lazer = null;

        /// <summary>
        /// Overwritten with the projectile's _LifeValue on Enter, so the 3.0 default applies only
        /// before then.
        /// </summary>
        private float _attackTotalTime = 3.0f;

        public KnockBackAttackProjectileMoveState()
            : base()
        { }
        public KnockBackAttackProjectileMoveState(Projectile owner)
            : base(owner)
        { }

        /// <summary>
        /// Used by ShootBolt. It ignores its argument and runs the parameterless base constructor.
        /// </summary>
        public KnockBackAttackProjectileMoveState(ObjectBase wizard) { }

        public override void Enter()
        {
            base.Enter();
            _isCrashed = false;
            _attackTotalTime = _owner._LifeValue;
            _prevPosition = _owner.gameObject.transform.position;
            // Keeps the maximum reach. Reaches 0.5 and 1.2 give a tick length of 1.2.
            for (int i = 0; i < _owner._Buffs.Count; i++)
            {
                if (_TickLenth < _owner._Buffs[i]._BuffReach)
                    _TickLenth = _owner._Buffs[i]._BuffReach;
            }
        }

        protected override bool CrashProcess()
        {
            bool isCrashed = false;

            // With a tick length of 1.2, a bolt that has moved 1.3 since the last check runs a hit
            // check, and the reference point moves to its current position.
            if (Vector3.Distance(_owner.transform.position, _prevPosition) > _TickLenth)
            {
                // In PVP the cloned buffs are spread from the bolt's position along its direction.
                // Each hit actor that is not a trap is recorded once by unique code. The bolt
                // counts as crashed when any actor is recorded, including ones recorded by earlier
                // checks.
                if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP)
                {
                    // 타겟을 찾는다.
                    List<BuffEvent> sendBuffs = GameUtil.CloneBuffList(_owner._Buffs);

                    List<ObjectBase> buffActors = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(sendBuffs, new Vector3(_owner.transform.position.x,
    _owner.transform.position.y,
    _owner.transform.position.z), _owner._MoveDirection.normalized);

                    for (int i = 0, imax = buffActors.Count; i < imax; i++)
                    {
                        if (buffActors[i] as TrapBase != null)
                        {
                            continue;
                        }

                        if (!_owner.IsExistAttackedActor(buffActors[i]._UniqueCode))
                            _owner._AttackActorSeqs.Add(buffActors[i]._UniqueCode);
                    }

                    if (_owner._AttackActorSeqs.Count > 0)
                    {
                        isCrashed = true;
                    }
                }
                else
                {
                    // Outside PVP the base projectile collision check decides.
                    isCrashed = base.CrashProcess();
                }
                
                _prevPosition = _owner.gameObject.transform.position;                
            }            

            if (isCrashed)
                _isCrashed = true;

            return isCrashed;
        }

        /// <summary>
        /// Moves by direction × velocity × deltaTime, so the speed does not depend on frame rate.
        /// It adds the distance travelled to the total and refreshes every buff's scope from the
        /// laser length.
        /// </summary>
        private void Move()
        {
            _owner._PrevPosition = _owner.transform.position;
            _owner.transform.position += _owner._MoveDirection.normalized * _owner._Velocity * Time.deltaTime;
            _owner.AddTotalMoveLength(Vector3.Distance(_owner._PrevPosition, _owner.transform.position));
            for (int i = 0; i < _owner._Buffs.Count; i++)
            {
                _owner._Buffs[i]._BuffScope = GetSkillScope(); 
            }
        }

        /// <summary>
        /// 레이저 길이로 스킬 범위 계산
        /// </summary>
        private float GetSkillScope()
        {
            // The "lazer_line" child is looked up on first use and cached. A laser x scale of 150
            // gives a scope of 1.5.
            if (_lazer == null)
                _lazer = GameUtil.FindTransformByName(_owner.transform, "lazer_line");

            return _lazer.transform.localScale.x * 0.01f;
        }

        /// <summary>
        /// Before a crash the bolt moves each frame. After a crash, once the lifetime timer reaches
        /// zero, it plays the explosion effect and ends. The timer counts down in both phases.
        /// </summary>
        public override void Update()
        {
            if (_isCrashed == false)
            {
                Move();
            }
            else
            {
                if (_attackTotalTime <= 0.0f)
                {
                    CollisionEffect(_owner._ExplosionEffectPathKey);
                    _owner.ChangeState(Constants.ObjectState.CommonEnd, true);
                    return;
                }
            }

            _attackTotalTime -= Time.deltaTime;

            // 공격 간격 타임 체크
            if (_owner._CurAttackTickTime > 0.0f)
                _owner._CurAttackTickTime -= Time.deltaTime;

            // 사망 체크
            if (CheckAttackProcess() && _owner._CurAttackTickTime <= 0.0f)
            {
                // At each ready tick the bolt either ends, skipping the explosion when _isLifeEnd
                // is set, or plays the hit effect and restarts the tick interval.
                if (CheckEndState())
                {
                    if (false == _isLifeEnd)
                        CollisionEffect(_owner._ExplosionEffectPathKey);
                    _owner.ChangeState(Constants.ObjectState.CommonEnd, true);
                }
                else
                {
                    CollisionEffect(_owner._AttackEffectPathKey);
                    // Resets the tick interval so the next attack waits _AttackTickTime.
                    _owner._CurAttackTickTime = _owner._AttackTickTime;
                }
            }
        }
    }
    #endregion
}

// 사망
public class UserWizardDieState : UserPlayerDieState
{
    /// <summary>
    /// Die, end-game, level-up and magnet states below only forward the owner to their shared
    /// player base states.
    /// </summary>
    public UserWizardDieState(Player owner) : base(owner) { }
}

// 게임 종료
public class UserWizardEndGameState : UserPlayerEndGameState
{
    public UserWizardEndGameState(Player owner) : base(owner) { }
}

// 레벨업
public class UserWizardLevelUpState : UserPlayerLevelUpState
{
    public UserWizardLevelUpState(Player owner) : base(owner) { }
}

public class UserWizardMagnetState : UserPlayerMagnetState
{
    public UserWizardMagnetState(Player owner) : base(owner) { }
}
