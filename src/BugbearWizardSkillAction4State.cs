/*
 * Runs the monster's fourth skill, a fan of projectiles fired from the monster's position at fixed
 * angle steps around its facing. Enter caches the weapon_r bone. Update leaves for
 * ActorAttackDelay once the start delay has passed and the animation has stopped. The 03_casting
 * event spawns a casting effect on the weapon, and EndAni or Leave removes it. On the Attack
 * animation event, one loop builds an odd number of projectiles, three by default, each with its
 * own ready-move-finish state machine, flat direction, start point and shadow.
 */
using UnityEngine;

/// <summary>
/// 버그베어 위자드 스킬4 상태
/// </summary>
public class BugbearWizardSkillAction4State : MonsterSkillStateBase {
    protected SimpleParticle _castingParticle;         ///< 캐스팅 파티클 객체
    protected Transform _weaponRoot;                   ///< 무기 시작 위치
    protected bool _isLookAt;                          ///< 쳐다보는지
    /// <summary>
    /// Angle in degrees between neighbouring projectiles in the fan.
    /// </summary>
    protected float _angle = 15f;                      ///< 각도
    /// <summary>
    /// Sets the fan size through mid = _count &gt;&gt; 1. The fan always has 2*mid+1 shots.
    /// </summary>
    protected int _count = 3;                          ///< 개수
    protected Vector3? _shootingPos;                   ///< 발사 위치

    /// <summary>
    /// 생성자
    /// </summary>
    public BugbearWizardSkillAction4State(MonsterRootBase owner)
        : base(owner) {
    }

    /// <summary>
    /// 스킬 애니메이션 이름 구함
    /// </summary>
    public override string GetSkillAnimationName() {
        // Skill number 4 is passed to the owner, which chooses the clip name.
        return _owner.GetSkillAnimationName(4);
    }

    /// <summary>
    /// 상태 진입시 호출
    /// </summary>
    public override void Enter() {
        base.Enter();

        _isLookAt = true;
        if (_weaponRoot == null) {
            // The weapon bone is looked up only while the cached transform is null. It is used for
            // the casting effect and for the shadow height.
            _weaponRoot = GameUtil.FindTransformByName(_owner.transform, "weapon_r");
        }
    }

    /// <summary>
    /// 상태 패턴 업데이트
    /// </summary>
    public override void Update() {
        UpdateTargetDelay();

        // While the start delay is pending, the animation check is skipped, so the state cannot
        // end before the skill begins.
        if (_checkStartDelay == true) {
            UpdateDelay();
            return;
        }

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
            // The particle is set to null after deletion so EndAni and Leave never delete it
            // twice.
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
                                    // Only the 03_casting key is handled. The effect follows the
                                    // weapon bone it is parented to.
                                    _castingParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(
                                        _owner.GetEffectPathKey(aniEvt._KeyName.ToLower()), "AssetBundleCacheAutoDelete",
                                        _weaponRoot, null);
                                    break;
                            }
                        }
                        break;
                    case AnimationEventType.Attack: {
                            // Example: a count of 3 gives mid 1 and i = -1, 0, 1, so three shots.
                            // An even count such as 4 gives mid 2 and five shots.
                            int mid = _count >> 1;
                            for (int i = -mid; i <= mid; ++i) {
                                StateMachine<Constants.ObjectState, object> projStateMachine
                                                                    = new StateMachine<Constants.ObjectState, object>();
                                projStateMachine.AddState(Constants.ObjectState.CommonStart, new ProjectileReadyState());
                                projStateMachine.AddState(Constants.ObjectState.CommonMove, new ProjectileMoveState());
                                projStateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinish2State());

                                // 투사체 정보 구함
                                Proj.ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
                                projInfo._ExplosionEffectPathKey = _owner.GetEffectPathKey("03_boom");
                                // This cut uses the default direction from
                                // GetDefaultProjectileInfo, because _MoveDirection is only
                                // replaced below. For a unit horizontal direction it is about
                                // 0.0293.
                                projInfo._LifeValue -= Vector3.Distance(new Vector3(0f, 0f, 0f),
                                                                        projInfo._MoveDirection * 2.75f * 0.01f + (Vector3.up * 0.01f));
                                // Turns forward by _angle*i about the vertical axis, then by the
                                // owner's local rotation. With 15 degrees, the shots leave at -15,
                                // 0 and +15 degrees from the facing.
                                Vector3 direction = _owner.transform.localRotation *
                                                            Quaternion.Euler(0f, _angle * i, 0f) * Vector3.forward;
                                // Dropping the y component keeps each shot travelling in the
                                // horizontal plane.
                                projInfo._MoveDirection = new Vector3(direction.x, 0f, direction.z);
                                // Shots start from the owner's position, not the weapon bone:
                                // 0.0275 along their own direction and 0.01 up.
                                Vector3 startPos = _owner.transform.position + projInfo._MoveDirection*2.75f*0.01f
                                                                                        + (Vector3.up * 0.01f);

                                // 투사체 생성
                                Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(
                                    _owner.GetEffectPathKey("03_atk"), "AssetBundleCacheAutoDelete", startPos, projInfo, projStateMachine);
                                // Turns the projectile to face its travel direction by looking at
                                // a point 0.01 ahead of it.
                                proj.transform.LookAt(proj.transform.position + projInfo._MoveDirection * 0.01f);

                                // 그림자 생성
                                GameObject shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(proj.gameObject, 2f, 0f,
                                                                                                Constants.ShadowType.Projectile);
                                // 그림자 위치 조정
                                Vector3 pos = shadow.transform.localPosition;
                                // The shadow's local y is 90 percent of the owner's height minus
                                // the weapon bone's height, the same rule skill 3 uses.
                                pos.y = (_owner.transform.position.y - _weaponRoot.position.y) * 0.9f;
                                shadow.transform.localPosition = pos;
                            }

                            // Set once after the loop, so the whole fan counts as one handled
                            // Attack event.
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
