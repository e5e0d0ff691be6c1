/*
 * Elite Gagoyle monster: marks itself Elite and Monster, registers an elite start state before the
 * base state setup runs, then adds a skill-0 state only when the data table holds a valid skill-0
 * code for this object.
 */
using UnityEngine;
using Hospital;
using Cjson;

public class Gagoyle_Elite : Gagoyle
{	
	public Gagoyle_Elite()
	{
	}

	protected override void SetTypes ()
	{
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}
	
	public override void InitStateMachine ()
	{
		GagoyleEliteStartState startState = new GagoyleEliteStartState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStart, startState);
		
		base.InitStateMachine();
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			GagoyleSkillAction0State skillAction0State = new GagoyleSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction0State);
			skillAction0State.SetActionValue(new object[]{GetSkillInfo("monster_skill0_code")});
		}
	}
}
