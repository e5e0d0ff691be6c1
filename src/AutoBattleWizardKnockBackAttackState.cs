/*
 * Drives the wizard's knock-back skill in auto battle. Enter caches the staff-tip socket, and
 * OnMessage turns the animation's Attack key into three bolts plus a sound. It also swallows
 * SpawnEffect and hands every other event to the base state. Leave clears any held effect after
 * the base runs. Each bolt gets its own three-stage state machine whose move stage is the nested
 * class: it flies the projectile until CrashProcess reports a hit, then holds it in place dealing
 * tick-based hits until its life timer runs out.
 */
using UnityEngine;
using System.Collections.Generic;

//============================================================
//=====					AutoBattle Wizard 더미 넉백 스킬				=====
//============================================================
public class AutoBattleWizardKnockBackAttackState : AutoBattlePlayerKnockBackAttackState {
	
	protected SimpleEffect _attackEffect;
	/// <summary>
	/// Staff-tip transform named "shot_dummy", found on the first Enter and reused afterwards;
	/// ShootBolt spawns every bolt from it.
	/// </summary>
	protected Transform _attackSocketTrans;

	public AutoBattleWizardKnockBackAttackState(Player owner) : base(owner)	{	}

	public override void Enter() {
		base.Enter();

		if(null == _attackSocketTrans) {
			_attackSocketTrans = GameUtil.FindTransformByName(_owner.transform, "shot_dummy");
		}
	}

	/// <summary>
	/// Returns true when the event was consumed. Only the SpawnEffect and Attack animation keys are
	/// handled here, and anything left unhandled, including non-animation events, falls through to
	/// the base state.
	/// </summary>
	public override bool OnMessage (object senderObj, BaseEvent evt) {
		if (null == evt)
			return false;
		
		bool bCompleteEvt = false;
		switch(evt._commonEventType) {
			case CommonEventType.AnimationEvent:
				AnimationEvent animationEvt = evt as AnimationEvent;
				
				switch(animationEvt._AniEventType) {
					// SpawnEffect is marked handled without spawning anything, so the base state
					// never sees it.
					case AnimationEventType.SpawnEffect:
						bCompleteEvt = true;
						break;
						
					case AnimationEventType.Attack:
						//지정된 이펙트로 미사일 세 개를 쏜다
						ShootBolt();

						SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(454044, 1f, false, OBTARIX.Audio.MagnifyType.None);

						bCompleteEvt = true;
						break;
				}
				break;
		}
		if(false == bCompleteEvt) {
			bCompleteEvt = base.OnMessage (senderObj, evt);
		}
		
		return bCompleteEvt;
	}
	
