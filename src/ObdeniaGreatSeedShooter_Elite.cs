/*
 * Elite Obdenia great seed shooter: it carries the Elite and Monster flags. After the base state
 * machine is built, it adds a skill-0 state when that skill code is valid, plus a boss direction
 * state.
 */
using UnityEngine;
using Constants;

/// <summary>
/// [Monster] 대형 씨앗판 재봉사 - 엘리트
/// </summary>
/// <seealso cref="ObdeniaGreatSeedShooter" />
public class ObdeniaGreatSeedShooter_Elite : ObdeniaGreatSeedShooter
{
	public ObdeniaGreatSeedShooter_Elite() {}

	protected override void SetTypes()
	{
		_ExistType |= ActorExistType.Elite;
		_ExistType |= ActorExistType.Monster;
	}

	public override void InitStateMachine()
	{
		// The base call already makes the first ChangeState, so the two states added below do not
		// exist at that moment.
		base.InitStateMachine();

		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill0_code)) {
			ObdeniaMonsterSkillAction5Base skillAction5State = new ObdeniaMonsterSkillAction5Base(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction0, skillAction5State);
			// Only the skill info is passed, with no buff list, and the state is stored under
			// ActorSkillAction0.
			skillAction5State.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill0_code));
		}
		ObdeniaMonsterBossDirectionState bossDirectionState = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(ObjectState.ActorBossDirection, bossDirectionState);
	}
}
