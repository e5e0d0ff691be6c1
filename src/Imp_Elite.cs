/// <summary>
/// Elite Imp: sets the Elite and Monster flags without calling the base type setup. After the
/// inherited state setup, it adds the shared skill-0 state when the object has a valid skill-0
/// code.
/// </summary>
public class Imp_Elite : Imp
{
    public Imp_Elite()
    {
    }

    protected override void SetTypes()
    {
        _ExistType = _ExistType | Constants.ActorExistType.Elite;
        _ExistType = _ExistType | Constants.ActorExistType.Monster;
    }

    public override void InitStateMachine()
    {
        // 임프 스킬
        base.InitStateMachine();

        //skill action 0
        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
        {
            ImpSkillAction0State ImpState = new ImpSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, ImpState);
            ImpState.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }
    }

}
