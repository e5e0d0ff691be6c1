/*
 * Plays a victory sequence. Enter refills HP to max and plays the one-shot clear clip if the model
 * has it. When that clip stops, Update switches once to the looping second clear clip. Buff events
 * are swallowed while posing; every other message goes to the base state.
 */
using UnityEngine;

public class AutoBattlePlayerWinposeState : AutoBattlePlayerStateBase
{
	/// <summary>
	/// Makes the switch to the looping clip happen once per entry; reset in Enter.
	/// </summary>
	private bool _playedIdleAnim = false;
	public AutoBattlePlayerWinposeState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_playedIdleAnim = false;
		base.Enter();

		var animationName = Constants.ActorCommonAniName.clear_001.FastToString();
		var animationClipExist = _owner._AnimationController.IsHaveClip(animationName);

		if (animationClipExist) {
			_owner._AnimationController.Play(animationName, 1, WrapMode.Once, false);
		}

		// _MaxHp is cast to int, so any fraction is dropped.
		_owner.SetHp((int)_owner._MaxHp);
	}

	public override void Update()
	{
		if (_owner._AnimationController._IsPlaying == false && _playedIdleAnim == false)
		{
			_playedIdleAnim = true;

			var animationName = Constants.ActorCommonAniName.clear_002.FastToString();
			var animationClipExist = _owner._AnimationController.IsHaveClip(animationName);

			if (animationClipExist) {
				_owner._AnimationController.Play(animationName, 1, WrapMode.Loop, false);
			}
		}
	}

	public override void Leave()
	{
		base.Leave();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isContinue = false;

		if (evt != null)
		{
			switch (evt._commonEventType)
			{
				case CommonEventType.BuffEvent:
					isContinue = true;
					break;
			}
		}

		if (!isContinue)
			return base.OnMessage(senderObj, evt);

		return isContinue;
	}
}
