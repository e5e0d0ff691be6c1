/*
 * Elite spike: it adds the Elite type flag instead of Normal and, after the base state table is
 * built, adds a skill-0 action state when its code is valid, plus a boss direction state.
 */
using UnityEngine;

public class ObdeniaSpike_Elite : ObdeniaSpike
{
	public ObdeniaSpike_Elite()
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

		if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			ObdeniaMonsterSkillAction5Base skillAction0State = new ObdeniaMonsterSkillAction5Base(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction0State);
			// Unlike skills 1 and 2, this state receives skill info only, with no buff list.
			skillAction0State.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}
		ObdeniaMonsterBossDirectionState directionState = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossDirection, directionState);
	}
}
