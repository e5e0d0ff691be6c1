/*
 * Elite variant of DragonuteLord. It marks itself Elite instead of Normal, which switches effect
 * lookups to the boss table, and it adds a combo skill state when a skill0 code is valid.
 */
using UnityEngine;

public class DragonuteLord_Elite : DragonuteLord
{
	#region INIT
	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Elite;
        _ExistType |= Constants.ActorExistType.Monster;
	}

	/// <summary>
	/// 상태 초기화
	/// </summary>
	public override void InitStateMachine()
	{
		base.InitStateMachine();

		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill0_code))
		{
			DragonuteLordSkillAction0State skillAction0 = new DragonuteLordSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction0);
			// Only the skill info is passed, with no buff list.
			skillAction0.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill0_code));
		}
	}
	#endregion
}
