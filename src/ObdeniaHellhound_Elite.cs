/*
 * Elite Obdenia hellhound: sets only the Elite and Monster bits, not Normal, then extends the base
 * state machine with a skill-0 state when its code is valid and with a boss direction state.
 */
using UnityEngine;


public class ObdeniaHellhound_Elite: ObdeniaHellhound
{
	public ObdeniaHellhound_Elite()
	{
	}

	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	public override void InitStateMachine()
	{
		base.InitStateMachine();
		if(true == IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			ObdeniaHellhoundSkillAction0State state = new ObdeniaHellhoundSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, state);
			// Skill 0 is configured from the skill info alone, with no buffs.
			state.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}

		// Boss 연출 상태
		ObdeniaMonsterBossDirectionState bossDirectionState = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossDirection, bossDirectionState);
	}
} 
