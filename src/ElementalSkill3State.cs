/*
 * Runs the elemental's third skill by spawning one projectile at the monster's feet and giving it
 * its own three-state machine. The ready state hands over to the play state at once. The play
 * state waits for the animation's start event, then re-sends an Attack event to its projectile on
 * a fixed interval, and each Attack hands cloned buffs to the targets found for them. An
 * end-of-animation event moves the projectile to the finish state, which shrinks it to zero scale
 * and marks it finished. The monster state itself keeps only a reference to the projectile.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;
public class ElementalSkill3State : ElementalBaseSkillState
{

	protected Projectile _effect;

	public ElementalSkill3State(MonsterRootBase owner)
		: base(owner)
	{
		_aniNum = 3;
	}

	public override void Enter()
	{
		base.Enter();
		Proj.ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);

		//Target the player
		_owner.ChangeTarget(CharacterManager.Instance._Hero._ActorRoot);

		// The projectile runs CommonStart, CommonMove and CommonEnd in that order, driven by the
		// three nested state classes below; no global state is set on this machine.
		StateMachine<Constants.ObjectState, System.Object> projStateMachine = new StateMachine<Constants.ObjectState, object>();
		SpiritStormReadyState spiritStormReadyState = new SpiritStormReadyState();
		projStateMachine.AddState(Constants.ObjectState.CommonStart, spiritStormReadyState);

		SpiritStormPlayState spiritStormPlayState = new SpiritStormPlayState();
		// The attack interval is the proj_tic value of the row named by the owner's
		// monster_skill2_code column, and SetActionValue converts it to a float.
		int skillCode = (int)DataTable.Instance.GetData(_owner._ObjectCode, "monster_skill2_code");
		spiritStormPlayState.SetActionValue((float)DataTable.Instance.GetData(skillCode, "proj_tic"));
		projStateMachine.AddState(Constants.ObjectState.CommonMove, spiritStormPlayState);

		SpiritStormFinishState spiritStormFinishState = new SpiritStormFinishState();
		projStateMachine.AddState(Constants.ObjectState.CommonEnd, spiritStormFinishState);

		Vector3 effectPosition = _owner.transform.position;
		// The projectile is placed 0.06 below the monster's position.
		effectPosition.y -= 0.06f;

		_effect = ObjectManager.Instance.CreateProjectile(_owner.GetEffectPathKey("skill03"), "AssetBundleCacheAutoDelete",
			effectPosition, projInfo, projStateMachine);
	}

	public override void Leave()
	{
		base.Leave();
		// Only the reference is cleared; the projectile is not deleted here and ends through its
		// own finish state.
		if (null != _effect)
		{
			_effect = null;
		}
	}

	/// <summary>
	/// Shield effects visible to be just before
	/// </summary>
	public class SpiritStormReadyState : BaseProjectileState
	{
		public SpiritStormReadyState()
		{
		}

		public SpiritStormReadyState(Projectile owner)
			: base(owner)
		{
		}

		public override void Enter()
		{
			// No setup happens here; the projectile moves straight into the play state.
			_owner.ChangeState(Constants.ObjectState.CommonMove);
		}
	}
	/// <summary>
	/// State of the shield effect
	/// </summary>
	public class SpiritStormPlayState : BaseProjectileState
	{
		/// <summary>
		/// hits the GO during the enter
		/// </summary>
		protected bool _isAtk = false;
		/// <summary>
		/// Lethal attack time in progress
		/// </summary>
		protected float _atkTic = 0;
		/// <summary>
		/// Interval between attacks
		/// </summary>
		protected float _projTic = 0;

		public SpiritStormPlayState()
		{
		}

		public SpiritStormPlayState(Projectile owner)
			: base(owner)
		{
		}

		public override void Enter()
		{
			// Attacks stay off until the StartAni event arrives, and a zero _atkTic makes the
			// first attack fire on the first Update after that.
			_isAtk = false;
			_atkTic = 0;
		}

		/***********************************************************************************
		///@brief
		///@param (object[]) args
		///@return none
		///@detail 
		************************************************************************************/
		public override void SetActionValue(params object[] args)
		{
			// With no argument the interval falls back to 0.1 seconds; Convert.ToSingle accepts a
			// boxed number such as the float passed from Enter.
			if (0 < args.Length)
			{
				_projTic = System.Convert.ToSingle(args[0]);
			}
			else
			{
				_projTic = 0.1f;
			}
		}

		/// <summary>
		/// Returns true when the projectile or its shooting owner is missing, or when the shooting
		/// owner is dead.
		/// </summary>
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
					if (null != animationEvent)
					{
						switch (animationEvent._AniEventType)
						{
							//attack event
							case AnimationEventType.Attack:
								//victim list generation
								List<ObjectBase> victims = new List<ObjectBase>();
								//buff list generation
								List<BuffEvent> buffs = GameUtil.CloneBuffList(_owner._Buffs);

								// Targets are gathered only when the shooter is an ElementalBase;
								// otherwise victims stays empty, retValue stays false and the
								// event falls through to the base handler.
								ElementalBase elemental = _owner._ShootingOwner as ElementalBase;
								//If there was the parent, let's check
								if (null != elemental)
								{
									List<BuffEvent> buffList = GameUtil.CloneBuffList(buffs);
									List<ObjectBase> targets = ObjectManager.Instance.SearchBuffsTargets(buffList);
									for (int i = 0; i < targets.Count; i++)
									{
										// A target listed twice receives the buffs only once.
										if (!victims.Contains(targets[i]))
										{
											victims.Add(targets[i]);
										}
									}
								}

								if (victims != null && victims.Count > 0)
								{
									//Information is acquired buffs, give you buffs.
									for (int i = 0; i < victims.Count; i++)
									{
										// Every victim gets the list cloned first, not the second
										// clone used for the target search.
										ObjectManager.Instance.DistributionBuffEvents(victims[i], buffs);
									}

									retValue = true;
								}
								
								break;
							case AnimationEventType.EndAni:
								//End the animation
								_owner.ChangeState(Constants.ObjectState.CommonEnd);

								retValue = true;
								break;
							case AnimationEventType.StartAni:
								//start attack
								_isAtk = true;

								retValue = true;
								break;
						}
					}

					break;
			}

			if (retValue)
			{
				return retValue;
			}

			return base.OnMessage(senderObj, evt);
		}
		/***********************************************************************************
		///@brief
		///@param none
		///@return none
		///@detail 
		************************************************************************************/
		public override void Update()
		{
			base.Update();

			//attack
			if (true == _isAtk)
			{
				// Example: with _projTic 0.5 the first Attack fires at once, _atkTic resets to 0.5
				// and counts down, and the next fires about half a second later; with _projTic 0
				// an Attack fires on every Update.
				if (0 < _atkTic)
				{
					_atkTic -= Time.deltaTime;
				}

				if (0 >= _atkTic)
				{
					//Attack buff
					_atkTic = _projTic;
					_owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack, 0));
				}
			}
		}
		/***********************************************************************************
		///@brief
		///@param none
		///@return none
		///@detail 
		************************************************************************************/
		public override void Leave()
		{
			// Clearing the flag means a later re-entry waits for StartAni again before attacking.
			_isAtk = false;
			_atkTic = 0;
		}
	}
	/// <summary>
	/// State the shield effect is finished
	/// </summary>
	public class SpiritStormFinishState : BaseProjectileState
	{
		public SpiritStormFinishState()
		{
		}

		public SpiritStormFinishState(Projectile owner)
			: base(owner)
		{
		}

		public override void Enter()
		{

			// Zero scale hides the projectile before SetFinished(true) marks it as done.
			_owner.transform.localScale = new Vector3(0, 0, 0);

			_owner.SetFinished(true);
		}
	}
}
