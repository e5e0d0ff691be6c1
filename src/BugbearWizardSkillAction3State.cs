/*
 * Runs the monster's third skill, a single projectile fired from the right-hand weapon bone and
 * paced by animation events. Enter finds and caches the weapon_r transform. Update waits out the
 * start delay, then switches to ActorAttackDelay when the skill animation stops playing. OnMessage
 * handles the animation events: SpawnParticle with key 03_casting attaches a casting effect to the
 * weapon, Attack builds a three-state projectile state machine and spawns the projectile with a
 * shadow, and EndAni or Leave deletes the casting effect.
 */
using UnityEngine;

/// <summary>
/// 버그베어 위자드 스킬3 상태
/// </summary>
public class BugbearWizardSkillAction3State : MonsterSkillStateBase {
    /// <summary>
    /// Created on the 03_casting event and deleted on EndAni or Leave, whichever comes first. It is
    /// set to null afterwards so the other path skips the delete.
    /// </summary>
    protected SimpleParticle _castingParticle;         ///< 캐스팅 파티클 객체
    protected Transform _weaponRoot;                   ///< 무기 시작 위치
    /// <summary>
    /// Set true on Enter and cleared when the MovingEnd animation event arrives.
    /// </summary>
    protected bool _isLookAt;                          ///< 쳐다보는지
    
    /// <summary>
    /// 생성자
    /// </summary>
    public BugbearWizardSkillAction3State(MonsterRootBase owner)
        : base(owner) {
    }

    /// <summary>
    /// 스킬 애니메이션 이름 구함
    /// </summary>
    public override string GetSkillAnimationName() {
       // Skill number 3 is passed to the owner, which chooses the clip name.
       return _owner.GetSkillAnimationName(3);
    }

    /// <summary>
    /// 상태 진입시 호출
    /// </summary>
    public override void Enter() {
        base.Enter();

        _isLookAt = true;
        // The bone lookup runs only while the cached transform is null; once found, later entries
        // reuse it.
        if (_weaponRoot == null) {
            _weaponRoot = GameUtil.FindTransformByName(_owner.transform, "weapon_r");
        }
    }

    /// <summary>
    /// 상태 패턴 업데이트
    /// </summary>
    public override void Update() {
        UpdateTargetDelay();

        // While the start delay is pending, the animation check below is skipped, so the state
        // cannot end before the skill begins.
        if (_checkStartDelay == true) {
            UpdateDelay();
            return;
        }

        // The state hands control to ActorAttackDelay when the animation stops, not when EndAni
        // arrives.
        if (_owner._AnimationController._IsPlaying == false) {
            _owner.ChangeState(Constants.ObjectState.ActorAttackDelay);
        }
    }

    /// <summary>
    /// 상태 종료시 호출
    /// </summary>
    public override void Leave() {
        base.Leave();
        // 캐스팅 파티클 삭제함.
        if (_castingParticle != null) {
            // The particle is deleted through ParticleManager by its hash code, then set to null
            // so EndAni and Leave never delete it twice.
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_castingParticle.GetHashCode());
            _castingParticle = null;
        }

        _owner._NavAgentController.Stop(false);      // <-- 여기서 멈추지 않으면 오브젝트가 onDisabled 상황에서 SetAgentEnabled 가 호출되어 굴러다닐수가 있음 (무우방엣 상태에서 생긴 이슈)
    }
    
    /// <summary>
    /// 메세지 처리
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt) {
        bool isMsgProcess = false;
        switch (evt._commonEventType) {
            case CommonEventType.AnimationEvent:
                AnimationEvent aniEvt = evt as AnimationEvent;
                switch (aniEvt._AniEventType) {
                    case AnimationEventType.MovingEnd:      // <-- 움직임 끝
                        _isLookAt = false;
                        break;
                    case AnimationEventType.SpawnParticle: {    // 파티클 재생 이벤트 발생
                            switch (aniEvt._KeyName) {
                                case "03_casting":
                                    // Only the 03_casting key is handled. The effect is parented
                                    // to the weapon bone, so it follows the weapon while the skill
                                    // plays.
                                    _castingParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(
                                        _owner.GetEffectPathKey(aniEvt._KeyName.ToLower()), "AssetBundleCacheAutoDelete",
                                        _weaponRoot, null);
                                    break;
                            }                            
                        }
                        break;
                    case AnimationEventType.Attack: {
                            // Each projectile gets its own state machine: ProjectileReadyState on
                            // CommonStart, ProjectileMoveState on CommonMove and
                            // ProjectileFinish2State on CommonEnd.
                            StateMachine<Constants.ObjectState, object> projStateMachine 
                                                                = new StateMachine<Constants.ObjectState, object>();
                            projStateMachine.AddState(Constants.ObjectState.CommonStart, new ProjectileReadyState());
                            projStateMachine.AddState(Constants.ObjectState.CommonMove, new ProjectileMoveState());
                            projStateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinish2State());

                            // 투사체 정보 구함
                            Proj.ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
                            // The explosion effect for this projectile is looked up under the
                            // 03_boom key.
                            projInfo._ExplosionEffectPathKey = _owner.GetEffectPathKey("03_boom");
                            // The life value is reduced by the length of the move direction times
                            // 0.0275 plus 0.01 upward. For a unit horizontal direction that is
                            // sqrt(0.0275² + 0.01²), about 0.0293.
                            projInfo._LifeValue -= Vector3.Distance(new Vector3(0f, 0f, 0f), 
                                                                projInfo._MoveDirection * 2.75f * 0.01f + (Vector3.up * 0.01f));

                            // 투사체 생성
                            Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(
                                _owner.GetEffectPathKey("03_atk"), "AssetBundleCacheAutoDelete", _weaponRoot.position, projInfo, 
                                projStateMachine);

                            // 그림자 생성
                            GameObject shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(proj.gameObject, 2f, 0f, 
                                                                                            Constants.ShadowType.Projectile);
                            // 그림자 위치 조정
                            Vector3 pos = shadow.transform.localPosition;
                            // The shadow's local y is set to 90 percent of the owner's height
                            // minus the bone's height. Example: owner y 0 and bone y 0.02 give
                            // -0.018.
                            pos.y = (_owner.transform.position.y - _weaponRoot.position.y) * 0.9f;
                            shadow.transform.localPosition = pos;

                            // Marking the Attack event as handled keeps the base class from
                            // processing it as well.
                            isMsgProcess = true;
                        }
                        break;

                    case AnimationEventType.EndAni: // <-- 애니메이션 종료
                        // 캐스팅 파티클 삭제함.
                        if (_castingParticle != null) {
                            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_castingParticle.GetHashCode());
                            _castingParticle = null;
                        }
                        break;
                }
                break;
        }

        // Unhandled events go to MonsterSkillStateBase.OnMessage.
        return (isMsgProcess == true) ? true : base.OnMessage(senderObj, evt);
    }
}
