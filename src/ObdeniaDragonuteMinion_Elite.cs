/*
 * Elite version of the minion. It marks itself Elite instead of Normal and, after the base state
 * machine setup, adds a skill 0 state when that code is valid, plus a boss-direction state.
 */
using UnityEngine;
using Constants;
using OBTARIX;

public class ObdeniaDragonuteMinion_Elite : ObdeniaDragonuteMinion
{
    public ObdeniaDragonuteMinion_Elite()
    {

    }

    protected override void SetTypes()
    {
        // The base SetTypes is not called, so Normal is not set for this actor.
        _ExistType |= ActorExistType.Elite;
        _ExistType |= ActorExistType.Monster;
    }

    // 상태 패턴 초기화
    public override void InitStateMachine()
    {
        // The base setup ends with the switch to ActorReadyOrder, so the states below are added
        // after it.
        base.InitStateMachine();

        // 스킬액션0 상태 INIT
        if ( IsVaildSkillCode( _ObjectCode, "monster_skill0_code" ) ) {
            ObdeniaDragonuteMinionSkillAction0State skillAction0 = new ObdeniaDragonuteMinionSkillAction0State( this );
            _StateMachine.AddState( ObjectState.ActorSkillAction0, skillAction0 );
            // Unlike the other skills, this action value holds only the skill info, with no buff
            // list.
            skillAction0.SetActionValue( new System.Object[] {
                GetSkillInfo( "monster_skill0_code" ),
            } );
        }

        // Boss Direction 상태
        ObdeniaMonsterBossDirectionState bossDirectionState = new ObdeniaMonsterBossDirectionState( this );
        _StateMachine.AddState( ObjectState.ActorBossDirection, bossDirectionState );
    }
}
