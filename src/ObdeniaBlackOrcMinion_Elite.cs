/*
 * Elite Obdenia black orc minion: flags itself Elite instead of Normal and, after the base state
 * machine is built and already switched to idle, adds an optional skill-0 state and a boss
 * direction state.
 */
using Constants;
using UnityEngine;

public class ObdeniaBlackOrcMinion_Elite:ObdeniaBlackOrcMinion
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
			ObdeniaMonsterSkillAction5Base skillAction0State = new ObdeniaMonsterSkillAction5Base(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction0, skillAction0State);
			skillAction0State.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}

		ObdeniaMonsterBossDirectionState bossDirectionState = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(ObjectState.ActorBossDirection, bossDirectionState);
	}
	#endregion
}
