/*
 * Elite variant of MoonDrake that flags itself as Elite and Monster and builds its own state
 * table. InitStateMachine installs MoonDrakeGlobalState, then registers one state per ObjectState
 * key, starting with MoonDrakeEliteStartState. Each skill state is added only when
 * IsVaildSkillCode accepts that skill's data-table code. Skills 1 to 4 receive their skill info
 * plus the buffs for that code, and skill 0 receives only its skill info. The last call switches
 * to ActorStart, so every state is registered before the first one is entered.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
[System.Serializable]
public class MoonDrake_Elite : MoonDrake
{
    //-------------------------------------------------------------------------
    public MoonDrake_Elite() : base() { }
    //-------------------------------------------------------------------------
    protected override void SetTypes()
    {
        // Flags are ORed into _ExistType and base.SetTypes is not called, so this method adds
        // Elite and Monster but not Normal.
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
        // Elite start state under ActorStart, the key entered by the final ChangeState of this
        // method.
        _StateMachine.AddState(Constants.ObjectState.ActorStart, startState);
        //-------------------------------------------------------------------------
        MoonDrakeIdleState idleState = new MoonDrakeIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);
        //-------------------------------------------------------------------------
        MoonDrakePrepareCombatState prepareCombatState = new MoonDrakePrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);
        //-------------------------------------------------------------------------
        MoonDrakeMoveToPositionState moveToPositionState = new MoonDrakeMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);
        //-------------------------------------------------------------------------
        MoonDrakeChaseState chaseState = new MoonDrakeChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);
        //-------------------------------------------------------------------------
        MonsterDetourChaseState detourState = new MonsterDetourChaseState(this);
        // Detour chase uses the generic monster state rather than a moon drake one.
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourState);
        //-------------------------------------------------------------------------
        if (this.IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            // Skill 1 is keyed as ActorSkillAction, with no number. Each skill block registers the
            // state and then calls SetActionValue with GetSkillInfo and the buff list.
            MoonDrakeSkillActionState skillState = new MoonDrakeSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillState);
            // The buff list comes from the same data-table column that IsVaildSkillCode checked,
            // cast to int, so skill info and buffs always describe the same skill code.
            skillState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
        }
        //-------------------------------------------------------------------------
        if (this.IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            // Skill 2 follows the same pattern as skill 1, under ActorSkillAction2.
            MoonDrakeSkillAction2State skillState = new MoonDrakeSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillState);
            skillState.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
        }
        //-------------------------------------------------------------------------
        if (this.IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            // Skill 3 follows the same pattern, under ActorSkillAction3.
            MoonDrakeSkillAction3State skillState = new MoonDrakeSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillState);
            skillState.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
        }
        //-------------------------------------------------------------------------
        if (this.IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
        {
            // Skill 4 registers MoonDrakeSkillAction4State, which fires the head projectile on its
            // Attack animation event.
            MoonDrakeSkillAction4State skillState = new MoonDrakeSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillState);
            // These buffs belong to the skill 4 code, the same code the skill state later uses for
            // its projectile speed lookup.
            skillState.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
        }
        //-------------------------------------------------------------------------
        MoonDrakeAttackDelayState attackDelayState = new MoonDrakeAttackDelayState(this);
        // The states from here down to the armor-break state are registered unconditionally.
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);
        //-------------------------------------------------------------------------
        MoonDrakeDamagedState damagedState = new MoonDrakeDamagedState(this);
        // The damaged, knock-back, stun, return and die states are all the moon drake pass-through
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
        MoonDrakeNextActionThinkState nextActThinkState = new MoonDrakeNextActionThinkState(this);
        // The next-action think state is registered before the crowd-control states in this table.
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActThinkState);
        //-------------------------------------------------------------------------
        MonsterMagnetState magnetState = new MonsterMagnetState(this);
        // The crowd-control states (magnet, stone, frozen, fear, sleep) use the generic monster
        // implementations.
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
        MonsterArmorBreaked armorBreakedState = new MonsterArmorBreaked(this);
        // The armor-break state is the generic MonsterArmorBreaked.
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakedState);
        //-------------------------------------------------------------------------
        if (this.IsVaildSkillCode(_ObjectCode, "monster_skill0_code") && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.ModeBossRelay)
        {
            // Skill 0 needs both a valid skill code and a current scene other than ModeBossRelay;
            // in that mode ActorSkillAction0 is left unregistered.
            MoonDrakeSkillAction0State skillState = new MoonDrakeSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillState);
            // Skill 0 gets only its skill info and no buff list, unlike skills 1 to 4. The
            // ChangeState that follows runs after every state above has been added.
            skillState.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }
        //-------------------------------------------------------------------------
        ChangeState(Constants.ObjectState.ActorStart);
    }
}
