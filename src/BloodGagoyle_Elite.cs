/*
 * Turns BloodGagoyle into an elite: it is tagged Elite and Monster, its start state is swapped for
 * the elite start state, and a skill-0 state is added when the data table has a valid skill-0
 * code.
 */
using UnityEngine;
using Holoville.HOTween;

public class BloodGagoyle_Elite : BloodGagoyle
{
	public BloodGagoyle_Elite()
	{
	}

	protected override void SetTypes()
	{
		// base.SetTypes is not called, so only these two flags are added here.
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	public override void InitStateMachine()
	{
		base.InitStateMachine();

		// The base start state is removed so the elite start state can take its key.
		_StateMachine.RemoveState(Constants.ObjectState.ActorStart);
		BloodGagoyleEliteStartState _start = new BloodGagoyleEliteStartState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorStart, _start );

		if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			BloodGagoyleSkillAction0State _BloodGagoyleSkillAction0State = new BloodGagoyleSkillAction0State( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction0, _BloodGagoyleSkillAction0State );
			_BloodGagoyleSkillAction0State.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}
	}
}
