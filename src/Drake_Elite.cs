/*
 * Elite variant of Drake. It marks itself Elite and Monster, turns its shadow on after mesh setup,
 * and builds its own state table. Common, crowd-control, delay, damage, death, armor-break and
 * boss-intro states are always registered. Skill states are added only for slots whose data-table
 * code is valid, each with that skill's info; skills 1 to 4 also get the skill's buffs. Skill 0 is
 * further excluded in ModeBossRelay scenes. The method ends by entering ActorStart, so every state
 * must be registered before that call.
 */
using UnityEngine;
using OBTARIX;

public class Drake_Elite : Drake
{
    public Drake_Elite() : base()
    {
	}

    protected override void SetTypes()
    {
        // Both flags are ORed in, so any bits already set in _ExistType stay set.
        _ExistType |= Constants.ActorExistType.Elite;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();
        
        // The shadow can be null here and is switched on only when it exists.
        if(null != _Shadow)
        {
            _Shadow.SetActive(true);
        }
    }

    /// <summary>
    /// The global state is set first; it is the one state not registered under an ObjectState key.
    /// </summary>
    public override void InitStateMachine()
    {
        // global state
        _StateMachine.SetGlobalState(new DrakeGlobalState(this));

        // state machine
        DrakeEliteStartState start = new DrakeEliteStartState(this);
        // The start state is the elite-specific one, unlike the plain DrakeStartState.
        _StateMachine.AddState(Constants.ObjectState.ActorStart, start);

        DrakeIdleState idle = new DrakeIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idle);

        DrakePrepareCombatState prepareCombat = new DrakePrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombat);

        DrakeMoveToPositionState moveToPosition = new DrakeMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPosition);

        DrakeChaseState chase = new DrakeChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chase);

        MonsterDetourChaseState detourChase = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChase);

        MonsterMagnetState magnet = new MonsterMagnetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnet);

        MonsterStoneState stone = new MonsterStoneState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStone, stone);

        MonsterFrozenState frozen = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozen);

        MonsterFearState fear = new MonsterFearState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFear, fear);

        MonsterSleepState sleep = new MonsterSleepState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, sleep);

        // 스킬 사용 / 보스에서는 스킬 0번 사용 케이스가 있다.
        if(IsVaildSkillCode(_ObjectCode, "monster_skill0_code") && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.ModeBossRelay)
        {
            // Reached only with a valid skill-0 code in a scene other than ModeBossRelay.
            DrakeSkillAction0State skill0 = new DrakeSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skill0);
            // Skill 0 receives only its skill info. Skills 1 to 4 below also receive buffs built
            // from their codes.
            skill0.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }

        if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            DrakeSkillActionState skillAction = new DrakeSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillAction);
            // The buffs come from the same skill code, read again from the data table and passed
            // to GameUtil.GetBuffs with this actor.
            skillAction.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
        }

        if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            DrakeSkillAction2State skillAction2 = new DrakeSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2);
            skillAction2.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
        }

        if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            DrakeSkillAction3State skillAction3 = new DrakeSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3);
            // The breath state takes these buffs as its _BuffEvents and clones them on each damage
            // tick.
            skillAction3.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
        }

        if(IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
        {
            DrakeSkillAction4State skillAction4 = new DrakeSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillAction4);
            // The fireball state passes these buffs into every projectile it creates.
            skillAction4.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
        }

        // 보스일 경우 아머브레이크 상테를 사용한다.
        MonsterArmorBreaked armorBreaked = new MonsterArmorBreaked(this);
        // Registered for every elite, so ActorArmorBreak is always reachable.
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreaked);

        DrakeAttackDelayState attackDelay = new DrakeAttackDelayState(this);
        // Attack delay is where the breath state goes after its end animation.
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelay);

        DrakeDamagedState damaged = new DrakeDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damaged);

        DrakeKnockBackState knockBack = new DrakeKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBack);

        DrakeStunState stun = new DrakeStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stun);

        DrakeReturnToSpawnPosState returnPosition = new DrakeReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnPosition);

        DrakeDieState die = new DrakeDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, die);

        DrakeNextActionThinkState nextActionThink = new DrakeNextActionThinkState(this);
        // Next-action thinking is where the breath state goes when it starts without a target.
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThink);

        DrakeIntroBossState introBoss = new DrakeIntroBossState(this);
        // The boss intro finishes by changing to ActorIdle, which is registered above.
        _StateMachine.AddState(Constants.ObjectState.ActorBossIntro, introBoss);

        // Entering ActorStart runs DrakeEliteStartState.
        ChangeState(Constants.ObjectState.ActorStart);
    }
}
