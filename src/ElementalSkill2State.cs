using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

/************************************************************************************
///@brief ElementalSkill2State
///@detail State class for their skills
*************************************************************************************/
public class ElementalSkill2State : ElementalBaseSkillState
{
	///@brief initial attack random seed
	private int _useSeed = 0;
	/// <summary>
	/// target locations.  We fire meteorite position
	/// </summary>
	public class TargetCircle
	{
		/// <summary>
		/// target effect instance
		/// </summary>
		public SimpleParticle _TargetCircle = null;
		/// <summary>
		/// _TargetCircle remain life time
		/// </summary>
		public float _WarningTime = 0.0f;
	}

	/// <summary>
	/// Phases of the skill in the order they run: Start plays once, Loop spawns markers until the
	/// active time runs out, End plays once and hands over to attack delay.
	/// </summary>
	protected enum State
	{ 
		Start = 0,
		Loop = 1,
		End = 2
	}
	protected State _state = State.Start;
	protected float _runTime = 0;
	protected float _curatkTime = 0;
	/// <summary>
	/// Fallback active time and firing tic; Enter overwrites both from the data table before the
	/// Loop phase reads them.
	/// </summary>
	protected float _projLifeValue = 2.0f;
	protected float _projTic = 0.05f;
	protected SimpleEffect _startEffect = null;
	protected SimpleEffect _loopEffect = null;
	protected SimpleEffect _endEffect = null;
	/// <summary>
	/// Target that will be attacked with meteor showers in the near future
	/// </summary>
	protected List<TargetCircle> _targetCircles = new List<TargetCircle>();
	/// <summary>
	/// Position of the player is once calculated
	/// </summary>
	protected bool _playerAttack = false;
	/// <summary>
	/// Meteor showers generated playerTic
	/// </summary>
	protected float _playerAtkTime =0.0f;
	/// <summary>
	/// playerTic
	/// </summary>
	protected float _checkPlayerAtkDelay =0.0f;
	/// <summary>
	/// Indicates fall gap after each meteor shower
	/// </summary>
	protected float _warningTime = 1.0f;

	/***********************************************************************************
	///@brief
	///@param (MonsterRootBase) owner
	///@return none
	///@detail 
	************************************************************************************/
	public ElementalSkill2State(MonsterRootBase owner)
		: base(owner)
	{
		// Animation index used by the base skill state to build the skill animation name.
		_aniNum = 2;
	}
	/***********************************************************************************
	///@brief
	///@param none
	///@return none
	///@detail 
	************************************************************************************/
	public override void Enter() 
	{
		_state = State.Start;

		//Target the player
		_owner.ChangeTarget(CharacterManager.Instance._Hero._ActorRoot);
		//start animation
		_owner._AnimationController.Play(GetSkillAnimationName() + "_start", WrapMode.ClampForever, true);

		// The start effect is parented to the owner and then lowered by 0.06 so it sits at ground
		// level rather than at the owner's pivot.
		_startEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("skill02_start"), "AssetBundleCacheAutoDelete", _owner.transform);
		Vector3 offsetPosition = _startEffect.transform.position;
		offsetPosition.y -= 0.06f;
		_startEffect.transform.position = offsetPosition;
		_startEffect.SetAnimationSpeed(_owner._AtkSpeed);


		// Zero makes the first Loop frame fire a marker at once instead of waiting one tic.
		_curatkTime = 0.0f;
		_runTime = 0;
		// Seed for GetRandomPosition; each call replaces it, so one cast gives a repeatable chain
		// of marker positions.
		_useSeed = Random.Range(0, 100);
		//Active time and firing tic of the meteor shower come from the data table
		int skillCode = (int)DataTable.Instance.GetData(_owner._ObjectCode, "monster_skill2_code");
		// Loop phase lasts this long; with 2.0 and a tic of 0.05 about forty markers are spawned.
		_projLifeValue = (float)DataTable.Instance.GetData(skillCode, "proj_lifevalue");
		_projTic = (float)DataTable.Instance.GetData(skillCode, "proj_tic");

