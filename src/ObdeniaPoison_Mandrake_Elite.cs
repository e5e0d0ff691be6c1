/*
 * Elite poison mandrake that sets its own type flags and, after the base state setup, adds a skill
 * 0 state and a boss direction state.
 */
using UnityEngine;

public class ObdeniaPoison_Mandrake_Elite :	ObdeniaPoison_Mandrake
{
	/// <summary>
	/// Does not call the base SetTypes, so Normal is not ORed in here; only Elite and Monster are.
	/// </summary>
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
			ObdeniaPoisonMandrakeSkillAction0State		skill_action_0_state	= new ObdeniaPoisonMandrakeSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skill_action_0_state);
			skill_action_0_state.SetActionValue(new object[]{GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill0_code)});
		}

		ObdeniaMonsterBossDirectionState	boss_direction_state	= new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossDirection, boss_direction_state);

	}
}
