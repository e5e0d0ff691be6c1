/// <summary>
/// Elite javeliner. SetTypes replaces the parent's version without calling it, so the actor is
/// flagged Elite and Monster only. After the parent builds its state machine, a skill 0 state is
/// added, but only when the data table holds a valid skill 0 code.
/// </summary>
public class BlackOrcJaveliner_Elite : BlackOrcJaveliner {
    public BlackOrcJaveliner_Elite() {

    }

    protected override void SetTypes() {
        _ExistType |= Constants.ActorExistType.Elite;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitStateMachine() {
        base.InitStateMachine();

        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code")) {
            var state = new BlackOrcJavelinerSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, state);

            // Skill 0 receives only its skill info; no buff list is passed.
            state.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }
    }
}
