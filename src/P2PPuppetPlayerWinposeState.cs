/*
 * Plays the clear clip once and then the clear loop.
 */
using UnityEngine;

/// <summary>
/// Victory pose: the clear clip once, then its loop.
/// </summary>
public class P2PPuppetPlayerWinposeState : P2PPuppetPlayerStateBase
{
	protected bool _isLoop = false;

	public P2PPuppetPlayerWinposeState(P2PPuppetStateHandler handler) : base(handler)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_isLoop = false;
		_handler._Owner._MoveController.Stop();
		_handler._Owner._AnimationController.Play(Constants.ActorCommonAniName.clear_001.FastToString(), WrapMode.Once, true);
	}

	public override void Update()
	{
		// _isLoop makes the switch to the loop happen only once, after the first clip has stopped.
		if (!_isLoop && _handler._Owner._AnimationController._IsPlaying == false)
		{
			_isLoop = true;
			_handler._Owner._AnimationController.Play(Constants.ActorCommonAniName.clear_002.FastToString(), WrapMode.Loop, false);
		}
	}
}
