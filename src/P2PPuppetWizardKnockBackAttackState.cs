/*
 * Replays the wizard's knock-back skill for a network puppet, reaching the character through the
 * state handler's _Owner. Enter caches the staff-tip socket. OnMessage turns the Attack animation
 * key into three fanned bolts, swallows SpawnEffect and passes everything else to the base state.
 * Each bolt runs a three-stage state machine whose move stage is the nested class. That stage
 * stops the projectile at the first buff that finds a target, then deals timed ticks until its
 * life ends.
 */
using UnityEngine;
using System.Collections.Generic;

//============================================================
//=====					P2P Wizard Puppet Player 넉백 리메이크 스킬				=====
//============================================================
public class P2PPuppetWizardKnockBackAttackState : P2PPuppetPlayerKnockBackAttackState {

	protected SimpleEffect _attackEffect;
	/// <summary>
	/// Staff-tip transform named "shot_dummy", found on the first Enter; ShootBolt uses its
	/// position and right axis for every bolt.
	/// </summary>
	protected Transform _attackSocketTrans;

	public P2PPuppetWizardKnockBackAttackState(P2PPuppetStateHandler handler) : base(handler)	{	}

	public override void Enter() {
		base.Enter();

		if(null == _attackSocketTrans) {
			_attackSocketTrans = GameUtil.FindTransformByName(_handler._Owner.transform, "shot_dummy");
		}
	}

	/// <summary>
	/// Consumes only the SpawnEffect and Attack animation keys and plays no sound on Attack; every
	/// other event, including non-animation ones, goes to the base state.
	/// </summary>
	public override bool OnMessage (object senderObj, BaseEvent evt) {
		if (null == evt)
			return false;
		
		bool bCompleteEvt = false;
		switch(evt._commonEventType) {
			case CommonEventType.AnimationEvent:
				AnimationEvent animationEvt = evt as AnimationEvent;
				
				switch(animationEvt._AniEventType) {
					case AnimationEventType.SpawnEffect:
						bCompleteEvt = true;
						break;

					case AnimationEventType.Attack:
						//지정된 이펙트로 미사일 세 개를 쏜다
						ShootBolt();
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
	/// Three bolts: the first keeps the default direction at the socket, the second turns 30
	/// degrees and shifts 0.005 to the socket's right, and the third turns -30 degrees and shifts
	/// the same amount to the left.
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
			Proj.ProjectileInfo info = GameUtil.GetDefaultProjectileInfo(_handler._Owner, _handler._Owner._KnockBackAttackBuffs);

			StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
			stateMachine.AddState(Constants.ObjectState.CommonStart, new ProjectileReadyState());
			stateMachine.AddState(Constants.ObjectState.CommonMove, new KnockBackAttackProjectileMoveState((ObjectBase)_handler._Owner));
			stateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinishState());

			// For an owner facing +Z, rotAngle -30 yields the flattened direction (-0.5, 0,
			// 0.866).
			if(0f != rotAngle) {
				Vector3 offsetDir = _handler._Owner.transform.localRotation * Quaternion.Euler(0, rotAngle, 0) * Vector3.forward;
				info._MoveDirection = new Vector3(offsetDir.x, 0f, offsetDir.z);
			}

			Projectile projectile = ObjectManager.Instance.CreateProjectile(_handler._Owner.GetEffectPathKey("knockbackattack"), "AssetBundleCacheAutoDelete", _attackSocketTrans.position + offSet, info, stateMachine);
			// Aims the projectile model along its travel direction.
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

		float _attackTotalTime = 3f;

		public KnockBackAttackProjectileMoveState() {	}
		public KnockBackAttackProjectileMoveState(Projectile owner) : base(owner) {	}
		public KnockBackAttackProjectileMoveState(ObjectBase wizard) {	}

		public override void Enter() {
			base.Enter();
			_isCrashed = false;

			// The life value replaces the 3-second default, so the timer starts counting when the
			// bolt enters its move stage.
			_attackTotalTime = _owner._LifeValue;
		}
		
		/// <summary>
		/// Checks each cloned buff in order at the projectile's x and z, using its spawn height as
		/// y. The first buff that finds anyone records only the first target, once, marks the bolt
		/// crashed and returns true. If no buff finds a target, it returns false and the bolt keeps
		/// flying.
		/// </summary>
		protected override bool CrashProcess() {
			List<BuffEvent> sendBuffInfos = GameUtil.CloneBuffList(_owner._Buffs);
			List<ObjectBase> hitTargets = null;

			for(int i = 0, count = sendBuffInfos.Count; i < count; i++) {
				hitTargets = ObjectManager.Instance.SearchBuffTargets(sendBuffInfos[i], new Vector3(_owner.transform.position.x, _owner._SpawnHeight, _owner.transform.position.z), _owner._MoveDirection.normalized);
		
				if(0 < hitTargets.Count) {
					//광역 버프의 경우 맨 앞의 요소만 대상 목록에 넣는다
					if(false == _owner.IsExistAttackedActor(hitTargets[0]._UniqueCode)) {
						_owner._AttackActorSeqs.Add(hitTargets[0]._UniqueCode);
					}
					_isCrashed = true;
					return true;
				}
			}

			return false;
		}
		
		/// <summary>
		/// Moves along the normalised direction by velocity times frame time and adds the step
		/// length to the projectile's total distance.
		/// </summary>
		void Move() {
			_owner._PrevPosition = _owner.transform.position;
			_owner.transform.position += _owner._MoveDirection.normalized * _owner._Velocity * Time.deltaTime;
			_owner.AddTotalMoveLength(Vector3.Distance(_owner._PrevPosition, _owner.transform.position));
		}
		
		/// <summary>
		/// Before a crash it only flies; after a crash it waits until the life timer reaches zero,
		/// then explodes and ends. Meanwhile, each spent tick that passes CheckAttackProcess either
		/// ends the bolt, with the explosion unless _isLifeEnd, or shows the hit effect and resets
		/// the tick to _AttackTickTime.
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
