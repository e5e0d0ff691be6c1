/*
 * Elite mandrake. SetTypes marks it Elite and Monster without calling the base, so it does not add
 * the Normal flag, and its inherited GetEffectPathKey reads MandrakeEffect's elite table.
 * InitStateMachine builds every base state first, then adds a skill-0 state when skill 0 is valid
 * and always adds a boss direction state.
 */
using UnityEngine;

public class ObdeniaMandrake_Elite : ObdeniaMandrake
{
    public ObdeniaMandrake_Elite()
    {
    }

    #region init
    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Elite;
        _ExistType |= Constants.ActorExistType.Monster;
    }
    #endregion

    #region StateMachine
    public override void InitStateMachine()
    {
        base.InitStateMachine();

        // These states are added after base.InitStateMachine has already changed to ReadyOrder.
        // The skill-0 state receives only its skill info, with no buff list.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
        {
            ObdeniaMandrakeSkillAction0State skillActionState0 = new ObdeniaMandrakeSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillActionState0);
            skillActionState0.SetActionValue(new object[] { GetSkillInfo("monster_skill0_code") });
        }

        ObdeniaMonsterBossDirectionState bossDirectionState = new ObdeniaMonsterBossDirectionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorBossDirection, bossDirectionState);
    }
    #endregion
}
