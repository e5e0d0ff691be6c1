/*
 * Elite Obdenia goblin wizard. Its Elite and Monster flags make ObdeniaGoblinWizard pick boss
 * animations and the elite effect lookup. After the base state machine is built, it adds a skill-0
 * state when the data defines that skill, plus a boss-direction state.
 */
using UnityEngine ;

using OBTARIX ;

public class ObdeniaGoblinWizard_Elite : ObdeniaGoblinWizard
{
    public ObdeniaGoblinWizard_Elite() : base()
    {
    }

    /// <summary>
    /// Only Elite and Monster are ORed in, without calling base.SetTypes, so the Normal bit set by
    /// ObdeniaGoblinWizard is not added.
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Elite ;
        _ExistType |= Constants.ActorExistType.Monster ;
    }

    public override void InitStateMachine()
    {
        // The base call has already switched to ready-order before the states below are added.
        base.InitStateMachine() ;

        if ( IsVaildSkillCode( _ObjectCode , "monster_skill0_code" ) == true )
        {
            ObdeniaGoblinWizardSkillAction0State skillInfoState = new ObdeniaGoblinWizardSkillAction0State( this ) ;
            _StateMachine.AddState( Constants.ObjectState.ActorSkillAction0 , skillInfoState ) ;
            skillInfoState.SetActionValue( new object[]{ GetSkillInfo( "monster_skill0_code" ) } ) ;
        }

        // The boss-direction state is registered for every elite, whatever the skill data says.
        ObdeniaMonsterBossDirectionState bossDirectionState = new ObdeniaMonsterBossDirectionState( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorBossDirection , bossDirectionState ) ;
    }
}
