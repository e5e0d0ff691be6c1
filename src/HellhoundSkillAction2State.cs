/*
 * Hellhound second skill: plays the owner's skill-2 animation and, on leaving, stops the nav agent
 * after the base cleanup has run.
 */
using UnityEngine;


public class HellhoundSkillAction2State: MonsterSkillStateBase
{
	public HellhoundSkillAction2State(MonsterRootBase owner) : base(owner)
	{
	}
	
	/**
	  * @brief	애니메이션 이름
	  */
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}

	public override void Leave()
	{
		base.Leave();

		_owner._NavAgentController.Stop(false);
	} 
}
