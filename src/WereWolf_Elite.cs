/*
 * An elite werewolf that changes the actor flags and adds a skill-0 state when its data holds that
 * skill code.
 */
using UnityEngine;

public class WereWolf_Elite : WereWolf
{
	public WereWolf_Elite()
	{
	}


	/// <summary>
	/// base.SetTypes is not called, so only Elite and Monster are added here.
	/// </summary>
	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	public override void InitStateMachine()
	{
		base.InitStateMachine();

		if(IsVaildSkillCode(_ObjectCode, "monster_skill0_code") == true)
		{
			WereWolfSkillAction0State skillState = new WereWolfSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillState);
			// SetActionValue receives only the skill info here, with no buff list.
			skillState.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}
	}
}
