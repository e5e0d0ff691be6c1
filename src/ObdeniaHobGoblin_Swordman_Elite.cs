/*
 * The elite hobgoblin swordman replaces the type flags with Elite and Monster. After the base
 * state setup, it adds an optional skill-0 state and a boss-direction state.
 */
using UnityEngine;

public class ObdeniaHobGoblin_Swordman_Elite : ObdeniaHobGoblin_Swordman
{
    public ObdeniaHobGoblin_Swordman_Elite()
        : base()
    {

    }

    /// <summary>
    /// This does not call base, so Normal is not added here.
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Elite;
        _ExistType |= Constants.ActorExistType.Monster;        
    }

    public override void InitStateMachine()
    {
        base.InitStateMachine();

        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
        {
            HobGoblin_SwordmanSkillAction0State skillAction0State = new HobGoblin_SwordmanSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction0State);
            // Unlike slots 1 to 3, this state gets only the skill info and no buffs.
            skillAction0State.SetActionValue(new object[] { GetSkillInfo("monster_skill0_code") });
        }

        ObdeniaMonsterBossDirectionState bossDirectionState = new ObdeniaMonsterBossDirectionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorBossDirection, bossDirectionState);
    }
}
