/*
 * Elite minion that flags itself Elite and Monster rather than Normal. After the base state
 * machine is built, it adds a skill-0 state when that code is valid, and that state's action value
 * holds only the skill info.
 */
using UnityEngine;

public class DragonuteMinion_Elite : DragonuteMinion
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
			DragonuteMinionSkillAction0State dragonuteMinionSkillAction0State = new DragonuteMinionSkillAction0State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, dragonuteMinionSkillAction0State);
			dragonuteMinionSkillAction0State.SetActionValue(new object[]
			{
				base.GetSkillInfo("monster_skill0_code")
			});
		}
	}
}