		//0.2 is the time to play a player's position calculation from the start to the end of the skill, based on the 2 seconds to calculate the player's location each update
		_playerAtkTime = _projLifeValue * 0.2f;
	}
	/***********************************************************************************
	///@brief
	///@param none
	///@return none
	///@detail 
	************************************************************************************/
	public override void Update() 
	{
		// Markers are ticked after the phase update, so markers still pending keep counting down
		// and striking during the End phase.
		switch (_state)
		{ 
			case State.Start:
				UpdateStart();
				break;
			case State.Loop:
				UpdateLoop();
				break;
			case State.End:
				UpdateEnd();
				break;
		}

		//remove time, and create the meteor shower from _TargetCircle position when remain time is 0
		for (int i = _targetCircles.Count - 1; i >= 0; i--)
		{
			// Guard keeps a marker already at zero from going further negative; it still strikes
			// this same frame.
			if (_targetCircles[i]._WarningTime > 0)
			{
				_targetCircles[i]._WarningTime -= Time.deltaTime;
			}

			if (_targetCircles[i]._WarningTime <= 0)
			{
				// Each meteor gets its own state machine instance, because the states hold a
				// per-projectile owner and animation list.
				Proj.ProjectileInfo projInfo =
					GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
				StateMachine<Constants.ObjectState, System.Object> projStateMachine = new StateMachine<Constants.ObjectState, object>();
				projStateMachine.SetGlobalState(new ProjectileGlobalState());
				projStateMachine.AddState(Constants.ObjectState.CommonStart, new MeteorReadyState());
				projStateMachine.AddState(Constants.ObjectState.CommonMove, new MeteorPlayState());
				projStateMachine.AddState(Constants.ObjectState.CommonEnd, new MeteorFinishState());

				ObjectManager.Instance.CreateProjectile(_owner.GetEffectPathKey("skill02_meteo"),
					"AssetBundleCacheAutoDelete",
					_targetCircles[i]._TargetCircle.transform.position, projInfo, projStateMachine);

				// The meteor spawns at the marker's position before the marker is deleted, so the
				// position must be read first.
				ParticleManager.Instance.DeleteParticle(_targetCircles[i]._TargetCircle.GetHashCode(), 0);
				// Iterating backwards lets this removal happen inside the loop without skipping
				// the next marker.
				_targetCircles.Remove(_targetCircles[i]);
			}
		}
	}
	/***********************************************************************************
	///@brief
	///@param none
	///@return none
	///@detail 
	************************************************************************************/
	protected void UpdateStart()
	{
		//start -> loop
		if (!_owner._AnimationController._IsPlaying)
		{
			// Start has finished once its clamped animation stops playing; the loop animation and
			// effect begin together.
			_state = State.Loop;
			_owner._AnimationController.Play(GetSkillAnimationName() + "_loop", WrapMode.Loop, true);
			_loopEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("skill02_loop"), "AssetBundleCacheAutoDelete", _owner.transform);
			_loopEffect.SetAnimationSpeed(_owner._AtkSpeed);
		}
	}
	/***********************************************************************************
	///@brief
	///@param none
	///@return none
	///@detail 
	************************************************************************************/
	protected void UpdateLoop()
	{
		// Active time is measured from entering Loop, since _runTime only advances here.
		if (_runTime > _projLifeValue)
		{
			//End attack
			ChangeEndState();
		}
		else
		{
			// Countdown refires every _projTic seconds; a tic smaller than a frame still yields at
			// most one marker per frame.
			_curatkTime -= Time.deltaTime;
			if (_curatkTime <= 0)
			{
				_curatkTime = _projTic;
				//meteoric eruption handling
				_owner.OnMessage(_owner, new AnimationEvent(_owner._AnimationController._CurrentClipName, AnimationEventType.Attack, 0));
			}


			// After a marker lands on the target, later markers are random until this delay
			// expires; with 2.0 active time that is every 0.4 seconds.
			if (true == _playerAttack)
			{ 
				//Calculate time to shoot the player
				_checkPlayerAtkDelay -= Time.deltaTime;
				if (_checkPlayerAtkDelay <= 0)
				{
					// Clearing the flag lets the next GetRandomPosition aim at the target again.
					_playerAttack = false;
					_checkPlayerAtkDelay = _playerAtkTime;
				}
			}
		}

		_runTime += Time.deltaTime;
	}
	/***********************************************************************************
	///@brief
	///@param none
	///@return none
	///@detail 
	************************************************************************************/
	protected void ChangeEndState()
	{
		_state = State.End;
		// End animation is clamped so _IsPlaying turns false when it finishes, which UpdateEnd
		// waits on.
		_owner._AnimationController.Play(GetSkillAnimationName() + "_end", WrapMode.ClampForever, true);

		if (null != _loopEffect)
		{
			//remove loop effect
			EffectManager.Instance.DeleteEffect(_loopEffect.GetHashCode(), 2.0f);
			_loopEffect = null;
		}

		//We do not delete _startEffect, _endEffect that has already been attacked with enough meteor showers
	}
	/***********************************************************************************
	///@brief
	///@param none
	///@return none
	///@detail 
	************************************************************************************/
	protected void UpdateEnd()
	{
		//End -> Attack Delay
		if (!_owner._AnimationController._IsPlaying)
		{
			// Leaving the skill triggers Leave, which clears any markers not yet struck.
			_owner.ChangeState(Constants.ObjectState.ActorAttackDelay);
		}
	}
	/***********************************************************************************
	///@brief
	///@param none
	///@return none
	///@detail 
	************************************************************************************/
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool retValue = false;

		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				AnimationEvent animationEvent = evt as AnimationEvent;
				switch (animationEvent._AniEventType)
				{
					// Each Attack event adds one marker that will strike after _warningTime, 1.0
					// seconds here.
					case AnimationEventType.Attack:

						//appear circle
						SimpleParticle circle = ParticleManager.Instance.CreateParticle(_owner.GetEffectPathKey("skill02_meteo_indicator"), "AssetBundleCacheAutoDelete", _owner.transform);
						//The hierarchy of place circle revert back to the original state
						circle.transform.parent = ParticleManager.Instance.gameObject.transform;
						// Marker is detached from the owner so it stays on the ground while the
						// boss moves or turns.
						circle.transform.position = GetRandomPosition();

						TargetCircle targetCircle = new TargetCircle();
						targetCircle._TargetCircle = circle;
						targetCircle._WarningTime = _warningTime;
						_targetCircles.Add(targetCircle);

						retValue = true;
						break;
				}
				break;
		}

		if (retValue)
		{
			return retValue;
		}

		// Events not consumed here fall through to the base skill state.
		return base.OnMessage(senderObj, evt);
	}
	/***********************************************************************************
	///@brief
	///@param none
	///@return none
	///@detail 
	************************************************************************************/
	protected Vector3 GetRandomPosition()
	{
		//Backup seeds to ensure a Hit Chance each calculation
		int backupSeed = Random.seed;

		// Unity's global random state is swapped for this skill's own seed and restored before
		// returning, so other random calls in the game are unaffected.
		Random.seed = _useSeed;
		//Locations of the first attack against the player, and calculate and store the rest of the random calculations is performed
		if ((null != _owner._TargetObject) && (false == _playerAttack))
		{
			// The first marker after each delay lands directly on the current target.
			Vector3 ret = _owner._TargetObject.transform.position;

			//storage of a new seed
			_useSeed = Random.Range(1, 10000);
			//Restore the backup seed
			Random.seed = backupSeed;
			_playerAttack = true;

			return ret;
		}

		//random position's standard vector is monster's forward
		Vector3 randomVector = _owner.transform.forward;
		//Calculate the angle of the random from the Front (angle based on the 180 degree,)
		float randomAngle = Random.Range(-60.0f, 60.0f);
		//Calculate the distance to the random width
		float randomDistance = Random.Range(0.001f, 0.13f);

		// The forward vector is turned about the vertical axis by up to 60 degrees either way.
		Vector3 dirVec = Quaternion.AngleAxis(randomAngle, Vector3.up) * randomVector;

		//storage of a new seed
		_useSeed = Random.Range(1, 10000);
		//Restore the backup seed
		Random.seed = backupSeed;

		// The result is a point 0.001 to 0.13 away from the owner's position.
		return (_owner.transform.position + dirVec.normalized * randomDistance);

	}
	/***********************************************************************************
	///@brief
	///@param none
	///@return none
	///@detail 
	************************************************************************************/
	public override void Leave()
	{
		// All effects are deleted immediately so a skill cut short by a state change leaves
		// nothing on screen.
		base.Leave();

		_runTime = 0;
		_curatkTime = 0;

		//Delete after add _startEffect to effect manager
		if (null != _startEffect)
		{ 
			EffectManager.Instance.DeleteEffect(_startEffect.GetHashCode(), 0);
			_startEffect = null;
		}

		//Delete after add _loopEffect to effect manager
		if (null != _loopEffect)
		{
			EffectManager.Instance.DeleteEffect(_loopEffect.GetHashCode(), 0);
			_loopEffect = null;
		}
		if (null != _endEffect)
		{
			EffectManager.Instance.DeleteEffect(_endEffect.GetHashCode(), 0);
			_endEffect = null;
		}

		// Markers are dropped from the list without a strike; their particles are deleted here.
		foreach (TargetCircle target in _targetCircles)
		{
			ParticleManager.Instance.DeleteParticle(target._TargetCircle.GetHashCode(), 0);
		}
		_targetCircles.Clear();
		// Resetting the flag makes the next cast open with a marker on the target.
		_playerAttack = false;
	}

	
	/// <summary>
	/// Meteor showers in the near future when a meteor shower protective effect attack
	/// </summary>
	public class MeteorReadyState : BaseProjectileState
	{
		/***********************************************************************************
		///@brief
		///@param none
		///@return none
		///@detail 
		************************************************************************************/
		public MeteorReadyState()
		{
		}

		/***********************************************************************************
		///@brief
		///@param (Projectile) owner
		///@return none
		///@detail 
		************************************************************************************/
		public MeteorReadyState(Projectile owner) : base(owner)
		{
		}
		/***********************************************************************************
		///@brief
		///@param none
		///@return none
		///@detail 
		************************************************************************************/
		public override void Enter()
		{
			base.Enter();

			// Ready has no delay of its own; the meteor goes straight to the play state on entry.
			_owner.ChangeState(Constants.ObjectState.CommonMove);
		}
	}
	/// <summary>
	/// Meteor showers attack in the near future
	/// </summary>
	public class MeteorPlayState : BaseProjectileState
	{
		/// <summary>
		/// Animation information of particles
		/// </summary>
		protected Animation[] _animations = null;
		/***********************************************************************************
		///@brief
		///@param none
		///@return none
		///@detail 
		************************************************************************************/
		public MeteorPlayState()
		{ 
		}
		/***********************************************************************************
		///@brief
		///@param (Projectile) owner
		///@return none
		///@detail 
		************************************************************************************/
		public MeteorPlayState(Projectile owner) : base(owner)
		{
		}
		/***********************************************************************************
		///@brief
		///@param none
		///@return none
		///@detail 
		************************************************************************************/
		public override void Enter()
		{
			base.Enter();

			// Animations are gathered once on entry; the meteor ends when none of them is still
			// playing.
			_animations = _owner.GetComponentsInChildren<Animation>();

		}
		/***********************************************************************************
		///@brief
		///@param none
		///@return none
		///@detail 
		************************************************************************************/
		public override void Update()
		{
			bool isFinished = true;

			//check animation
			if (null != _animations)
			{
				for (int i = 0; i < _animations.Length; i++)
				{
					//active
					if (_animations[i].isPlaying)
					{
						isFinished = false;
						break;
					}

				}
			}

			// With no Animation components the meteor ends on its first update.
			if (isFinished)
			{
				//end animation
				_owner.ChangeState(Constants.ObjectState.CommonEnd);
			}
		}
		/***********************************************************************************
		///@brief
		///@param none
		///@return none
		///@detail 
		************************************************************************************/
		public override bool OnMessage(object sender, BaseEvent evt)
		{
			switch (evt._commonEventType)
			{
				case CommonEventType.AnimationEvent:
					AnimationEvent animationEvent = evt as AnimationEvent;
					switch (animationEvent._AniEventType)
					{
						case AnimationEventType.Attack:
							// Buffs are applied only while the boss that fired the meteor is still
							// alive.
							if (false == CheckEnd())
							{
								//Application of buff
								ObjectManager.Instance.AutoDistributionBuffs(_owner._Buffs);
							}
							return true;
						case AnimationEventType.EndAni:
							//End animation;
							_owner.ChangeState(Constants.ObjectState.CommonEnd);
							return true;
					}
					break;

			}
			return false;
		}
		/***********************************************************************************
		///@brief
		///@param none
		///@return (bool)
		///@detail 
		************************************************************************************/
		protected bool CheckEnd()
		{
			if (null == _owner)
			{
				return true;
			}

			if (null == _owner._ShootingOwner)
			{
				return true;
			}

			if (true == _owner._ShootingOwner._IsDie)
			{
				return true;
			}

			return false;
		}
	}
	/// <summary>
	/// Meteor showers attack ended
	/// </summary>
	public class MeteorFinishState : BaseProjectileState
	{
		/***********************************************************************************
		///@brief
		///@param none
		///@return none
		///@detail 
		************************************************************************************/
		public MeteorFinishState()
		{ 
		}
		/***********************************************************************************
		///@brief
		///@param (Projectile) owner
		///@return none
		///@detail 
		************************************************************************************/
		public MeteorFinishState(Projectile owner)
			: base(owner)
		{
		}
		/***********************************************************************************
		///@brief
		///@param none
		///@return none
		///@detail 
		************************************************************************************/
		public override void Enter()
		{
			// Scaling to zero hides the meteor at once, before the owner is marked finished.
			_owner.transform.localScale = new Vector3(0, 0, 0);
			_owner.SetFinished(true);
		}
	}
}
