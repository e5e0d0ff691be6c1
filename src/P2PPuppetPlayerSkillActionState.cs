/*
 * Runs the remote player's current skill. On entry it turns the puppet to the act's direction,
 * then passes Enter, Update, Leave and messages on to the owner's current skill, and it does
 * nothing when there is none.
 */
using UnityEngine;

/// <summary>
/// Runs the skill the remote player used, facing the direction it was used in.
/// </summary>
public class P2PPuppetPlayerSkillActionState : P2PPuppetPlayerStateBase
{
	public P2PPuppetPlayerSkillActionState(P2PPuppetStateHandler handler) : base(handler)
	{
	}

	public override void Enter()
	{
		base.Enter();
		// A zero direction keeps the facing the puppet already has.
		if (_handler._CurAct._direction != Vector3.zero)
		{
			_handler.SetOwnerDirection(_handler.GetDirection(_handler._CurAct._direction));
		}
		if (_handler._Owner._CurUsingSkill != null)
		{
			_handler._Owner._CurUsingSkill.Enter();
		}
	}

	public override void Update()
	{
		if (_handler._Owner._CurUsingSkill != null)
		{
			_handler._Owner._CurUsingSkill.Update();
		}
	}

	public override void Leave()
	{
		if (_handler._Owner._CurUsingSkill != null)
		{
			_handler._Owner._CurUsingSkill.Leave();
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		if (_handler._Owner._CurUsingSkill != null)
		{
			return _handler._Owner._CurUsingSkill.OnMessage(senderObj, evt);
		}
		// Without a current skill, no message is handled here.
		return false;
	}
}
