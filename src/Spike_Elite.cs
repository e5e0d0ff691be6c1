/*
 * Elite Spike: SetTypes adds Elite instead of Normal, so GetEffectPathKey picks elite effects.
 * InitStateMachine adds a skill0 state when that slot's code is valid, after the base has entered
 * Idle.
 */
using UnityEngine;
using Rand = UnityEngine.Random;
using Constants;

public class Spike_Elite : Spike
{
	public Spike_Elite()
		:base()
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

		if(IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			SpikeSkillAction0State skill_state = new SpikeSkillAction0State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction0, skill_state);
			skill_state.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}
	}
}
