/*
 * Runs the purple worm's fourth skill, a breath that marks spots with warning circles and then
 * drops a projectile on each. Update advances the Start, Loop and End phases. During Loop it sends
 * the owner an Attack event every _attackTime seconds, and OnMessage answers each one by placing a
 * circle near the target or beside the worm. Update also counts down each circle and, when the
 * time is up, builds a projectile whose nested states play the rain effect and then hide and
 * finish it. Random offsets come from a seed taken in Enter and replaced after each draw.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PurpleWormSkillAction4State : MonsterSkillStateBase
{
	/// <summary>
	/// Pairs a warning-circle particle with the time left before its projectile is created.
	/// </summary>
	public class TargetCircle
	{
		public SimpleParticle _TargetCircle; //타겟 원
		public float _WarningTime; //이펙트들의 경고 시간
	}

	//보스 브레스 이펙트 시스템
	public class PurpleWormPoisonProjectileReadyState : BaseProjectileState
	{
		public PurpleWormPoisonProjectileReadyState()
		{
		}
		
		public PurpleWormPoisonProjectileReadyState(Projectile owner) : base(owner)
		{
		}	
		
		/// <summary>
		/// Entering Ready moves the projectile straight on to CommonMove, which Update maps to the
		/// Play state.
		/// </summary>
		public override void Enter()
		{
			_owner.ChangeState(Constants.ObjectState.CommonMove);
		}	
	}
	
	public class PurpleWormPoisonProjectilePlayState : BaseProjectileState
	{
		protected EffectProjectile _effectProjectile;
		protected Animation[] _animations;
		
		public PurpleWormPoisonProjectilePlayState()
		{
		}
		
		public PurpleWormPoisonProjectilePlayState(Projectile owner) : base(owner)
		{
		}
		
		public override void SetOwner(Projectile owner)
		{
			base.SetOwner(owner);
			// Enter uses this field, so SetOwner must have been given an EffectProjectile before
			// Enter runs.
			_effectProjectile = _owner as EffectProjectile;
		}
		
		public override void Enter()
		{
			base.Enter();
			_effectProjectile._Effect.Play();
			// Animations are gathered after Play starts the effect; Update treats the effect as
			// finished when none of them is playing.
			_animations = _effectProjectile._Effect.GetComponentsInChildren<Animation>();
		}
		
		public override void Update()
		{
			// Starts true, so an effect with no Animation components ends on the first Update.
			bool isFinished = true;
			
			if(_animations != null)
			{
				for(int i=0; i<_animations.Length; ++i)
				{
					if(_animations[i].isPlaying)
					{
						isFinished = false;
						break;
					}
				}
			}
			
			if(isFinished)
			{
				_effectProjectile.ChangeState(Constants.ObjectState.CommonEnd);
			}
		}
	}
	
	public class PurpleWormPoisonProjectileFinishState : BaseProjectileState
	{
		public PurpleWormPoisonProjectileFinishState()
		{
		}
		
		public PurpleWormPoisonProjectileFinishState(Projectile owner) : base(owner)
		{
		}	
		
		public override void Enter()
		{
			//존재은폐상태로 전환
			_owner.transform.localScale = new Vector3(0f, 0f, 0f);
			
			_owner.SetFinished(true);
		}
	}	

	protected enum State
	{
		Start,
		Loop,
		End
	}

	/// <summary>
	/// Taken from FieldPlayManager.GetSyncedSeed in Enter and replaced with a new value after each
	/// random draw.
	/// </summary>
	private int _useSeed;	// 랜덤포지션을 구할시 사용하는 시드
	protected float _totalBreathTime = 5f; //브레스 나가는 시간
	/// <summary>
	/// At 0.11 seconds per Attack, a 7-second breath sends roughly 64 events and so places about
	/// that many circles.
	/// </summary>
	protected float _attackTime = 0.11f; //공격하는 간격이지만 특별한 이펙트로 투사체가 나가기 때문에 이지점에서 이펙트 생성간격에 사용
	/// <summary>
	/// Upper bound of each GetLength offset; the owner's radius is the lower bound.
	/// </summary>
	protected float _attackLength = 0.07f;
	protected float _warningTime = 1; //타겟원 선표시 이펙트에 대한 경고시간

	protected State _state = State.Start; //상태값
	protected List<TargetCircle> _targetCircles = new List<TargetCircle>(); //타겟원 리스트
	
	protected float _curBreathTime = 0; //현재 브레스 나간 시간
	/// <summary>
	/// Counts down to the next Attack; because it starts at 0, the first Attack comes on the first
	/// Loop frame.
	/// </summary>
	protected float _curatkTime = 0; //현재 공격하는 시간

	protected SimpleEffect _startEffect = null; //시작 이펙트
	protected SimpleEffect _breathEffect = null; //브레스 이펙트

	public PurpleWormSkillAction4State(MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(4);
	}

	public override void SetActionValue(params object[] args)
	{
		base.SetActionValue(args);

		//4번 : 브레스 시간
		if(args[0] is float && (float)args[0] > 0)
		{
			// StartSkillAnimation later replaces this with the data table value.
			_totalBreathTime = (float)args[0];
		}
	}

	public override void Enter()
	{
		base.Enter();
		_useSeed = SingletonGameObjectBase<FieldPlayManager>.Instance.GetSyncedSeed();
	}
   
	public override void StartSkillAnimation()
	{
		_state = State.Start;
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(GetSkillAnimationName() + "_start" , _owner._AtkSpeed , WrapMode.Once , false);
		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("4_start") , "AssetBundleCacheAutoDelete" , _owner.transform);
		_startEffect.SetAnimationSpeed(_owner._AtkSpeed);
		
		//데이터 테이블에서 브레스 유지 시간 읽기
		int skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode , "monster_skill4_code");
		_totalBreathTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillCode , "proj_lifevalue");
		
		if(_totalBreathTime <= 0) {
			_totalBreathTime = 7.0f;
		}
	}

	//시작 상태 업데이트
	protected void UpdateStart()
	{
		if(_owner._AnimationController._IsPlaying == false)
		{
			_state = State.Loop;
			_owner._AnimationController.Play(GetSkillAnimationName() + "_loop" , _owner._AtkSpeed , WrapMode.Loop , false);
			_breathEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("4_loop"), "AssetBundleCacheAutoDelete", _owner.transform);
			_breathEffect.SetAnimationSpeed(_owner._AtkSpeed);
		}
	}

	//계속 상태 업데이트
	protected void UpdateLoop()
	{
		// Breath time builds up only during Loop; reaching _totalBreathTime switches to End and
		// removes the breath effect.
		_curBreathTime += Time.deltaTime;
		
		//설정된 시간을 넘어가면 끝난다, 아니면 공격 이벤트!
		if(_curBreathTime >= _totalBreathTime)
		{
			_state = State.End;
			_owner._AnimationController.Play(GetSkillAnimationName() + "_end" , _owner._AtkSpeed , WrapMode.Once , false);
			
			if(_breathEffect != null)
			{
				// Deleted with argument 2 here, unlike the 0 that Leave uses.
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_breathEffect.GetHashCode() , 2);
				_breathEffect = null;
			}
		}
		else
		{
			_curatkTime -= Time.deltaTime;
			
			if(_curatkTime <= 0)
			{
				_curatkTime = _attackTime;
				// OnMessage handles every Attack event the same way, whatever its key index.
				_owner.OnMessage(_owner , new AnimationEvent(_owner._AnimationController._CurrentClipName , AnimationEventType.Attack , 0));
			}
		}
	}

	//끝 상태 업데이트
	protected void UpdateEnd()
	{
		if(_owner._AnimationController._IsPlaying == false)
		{
			_owner.ChangeState(Constants.ObjectState.ActorAttackDelay);
		}
	}

	public override void Update()
	{
		UpdateTargetDelay();

		if(_checkStartDelay)
		{
			UpdateDelay();
			return;
		}

		switch(_state)
		{
			case State.Start :
				UpdateStart();
				break;
			
			case State.Loop :
				UpdateLoop();
				break;

			case State.End :
				UpdateEnd();
				break;
		}

		// Circles count down in every phase once the start delay has passed, End included, so
		// circles placed late in Loop still get their projectiles. The loop runs backwards so
		// removing the current entry does not skip the next one.
		for(int i = _targetCircles.Count - 1 ; i >= 0 ; --i)
		{
			if(_targetCircles[i]._WarningTime > 0)
			{
				_targetCircles[i]._WarningTime -= Time.deltaTime;
			}

			if(_targetCircles[i]._WarningTime <= 0)
			{
				//투사체 생성
				Proj.EffectProjectileInfo effectProjectileInfo = GameUtil.GetDefaultEffectProjectileInfo(_owner, _BuffEvents);
				// Each projectile gets its own state machine: CommonStart to Ready, CommonMove to
				// Play, CommonEnd to Finish.
				StateMachine<Constants.ObjectState , object> stateMachine = new StateMachine<Constants.ObjectState, object>();
				stateMachine.SetGlobalState(new EffectProjectileGlobalState());
				stateMachine.AddState(Constants.ObjectState.CommonStart, new PurpleWormPoisonProjectileReadyState());
				stateMachine.AddState(Constants.ObjectState.CommonMove, new PurpleWormPoisonProjectilePlayState());
				stateMachine.AddState(Constants.ObjectState.CommonEnd, new PurpleWormPoisonProjectileFinishState());
				// The rain effect is created at the circle's position and rotation with no parent.
				SimpleEffect castingEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("4_rain") , "AssetBundleCacheAutoDelete" , _targetCircles[i]._TargetCircle.transform.position , _targetCircles[i]._TargetCircle.transform.rotation , null);
				if(castingEffect != null)
				{
					// The effect is stopped and removed from EffectManager by hash code, then
					// given to the projectile, whose Play state starts it again. If creation
					// returns null no projectile is made, but the circle is still removed.
					castingEffect.Stop();
					
					SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(castingEffect.GetHashCode());
					effectProjectileInfo._Effect = castingEffect;

					Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, null, _targetCircles[i]._TargetCircle.transform.position, effectProjectileInfo, stateMachine, _owner.transform);
					// Reparented under ObjectManager, so the projectile is not left as a child of
					// the owner.
					projectile.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
				}

				SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_targetCircles[i]._TargetCircle.GetHashCode() , 0);
				_targetCircles.Remove(_targetCircles[i]);
			}
		}
	}

	public override void Leave()
	{
		base.Leave();

		_curBreathTime = 0;
		_curatkTime = 0;

		if(_startEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode() , 0);
			_startEffect = null;
		}
		
		if(_breathEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_breathEffect.GetHashCode() , 0);
			_breathEffect = null;
		}
				
		// Circles still waiting are deleted without ever creating their projectiles.
		for(int i = 0 ; i < _targetCircles.Count ; ++i)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_targetCircles[i]._TargetCircle.GetHashCode() , 0);
		}
		_targetCircles.Clear();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		switch(evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				AnimationEvent ae = evt as AnimationEvent;

				switch(ae._AniEventType)
				{
					case AnimationEventType.Attack :
						//공격이 들어감과 함께 타겟원이 생성된다(랜덤하게 타겟원 생성)
						SimpleParticle particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("tempcircle") , "AssetBundleCacheAutoDelete" , _owner.transform);
						// Moved under ParticleManager so the circle does not follow the owner
						// after it is placed.
						particle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
						
						// A roll below 30 places the circle near the target through
						// GetRandomPosition; otherwise it is offset from its starting position by
						// two signed GetLength values, one along the owner's forward and one along
						// its right.
						int percentResult = GameUtil.GetRandomRange(0,100);
						if(percentResult < 30)
						{
							particle.transform.position = GetRandomPosition();
						}
						else
						{
							particle.transform.position = particle.transform.position + _owner.transform.forward * GetLength() + _owner.transform.right * GetLength();
						}
						
						TargetCircle targetCircle = new TargetCircle();
						targetCircle._TargetCircle = particle;
						targetCircle._WarningTime = _warningTime;
						_targetCircles.Add(targetCircle);

						return true;
				}
				break;
		}

		return base.OnMessage(senderObj , evt);
	}

	protected float GetLength()
	{
		int lengthSign = 1;

		// Unity's global seed is saved, replaced by _useSeed for these draws and set back
		// afterwards.
		int oldSeed = UnityEngine.Random.seed;
		UnityEngine.Random.seed = _useSeed;
		
		// The draw times 0.01 spans 0 to 100, so values below 50 make the length negative, about
		// half the time.
		if((UnityEngine.Random.Range(0.0f , 10000.0f) * 0.01f) < 50)
		{
			lengthSign = -1;
		}
		
		// The size lies between the owner's radius and _attackLength; with a radius of 0.02 it
		// falls in 0.02 to 0.07, so a result such as -0.05 is possible.
		float result = UnityEngine.Random.Range(_owner._Radius , _attackLength);
		// The next seed is an integer from 1 to 9999, since the integer Range excludes its upper
		// end; the next call starts from it.
		_useSeed = UnityEngine.Random.Range(1 , 10000);
		
		UnityEngine.Random.seed = oldSeed;
		
		return lengthSign * result;
	}

	protected Vector3 GetRandomPosition()
	{
		int lengthSign = 1;
		
		int oldSeed = UnityEngine.Random.seed;
		UnityEngine.Random.seed = _useSeed;
		
		if((UnityEngine.Random.Range(0.0f , 10000.0f) * 0.01f) < 50)
		{
			lengthSign = -1;
		}
		
		if(_owner._TargetObject != null)
		{
			Vector3 targetPos = _owner._TargetObject.transform.position;
			// With a target, the point lies on the target's forward line, up to three target radii
			// in front of or behind it, depending on the sign.
			float length = UnityEngine.Random.Range(0 , _owner._TargetObject._Radius * 3f);
			targetPos += _owner._TargetObject.transform.forward * (length * lengthSign);
			
			_useSeed = UnityEngine.Random.Range(1 , 10000);
			
			UnityEngine.Random.seed = oldSeed;
			
			return targetPos;
		}
		else
		{
			// Without a target, the base point is 0.05 ahead of the owner, then moved up to 0.03
			// forward or back.
			Vector3 targetPos = _owner.transform.position + _owner.transform.forward * 5f * 0.01f;
			float length = UnityEngine.Random.Range(0 , 0.03f);
			targetPos += _owner.transform.forward * (length * lengthSign);
			
			_useSeed = UnityEngine.Random.Range(1 , 10000);
			
			UnityEngine.Random.seed = oldSeed;
			
			return targetPos;			
		}
	}
}
