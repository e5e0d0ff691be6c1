/*
 * Builds Magma Jelly skill 3, a thrown projectile that becomes a lingering ground zone.
 * MagmaJellySkillAction3State turns the monster toward its target and records the target position
 * during the target delay. On the Attack animation event it spawns a projectile whose own state
 * machine runs MJellySkill3ThrowState, then MJellySkill3BoomState, then
 * EffectProjectileFinishState. The throw state moves the projectile for 0.85 s and then hands off
 * to the boom state. The boom state keeps a ground effect alive for a lifetime read from the data
 * table, reapplies a slow buff on each tick and ends the projectile when that lifetime runs out.
 * Either projectile state ends the projectile early if the throwing monster is null or dead.
 */
using UnityEngine;
using System.Collections.Generic;
using Cs;
using Proud;
using OBTARIX;
using IFacebook;


public class MagmaJellySkillAction0State : MonsterSkillAction5Base
{
    public MagmaJellySkillAction0State(MonsterRootBase owner)
        : base(owner)
    {
    }
}



/// <summary>
/// Skill state for the third monster skill; the projectile speed it passes on is derived from the
/// target position stored in TargetDelayAfterAction, so that call must come before the Attack
/// animation event.
/// </summary>
public class MagmaJellySkillAction3State : MonsterSkillStateBase
{
	protected bool _lookTarget;
	Vector3 _targetPos = Vector3.zero;

