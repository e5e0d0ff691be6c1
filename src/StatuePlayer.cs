using UnityEngine;

/// <summary>
/// The actor of a village statue: a player model that stands still in its idle pose (its
/// animations load as a statue's). The village camera looks at it from _CameraLookPosition
/// towards _CameraLookAtPosition, both in the statue's own axes (right, up, forward).
/// </summary>
public class StatuePlayer : Player
{
	public Vector3 _CameraLookPosition = new Vector3(0f, 0.015f, 0.05f);
	public Vector3 _CameraLookAtPosition = new Vector3(0f, 0.012f, 0f);

	public override void InitStateMachine()
	{
		base.InitStateMachine();

		_StateMachine.AddState(Constants.ObjectState.ActorIdle, new StatueIdleState(this));
		ChangeState(Constants.ObjectState.ActorIdle, false);
	}

	public class StatueIdleState : State<object>
	{
		protected StatuePlayer _owner;
		public StatueIdleState(StatuePlayer owner) { _owner = owner; }

		public override void Enter()
		{
			if (_owner._AnimationController != null)
				_owner._AnimationController.Play(_owner.GetIdleAnimationName(), WrapMode.Loop, false);
		}
	}
}
