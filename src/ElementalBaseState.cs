using UnityEngine;

/************************************************************************************
///@brief ElementalBaseAttackDelayState
///@detail Class state for base elemental monster's attack
*************************************************************************************/
public class ElementalBaseAttackDelayState : MonsterAttackDelayState
{
	/************************************************************************************
	///@brief
	///@param (MonsterRootBase) owner
	///@return none
	///@detail 
	*************************************************************************************/
	public ElementalBaseAttackDelayState(MonsterRootBase owner)
		: base(owner)
	{
		// Waits in place between attacks without tracing the target.
		_isTraceMove = false;
		_stateType = StateType.Animation;
	}
}

/************************************************************************************
///@brief ElementalBaseNextActionThinkState
///@detail Class state for base elemental monster's action select think state
*************************************************************************************/
public class ElementalBaseNextActionThinkState : MonsterNextActionThinkState
{
	public ElementalBaseNextActionThinkState(MonsterRootBase owner)
		: base(owner)
	{ 
	}
}

/************************************************************************************
///@brief ElementalBaseDieState
///@detail Class state for base elemental monster's die
*************************************************************************************/
public class ElementalBaseDieState : MonsterDieState
{
	/************************************************************************************
	///@brief
	///@param (MonsterRootBase) owner
	///@return none
	///@detail 
	*************************************************************************************/
	public ElementalBaseDieState(MonsterRootBase owner) : base(owner)
	{
	}

	/************************************************************************************
	///@brief
	///@param none
	///@return none
	///@detail 
	*************************************************************************************/
	public override void Enter()
	{
		base.Enter();
		//Surface area is zero
		if (null != _owner._NavAgentController)
		{
			// A zero radius stops the corpse from pushing nav agents aside.
			_owner._NavAgentController.radius = 0.0f;
		}

		//Stop moving
		if (null != _owner._MoveController)
		{
			// Stopping the mover keeps the corpse from sliding along its last path.
			_owner._MoveController.Stop();
		}

		//Turn off the collider
		CapsuleCollider collider = _owner._PartsController._MeshObject.GetComponent<CapsuleCollider>();
		if (null != collider)
		{
			collider.enabled = false;
		}
	}
}
/************************************************************************************
///@brief ElementalBaseIntroState
///@detail Class state for base elemental monster's introduce
*************************************************************************************/
public class ElementalBaseIntroState : BaseMonsterState
{
	public enum DirectionState
	{ 
		Ready,
		Play,
		End,
	}
	private DirectionState _state = DirectionState.Ready;
	protected bool _endStartDirection;

	public ElementalBaseIntroState(MonsterRootBase owner)
		: base(owner)
	{
	}

	public override void Enter()
	{
		_owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.start_001), WrapMode.ClampForever, true);
		// The Ready value is never observed in Enter; Play begins at once.
		_state = DirectionState.Play;
	}

	public override void Update()
	{
		// Once the intro animation stops, the idle loop starts a single time and the state moves
		// to End.
		base.Update();
		//Monster appearance when the direction ends
		if (_state == DirectionState.Play && !_owner._AnimationController._IsPlaying)
		{
			_endStartDirection = true;
			_state = DirectionState.End;

			string animationName = _owner.GetIdleAnimationName();
			_owner._AnimationController.Play(animationName, WrapMode.Loop, true);
		}
	}

	public override void Leave()
	{
		base.Leave();
		_state = DirectionState.Ready;
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool retValue = false;

		//Event Reply
		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				AnimationEvent animationEvent = evt as AnimationEvent;
				switch (animationEvent._AniEventType)
				{
					//Ani start
					case AnimationEventType.StartAni:
						// StartAni is consumed here so the base state never acts on it during the
						// intro.
						retValue = true;
						break;
				}
				break;
		}

		if (retValue)
		{
			return retValue;
		}

		return base.OnMessage(senderObj, evt);
	}
}
