/*
 * Elite Obdenia Gagoyle: sets Elite in place of Normal, registers its start state before calling
 * the base so the base keeps it, and adds skill 0 and boss-direction states after the base.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Cjson;
using Hospital;

public class ObdeniaGagoyle_Elite : ObdeniaGagoyle
{
	public ObdeniaGagoyle_Elite()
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
		
		// The base call has already changed to the initial state, so the states added below exist
		// only from this point onward.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			GagoyleSkillAction0State skillAction0State = new GagoyleSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction0State);
			skillAction0State.SetActionValue(new object[]{GetSkillInfo("monster_skill0_code")});
		}
		
		ObdeniaMonsterBossDirectionState bossDirectionState = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossDirection, bossDirectionState);
	}
}
