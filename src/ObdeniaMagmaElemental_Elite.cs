/*
 * Makes the elite Obdenia magma elemental. It flags the actor as Elite and Monster and replaces
 * the start state with the elite one. It also adds a skill-0 state when that code is valid and
 * registers a boss-direction state.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;
using Constants;

public class ObdeniaMagmaElemental_Elite : ObdeniaMagmaElemental
{
	public ObdeniaMagmaElemental_Elite() : base() 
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
		// base.InitStateMachine has already called ChangeState(ObjectState.ActorStart) while the
		// key still held FireGolemStartState. Removing it here lets the key hold the elite start
		// state from now on.
		_StateMachine.RemoveState(ObjectState.ActorStart);
		
		FireGolemEliteStartState _currentState = new FireGolemEliteStartState(this);
		_StateMachine.AddState(ObjectState.ActorStart, _currentState);
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			ObdeniaMagmaElementalSkillAction0State _skillAction0State = new ObdeniaMagmaElementalSkillAction0State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction0, _skillAction0State);
			_skillAction0State.SetActionValue(GetSkillInfo("monster_skill0_code"));	
		}

		ObdeniaMonsterBossDirectionState _ObdeniaMonsterBossDirectionState = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(ObjectState.ActorBossDirection, _ObdeniaMonsterBossDirectionState);
	}
	
	public override void Direction()
	{
	}
	
	public override void PreDirection()
	{
		_DirectionTrigger = true;
	}
}
