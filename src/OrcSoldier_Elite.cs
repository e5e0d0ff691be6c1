/*
 * Elite orc soldier that ORs in Elite and Monster without calling the base SetTypes. After the
 * base state setup, it adds a skill 0 state whose action value holds only the skill info, with no
 * buffs.
 */
using UnityEngine;

public class OrcSoldier_Elite :	OrcSoldier
{
	
	protected override void	SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}
	
	
	public override void	InitStateMachine()
	{
		base.InitStateMachine();

		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill0_code) == true)
		{
			OrcSoldierSkillAction0State		skill_action_0_state	= new OrcSoldierSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skill_action_0_state);
			skill_action_0_state.SetActionValue(new object[]{GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill0_code)});
		}
	}
}
