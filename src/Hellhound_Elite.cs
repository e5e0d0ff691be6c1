/*
 * Elite hellhound: sets only the Elite and Monster bits, not calling the base SetTypes, and after
 * the base state machine adds a skill-0 state, without buffs, when its code is valid.
 */
using UnityEngine;


public class Hellhound_Elite: Hellhound
{
	public Hellhound_Elite()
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
		if(true == IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			HellhoundSkillAction0State state = new HellhoundSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, state);
			state.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}
	}
} 
