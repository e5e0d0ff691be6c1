/*
 * Elite fungus: it adds Elite instead of Normal, so the inherited GetEffectPathKey passes true for
 * the elite flag. It extends the base state machine with a skill0 state and a boss direction
 * state.
 */
using UnityEngine;
using Constants;

public class ObdeniaSpikedFungus_Elite : ObdeniaSpikedFungus
{
	public ObdeniaSpikedFungus_Elite()
		:base()
	{
	}
	
	protected override void SetTypes()
	{
		_ExistType |= ActorExistType.Elite;
		_ExistType |= ActorExistType.Monster;
	}
	
	public override void InitStateMachine()
	{
		// The base has already changed to its opening state when this returns, so the states added
		// below are registered after that first state was entered.
		base.InitStateMachine();

		if(IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			// Uses the shared Obdenia skill0 state directly; there is no fungus-specific class for
			// it.
			ObdeniaMonsterSkillAction5Base skill_state = new ObdeniaMonsterSkillAction5Base(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction0, skill_state);
			skill_state.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}

		ObdeniaMonsterBossDirectionState boss_direction_state = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(ObjectState.ActorBossDirection, boss_direction_state);
	}
}
