/*
 * Elite kobold soldier that sets the Elite and Monster flags without calling the inherited
 * SetTypes. It extends the parent state machine with a skill-0 state, when its code is valid, and
 * a boss direction state.
 */
using UnityEngine;
using Network;

//ObdeniaKoboldSoldier
public class ObdeniaKoboldSoldier_Elite : ObdeniaKoboldSoldier
{
	//Constructor  
	public ObdeniaKoboldSoldier_Elite() : base() { }
	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	public override void InitStateMachine()
	{
		base.InitStateMachine();
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			ObdeniaKoboldSoldierSkillAction0State state = new ObdeniaKoboldSoldierSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, state);	
			state.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}		
		
		// The boss direction state is registered in every case, unlike skill 0.
		ObdeniaMonsterBossDirectionState bossDirectionState = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossDirection, bossDirectionState);
	}
}
