/// <summary>
/// Elite networked javeliner. SetTypes does not call the parent's version, so the actor is flagged
/// Elite and Monster but never Normal. The parent's full setup runs first, including its switch to
/// ReadyOrder. After that, a skill 0 state is added when the table holds a valid code, along with a
/// boss-direction state. Skill 0 receives only skill info.
/// </summary>
public class ObdeniaBlackOrcJaveliner_Elite : ObdeniaBlackOrcJaveliner {
    public ObdeniaBlackOrcJaveliner_Elite() {

    }

    protected override void SetTypes() {
        _ExistType |= Constants.ActorExistType.Elite;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitStateMachine() {
        base.InitStateMachine();

        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code")) {
            var state = new ObdeniaMonsterSkillAction5Base(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, state);

            state.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }

        /* BossDirection state */
        {
            var state = new ObdeniaMonsterBossDirectionState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorBossDirection, state);
        }
    }
}
