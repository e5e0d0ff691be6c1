/*
 * Defines the elite seed shooter, which tags itself as Elite and Monster and builds its own state
 * machine. InitStateMachine sets the global state and registers one state per behaviour key. Skill
 * states are added only for skill codes the data table marks as valid, and the method ends by
 * entering the first state. The skill 1 to 4 states receive both skill info and buffs looked up
 * from the actor's data row, while skill 0 receives skill info alone. PreDirection only raises the
 * direction trigger, and Direction is left empty.
 */
using UnityEngine;

public class SeedShooter_Elite : SeedShooter
{
    protected override void SetTypes()
    {
        // Flags are ORed into whatever _ExistType already holds; Boss and Normal are not added
        // here.
        _ExistType |= Constants.ActorExistType.Elite;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitStateMachine()
    {
        _StateMachine.SetGlobalState(new SeedShooterGlobalState(this));
        // A skill state is registered only when IsVaildSkillCode accepts the code under that
        // column, so an actor with no skill 0 has no ActorSkillAction0 state at all.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
        {
            SeedShooterSkillAction0State actionState = new SeedShooterSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, actionState);
            actionState.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }
        // The start state is the elite-specific one rather than a shared monster start state.
        SeedShooterEliteStartState startState = new SeedShooterEliteStartState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStart, startState);

        SeedShooterIdleState idleState = new SeedShooterIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

        SeedShooterPrepareCombatState prepareCombatState = new SeedShooterPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            SeedShooterSkillActionState actionState = new SeedShooterSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, actionState);
            // The skill code read from the data row is cast to int and handed to GameUtil.GetBuffs
            // with this actor, and the result goes to the state together with the skill info.
            actionState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            SeedShooterSkillAction2State actionState = new SeedShooterSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, actionState);
            actionState.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            SeedShooterSkillAction3State actionState = new SeedShooterSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, actionState);
            actionState.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
        {
            SeedShooterSkillAction4State actionState = new SeedShooterSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, actionState);
            actionState.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
        }

        SeedShooterAttackDelayState attackDelayState = new SeedShooterAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

        SeedShooterDamagedState damagedState = new SeedShooterDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

        SeedShooterKnockBackState knockBackState = new SeedShooterKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);

        SeedShooterStunState stunState = new SeedShooterStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

        SeedShooterDieState dieState = new SeedShooterDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

        SeedShooterNextActionThinkState nextActionThinkState = new SeedShooterNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);

        // Magnet and fear use seed-shooter variants, while stone, frozen, sleep and armor break
        // use the shared Monster states.
        SeedShooterMagnetState magnetState = new SeedShooterMagnetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);

        MonsterStoneState stoneState = new MonsterStoneState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);

        MonsterFrozenState frozenState = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);

        SeedShooterFearState fearState = new SeedShooterFearState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);

        MonsterSleepState sleepState = new MonsterSleepState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);

        MonsterArmorBreaked armorBreaked = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreaked);

        // ChangeState comes after every AddState so the target key is already registered; with
        // IsNoDirection the actor skips the start state and goes straight to idle.
        if (IsNoDirection())
        {
            ChangeState(Constants.ObjectState.ActorIdle);
        }
        else
        {
            ChangeState(Constants.ObjectState.ActorStart);
        }
    }

    /// <summary>
    /// Left empty, so this class performs no direction action of its own.
    /// </summary>
    public override void Direction()
    {
    }

    public override void PreDirection()
    {
        // Only the flag is set here; no state change is requested.
        _DirectionTrigger = true;
    }
}
