/*
 * Elite land shark that swaps the Normal flag for Elite and adds a skill-0 state when its skill
 * code is valid.
 */
using UnityEngine;

public class LandShark_Elite : LandShark 
{
	//Constructor
	public LandShark_Elite() { }	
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
			LandSharkSkillAction0State skillAction0State = new LandSharkSkillAction0State(this );
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction0State);
			// Unlike the base skills, skill 0 receives only its skill info, with no buff list.
			skillAction0State.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}		
	}
}
