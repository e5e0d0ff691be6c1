/*
 * Hydra state machine states, plus the projectile states its skills attach to their shots. The
 * start state hides the model until its first Update, plays the start clip, spawns smoke on the
 * start_001 event and moves to idle when the clip ends. Skill 1 repeats a charge-and-fire cycle
 * driven by EndAni events. Each of its shots is a projectile with its own ready, play and finish
 * states that tweens a ball to a stored point and explodes there. Skill 2 spawns a breath
 * projectile that, once attack key 1 arrives, hits on a timer everything inside a chain of
 * collider spheres. Animation events arrive through OnMessage, and unhandled ones go to the base
 * state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Constants;
using Proj;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class HydraBaseGlobalState: MonsterGlobalState
{
	public HydraBaseGlobalState(MonsterRootBase owner): base(owner)
	{}
}

public class HydraBaseStartState: MonsterStartState
{
	public HydraBaseStartState(MonsterRootBase owner): base(owner)
	{}

	public override void Enter()
	{
		// The scale is zeroed here and restored on the first Update.
		_isChangeScale = false;
		_owner.transform.localScale = Vector3.zero;

		_owner._AnimationController.Play(Constants.ActorCommonAniName.start_001.FastToString(), WrapMode.Once, true);
	}

	public override void Update()
	{
		if(_isChangeScale == false)
		{
			_isChangeScale = true;
			_owner.transform.localScale = Vector3.one * _owner._Scale;
		}

		// Idle follows once the single-play start clip stops.
		if(_owner._AnimationController._IsPlaying == false)
			_owner.ChangeState(Constants.ObjectState.ActorIdle);
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool messageReceived = false;

		switch((evt as BaseEvent)._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				AnimationEvent aniEvent = evt as AnimationEvent;
				switch(aniEvent._AniEventType)
				{
					case AnimationEventType.SpawnEffect:
						switch(aniEvent._KeyName)
						{
							case "start_001":
								var startConfusionSmoke = SingletonGameObjectBase<EffectManager>.Instance.
									CreateEffect(_owner.GetEffectPathKey(aniEvent._KeyName), "AssetBundleCacheAutoDelete"
												 , _owner.transform);
								// The smoke is created at the hydra's transform and then
								// reparented under the EffectManager object.
								startConfusionSmoke.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
								messageReceived = true;
								break;
						}
						break;
				}
				break;
		}

		// Only the start_001 spawn event is consumed; every other event reaches the base state.
		if(messageReceived)
			return true;
		else
			return base.OnMessage(senderObj, evt);
	}
}

public class HydraBaseIdleState : RaidMonsterBaseIdelState
{
	public HydraBaseIdleState(MonsterRootBase owner) : base(owner)
	{}
}

public class HydraBasePrepareCombatState : MonsterPrepareCombatState
{
	public HydraBasePrepareCombatState(MonsterRootBase owner) : base(owner)
	{}
}

public class HydraBaseSkillState : RaidMonsterSkillStateBase
{
	public HydraBaseSkillState(MonsterRootBase owner) : base(owner)
	{}

	public override void Enter()
	{
		// The base skill Enter only faces the target; subclasses choose when to play the clip.
		TargetLookAt();
	}

	protected void TargetLookAt()
	{
		// With no target, the hydra neither stops nor turns.
		if(_owner._TargetObject != null)
		{
			_owner._MoveController.Stop();
			_owner.transform.LookAt(_owner._TargetObject.transform);
		}
	}

	protected void PlayEnterAnimation()
	{
		// A zero or negative attack speed falls back to the overload without a speed.
		if(_owner._AtkSpeed > 0f)
			_owner._AnimationController.Play(GetSkillAnimationName(), _owner._AtkSpeed, WrapMode.Once);
		else
			_owner._AnimationController.Play(GetSkillAnimationName(), WrapMode.Once);
	}

	public override void Leave()
	{
		base.Leave();
		_owner._AnimationController.Stop();
	}
}

public class HydraSkill1State : HydraBaseSkillState
{
	/// <summary>
	/// _MaxAttackCount is the number of shots per use; _CurAttackCount counts the shots fired in
	/// the current use.
	/// </summary>
	protected int _MaxAttackCount;
	protected int _CurAttackCount;

	protected string _mouthString;

	protected Transform _head;
	protected SimpleEffect _headEffect;

	/// <summary>
	/// _targetPos is captured at attack key 0 and used by the ball fired at key 1.
	/// </summary>
	protected Vector3 _targetPos;

	protected bool _IsLookAt;

	public HydraSkill1State(MonsterRootBase owner) : base(owner)
	{
		_skillNum = 1;

		int data = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill1_code");
		// proj_tic is read as a float and rounded to an int; a value of 0 makes Enter leave for
		// attack delay at once.
		_MaxAttackCount = Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(data, "proj_tic"));
	}

	public override void Enter()
	{
		// The mouth bone is found once and cached, so the subclass must set _mouthString before
		// the first Enter.
		if(_head == null)
			_head = GameUtil.FindTransformByName(_owner.transform, _mouthString);

		// The target is always switched to the hero's actor.
		_owner.ChangeTarget(CharacterManager.Instance._Hero._ActorRoot);

		_CurAttackCount = 0;
		_IsLookAt = false;
		CheckAttack();
	}

	public override void Update()
	{
		if(_IsLookAt)
			TargetLookAt();
	}

	public void CheckAttack()
	{
		// For example, with a maximum of 3, Enter fires shot 1 and the first two EndAni events
		// fire shots 2 and 3. The third EndAni moves to attack delay.
		if(_CurAttackCount < _MaxAttackCount)
			StartAttack();
		else
			_owner.ChangeState(ObjectState.ActorAttackDelay);
	}

	public void StartAttack()
	{
		_IsLookAt = true;

		// A charge effect sits on the mouth bone until the ball is fired at key 1.
		_headEffect =	SingletonGameObjectBase<EffectManager>.Instance.
			CreateEffect(_owner.GetEffectPathKey("skill01_linkhead"), "AssetBundleCacheAutoDelete", _head);
		++_CurAttackCount;
		_owner._AnimationController.Play(GetSkillAnimationName(), _owner._AtkSpeed, 0f, WrapMode.Once, true);
	}

	public void DeleteHeadEffect()
	{
		if(_headEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_headEffect.GetHashCode(), 0f);
			_headEffect = null;
		}
	}

	public void SetTargetPos()
	{
		// The default aim is 0.05 units ahead (5 × 0.01); a live target replaces it with the
		// target's position.
		_targetPos = _owner.transform.position + (_owner.transform.forward * (5f) * 0.01f);
		if(_owner._TargetObject != null)
			_targetPos = _owner._TargetObject.transform.position;
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool messageReceived = false;

		switch((evt as BaseEvent)._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				AnimationEvent aniEvent = evt as AnimationEvent;
				switch(aniEvent._AniEventType)
				{
					case AnimationEventType.Attack:
						switch(aniEvent._KeyIndex)
						{
							// 아틱.
							case 0:
								// Tracking stops here, so the ball flies to where the target stood
								// at this event.
								_IsLookAt = false;
								SetTargetPos();
								break;

							// 볼 발사.
							case 1:
								// The charge effect is removed, then the ball projectile is built;
								// its play state gets the explosion effect key, the aimed point
								// and the skill's buffs.
								DeleteHeadEffect();

								var skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill1_code");
								var explosionBuffs = GameUtil.GetBuffs(skillCode, _owner, null);
								var curProjectileInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);

								var ballForm = new StateMachine<ObjectState, object>();

								var ballReady = new ProjectileReadyState();
								ballReady.SetActionValue(0f);
								ballForm.AddState(ObjectState.CommonStart, ballReady);
								var ballPlay = new BallPlayState();
								ballPlay.SetActionValue(_owner.GetEffectPathKey("skill01_boom"), _targetPos, explosionBuffs);
								ballForm.AddState(ObjectState.CommonMove, ballPlay);
								ballForm.AddState(ObjectState.CommonEnd, new BallFinishState());

								var data = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill1_code");
								var prjSpd = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(data, "proj_spd");
								// For example, a proj_spd of 300 gives a velocity of 3.
								curProjectileInfo._Velocity = prjSpd * 0.01f;

								var ball = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("skill01_ball")
																											, "AssetBundleNoCache", _head.position
																										 	, curProjectileInfo, ballForm);
								if(ball != null)
								{
									ball.transform.position = _head.position;
									ball.transform.rotation = _owner.transform.rotation;
									// The ball starts at the mouth, with the hydra's rotation
									// turned 180 degrees about the vertical axis.
									ball.transform.rotation *= Quaternion.Euler(new Vector3(0, 180, 0));
								}
								break;
						}
						break;

					// Attack events are not marked as consumed, so they also reach the base
					// OnMessage.
					case AnimationEventType.EndAni:
						CheckAttack();
						messageReceived = true;
						break;
				}
				break;
		}

		if(messageReceived)
			return true;
		else
			return base.OnMessage(senderObj, evt);
	}

	public override void Leave()
	{
		base.Leave();

		_IsLookAt = false;
		_CurAttackCount = 0;
	}

	public class BallPlayState: BaseProjectileState
	{
		protected float height = 0.01f;

		protected int _explosionEffectPathKey;
		protected Vector3 _targetPos;
		protected List<BuffEvent> _explosionBuffs;

		public BallPlayState()
		{}

		public BallPlayState(Projectile owner): base(owner)
		{}

		public override void SetActionValue(params object[] args)
		{
			// The arguments are positional: effect key, target point, buff list. A wrong type
			// leaves that field unchanged, and fewer than three arguments throws.
			if(args[0] is int)
				_explosionEffectPathKey = (int)args[0];

			if(args[1] is Vector3)
				_targetPos = (Vector3)args[1];

			if(args[2] is List<BuffEvent>)
				_explosionBuffs = (List<BuffEvent>)args[2];
		}

		public override void Enter()
		{
			var points = new Vector3[2];
			points[0] = _owner.transform.position;
			points[1] = _targetPos;

			// With SpeedBased, HOTween reads _Velocity as units per second, so flight time grows
			// with distance.
			HOTween.To(_owner.transform, _owner._Velocity
					   , new TweenParms().Prop("position", new PlugVector3Path(points))
					   .SpeedBased()
					   .OnComplete(() =>
								   {
									   // The ball's first child is hidden before the explosion,
									   // then the projectile moves to its finish state.
									   var child = _owner.transform.GetChild(0);
									   if(child != null)
										   child.gameObject.SetActive(false);
									   Explosion();
									   _owner.ChangeState(ObjectState.CommonEnd);
							   }));
		}

		protected void Explosion()
		{
			// The buffs are cloned for each explosion and distributed from the ball's position
			// along the reverse of its forward.
			var cloneBuffs = GameUtil.CloneBuffList(_explosionBuffs);
			SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(cloneBuffs, _owner.transform.position, -_owner.transform.forward);

			var explosionEffect = SingletonGameObjectBase<EffectManager>.Instance.
				CreateEffect(_explosionEffectPathKey, "AssetBundleNoCache"
							 , _owner.transform.position, _owner.transform.rotation);
			// The explosion effect removes itself after half a second.
			explosionEffect.SelfDestroy(0.5f);

			// Sfx.
			int sfxCode;
			// The sound is chosen by the shooter's name; any name other than the two listed uses
			// the default code.
			switch(_owner._ShootingOwner.name)
			{
				case "IceHydra":
					sfxCode = 457610;
					break;
				case "PoisonHydra":
					sfxCode = 457615;
					break;
				default:	// "FireHydra"
					sfxCode = 457605;
					break;
			}
			_owner._ShootingOwner._ObjectAudioController.PlaySound(sfxCode, 1, string.Empty);
		}
	}

	public class BallFinishState: ProjectileFinishState
	{
		public BallFinishState()
			: base()
		{}

		public BallFinishState(Projectile owner)
			: base(owner)
		{}

		public override void Enter()
		{
			base.Enter();
			// The delay is set after base.Enter, so it overrides any value set there.
			_delayTime = 0.05f;
		}
	}
}

public class HydraSkill2State : HydraBaseSkillState
{
	protected string _breathString;

	public HydraSkill2State(MonsterRootBase owner) : base(owner)
	{
		_skillNum = 2;
	}

	public override void Enter()
	{
		// Base Enter is not called, so the hydra doesn't face the target; its local rotation is
		// reset to identity instead.
		PlayEnterAnimation();
		_owner.transform.localRotation = Quaternion.identity;

		var curEffect = GameUtil.GetDefaultEffectProjectileInfo(_owner, _BuffEvents);

		var breathForm = new StateMachine<ObjectState, object>();
		breathForm.AddState(ObjectState.CommonStart, new ProjectileReadyState());
		var breathPlay = new BreathPlayState();
		var data = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill2_code");
		// The breath gets proj_tic as its hit interval and the bone name set by the subclass.
		breathPlay.SetActionValue((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(data, "proj_tic"), _breathString);
		breathForm.AddState(ObjectState.CommonMove, breathPlay);
		breathForm.AddState(ObjectState.CommonEnd, new BreathFinishState());

		var pos = _owner.transform.position;
		// The breath spawns 0.045 units below the hydra.
		pos.y -= 0.045f;
		SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("skill02")
																			, "AssetBundleCacheAutoDelete", pos
																			, curEffect, breathForm);
	}

	public class BreathPlayState: EffectProjectilePlayState
	{
		protected bool _isAttack;

		protected float _curAtkTime;
		protected float _atkTick;

		protected string _breathParent;

		/// <summary>
		/// Paths from the breath bone to five nested spheres, each a child of the one before.
		/// </summary>
		private string[] dummytransformname = new string[5]
		{
			"dumy01",
			"dumy01/dumy02",
			"dumy01/dumy02/dumy03",
			"dumy01/dumy02/dumy03/dumy04",
			"dumy01/dumy02/dumy03/dumy04/dumy05",
		};

		public BreathPlayState()
		{}

		public override void SetActionValue(params object[] args)
		{
			if(args[0] is float)
				_atkTick = (float)args[0];

			if(args[1] is string)
				_breathParent = (string)args[1];
		}

		public override void Enter()
		{
			base.Enter();
			_isAttack = false;
		}

		public override void Update()
		{
			base.Update();

			if(_isAttack)
			{
				_curAtkTime -= Time.deltaTime;
				if(_curAtkTime <= 0f)
				{
					_curAtkTime = _atkTick;
					// A hit sends the projectile an Attack event with key index 0, which the
					// default branch below handles.
					_owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack, 0));
				}
			}
		}

		public override bool OnMessage(object senderObj, BaseEvent evt)
		{
			bool messageReceived = false;

			switch((evt as BaseEvent)._commonEventType)
			{
				case CommonEventType.AnimationEvent:
					AnimationEvent aniEvent = evt as AnimationEvent;

					switch(aniEvent._AniEventType)
					{
						case AnimationEventType.EndAni:
							// Clip end stops the timed hits; key 1 starts them.
							_isAttack = false;
							break;
						case AnimationEventType.Attack:
							switch(aniEvent._KeyIndex)
							{
								case 1:
									_isAttack = true;
									break;

								default:
									var dummycount		= dummytransformname.Length;
									float oldreach		= 1f;
									var except			= new List<ObjectBase>();
									// A missing sphere or collider returns true before any buffs
									// are applied.
									var breathtransform = GameUtil.FindTransformByName(_owner.transform, _breathParent);
									for(var count = 0; count < dummycount; ++count)
									{
										var dummytransform = breathtransform.FindChild(dummytransformname[count]);
										if(dummytransform == null)
											return true;
										var transformpos = dummytransform.position;
										var collider = dummytransform.GetComponent<SphereCollider>();
										if(collider == null)
											return true;
										// Reach is the radius × 0.02 × the localScale.x of spheres
										// 2 onward up to this one. For example, radius 5 gives 0.1
										// at sphere 1; with scales 0.8 and 0.5 on spheres 2 and 3,
										// sphere 3 gives 5 × 0.02 × 0.4 = 0.04.
										var dummyreach = collider.radius * 0.02f;

										if(count != 0)
											oldreach *= dummytransform.localScale.x;
										dummyreach *= oldreach;

										// The search center is flattened to y = 0.
										transformpos = new Vector3(transformpos.x, 0, transformpos.z);

										// For each sphere, cloned buffs become a full circle whose
										// reach and scope equal that sphere's reach; they are used
										// only for the target search.
										var cloneBuffEvents = GameUtil.CloneBuffList(_owner._Buffs);
										for(var bufcount = 0; bufcount < cloneBuffEvents.Count; ++bufcount)
										{
											cloneBuffEvents[bufcount]._BuffAngle = 360f;
											cloneBuffEvents[bufcount]._BuffReach	= dummyreach;
											cloneBuffEvents[bufcount]._BuffScope	= dummyreach;
										}

										var allTargets	= SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(cloneBuffEvents, transformpos);
										for(var targetCount = 0; targetCount < allTargets.Count; ++targetCount)
										{
											// except keeps each target once, so a target inside
											// several spheres is hit once per tick.
											if(!except.Contains(allTargets[targetCount]))
											{
												except.Add(allTargets[targetCount]);
											}
										}
									}
									if(except != null && except.Count > 0)
									{
										// A single fresh clone of the owner's buffs is distributed
										// to each collected target.
										var cloneBuffsEvents = GameUtil.CloneBuffList(_owner._Buffs);
										for(var count = 0; count < except.Count; ++count)
										{
											SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(except[count], cloneBuffsEvents);
										}
									}

									messageReceived = true;
									break;
							}
							break;
					}
					break;
			}

			if(messageReceived)
				return messageReceived;
			else
				return base.OnMessage(senderObj, evt);
		}

		public override void Leave()
		{
			base.Leave();

			_isAttack = false;
			// On the first use _curAtkTime starts at 0, so the first hit lands on the first frame
			// after key 1. After this reset, later uses wait one tick before their first hit.
			_curAtkTime = _atkTick;
		}
	}

	public class BreathFinishState: ProjectileFinishState
	{
		public BreathFinishState()
			: base()
		{}

		public BreathFinishState(Projectile owner)
			: base(owner)
		{}

		public override void Enter()
		{
			base.Enter();
			// The breath's finish state waits 3 seconds, overriding any value set by base.Enter.
			_delayTime = 3f;
		}
	}
}