	public MagmaJellySkillAction3State(MonsterRootBase owner)
		: base(owner)
	{
	}

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(3);
    }

    /// <summary>
    /// Uses the owner's own y for the look point, so the monster only turns around the vertical
    /// axis and does not tilt toward a higher or lower target.
    /// </summary>
    protected void LookTarget()
    {
        if (_owner._TargetObject != null)
            _owner.transform.LookAt(new Vector3(_owner._TargetObject.transform.position.x, _owner.transform.position.y, _owner._TargetObject.transform.position.z));
    }

	public override void Enter()
	{
		base.Enter();
		// Set on entry and cleared when the Attack event fires.
		_lookTarget = true;
	}

    /// <summary>
    /// Stores the target position at this moment, and later uses it to work out the throw speed.
    /// If _TargetObject is null here, the previously stored position is kept.
    /// </summary>
    public override void TargetDelayAfterAction()
    {
        if (_owner._TargetObject != null)
            _targetPos = _owner._TargetObject.transform.position;
        LookTarget();
        base.TargetDelayAfterAction();
    }

    public override void Update()
    {
        base.Update();
    }

	public override void Leave()
	{
		base.Leave();
		// Stops the nav agent on exit so that movement from the skill does not carry over into the
		// next state.
		_owner._NavAgentController.Stop(false);
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        var ret = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    var aniEvt = (AnimationEvent)evt;

                    switch (aniEvt._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            {
								// From here on the monster no longer needs to face the target.
								_lookTarget = false;

                                if (_owner._TargetObject != null)
                                {
                                    // The projectile flies along the monster's facing at launch,
                                    // which LookTarget aimed at the target during the delay.
                                    var curProjInfo = GameUtil.GetDefaultEffectProjectileInfo(_owner, _BuffEvents);
                                    curProjInfo._MoveDirection = _owner.transform.forward;
                                    StateMachine<Constants.ObjectState, object> sm = new StateMachine<Constants.ObjectState, object>();
									// Speed is distance / 0.85 because the throw state moves for
									// 0.85 s before switching. For example, a stored target 1.7
									// units away gives a speed of 2 per second, which covers 1.7
									// units in 0.85 s.
									sm.AddState(Constants.ObjectState.CommonStart, new MJellySkill3ThrowState(_owner.GetEffectPathKey("3"), _owner, Vector3.Distance(_owner.transform.position, _targetPos) / 0.85f));
									sm.AddState(Constants.ObjectState.CommonMove, new MJellySkill3BoomState(_owner.GetEffectPathKey("3_boom"), _owner.GetEffectPathKey("3_continuetile"), _owner));
                                    sm.AddState(Constants.ObjectState.CommonEnd, new EffectProjectileFinishState());

                                    var proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, null, _owner.transform.position,
                                            curProjInfo, sm, _owner.transform);
                                    // Parenting the projectile under the ObjectManager object
                                    // means later movement of the monster does not carry the
                                    // projectile along.
                                    proj.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
                                }

                                // The event counts as handled even when there is no target and
                                // nothing is thrown, so base.OnMessage never sees an Attack
                                // animation event from this state.
                                ret = true;
                                break;
                            }
                    }
                    break;
                }
        }

        if (ret)
            return true;
        return base.OnMessage(senderObj, evt);
    }


	/// <summary>
	/// Flight phase of the projectile. The pathKey/mon/vel constructor is the one the skill uses,
	/// and _effectProjectile is only filled through SetOwner or the Projectile constructor.
	/// </summary>
	public class MJellySkill3ThrowState : BaseProjectileState
	{
		protected int _pathKey;
		protected SimpleEffect _effect;
		protected EffectProjectile _effectProjectile;
		protected MonsterRootBase _mon;
		protected float _vel;
		protected float _thorwTime;
        
		public MJellySkill3ThrowState(int pathKey, MonsterRootBase mon, float vel)
		{
			_pathKey = pathKey;
			_mon = mon;
			_vel = vel;
		}

		public MJellySkill3ThrowState(Projectile owner)
			: base(owner)
		{
			_effectProjectile = _owner as EffectProjectile;
		}

		public override void SetOwner(Projectile owner)
		{
			base.SetOwner(owner);
			_effectProjectile = _owner as EffectProjectile;
		}

		public override void Enter()
		{
			// The effect is parented to the projectile transform, so it moves with the projectile
			// during flight.
			_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
					_pathKey,
					Constants.AssetCacheType.AssetBundleCacheAutoDelete,
					_owner.transform // parent
					);
		}
        public override void Update()
        {
			if (_mon == null || _mon._IsDie)
			{
				_owner.ChangeState(Constants.ObjectState.CommonEnd);
			}
			else
			{
				// The counter starts at zero because every throw builds a new state machine with a
				// new instance of this state.
				_thorwTime += Time.deltaTime;
				_owner.transform.position += _owner._MoveDirection * _vel * Time.deltaTime;

				// After 0.85 s of accumulated frame time, the flight ends and the boom state takes
				// over at wherever the projectile has reached.
				if (_thorwTime >= 0.85f)
				{
					_owner.ChangeState(Constants.ObjectState.CommonMove);
				}
			}
        }

		public override void Leave()
		{
			if (_effect != null)
			{
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(
					_effect.GetHashCode(),
					0f
					);
				// Clearing the field after deletion makes a second Leave do nothing.
				_effect = null;
			}
		}
	}

	/// <summary>
	/// Landing phase of the projectile. It plays the impact effect, leaves a ground effect at the
	/// landing point and ends the projectile once the table lifetime has been used up.
	/// </summary>
	public class MJellySkill3BoomState : BaseProjectileState
	{
		protected int _pathKey;
		protected int _groundEffectPathKey;
		protected SimpleEffect _groundEffect;
		protected float _groundLifeTime;
        protected MonsterRootBase _mon;
        
		protected SimpleEffect _effect;
		protected float _elapsedTime;

        protected float _atkDelay;
        protected float _buff2_tictime;
        //슬로우 걸림 버프
        protected List<BuffEvent> _slowBuff;

        // default
		public MJellySkill3BoomState(Projectile owner)
			: base(owner)
		{
		}

        public MJellySkill3BoomState(int pathKey, int groundPathKey, MonsterRootBase mon)
        {
            _pathKey = pathKey;
			_groundEffectPathKey = groundPathKey;
            _mon = mon;
        }

		public override void Enter()
        {
            // A tiny initial delay makes the first slow tick happen about one frame after landing.
            _atkDelay = 0.01f;

			_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
					_pathKey,
					Constants.AssetCacheType.AssetBundleCacheAutoDelete,
					_owner.transform //parent
					);

			// The skill code is looked up from the object code of the projectile's shooter. That
			// code then keys the lifetime and tick rows.
			int monsterSkill3Code = (int)DataTable.Instance.GetData(_owner._ShootingOwner._ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code);
			_groundLifeTime = (float)DataTable.Instance.GetData(monsterSkill3Code, OBTARIX.DataTableKeyName.proj_lifevalue);


            //Buff2의 틱타임
            _buff2_tictime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(monsterSkill3Code, OBTARIX.DataTableKeyName.buff2_tictime);
            if (_buff2_tictime == 0)
            {
                // A table value of 0 falls back to a 0.5 s tick.
                _buff2_tictime = 0.5f;
            }

            _owner.OrderSelfAttack();

            // Created at a world position with no parent, so the ground effect stays where the
            // projectile landed.
            _groundEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
					_groundEffectPathKey,
					Constants.AssetCacheType.AssetBundleCacheAutoDelete,
					_owner.transform.position
					);

            //스킬중 사운드 발생
            SingletonGameObjectBase<SoundManager>.Instance.
                        Play(456103, 1f, false, Audio.MagnifyType.None);
        }

		public override void Update()
        {
            if ((_mon == null) || _mon._IsDie)
            {
                _owner.ChangeState(Constants.ObjectState.CommonEnd);
            }
            else
            {
                _elapsedTime += Time.deltaTime;

                // The tick only runs while the delay is positive. Because it is reset to
                // _buff2_tictime after each tick, a negative table value would stop all later
                // ticks.
                if (0 < _atkDelay)
                {
                    _atkDelay -= Time.deltaTime;
                    if (0 >= _atkDelay)
                    {
                        //디버프 타격을 처리한다, 슬로우 디버프를 받는 경우에만 처리
                        List<BuffEvent> copyBuffs = GameUtil.CloneBuffList(_owner._Buffs);

                        _slowBuff = new List<BuffEvent>();
                        for (int i = 0; i < copyBuffs.Count; i++)
                        {
                            // Only the first matching buff is sent, and only if the projectile's
                            // cloned buffs contain that code. With a 0.5 s tick and a 3 s
                            // lifetime, ticks fall at about 0.01 s, 0.51 s, 1.01 s and so on,
                            // roughly six times.
                            if (330130003 == copyBuffs[i]._BuffCode)//슬로우 버프
                            {//슬로우 버프에 걸린경우
                                _slowBuff.Add(copyBuffs[i]);

                                //일정 가격을 두고 마다 지속적 업데이트
								SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(_slowBuff);
                                break;
                            }
                        }


                        _atkDelay = _buff2_tictime;//다시 타격을 받도록 한다.
                    }
                }
                                
                _groundLifeTime -= Time.deltaTime;
				// When the lifetime runs out, the ground effect is deleted and the projectile
				// moves to its finish state. This branch only runs while _groundEffect is still
				// set.
				if (_groundLifeTime <= 0.0f && (_groundEffect != null))
				{
					SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(
						_groundEffect.GetHashCode(),
						0f
						);

					_groundEffect = null;

					_owner.ChangeState(Constants.ObjectState.CommonEnd);
				}
			}
        }

		public override bool OnMessage(object sender, BaseEvent evt)
		{
			switch (evt._commonEventType)
			{
				case CommonEventType.AnimationEvent:
					{
						var aniEvt = evt as AnimationEvent;
						switch (aniEvt._AniEventType)
						{
							case AnimationEventType.Attack:
								{
                                    // Unlike the timed tick, an Attack animation event distributes
                                    // every buff the projectile carries, not only the slow one.
                                    List<BuffEvent> copyBuffs = GameUtil.CloneBuffList(_owner._Buffs);

                                    SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(copyBuffs);
									
                                    break;
								}
						}
						break;
					}
			}
			// Always returns false, so the event is never reported as handled by this state.
			return false;
		}

		/// <summary>
		/// Deletes both the impact effect and the ground effect, so an early end (for example, the
		/// monster dying) leaves neither behind.
		/// </summary>
		public override void Leave()
		{
			if(_effect!=null)
			{
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(
					_effect.GetHashCode(),
					0f
					);
				_effect = null;
			}
			
			if(_groundEffect != null)
			{
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(
					_groundEffect.GetHashCode(),
					0f
					);
				_groundEffect = null;
			}
		}
	}
}
