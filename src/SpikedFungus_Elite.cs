/*
 * Turns SpikedFungus into an elite by setting the Elite and Monster flags in place of Normal and
 * adding a skill-0 state.
 */
using UnityEngine;

public class SpikedFungus_Elite : SpikedFungus
{
    public SpikedFungus_Elite()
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
		// Added after the base setup, with only the skill info as its action value.
		if( IsVaildSkillCode(_ObjectCode, "monster_skill0_code" ) )
		{
			SpikedFungusSkillAction0State state = new SpikedFungusSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, state);
			state.SetActionValue(new object[] { GetSkillInfo("monster_skill0_code") });
		}
	}

	public override void Direction()
	{}

	public override void PreDirection()
	{
		_DirectionTrigger = true;
	}

}
