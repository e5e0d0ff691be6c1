/*
 * Elite skeleton minion. It flags itself as Elite and Monster, and registers a start state before
 * the base state machine setup. It then adds the skill 0 state after that setup, but only when its
 * skill code is valid. Direction does nothing; PreDirection only raises the direction trigger.
 */
using UnityEngine;

public class SkeletonMinion_Elite : SkeletonMinion
{
    public SkeletonMinion_Elite()
    { 
    }

    protected override void SetTypes()
	{
		// 타입을 여러개 추가 가능! | = 사용
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	public override void InitStateMachine()
	{
		// The start state is added before base.InitStateMachine runs, so it is already registered
		// when the base setup executes.
		SkeletonMinionEliteStartState startState = new SkeletonMinionEliteStartState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStart, startState);

		base.InitStateMachine();

		if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			SkeletonMinionSkillAction0State skillAction0 = new SkeletonMinionSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction0);
			skillAction0.SetActionValue(GetSkillInfo("monster_skill0_code"));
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
