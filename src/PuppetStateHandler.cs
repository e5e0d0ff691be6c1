using UnityEngine;

/// <summary>
/// Drives a village puppet (DummyPlayer) from the position, direction and state that the channel
/// server relays for another user.
/// </summary>
public class PuppetStateHandler
{
	public class PuppetAct
	{
		public Vector3 _position;
		public Vector3 _direction;
		public Constants.ObjectState _state;
	}

	/// <summary>
	/// Distances at or below this count as arrived.
	/// </summary>
	public const float DistanseCheckValue = 0.001f;

	public Player _Owner { get; protected set; }
	public PuppetAct _PrevAct { get; protected set; }
	public PuppetAct _CurAct { get; protected set; }

	public void Init(Player owner)
	{
		_Owner = owner;

		PuppetAct act = new PuppetAct();
		act._position = _Owner.transform.position;
		act._direction = _Owner.transform.forward;
		act._state = Constants.ObjectState.ActorIdle;
		_PrevAct = _CurAct = act;
	}

	public void Play(PuppetAct act)
	{
		if (_Owner == null || act == null)
			return;

		_PrevAct = _CurAct;
		_CurAct = act;

		// A run that follows a run only moves the target; the running state reads it each frame.
		if (_PrevAct._state == Constants.ObjectState.ActorRun && _CurAct._state == Constants.ObjectState.ActorRun
			&& _Owner._StateMachine._CurrentKey == Constants.ObjectState.ActorRun)
			return;

		_Owner.ChangeState(_CurAct._state, false);
	}

	public Vector3 GetMovement(Vector3 target, Vector3 direction)
	{
		float distance = (target - _Owner.transform.position).magnitude;
		if (distance <= DistanseCheckValue)
			return Vector3.zero;

		if (distance < _Owner._RunSpeed * Time.deltaTime)
			return target - _Owner.transform.position;

		return GameUtil.CorrectMoveDelta(direction * _Owner._RunSpeed * Time.deltaTime, 0.5f);
	}

	public Vector3 GetDirection(Vector3 direction)
	{
		direction.y = 0.0f;
		return direction.normalized;
	}
}
