/*
 * Builds the elite variant of KoboldHallebardier. It sets the Elite flag in place of Normal and,
 * after all base states, adds a skill 0 state when the data holds a valid skill 0 code.
 */
using UnityEngine;
using OBTARIX;

public class KoboldHallebardier_Elite : KoboldHallebardier
{
    public KoboldHallebardier_Elite()
    {
    }


    protected override void SetTypes()
    {
        _ExistType = _ExistType | Constants.ActorExistType.Elite;
        _ExistType = _ExistType | Constants.ActorExistType.Monster;
    }


    public override void InitStateMachine()
    {
        // The base call has already switched to ActorIdle before skill 0 is registered.
        base.InitStateMachine();

        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
        {
            KoboldHallebardierSkillAction0State state = new KoboldHallebardierSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, state);
            // Unlike skills 1 to 3, skill 0 receives only its skill info, with no buffs.
            state.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }
    }
}
