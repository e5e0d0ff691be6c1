/*
 * Moves the puppet smoothly toward positions the remote side sends. When it arrives it turns to
 * the direction that was sent, and it also plays sound events from animations.
 */
using UnityEngine;

/// <summary>
/// Global state of a P2P puppet: plays animation sounds and follows the smooth moves the remote
/// side sends while a state is running.
/// </summary>
public class P2PPuppetPlayerGlobalState : P2PPuppetPlayerStateBase
{
	protected bool _isSmoothMove = false;
	protected Vector3 _smoothMovePosition;
	protected Vector3 _smoothMoveDirection;

	public P2PPuppetPlayerGlobalState(P2PPuppetStateHandler handler) : base(handler)
	{
	}

	public override void Update()
	{
		if (!_isSmoothMove) return;

		// The direction points from the owner's current position toward the target.
		Vector3 forward = _handler.GetDirection(_smoothMovePosition - _handler._Owner.transform.position);
		Vector3 movement = _handler.GetMovement(_smoothMovePosition, forward);
		// A zero movement is taken as arrival: the owner faces the sent direction and the move
		// ends.
		if (movement == Vector3.zero)
		{
			_handler.SetOwnerDirection(_smoothMoveDirection);
			_isSmoothMove = false;
			return;
		}
		_handler._Owner._NavAgentController.Move(movement);
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		if (evt == null) return false;

		switch (evt._commonEventType)
		{
		case CommonEventType.P2PEvent:
			P2PEvent p2pEvent = evt as P2PEvent;
			// Both values are needed: argument 0 is the target position and argument 1 is the
			// final direction. Fewer arguments leave the event unhandled.
			if (p2pEvent._P2PEventType == P2PEventType.SmoothMove && p2pEvent._Args.Count >= 2)
			{
				// The arguments are unboxed to Vector3, so any other boxed type throws here.
				_smoothMovePosition = (Vector3)p2pEvent._Args[0];
				_smoothMoveDirection = (Vector3)p2pEvent._Args[1];
				_isSmoothMove = true;
				return true;
			}
			break;
		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvent = evt as AnimationEvent;
			if (aniEvent._AniEventType == AnimationEventType.PlaySound)
			{
				_handler._Owner._ObjectAudioController.PlaySound(aniEvent);
				return true;
			}
			break;
		}
		return false;
	}
}
