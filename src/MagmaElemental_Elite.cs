/*
 * Makes an elite variant of MagmaElemental. It flags the actor as Elite and Monster, and swaps the
 * ActorStart state for the elite start state after the base states are built. It adds a skill-0
 * state only when the data gives a valid skill-0 code.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;
using Constants;

public class MagmaElemental_Elite : MagmaElemental
{
	public MagmaElemental_Elite() : base() 
	{
	}

	protected override void SetTypes()
	{
		_ExistType |= ActorExistType.Elite;
		_ExistType |= ActorExistType.Monster;
	}

	public override void InitStateMachine()
	{
		base.InitStateMachine();
		_StateMachine.RemoveState(ObjectState.ActorStart);
		
		FireGolemEliteStartState _currentState = new FireGolemEliteStartState(this);
		_StateMachine.AddState(ObjectState.ActorStart, _currentState);

		if(IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			MagmaElementalSkillAction0State _skillAction0State = new MagmaElementalSkillAction0State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction0, _skillAction0State);
			_skillAction0State.SetActionValue(GetSkillInfo("monster_skill0_code"));	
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
