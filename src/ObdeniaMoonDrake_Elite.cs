/*
 * Elite networked moon drake that keeps ObdeniaMoonDrake's effect lookup, size and mesh setup but
 * flags itself Elite and builds its own state table. InitStateMachine registers
 * MoonDrakeEliteStartState and the moon drake and generic monster states. It adds skills 1 to 3
 * when their data-table codes pass IsVaildSkillCode, and skill 0 through
 * ObdeniaMoonDrakeSkillAction0State. It also registers ObdeniaMonsterReadyOrderState and
 * ObdeniaMonsterBossDirectionState, and always begins in ActorStart instead of checking
 * IsNoDirection.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
[System.Serializable]
public class ObdeniaMoonDrake_Elite : ObdeniaMoonDrake
{
    //-------------------------------------------------------------------------
    public ObdeniaMoonDrake_Elite() : base() { }
    //-------------------------------------------------------------------------
    protected override void SetTypes()
    {
        // base.SetTypes is not called, so Normal is not added; Elite and Monster are ORed into
        // _ExistType. These flags feed the IsMarked test in the inherited GetEffectPathKey, so
        // they can change which effect keys resolve.
        _ExistType |= Constants.ActorExistType.Elite;
        _ExistType |= Constants.ActorExistType.Monster;
    }
    //-------------------------------------------------------------------------
    public override void InitStateMachine()
    {
        //-------------------------------------------------------------------------
        _StateMachine.SetGlobalState(new MoonDrakeGlobalState(this));
        //-------------------------------------------------------------------------
        MoonDrakeEliteStartState startState = new MoonDrakeEliteStartState(this);
        // Elite start state under ActorStart, the state entered at the end of this method.
        _StateMachine.AddState(Constants.ObjectState.ActorStart, startState);
        //-------------------------------------------------------------------------
        MoonDrakePrepareCombatState prepareCombatState = new MoonDrakePrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);
        //-------------------------------------------------------------------------
        MoonDrakeMoveToPositionState moveToPositionState = new MoonDrakeMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);
        //-------------------------------------------------------------------------
        ObdeniaMoonDrakeChaseState chaseState = new ObdeniaMoonDrakeChaseState(this);
        // Chase uses the Obdenia chase state, as in the normal networked class.
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);
        //-------------------------------------------------------------------------
        MoonDrakeIdleState idleState = new MoonDrakeIdleState(this);
        // Here the idle state is registered after chase; each state is added under its own key.
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);
        //-------------------------------------------------------------------------
        MonsterDetourChaseState detourState = new MonsterDetourChaseState(this);
        // Detour chase is the generic monster state.
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourState);
        //-------------------------------------------------------------------------
        if (this.IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            // Skills 1 to 3 are each added only when IsVaildSkillCode accepts the column. Each is
            // registered and then given skill info plus the buffs for that code.
            MoonDrakeSkillActionState skillState = new MoonDrakeSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillState);
            // The int-cast code from the same column feeds GetBuffs, so the buffs match the skill.
            skillState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
        }
        //-------------------------------------------------------------------------
        if (this.IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            // Skill 2, same pattern under ActorSkillAction2.
            MoonDrakeSkillAction2State skillState = new MoonDrakeSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillState);
            skillState.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
        }
        //-------------------------------------------------------------------------
        if (this.IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            // Skill 3, same pattern under ActorSkillAction3.
            MoonDrakeSkillAction3State skillState = new MoonDrakeSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillState);
            skillState.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
        }
        //-------------------------------------------------------------------------
        MoonDrakeAttackDelayState attackDelayState = new MoonDrakeAttackDelayState(this);
        // Only skills 1 to 3 come from the block above; the states below are registered
        // unconditionally.
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);
        //-------------------------------------------------------------------------
        MoonDrakeDamagedState damagedState = new MoonDrakeDamagedState(this);
        // The damaged, knock-back, stun, return and die states are the moon drake pass-through
        // subclasses.
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);
        //-------------------------------------------------------------------------
        MoonDrakeKnockBackState knockBackState = new MoonDrakeKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);
        //-------------------------------------------------------------------------
        MoonDrakeStunState stunState = new MoonDrakeStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);
        //-------------------------------------------------------------------------
        MoonDrakeReturnToSpawnPosState returnState = new MoonDrakeReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnState);
        //-------------------------------------------------------------------------
        MoonDrakeDieState dieState = new MoonDrakeDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);
        //-------------------------------------------------------------------------
        MonsterMagnetState magnetState = new MonsterMagnetState(this);
        // The crowd-control states (magnet, stone, frozen, fear, sleep) are the generic monster
        // versions.
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);
        //-------------------------------------------------------------------------
        MonsterStoneState stoneState = new MonsterStoneState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);
        //-------------------------------------------------------------------------
        MonsterFrozenState frozenState = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);
        //-------------------------------------------------------------------------
        MonsterFearState fearState = new MonsterFearState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);
        //-------------------------------------------------------------------------
        MonsterSleepState sleepState = new MonsterSleepState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);
        //-------------------------------------------------------------------------
        MoonDrakeNextActionThinkState nextActThinkState = new MoonDrakeNextActionThinkState(this);
        // The next-action think state, registered before the skill 0 check.
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActThinkState);
        //-------------------------------------------------------------------------
        if (this.IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
        {
            // Skill 0 uses the Obdenia skill 0 state and, unlike MoonDrake_Elite, has no
            // ModeBossRelay scene check.
            ObdeniaMoonDrakeSkillAction0State skillState = new ObdeniaMoonDrakeSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillState);
            // Skill 0 gets only its skill info, with no buff list.
            skillState.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }
        //-------------------------------------------------------------------------
        ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
        // Ready-order uses the generic Obdenia monster state, not ObdeniaDrakeReadyOrderState as
        // in the normal class; it is registered, but this method never enters it.
        _StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);
        //-------------------------------------------------------------------------
        ObdeniaMonsterBossDirectionState bossDirectionState = new ObdeniaMonsterBossDirectionState(this);
        // The boss-direction state is registered under ActorBossDirection; nothing in this method
        // switches to it.
        _StateMachine.AddState(Constants.ObjectState.ActorBossDirection, bossDirectionState);
        //-------------------------------------------------------------------------
        MonsterArmorBreaked armorBreakedState = new MonsterArmorBreaked(this);
        // The armor-break state is the last registration before the unconditional switch to
        // ActorStart, so every state above exists before the start state is entered.
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakedState);
        //-------------------------------------------------------------------------
        ChangeState(Constants.ObjectState.ActorStart);
    }
}
