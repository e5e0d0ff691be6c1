/*
 * Quest sequence for an idle character. Two ment ids are registered and two states are added. Step
 * 1 replays idle_001 or idle_003, chosen at random, each time the animation stops. Step 2 plays
 * idle_002 once and then replays idle_001 whenever nothing is playing. Neither state calls
 * EndDirection, so the sequence stays in its current step until something outside these states
 * changes it.
 */
using UnityEngine;

public class DirectionObject_Quest_14_Rhea : DirectionObject_Base
{
	protected override void InitState()
	{
		_owner._ObjectMentController.AddMent(350101020);
		_owner._ObjectMentController.AddMent(350101021);

		Direction_1 direction_1 = new Direction_1(this);
		_owner._StateMachine.AddState(Constants.ObjectState.Direction1, direction_1);

		Direction_2 direction_2 = new Direction_2(this);
		_owner._StateMachine.AddState(Constants.ObjectState.Direction2, direction_2);
	}

	protected override void ClearState()
	{
		_owner._StateMachine.RemoveState(Constants.ObjectState.Direction1);
		_owner._StateMachine.RemoveState(Constants.ObjectState.Direction2);
	}

	public class Direction_1 : DirectionObject_Base.DirectionBase
	{
		public Direction_1(DirectionObject_Base questDirection) : base(questDirection) { }

		public override void Enter()
		{

		}

		public override void Update()
		{
			if (_owner._AnimationController._IsPlaying == false)
			{
				// The int overload of Random.Range excludes the upper bound, so value is 0 to 10.
				// Values 0 to 4 (5 of 11) pick idle_001, and 5 to 10 (6 of 11) pick idle_003.
				int value = Random.Range(0, 11);
				
				if (value < 5)
				{
					_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), WrapMode.Once, false);
				}
				else
				{
					_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_003.ToString(), WrapMode.Once, false);
				}
			}
		}

		public override void Leave()
		{

		}
	}

	public class Direction_2 : DirectionObject_Base.DirectionBase
	{
		public Direction_2(DirectionObject_Base questDirection) : base(questDirection) { }

		public override void Enter()
		{
			_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_002.ToString(), WrapMode.Once, false);
		}

		public override void Update()
		{
			// After the idle_002 played on entry ends, idle_001 is started again each time the
			// animation stops.
			if (_owner._AnimationController._IsPlaying == false)
			{
				_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), WrapMode.Once, false);
			}
		}

		public override void Leave()
		{

		}
	}
}
