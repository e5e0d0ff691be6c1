/*
 * Elite lord that flags itself Elite and Monster instead of Normal. It extends the base state
 * machine with an optional skill-0 state, built from ObdeniaMonsterSkillAction5Base and given only
 * the skill info, and with an ActorBossDirection state.
 */
using UnityEngine;

public class ObdeniaDragonuteLord_Elite : ObdeniaDragonuteLord
{
	protected override void SetTypes()
	{
		this._ExistType |= Constants.ActorExistType.Elite;
		this._ExistType |= Constants.ActorExistType.Monster;
	}

	public override void InitStateMachine()
	{
		base.InitStateMachine();
		if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill0_code"))
		{
			ObdeniaMonsterSkillAction5Base obdeniaMonsterSkillAction5Base = new ObdeniaMonsterSkillAction5Base(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, obdeniaMonsterSkillAction5Base);
			obdeniaMonsterSkillAction5Base.SetActionValue(new object[]
			{
				base.GetSkillInfo("monster_skill0_code")
			});
		}
		// Unlike skill 0, this state is added whatever the data table holds.
		ObdeniaMonsterBossDirectionState obdeniaMonsterBossDirectionState = new ObdeniaMonsterBossDirectionState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorBossDirection, obdeniaMonsterBossDirectionState);
	}
}
