/*
 * Elite ObdeniaHarpy that flags the actor Elite and Monster and, after the base state machine is
 * built, adds a SkillAction0 state when a skill0 code exists plus a boss-direction state.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// ObdeniaHarpy_Elite 클래스
/// </summary>
public class ObdeniaHarpy_Elite : ObdeniaHarpy
{
    public ObdeniaHarpy_Elite()
        : base()
    { 
      
    }

    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Elite;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitStateMachine()
    {
        // The base ends by changing to ActorReadyOrder, so the states added below are registered
        // after that first transition.
        base.InitStateMachine();        

        //0번째 스킬
        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
        {
            ObdeniaHarpySkillAction0State state = new ObdeniaHarpySkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, state);
            state.SetActionValue(GetSkillInfo("monster_skill0_code"));            
        }

		ObdeniaMonsterBossDirectionState bossDirectionState = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossDirection, bossDirectionState);        
    }

}
