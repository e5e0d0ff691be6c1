/*
 * Elite black orc minion: flags itself Elite rather than Normal and, after the base states are
 * built, adds a skill-0 state when the data table lists a valid code.
 */
using Constants;
using UnityEngine;

public class BlackOrcMinion_Elite : BlackOrcMinion
{
	#region ObjectBase overrides

	protected override void SetTypes()
	{
		_ExistType |= ActorExistType.Elite;
		_ExistType |= ActorExistType.Monster;
	}

	public override void InitStateMachine()
	{
		base.InitStateMachine();

		// 스킬0에 대한 상태 추가
		if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code") == true)
		{
			BlackOrcMinionSkillAction0State skillAction0State = new BlackOrcMinionSkillAction0State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction0, skillAction0State);
			skillAction0State.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}
	}

	#endregion
}
