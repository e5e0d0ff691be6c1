/*
 * Elite swordsman that sets the Elite flag instead of Normal, which makes skill 3 use
 * "atk03_boss", and adds a skill-0 state after the base states.
 */
using UnityEngine;
using OBTARIX;
using Constants;

public class HobGoblin_Swordman_Elite : HobGoblin_Swordman
{
    public HobGoblin_Swordman_Elite() { }

	protected override void SetTypes()
	{
        _ExistType |= ActorExistType.Elite;
        _ExistType |= ActorExistType.Monster;
	}

	public override void InitStateMachine()
	{
		base.InitStateMachine();

		// skill #0
		if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			HobGoblin_SwordmanSkillAction0State skillState = new HobGoblin_SwordmanSkillAction0State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction0, skillState);
			// Skill 0 gets only its skill info, with no buff list.
			skillState.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}
	}
}
