/*
 * Elite variant of the Obdenia bugbear soldier; it marks itself Elite instead of Normal and adds a
 * skill-0 state and a boss-direction state after the base setup.
 */
using UnityEngine;

public class ObdeniaBugbearSoldier_Elite : ObdeniaBugbearSoldier
{
	public ObdeniaBugbearSoldier_Elite()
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
			ObdeniaBugbearSoldierSkillAction0State skillAction0 = new ObdeniaBugbearSoldierSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction0);
			// Skill 0 gets only its skill info, with no buff list.
			skillAction0.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}

		ObdeniaMonsterBossDirectionState bossDirection = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossDirection, bossDirection);
	}
}
