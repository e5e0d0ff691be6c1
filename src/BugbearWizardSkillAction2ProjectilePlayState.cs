/*
 * Runs the damage phase of a particle-based projectile tied to the actor that spawned it. Each
 * frame, Update ends the projectile if the spawner is missing or dead or all its particles have
 * died. Otherwise it sends one Attack animation event to the owner for each particle event whose
 * trigger has turned on, first capturing that particle's position and a radius taken from its
 * size. OnMessage turns the Attack event into a buff spread around the captured point and then
 * clears the point and radius, so the capture must come before the message. Leave moves the
 * projectile under the ObjectManager and stops every registered particle.
 */
using UnityEngine;
using System.Collections.Generic;

public class BugbearWizardSkillAction2ProjectilePlayState : BaseProjectileState {
    /// <summary>
    /// Radius of the pending hit. It is set from a particle's start size in Update and reset to
    /// zero after each hit in OnMessage.
    /// </summary>
    protected float _attackRadius;
    protected Actor _spawner;    
    /// <summary>
    /// Centre of the pending hit. OnMessage resets it to the origin after use.
    /// </summary>
    protected Vector3 _attackPos = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Holds the GetHashCode values of particle events that have already fired, so each event
    /// causes damage once. Nothing in this class clears it.
    /// </summary>
    protected List<int> _particleEventSeqs = new List<int>();    // 한번 공격한 파티클 이벤트 시퀸스 기록용

    /// <summary>
    /// 생성자
    /// </summary>
    public BugbearWizardSkillAction2ProjectilePlayState(Actor spawner)
    {
        // The Projectile overload does not set _spawner, and Enter and Update end the projectile
        // while _spawner is null.
        this._spawner = spawner;
    }

    /// <summary>
    /// 생성자
    /// </summary>
    public BugbearWizardSkillAction2ProjectilePlayState(Projectile owner)
        : base(owner) {
    }

    /// <summary>
    /// 상태 진입시 호출
    /// </summary>
    public override void Enter() {
        // 발사체가 없거나, 주체가 죽었다면 상태 종료
        if (_spawner == null || (_spawner != null && _spawner._IsDie == true)) {
            // Returns before base.Enter, so a projectile whose spawner is gone skips the normal
            // entry setup and goes straight to CommonEnd.
            _owner.ChangeState(Constants.ObjectState.CommonEnd);
            return;
        }

        base.Enter();
        // Cleared after base.Enter so that no radius from an earlier run is used before a trigger
        // fires.
        _attackRadius = 0f;
    }

    /// <summary>
    /// 상태 종료시 호출
    /// </summary>
    public override void Leave() {
        base.Leave();

        // 발사체는 오브젝트 매니저 아래로 포지션 설정됨
        _owner.transform.parent =
                                SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;

        // 파티클 컨트롤러에 등록된 파티클을 모두 멈춤        
        int len = _owner._particleController._ParticleEvents.Count;
        // Each registered particle event that carries a ParticleSystem is stopped when the state
        // is left; events without one are skipped.
        for (int i = 0; i < len; ++i) {
            ParticleEvent particleEvt = _owner._particleController._ParticleEvents[i];
            ParticleSystem evtParticle = particleEvt.gameObject.GetComponent<ParticleSystem>();
            if (evtParticle != null) {
                evtParticle.Stop();
            }
        }
    }

    /// <summary>
    /// 상태 패턴 업데이트
    /// </summary>
    public override void Update() {
        // 발사체가 없거나, 주체가 죽었다면 상태 종료
        if (_spawner == null || (_spawner != null && _spawner._IsDie == true)) {
            _owner.ChangeState(Constants.ObjectState.CommonEnd);
            return;
        }

        // 모든 파티클이 종말됐으면 종료
        if (_owner._particleController.IsAlive == false) {
            // Once no particles are alive the projectile ends, even if some events never
            // triggered.
            _owner.ChangeState(Constants.ObjectState.CommonEnd);
            return;
        }

        // 파티클 이벤트 트리거 체크        
        int len = _owner._particleController._ParticleEvents.Count;
        for (int i = 0; i < len; ++i) {
            ParticleEvent particleEvt = _owner._particleController._ParticleEvents[i];
            // An event counts only once: its hash is checked here and recorded below, so a trigger
            // that stays on over several frames does not hit again.
            if(particleEvt._IsTriggerOn == true && 
                                !_particleEventSeqs.Contains(particleEvt.GetHashCode())) {
                ParticleSystem evtParticle = particleEvt.gameObject.GetComponent<ParticleSystem>();
                if (evtParticle != null) {
                    // Example: a start size of 10 gives a hit radius of 3.
                    _attackRadius = evtParticle.startSize * 0.3f /* <-- 파티클 크기 비례 범위 계산 */;
                    _attackPos = evtParticle.transform.position; // <-- 현재 위치 얻음
                }

                _particleEventSeqs.Add(particleEvt.GetHashCode());
                // Radius and position must be set before this message is sent, because the Attack
                // handler reads them and then clears them.
                _owner.OnMessage(_owner, new AnimationEvent(string.Empty /* 키 */,
                                                         AnimationEventType.Attack, 0 /* 프레임 */));
            }
        }
    }

    /// <summary>
    /// 메세지 처리 함수
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt) {
        // Only the Attack animation event is handled here; every other message falls through to
        // BaseProjectileState.OnMessage.
        bool isMsgProcess = false;
        switch (evt._commonEventType) {
            case CommonEventType.AnimationEvent:
                AnimationEvent aniEvt = evt as AnimationEvent;
                switch (aniEvt._AniEventType) {
                    case AnimationEventType.Attack: {   // <-- 데미지 판정
                            // 버프 정보 구함
                            List<BuffEvent> buffs = GameUtil.CloneBuffList(_owner._Buffs);

                            int listCount = buffs.Count;
                            for (int i = 0; i < listCount; ++i) {
                                // Each buff gets the captured radius and a 360 degree angle, so
                                // the hit covers a full circle around _attackPos.
                                buffs[i]._BuffScope = _attackRadius;     // <-- 적용 범위
                                buffs[i]._BuffAngle = 360f;
                            }

                            // 버프 분배
                            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs,
                                                    (Vector3?)_attackPos, null);
                            
                            // 위치 초기화
                            _attackPos = new Vector3(0f, 0f, 0f);
                            // After this reset, an Attack event sent without a fresh capture
                            // spreads buffs with a zero radius at the origin.
                            _attackRadius = 0f;

                            isMsgProcess = true;
                        }
                        break;
                }
                break;
        }

        return (isMsgProcess == true) ? true : base.OnMessage(senderObj, evt);
    }
}
