/*
 * Elite archer that flags itself as Elite and Monster and registers the elite start state before
 * the base states. Skill 0 is added only when the object's data has a valid monster_skill0_code.
 * PreDirection only raises _DirectionTrigger, which lets the elite start state leave Ready without
 * combat; Direction does nothing.
 */
using UnityEngine;
using Constants;

// __2015_SEASON2__
public class SkeletonArcher_Elite : SkeletonArcher
{
    public SkeletonArcher_Elite() : base()
    { }

    protected override void SetTypes()
    {
        _ExistType |= ActorExistType.Elite;
        _ExistType |= ActorExistType.Monster;
    }

	public override void InitStateMachine()
    {
		// 스타트 상태 변경.
        SkeletonArcherEliteStartState eliteStartState = new SkeletonArcherEliteStartState( this );
        _StateMachine.AddState(ObjectState.ActorStart, eliteStartState);

        base.InitStateMachine();

        if( IsVaildSkillCode( _ObjectCode, "monster_skill0_code" ) )
        {
            SkeletonArcherSkillAction0State action0 = new SkeletonArcherSkillAction0State(this);
			_StateMachine.AddState( ObjectState.ActorSkillAction0, action0 );
            // The skill's action values are read from the same monster_skill0_code entry that
            // passed the check.
            action0.SetActionValue( GetSkillInfo( "monster_skill0_code" ) );
        }
    }
	
    public override void Direction()
    {
    }
    public override void PreDirection()
    {
        _DirectionTrigger = true;
    }
}
