/*
 * Elite Obdenia hobgoblin wizard. It sets the Elite flag instead of Normal, which selects the
 * "_boss" animation names, and adds skill-0 and boss-direction states to the base state machine.
 */
using UnityEngine;
using OBTARIX;
using Constants;

public class ObdeniaHobGoblinWizard_Elite : ObdeniaHobGoblinWizard
{
    public ObdeniaHobGoblinWizard_Elite() { }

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
			HobGoblinWizardSkillAction0State skillState = new HobGoblinWizardSkillAction0State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction0, skillState);
			// Skill 0 gets only its skill info, without a buff list.
			skillState.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}
        // The boss-direction state is added whether or not skill 0 exists, and only after
        // base.InitStateMachine has already changed to ReadyOrder.
        ObdeniaMonsterBossDirectionState bossDirectionState = new ObdeniaMonsterBossDirectionState(this);

        _StateMachine.AddState(ObjectState.ActorBossDirection, bossDirectionState);
    }
}
