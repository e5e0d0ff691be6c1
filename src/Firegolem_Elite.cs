/*
 * Elite Firegolem that marks itself as Elite and Monster and registers its own start state before
 * the base states are built. It adds skill 0 only when that skill's code is valid. It does nothing
 * in Direction and only sets _DirectionTrigger in PreDirection.
 */
using UnityEngine;
using OBTARIX;

public class Firegolem_Elite : Firegolem 
{ 
	public Firegolem_Elite() : base()  
	{}

	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	public override void InitStateMachine()
	{
		FireGolemEliteStartState startState = new FireGolemEliteStartState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorStart, startState);

		base.InitStateMachine();

		if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			FiregolemSkillAction0State skillAction0State = new FiregolemSkillAction0State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction0State);
			skillAction0State.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}
	}

	public override void Direction()
	{
	}

	public override void PreDirection()
	{
		_DirectionTrigger = true;
	}
}
