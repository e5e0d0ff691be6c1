/// <summary>
/// Elite orc archer that flags itself as Elite and Monster instead of Normal. It extends the
/// inherited state machine with an optional skill 0 state and a boss-direction state.
/// </summary>
public class ObdeniaOrcArcher_Elite : ObdeniaOrcArcher
{
    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Elite;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitStateMachine()
    {
        // The base call has already entered ActorReadyOrder before the two states below are added.
        base.InitStateMachine();

        if( IsVaildSkillCode( _ObjectCode, "monster_skill0_code" ) )
        {
            ObdeniaOrcArcherSkillAction0State skillAction = new ObdeniaOrcArcherSkillAction0State(this);
            _StateMachine.AddState( Constants.ObjectState.ActorSkillAction0, skillAction );
            // Skill 0 receives only the skill info, with no buff list.
            skillAction.SetActionValue( new object[] { GetSkillInfo("monster_skill0_code") } );
        }

        ObdeniaMonsterBossDirectionState bossDirectionState = new ObdeniaMonsterBossDirectionState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorBossDirection, bossDirectionState );
    }
}
