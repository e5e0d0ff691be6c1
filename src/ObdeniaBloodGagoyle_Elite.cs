/*
 * Makes the elite version of ObdeniaBloodGagoyle. It is tagged Elite and Monster, its start state
 * is replaced with the elite start state, a skill-0 state is added when that code is valid, and a
 * boss-direction state is always registered.
 */
using UnityEngine;

public class ObdeniaBloodGagoyle_Elite : ObdeniaBloodGagoyle
{
	public ObdeniaBloodGagoyle_Elite()
	{
	}

	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	public override void InitStateMachine()
	{
		base.InitStateMachine();

		// base.InitStateMachine ends by calling ChangeState(ActorStart), so this replacement
		// happens after that call.
		_StateMachine.RemoveState(Constants.ObjectState.ActorStart);
		BloodGagoyleEliteStartState _start = new BloodGagoyleEliteStartState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorStart, _start );

		if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			ObdeniaBloodGagoyleSkillAction0State _skillAction0State = new ObdeniaBloodGagoyleSkillAction0State( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction0, _skillAction0State );
			// Skill 0 receives only its skill info, with no buff list.
			_skillAction0State.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}

		// Registered for every elite, whatever the skill codes are.
		ObdeniaMonsterBossDirectionState _bossDirectionState = new ObdeniaMonsterBossDirectionState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorBossDirection, _bossDirectionState );
	}
}
