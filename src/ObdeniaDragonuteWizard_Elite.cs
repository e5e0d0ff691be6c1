/*
 * Elite variant of ObdeniaDragonuteWizard. It flags itself Elite and Monster and keeps every base
 * state. After that it adds a skill 0 state when that code is valid, plus a boss direction state.
 */
using UnityEngine;
using MonsterStateManager;
using ProjHelper;

public class ObdeniaDragonuteWizard_Elite : ObdeniaDragonuteWizard
{
	public ObdeniaDragonuteWizard_Elite()
	{

	}
	
	protected override void SetTypes ()
	{
		// This override does not call the base one, so Elite is ORed in where the base ORs in
		// Normal.
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}
	
	public override void InitStateMachine()
	{
		// The base registers all of its states and enters idle before the extra states below are
		// added.
		base.InitStateMachine();
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			ObdeniaMonsterSkillAction5Base state = new ObdeniaMonsterSkillAction5Base(this);
			
			_StateMachine.AddState (Constants.ObjectState.ActorSkillAction0, state);
			// Skill 0 receives its skill info but no buff list.
			state.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}
		
		ObdeniaMonsterBossDirectionState directionState = new ObdeniaMonsterBossDirectionState(this);
		
		// The boss direction state is added whatever skill codes the data table holds.
		_StateMachine.AddState (Constants.ObjectState.ActorBossDirection, directionState);
	}
}
