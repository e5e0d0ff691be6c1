/*
 * Worm skill 5 throws a poison projectile from the head bone toward where the target stood when
 * TargetDelayAfterAction ran. An Attack animation event calls AttackThrow, which reads speed and
 * range from the skill's data row, builds a three-point path capped at _maxLength and spawns a
 * projectile. The projectile's own state machine goes from ready, through
 * PurpleWormPoisonThrowState, to finish. The nested throw state tweens along the path, then on
 * arrival hides the model and applies instant damage buffs. Half a second later it lays a ground
 * effect that reapplies the first timed damage buff every tick, until that time runs out or the
 * shooter is gone.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class PurpleWormSkillAction5State : MonsterSkillStateBase
{
	protected Transform _headBone = null;

	protected float _maxLength = 80 * 0.001f;

	protected bool _isTrace = false;

	protected SimpleEffect _startEffect = null;

	Vector3 _targetPos;

    public PurpleWormSkillAction5State(MonsterRootBase owner) : base(owner)
	{
		
	}
	
	public override void SetActionValue (params object[] args)
	{
		base.SetActionValue (args);
		
		// Only a positive float first argument changes the range, scaled by 0.01; for example, 300
		// gives 3.
		if (args[0] is float && (float)args[0] > 0)
		{
			_maxLength = (float)args[0] * 0.01f;
		}
	}
	
	public override string GetSkillAnimationName ()
	{
		return _owner.GetSkillAnimationName(5);
	}
	
	public override void Enter ()
	{
		// The head bone is found by name once and cached. AttackThrow reads it, so Enter must run
		// before the Attack event arrives.
		if(_headBone == null)
		{
			_headBone = GameUtil.FindTransformByName(_owner.transform, "Bone12");
		}
		
		base.Enter ();
	}
	
	public override void TargetDelayAfterAction ()
	{
		// The target position is captured here, not at throw time, so the poison lands where the
		// target stood at this point even if it moves later.
		if (_owner._TargetObject != null) {
			_targetPos = _owner._TargetObject.transform.position;
			_owner.transform.LookAt(_owner._TargetObject.transform);
		}
		
		base.TargetDelayAfterAction ();
	}
	
	public override void Update ()
	{
		base.Update ();
	}
	
	public override void Leave ()
	{
		base.Leave ();
		
		_isTrace = false;
		
		if (_startEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect (_startEffect.GetHashCode(), 0);
			_startEffect = null;
		}
	}
	
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;
		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
			{
				AnimationEvent aniEvent = evt as AnimationEvent;
				// MovingStart and MovingEnd only toggle _isTrace. Attack fires the throw and is
				// consumed, while every other event goes to base.OnMessage.
				switch (aniEvent._AniEventType)
				{
					case AnimationEventType.MovingStart:
						{
							_isTrace = true;
						}
						break;
					case AnimationEventType.MovingEnd:
						{
							_isTrace = false;
						}
						break;
					case AnimationEventType.Attack:
						{
							AttackThrow();
							result = true;
						}
						break;
				}
			}
			break;
		}
		
		if(result)
		{
			return true;
		}
		
		return base.OnMessage (senderObj, evt);
	}
	
	void AttackThrow()
	{
		int skillActionCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill5_code");
		
		float speed = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(skillActionCode, "proj_spd");
		float attackRange = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(skillActionCode, "proj_lifevalue");
		
		{
			// The range replaces _maxLength on every throw, so a value set through SetActionValue
			// lasts only until the first throw. For example, a proj_lifevalue of 500 gives 5.
			_maxLength = attackRange * 0.01f;
		}
		speed = speed * _owner._AtkSpeed;
		
		Proj.ProjectileInfo info = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
		
		Vector3 boneFirePos = _headBone.transform.position;
		
		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("5_start"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _headBone.transform);
		_startEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
		_startEffect.SetAnimationSpeed(_owner._AtkSpeed);
		
		float maxlen = _maxLength;
		
		if(_owner._TargetObject != null)
		{
			// This is the distance to the stored target minus the flat distance from the owner to
			// the head bone, so the path, which starts at the bone, ends near the target. A target
			// 4 away with the bone 0.5 ahead gives 3.5.
			maxlen = Vector3.Distance(_owner.transform.position, _targetPos) - Vector3.Distance(_owner.transform.position, new Vector3(boneFirePos.x, _owner.transform.position.y, boneFirePos.z));
		}
		
		// The target can only shorten the throw; with _maxLength 2, the 3.5 above becomes 2.
		if(maxlen > _maxLength)
		{
			maxlen = _maxLength;
		}
		
		// Linear path: it starts at the bone, passes a point 40% along at bone height, and ends at
		// the owner's height.
		Vector3[] path = new Vector3[]
		{
			boneFirePos,
			boneFirePos + _owner.transform.forward * maxlen * 0.4f,
			new Vector3(boneFirePos.x, _owner.transform.position.y, boneFirePos.z) + _owner.transform.forward * maxlen
		};
		
		StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
		
		var st0 = new ProjectileReadyState();
		st0.SetActionValue (0f);
		stateMachine.AddState(Constants.ObjectState.CommonStart, st0);
		
		{
			var st1 = new PurpleWormPoisonThrowState();
			// Argument order matters: speed * 0.01 lands in slot 4 and becomes the state's
			// _atkSpeed, while the last value becomes _throwSpeed, the tween speed.
			st1.SetActionValue(path, _owner.GetEffectPathKey("5_hit"), _owner.GetEffectPathKey("5_continuetile"), _owner._Scale, speed * 0.01f, 0.099999994f);
			stateMachine.AddState(Constants.ObjectState.CommonMove, st1);
		}
		
		var st3 = new ProjectileFinishState();
		stateMachine.AddState(Constants.ObjectState.CommonEnd, st3);
		
		Projectile newProjectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("5_launch"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, boneFirePos, info, stateMachine);
		
		newProjectile.transform.LookAt(newProjectile.transform.position + info._MoveDirection * 0.01f);
	}
	
	public class PurpleWormPoisonThrowState : BaseProjectileState
	{
		protected Vector3[] _path = null;
		
		protected int _explosionEffectPathKey;
		protected int _groundEffectPathKey;
		
		SimpleEffect _groundEff;
		
		protected float _atkSpeed = 1.0f;
		
		protected float _scale;
		
		protected float _totalTime = 16.0f;
		
		
		protected float _throwSpeed;
		
		protected float _attackTerm = 0f;
		protected float _curTick = 0f;
		
		protected List<int> _attackedActorSeqs = new List<int>();
		
		List<BuffEvent> _damageBuffs;
		
		bool _startGroundDamage = false;

        protected bool _isExplosion = false;
        protected float _groundEffectSpawnDelay = 0.5f;
		
		public PurpleWormPoisonThrowState() : base()
		{
		}
		
		public PurpleWormPoisonThrowState(Projectile owner) : base(owner)
		{
		}
		
		protected bool CheckEnd()
		{
			if(_owner == null)
			{
				return true;
			}
			
			if(_owner._ShootingOwner == null)
			{
				return true;
			}
			
			if(_owner._ShootingOwner._IsDie == true)
			{
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Each slot is read only when it has the expected type, and a wrong type keeps the field's
		/// default. At least six arguments are needed because every slot is indexed.
		/// </summary>
		public override void SetActionValue (params object[] args)
		{
			if(args[0] is Vector3[])
			{
				_path = (Vector3[])args[0];
			}
			
			if(args[1] is int)
			{
				_explosionEffectPathKey = (int)args[1];
			}
			
			if(args[2] is int)
			{
				_groundEffectPathKey = (int)args[2];
			}
			
			if(args[3] is float)
			{
				_scale = (float)args[3];
			}
			
			if(args[4] is float && (float)args[4] > 0)
			{
				_atkSpeed = (float)args[4];
			}
			
			if(args[5] is float)
			{
				_throwSpeed = (float)args[5];
			}
		}
		
		public override void Enter ()
		{
			base.Enter ();

			// SpeedBased makes HOTween treat _throwSpeed as units per second rather than a
			// duration, so a longer path takes longer.
			HOTween.To(_owner.transform, _throwSpeed, 
				new TweenParms()
				.Prop("position", new PlugVector3Path(_path, false, PathType.Linear))
				.SpeedBased()
				.OnComplete(delegate() {
					_owner._ModelObject.SetActive(false);
					Explosion();
				})
			);
		}
		
		public override void Leave ()
		{
			base.Leave();
			
			if(_groundEff != null)
			{
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect (_groundEff.GetHashCode(), 0);
				_groundEff = null;
			}
		}
		
		protected void Explosion()
		{
			List<BuffEvent> buffs = GameUtil.CloneBuffList(_owner._Buffs);
			List<BuffEvent> damageBuffs = new List<BuffEvent>();
			
			for(int i = 0; i < buffs.Count; i++)
			{
				// Only damage buffs with no total time are applied at impact; timed ones are left
				// for the ground phase.
				if(Buff.IsDamageBuff(buffs[i]._BuffCode) == true && buffs[i]._BuffTotalTime <= 0)
				{
					damageBuffs.Add(buffs[i]);
				}
			}
			
			// Damage is skipped when CheckEnd holds, but the explosion effect is still spawned.
			if(CheckEnd() == false)
			{
				SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(damageBuffs, null);
			}
			
			SingletonGameObjectBase<EffectManager>.Instance.CreateEffect (_explosionEffectPathKey, Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform.position);
			
            
            _isExplosion = true;
            // 중심 이펙트는 즉시 생성하지만, 장판(_groundEffectPathKey)은 0.5초 뒤에 생성하도록 대기 상태 진입
        }

        public override void Update()
        {
            // 폭발 후 딜레이 시간 체크 (0.5초)
            if (_isExplosion && _groundEffectSpawnDelay > 0f)
            {
                // The countdown runs once after the explosion. When it crosses zero,
                // SpawnGroundEffect runs, and the check stops because the delay is no longer
                // positive.
                _groundEffectSpawnDelay -= Time.deltaTime;
                if (_groundEffectSpawnDelay <= 0f)
                {
                    SpawnGroundEffect(); // 0.5초가 지나면 즉시 발동!
                }
            }

            if (_startGroundDamage)
            {
				if(_curTick > 0)
	            {
	                _curTick -= Time.deltaTime;
	            }
				
				// _curTick starts at 0, so the first Attack fires on the first frame, then every
				// _attackTerm. A 3 s total with 1 s ticks gives about four ticks, at 0, 1, 2 and 3
				// s.
				if(_curTick <= 0)
				{
					_curTick = _attackTerm;
					_owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack));
				}
			
                // The end check runs before the decrement, so the state ends on the frame after
                // _totalTime first drops to zero or below, or at once when CheckEnd holds.
                if (_totalTime <= 0 || CheckEnd())
                {
                    _owner.ChangeState(Constants.ObjectState.CommonEnd, true);
                }
				
				_totalTime -= Time.deltaTime;
			}
        }

        private void SpawnGroundEffect()
        {
            _startGroundDamage = true;

            // _totalTime 갱신
            _groundEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_groundEffectPathKey, Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform.position);

            List<BuffEvent> buffs = GameUtil.CloneBuffList(_owner._Buffs);
            _damageBuffs = new List<BuffEvent>();

            for (int i = 0; i < buffs.Count; i++)
            {
                // Only the first damage buff with a positive total time is kept. Without one,
                // _totalTime stays 16, _attackTerm stays 0 and _damageBuffs is empty.
                if (Buff.IsDamageBuff(buffs[i]._BuffCode) == true && buffs[i]._BuffTotalTime > 0)
                {
                    _damageBuffs.Add(buffs[i]);
                    _totalTime = buffs[i]._BuffTotalTime;
                    _attackTerm = buffs[i]._BuffTickTime;
                    break;
                }
            }

            _curTick = 0f;
        }
		
		public override bool OnMessage(object sender, BaseEvent evt)
		{
			switch (evt._commonEventType)
			{
				case CommonEventType.AnimationEvent:
				{
					AnimationEvent aniEvent = evt as AnimationEvent;
					switch (aniEvent._AniEventType)
					{
						case AnimationEventType.Attack:
						{
							if(CheckEnd() == false)
							{
								SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(_damageBuffs, null);
							}
						}
						break;
					}
				}
				break;
			}
			
			return false;
		}
	}
}
