/*
 * Defines the boss actor: it is flagged as both boss and monster, gets a nav agent tuned for
 * near-instant acceleration, loads its shadow and animation controller once the mesh exists, and
 * reports its maximum HP to the stage. InitStateMachine registers one state per ObjectState,
 * mixing boss-specific, Obdenia and generic monster states, and gives skill states 1 to 4 their
 * table-driven skill info and buffs before switching to ActorStart. Skill numbers map to animation
 * names, and effect names resolve through BaphometEffect before the base lookup.
 */
using UnityEngine;

public class ObdeniaBaphomet : ObdeniaMonsterRootBase
{
    public ObdeniaBaphomet()
    {

    }

    protected override void SetTypes()
    {
        // Flags are OR'd in, so any type bits already set are kept.
        base._ExistType |= Constants.ActorExistType.Boss;
        base._ExistType |= Constants.ActorExistType.Monster;
    }

    protected override void InitNavMeshAgent()
    {
        _NavAgentController.radius = GameUtil.GetRadius(0.02f, this);
        _NavAgentController.baseOffset = 0.0001f;
        // A very high acceleration with autoBraking off lets the agent reach full speed at once
        // and not slow down near its destination.
        _NavAgentController.acceleration = 10000f;
        _NavAgentController.angularSpeed = 90f;
        _NavAgentController.autoBraking = false;
        int avoidancePriority = GetNavMeshAgentAvoidancePriority();
        _NavAgentController.avoidancePriority = avoidancePriority;
        // The agent and _OriAvoidancePriority start with the same priority value.
        _OriAvoidancePriority = avoidancePriority;
        // With NoObstacleAvoidance the agent does not steer around other agents.
        _NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;

        // 7 is binary 111, so only navigation areas 0, 1 and 2 are walkable.
        _NavAgentController.walkableMask = 7;
        
    }

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

        if (_PartsController._MeshObject == null)
        {
            // Without a mesh, the shadow and animation controller are never set up.
            return;
        }

        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 3f, 0f, Constants.ShadowType.Default);

        // An animation controller already on the mesh is reused; one is added only if absent.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        }
        // Clips are loaded with the baphomet_ prefix from the Monster/Baphomet/Animation folder
        // under Characters.
        _AnimationController.Initialize(this, "baphomet_", string.Concat("Characters/", "Monster/Baphomet/Animation/"));
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();

        // 몬스터 사운드 경로
        _damageSoundPathKey = GetDamageSoundPathKey();

		// The cast to int drops any fractional part of _MaxHp.
		SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.SetBossMonHp((int)_MaxHp);
    }
    
    public static int GetDamageSoundPathKey()
    {
        return 450011;
    }

	public override void InitStateMachine()
    {
        _StateMachine.SetGlobalState(new BaphometGlobalState(this));
        BaphometStartState startState = new BaphometStartState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStart, startState);

        BaphometIdleState idleState = new BaphometIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);
		
		BaphometPrepareCombatState prepareCombatState = new BaphometPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

        BaphometMoveToPositionState moveToPositionState = new BaphometMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

        BaphometRotateToTargetState rotateToTargetState = new BaphometRotateToTargetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorRotateToTarget, rotateToTargetState);

        BaphometSkillActionState defaultSkillState = new BaphometSkillActionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, defaultSkillState);
        // Each skill state reads its skill info and its buff list from the same table column, here
        // monster_skill1_code.
        defaultSkillState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((System.Int32)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null));

        BaphometSkillAction2State skillState2 = new BaphometSkillAction2State(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillState2);
        skillState2.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((System.Int32)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null));

        BaphometSkillAction3State skillState3 = new BaphometSkillAction3State(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillState3);
        skillState3.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((System.Int32)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null));

        BaphometSkillAction4State skillState4 = new BaphometSkillAction4State(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillState4);
        skillState4.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((System.Int32)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this, null));

        BaphometSkillAction0State nockBackSkillState = new BaphometSkillAction0State(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, nockBackSkillState);
        // Skill 0 receives only its skill info, with no buff list.
        nockBackSkillState.SetActionValue(GetSkillInfo("monster_skill0_code"));

        BaphometAttackDelayState attackDelayState = new BaphometAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

        BaphometNextActionThinkState nextActionThinkState = new BaphometNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);

        BaphometDamagedState damageState = new BaphometDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damageState);

        BaphometStunState stunState = new BaphometStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

        BaphometKnockbackState knockBackState = new BaphometKnockbackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);

		BaphometDirectionState directionState = new BaphometDirectionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDirection, directionState);

        BaphometDieState dieState = new BaphometDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

        // Chase uses the Baphomet variant, which sets its own attack range and handles move events
        // itself.
        ObdeniaBaphometChaseState chaseState = new ObdeniaBaphometChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);
        
        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

        ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);

        ObdeniaMonsterBossDirectionState bossDirectionState = new ObdeniaMonsterBossDirectionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorBossDirection, bossDirectionState);

        MonsterStoneState stoneState = new MonsterStoneState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);

        MonsterFrozenState frozenState = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);

        MonsterFearState fearState = new MonsterFearState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);


        MonsterSleepState sleepState = new MonsterSleepState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);

        MonsterMagnetState magnetState = new MonsterMagnetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);

        MonsterArmorBreaked armorBreakedState = new MonsterArmorBreaked(this);
        // Every state must be registered before the ChangeState call that follows, which enters
        // ActorStart.
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakedState);
        
        // 기본 상태로 전환한다.
        ChangeState(Constants.ObjectState.ActorStart);
    }

    public override string GetSkillAnimationName(int skillNum)
    {
        // Numbers 1 to 4 return the stored attack clip names, 5 returns roar_001, and any other
        // number returns an empty string.
        string animationName = string.Empty;
        switch (skillNum)
        {
            case 1: animationName = _atk01; break;
            case 2: animationName = _atk02; break;
            case 3: animationName = _atk03; break;
            case 4: animationName = _atk04; break;
            case 5: animationName = "roar_001"; break;
        }
        return animationName;
    }

    public override int GetEffectPathKey(string effectName)
    {
        // Only a positive key from BaphometEffect is used; 0 or less falls back to the base
        // lookup.
        int pathKey = BaphometEffect.GetEffectPathKey(effectName);

        if (0 < pathKey)
        {
            return pathKey;
        }
        return base.GetEffectPathKey(effectName);
    }

}
