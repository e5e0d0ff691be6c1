/*
 * Elite variant of the Obdenia minion. It registers its own start state before the parent's setup,
 * so the parent keeps that state, then adds a skill-0 state when that code validates and a boss
 * direction state. PreDirection sets _DirectionTrigger, which lets the start state begin its
 * entrance before combat is possible.
 */
using UnityEngine;

public class ObdeniaSkeletonMinion_Elite : ObdeniaSkeletonMinion
{
	/// <summary>
	/// base.SetTypes is not called, so Elite is added in place of the parent's Normal flag.
	/// </summary>
	protected override void SetTypes ()
	{
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}
	
	public override void InitStateMachine ()
	{
		SkeletonMinionEliteStartState startState = new SkeletonMinionEliteStartState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStart, startState);
		
		base.InitStateMachine ();
		
		if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			SkeletonMinionSkillAction0State skillAction = new SkeletonMinionSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction);
			skillAction.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}
		
		ObdeniaMonsterBossDirectionState directionState = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossDirection, directionState);
	}
	
	public override void Direction ()
	{
		
	}
	
	public override void PreDirection ()
	{
		_DirectionTrigger = true;
	}
}
