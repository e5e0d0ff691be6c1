/*
 * Holds thin per-monster state subclasses that pass their owner to the shared monster states
 * unchanged, and an elite beholder object. Beholder_Elite marks itself as an elite monster. It
 * lets the inherited state-machine setup run first. It then registers a skill-0 state only when
 * the data table holds a valid skill code for this object.
 */
using UnityEngine;

// ===========================================
// State
// ===========================================
public class BeholderKnockBackState : MonsterKnockBackState
{
    public BeholderKnockBackState(MonsterRootBase owner) : base(owner) { }
}

public class BeholderStunState : MonsterStunState
{
    public BeholderStunState(MonsterRootBase owner) : base(owner) { }
}

public class BeholderReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
    public BeholderReturnToSpawnPosState(MonsterRootBase owner) : base(owner) { }
}

public class BeholderDieState : MonsterDieState
{
    public BeholderDieState(MonsterRootBase owner) : base(owner) { }
}

// ===========================================
// Object
// ===========================================
public class Beholder_Elite : Beholder
{
    public Beholder_Elite() { }

    protected override void SetTypes()
    {
        // The flags are OR'd into the existing value rather than assigned, so any bits already in
        // _ExistType stay set next to Elite and Monster.
        this._ExistType |= Constants.ActorExistType.Elite;
        this._ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitStateMachine()
    {
        // The base setup runs first, so the skill-0 state is added to a machine that already holds
        // the inherited states.
        base.InitStateMachine();

        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
        {
            BeholderSkillAction0State skillAction0State = new BeholderSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction0State);
            skillAction0State.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }
    }
}
