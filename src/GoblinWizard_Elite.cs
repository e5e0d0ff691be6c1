/*
 * Elite goblin wizard. It marks itself Elite and Monster, and after the base state machine is
 * built, it adds a skill-0 state when the data defines that skill.
 */
using UnityEngine ;

using OBTARIX ;

public class GoblinWizard_Elite : GoblinWizard
{
    public GoblinWizard_Elite() : base()
    {
    }

    /// <summary>
    /// base.SetTypes is not called, so only these two bits are ORed in here.
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Elite ;
        _ExistType |= Constants.ActorExistType.Monster ;
    }

    public override void InitStateMachine()
    {
        base.InitStateMachine() ;

        if ( IsVaildSkillCode( _ObjectCode , "monster_skill0_code" ) == true )
        {
            GoblinWizardSkillAction0State skillInfoState = new GoblinWizardSkillAction0State( this ) ;
            _StateMachine.AddState( Constants.ObjectState.ActorSkillAction0 , skillInfoState ) ;
            // The skill-0 action value holds only the skill info, with no buff list.
            skillInfoState.SetActionValue( new object[]{ GetSkillInfo( "monster_skill0_code" ) } ) ;
        }
    }
}
