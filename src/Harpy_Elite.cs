/*
 * Elite Harpy that flags the actor Elite and, when a skill0 code exists, registers a SkillAction0
 * state after Harpy's own states.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Harpy_Elite 클래스
/// </summary>
public class Harpy_Elite : Harpy
{
    public Harpy_Elite()
        : base()
    { 
      
    }

    protected override void SetTypes()
    {
        // The Elite flag makes HarpySkillAction2State play the "_boss" variants of its start, loop
        // and end clips.
        _ExistType |= Constants.ActorExistType.Elite;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitStateMachine()
    {
        base.InitStateMachine();        

        //0번째 스킬
        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
        {
            HarpySkillAction0State state = new HarpySkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, state);
            state.SetActionValue(GetSkillInfo("monster_skill0_code"));            
        }        
    }

}