	/// <summary>
	/// Fires a fan of three bolts. With i = 0 the bolt keeps the default direction and starts at
	/// the socket itself. With i = 1 it turns 30 degrees and shifts 0.005 along the socket's right
	/// axis, and i = 2 mirrors that with -30 degrees and the opposite shift.
	/// </summary>
	protected void ShootBolt() {
		Vector3 offSet = Vector3.zero;
		for(int i = 0; i < 3; i++) {
			float rotAngle = 0f;
			if(1 == i) {
				rotAngle = 30f;
				offSet = _attackSocketTrans.right * 0.005f;
			}
			else if(2 == i) {
				rotAngle = -30f;
				offSet = _attackSocketTrans.right * 0.005f * -1f;
			}

			//최초 1회 생성하는 misile 효과
			Proj.ProjectileInfo info = GameUtil.GetDefaultProjectileInfo(_owner, _owner._KnockBackAttackBuffs);

			StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
			stateMachine.AddState(Constants.ObjectState.CommonStart, new ProjectileReadyState());
			stateMachine.AddState(Constants.ObjectState.CommonMove, new KnockBackAttackProjectileMoveState((ObjectBase)_owner));
			stateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinishState());
			
			// Angled bolts rotate the owner's forward around Y and drop the vertical part; an
			// owner facing +Z with rotAngle 30 gives (0.5, 0, 0.866).
			if(0f != rotAngle) {
				Vector3 offsetDir = _owner.transform.localRotation * Quaternion.Euler(0, rotAngle, 0) * Vector3.forward;
				info._MoveDirection = new Vector3(offsetDir.x, 0f, offsetDir.z);
			}
			
			Projectile projectile = ObjectManager.Instance.CreateProjectile(_owner.GetEffectPathKey("knockbackattack"), "AssetBundleCacheAutoDelete", _attackSocketTrans.position + offSet, info, stateMachine);
			// Turns the projectile model to face its travel direction.
			projectile.transform.LookAt(projectile.transform.position + info._MoveDirection);
		}
	}
	
	public override void Leave() {
		base.Leave();

		if(null != _attackEffect) {
			EffectManager.Instance.DeleteEffect(_attackEffect.GetHashCode());
			_attackEffect = null;
		}
	}
	
	public class KnockBackAttackProjectileMoveState : ProjectileMoveState {
		
		bool _isCrashed = false;	//충돌 체크

		/// <summary>
		/// Defaults to 3 seconds, but Enter overwrites it with the projectile's _LifeValue.
		/// </summary>
		float _attackTotalTime = 3f;
		
		public KnockBackAttackProjectileMoveState() {	}
		public KnockBackAttackProjectileMoveState(Projectile owner) : base(owner) {	}
		public KnockBackAttackProjectileMoveState(ObjectBase wizard) {	}
		
		public override void Enter() {
			base.Enter();
			_isCrashed = false;

			_attackTotalTime = _owner._LifeValue;
		}
		
		/// <summary>
		/// In PVP the buffs are cloned and spread from the projectile's position along its travel
		/// direction, and every non-trap target hit is recorded once in _AttackActorSeqs. The
		/// result is true whenever that list is non-empty, so targets from an earlier call also
		/// count. Other play types use the base check. A true result sets _isCrashed, which stops
		/// movement.
		/// </summary>
		protected override bool CrashProcess() {
			//본래 게임을 위한 기획이므로 그곳에서만 돌아가게 해야 한다
			bool res = false;
			if(SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP) {
				List<BuffEvent> sendBuffInfos = GameUtil.CloneBuffList(_owner._Buffs);

				List<ObjectBase> hitTargets = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(sendBuffInfos, new Vector3(_owner.transform.position.x, _owner.transform.position.y, _owner.transform.position.z), _owner._MoveDirection.normalized);
				
				for(int i = 0, count = hitTargets.Count; i < count; i++) {
					//공격 대상이 함정일 경우 건너뛰기
					if(null != hitTargets[i] as TrapBase) {
						continue;
					}
					
					//공격한 대상 목록에 없을 경우 추가한다
					if(false == _owner.IsExistAttackedActor(hitTargets[i]._UniqueCode)) {
						_owner._AttackActorSeqs.Add(hitTargets[i]._UniqueCode);
					}
				}

				if(_owner._AttackActorSeqs.Count > 0) {
					res = true;
				}
			}
			else {
				res = base.CrashProcess();
			}

			if(res) {
				_isCrashed = true;
			}

			return res;
		}
		
		/// <summary>
		/// Advances along the normalised direction by velocity times frame time (velocity 10 at
		/// 0.02 s moves 0.2 units) and adds the distance travelled to the running total.
		/// </summary>
		void Move() {
			_owner._PrevPosition = _owner.transform.position;
			_owner.transform.position += _owner._MoveDirection.normalized * _owner._Velocity * Time.deltaTime;
			_owner.AddTotalMoveLength(Vector3.Distance(_owner._PrevPosition, _owner.transform.position));
		}
		
		/// <summary>
		/// Moves until a crash, then stays put until the life timer, counted down every frame since
		/// Enter, reaches zero; it then plays the explosion and ends. Whenever the tick timer is
		/// spent and CheckAttackProcess passes, it either ends (with the explosion unless
		/// _isLifeEnd) or plays the hit effect and restarts the tick, so a 0.5 tick allows at most
		/// two hits per second.
		/// </summary>
		public override void Update() {
			if (!_isCrashed) {
				Move();
			}
			else if(0f >= _attackTotalTime) {
				//폭발 이벤트 후 종료
				CollisionEffect(_owner._ExplosionEffectPathKey);
				_owner.ChangeState(Constants.ObjectState.CommonEnd);
				return;
			}
			_attackTotalTime -= Time.deltaTime;
			
			//공격 틱 시간 처리
			if(0f < _owner._CurAttackTickTime) {
				_owner._CurAttackTickTime -= Time.deltaTime;
			}
			
			if(CheckAttackProcess() && 0f >= _owner._CurAttackTickTime) {
				//_owner을 출동시킨 휴먼 객체가 대미지를 입히지 못하는 상태(무적 이펙트)라면 공격 효과를 삭제한다
				if (CheckEndState()) {
					if(false == _isLifeEnd) {
						CollisionEffect(_owner._ExplosionEffectPathKey);
					}
					_owner.ChangeState(Constants.ObjectState.CommonEnd);
				}
				else {
					CollisionEffect(_owner._AttackEffectPathKey);
					_owner._CurAttackTickTime = _owner._AttackTickTime;
				}
			}
		}
	}
}
