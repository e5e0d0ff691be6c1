/*
 * Drives a boss projectile's repeating damage phase. Nothing happens until the particle
 * controller's trigger is on. After that, each frame ends the projectile if the spawner is gone or
 * dead or the allowed time has run out. Otherwise, each time the attack delay elapses, it sends an
 * Attack animation event for every registered particle event. The inherited OnMessage turns each
 * Attack event into a buff spread around _attackPos within _attackRadius, so hits repeat on a
 * timer instead of once per particle event.
 */
using UnityEngine;

/// <summary>
/// 보스 버그베어 위자드 스킬2 발사체 플레이 상태
/// </summary>
public class BugbearWizardBossSkillAction2ProjectilePlayState : BugbearWizardSkillAction2ProjectilePlayState {
        protected float _atkDelay = 0.1f;               ///< 공격 딜레이
        protected float _maxDelay = 0.1f;              ///< 최대 공격 딜레이
        protected float _actTime = 15f;                 ///< 허용 시간

        /// <summary>
        /// 생성자
        /// </summary>
        public BugbearWizardBossSkillAction2ProjectilePlayState(Actor spawner)
                : base(spawner) {
        }

        /// <summary>
        /// 생성자
        /// </summary>
        public BugbearWizardBossSkillAction2ProjectilePlayState(Projectile owner)
                : base(owner) {
        }

        /// <summary>
        /// 출력 정보 설정
        /// </summary>
        public override void SetActionValue(params object[] args) {
            // args[0] is the allowed time and args[1] is the repeat interval. With fewer than two
            // arguments, or a non-float in a slot, the default above stays. The interval is also
            // copied to _maxDelay so the countdown can be reset to it.
            if (args.Length >= 2) {
                if (args[0] is float)
                    _actTime = (float)args[0];
                if (args[1] is float) {
                    _atkDelay = (float)args[1];
                    _maxDelay = _atkDelay;
                }
            }
        }

        /// <summary>
        /// 상태 패턴 업데이트
        /// </summary>
        public override void Update() {
            if (_owner._particleController.IsTriggerOn == false) {
                return;
            }

            // 발사체가 없거나, 주체가 죽었다면 상태 종료
            if (_spawner == null || (_spawner != null && _spawner._IsDie == true)) {
                _owner.ChangeState(Constants.ObjectState.CommonEnd);
                return;
            }

            // The allowed time only starts counting down once the trigger is on, because the early
            // return above skips this.
            _actTime -= Time.deltaTime;
            if (_actTime <= 0) {
                _owner.ChangeState(Constants.ObjectState.CommonEnd);
                return;
            }

            // Example: with a 0.1 interval at 60 frames per second, the countdown reaches zero
            // about every sixth frame, and then every particle event fires at once.
            _atkDelay -= Time.deltaTime;
            if (_atkDelay <= 0f) {
                int len = _owner._particleController._ParticleEvents.Count;
                for (int i = 0; i < len; ++i) {
                    ParticleEvent particleEvt = _owner._particleController._ParticleEvents[i];
                    ParticleSystem evtParticle = particleEvt.gameObject.GetComponent<ParticleSystem>();
                    if (evtParticle != null) {
                        // Example: a start size of 10 gives a hit radius of 3.
                        _attackRadius = evtParticle.startSize * 0.3f /* <-- 파티클 크기 비례 범위 계산 */;
                        _attackPos = evtParticle.transform.position; // <-- 현재 위치 얻음
                    }

                    // One Attack event is sent per particle event, each after its own radius and
                    // position have been captured, because the handler reads and then clears them.
                    _owner.OnMessage(_owner, new AnimationEvent(string.Empty /* 키 */,
                                                             AnimationEventType.Attack, 0 /* 프레임 */));
                }

                // The countdown is reset to the full interval, so any time by which it went below
                // zero is dropped.
                _atkDelay = _maxDelay;
            }
        }
}
