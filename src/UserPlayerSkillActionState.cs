using UnityEngine;

/// <summary>
/// Runs the skill the player is using, handing Enter, Update, Leave and messages to it.
/// </summary>
public class UserPlayerSkillActionState : UserPlayerStateBase
{
	public UserPlayerSkillActionState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_owner.PreTaskUseSkill();
		if (_owner._CurUsingSkill != null)
		{
			_owner._CurUsingSkill.Enter();
		}
	}

	public override void Update()
	{
		if (_owner._CurUsingSkill != null)
		{
			_owner._CurUsingSkill.Update();
		}
	}

	public override void Leave()
	{
		if (_owner._CurUsingSkill != null)
		{
			_owner._CurUsingSkill.Leave();
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		if (_owner._CurUsingSkill != null)
		{
			return _owner._CurUsingSkill.OnMessage(senderObj, evt);
		}
		return false;
	}
}
