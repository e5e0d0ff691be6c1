/// <summary>
/// Elite Obdenia Imp: sets the Elite and Monster flags instead of Normal. After the full inherited
/// state setup, which already switches to Idle, it adds a skill-0 state when that code is valid and
/// a boss-direction state unconditionally.
/// </summary>
public class ObdeniaImp_Elite : ObdeniaImp
{
    public ObdeniaImp_Elite()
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
            ObdeniaMonsterSkillAction5Base impSk = new ObdeniaMonsterSkillAction5Base(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, impSk);
            impSk.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }


		// isbossdirection add
		ObdeniaMonsterBossDirectionState directionState = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossDirection, directionState);


    }
    
}
