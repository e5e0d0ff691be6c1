/*
 * Plays a puppet fishing: the start clip once, then the fishing loop.
 */
using UnityEngine;

/// <summary>
/// The other user fishes: the puppet casts, then holds the fishing loop.
/// </summary>
public class PuppetPlayerFishingState : PuppetPlayerStateBase
{
	protected bool _isLoop = false;

	public PuppetPlayerFishingState(PuppetStateHandler handler) : base(handler)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_isLoop = false;
		_handler._Owner._MoveController.Stop();
		_handler._Owner._AnimationController.Play(Constants.ActorCommonAniName.fishing_start_001.FastToString(), WrapMode.Once, true);
	}

	public override void Update()
	{
		// The loop starts once, when the start clip has stopped playing, and Enter resets the
		// flag.
		if (!_isLoop && _handler._Owner._AnimationController._IsPlaying == false)
		{
			_isLoop = true;
			_handler._Owner._AnimationController.Play(Constants.ActorCommonAniName.fishing_loop_001.FastToString(), WrapMode.Loop, false);
		}
	}
}
