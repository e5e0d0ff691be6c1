/*
 * Quest sequence that registers ment ids 350101022 and 350101023 and two states that both keep the
 * character in idle_003. Step 1 plays the clip with Loop wrap, and step 2 plays it with Once wrap.
 * Each step starts the clip on entry and starts it again in Update whenever the animation
 * controller reports nothing playing. Neither state ends the direction, and their Leave methods
 * undo nothing.
 */
using UnityEngine;

public class DirectionObject_Quest_501111012_William : DirectionObject_Base
{
	protected override void InitState()
	{
		_owner._ObjectMentController.AddMent(350101022);
		_owner._ObjectMentController.AddMent(350101023);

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
			_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_003.ToString(), WrapMode.Loop, false);
		}

		public override void Update()
		{
			// The looping clip is started again here only if something stopped it, such as another
			// animation finishing.
			if (_owner._AnimationController._IsPlaying == false)
			{
				_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_003.ToString(), WrapMode.Loop, false);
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
			_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_003.ToString(), WrapMode.Once, false);
		}

		public override void Update()
		{
			// With Once wrap the clip stops after each pass, so this restart makes it repeat one
			// pass at a time.
			if (_owner._AnimationController._IsPlaying == false)
			{
				_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_003.ToString(), WrapMode.Once, false);
			}
		}

		public override void Leave()
		{

		}
	}
}
