/*
 * Makes an elite golem. Elite and Monster replace the Normal flag. Its own start state is
 * registered before the base fills the machine, and a skill-0 state plus a boss-direction state
 * are added afterwards.
 */
using UnityEngine;

public class ObdeniaStonegolem_Elite : ObdeniaStonegolem
{
    public ObdeniaStonegolem_Elite()
    {
    }

	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}
	
	public override void InitStateMachine()
	{
		// Must precede base.InitStateMachine, which skips its own Start registration once this key
		// exists.
		StonegolemEliteStartState state_Start = new StonegolemEliteStartState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStart, state_Start);
		
		base.InitStateMachine();

		if( IsVaildSkillCode(_ObjectCode, "monster_skill0_code" ) )
		{
			ObdeniaStonegolemSkillAction0State state = new ObdeniaStonegolemSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, state);
			// Unlike skills 1 to 4, the action value carries only the skill info, with no buff
			// list.
			state.SetActionValue(new object[] { GetSkillInfo("monster_skill0_code") });
		}

		// Added after the base has already chosen the first state.
		ObdeniaMonsterBossDirectionState bossDirectionState = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossDirection, bossDirectionState);
	}

 	public override void Direction()
 	{}

	public override void PreDirection()
	{
		_DirectionTrigger = true;
	}
}
