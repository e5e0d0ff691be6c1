/*
 * Elite variant of the poison mandrake: it flags itself Elite and Monster and, after the base
 * states, adds a click-attack state when the data table has a skill0 code.
 */
using UnityEngine;

public class Poison_Mandrake_Elite : Poison_Mandrake
{
	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	public override void InitStateMachine()
	{
		base.InitStateMachine();

		// 클릭어택
		if ( IsVaildSkillCode( _ObjectCode, "monster_skill0_code" ) ) {
			PoisonMandrakeSkillAction0State state = new PoisonMandrakeSkillAction0State( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction0, state );

			state.SetActionValue( new object[] { GetSkillInfo( "monster_skill0_code" ) } );
		}
	}
}
