/*
 * Sets up the spear-throwing orc actor and builds its state machine. Initialisation sets its type
 * flags, navigation radius, height, damage sound, shadow and animation controller from fixed
 * values. The state machine combines states made for this monster with the shared monster states.
 * Its four skill states are added only when the data table holds valid codes, and the machine
 * starts in idle. Effect names are looked up first in BlackOrcJavelinerEffect, with the base class
 * as fallback, and GetSkillAnimationName maps the skill numbers those states pass in to attack
 * animation names.
 */
using UnityEngine;
using OBTARIX;

public class BlackOrcJaveliner : MonsterRootBase
{
    public BlackOrcJaveliner() { }

    public override int GetEffectPathKey(string effectName)
    {
        // The Networked flag is passed as the table's boss switch, so networked actors read the
        // boss key table. For example, "weapon" gives 551301 normally and 551401 when networked.
        int key = BlackOrcJavelinerEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ExistType.Networked));
        // The effect table returns 0 for names it does not hold, so any non-positive key falls
        // through to the base lookup.
        if (0 < key)
            return key;

        return base.GetEffectPathKey(effectName);
    }

    protected override void SetTypes()
    {
        this._ExistType |= Constants.ActorExistType.Normal;
        this._ExistType |= Constants.ActorExistType.Monster;
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        // This is assigned after the base call, so it replaces any radius the base initialisation
        // set on the agent.
        _NavAgentController.radius = GameUtil.GetRadius(0.0085f, this);
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();

        // The key comes from a static method, so it can be read without an actor instance. It is
        // the same value as the last entry in BlackOrcJavelinerSound's list.
        this._damageSoundPathKey = GetDamageSoundPathKey();

        // Height scales linearly with the actor's scale. For example, a scale of 1.5 gives 0.02 ×
        // 1.5 = 0.03.
        _Height = 0.02f * _Scale;        
    }

    public static int GetDamageSoundPathKey()
    {
        return 455402;
    }

    /// <summary>
    /// Actor가 생성되면서 이때 리소스 로드 후 ..  
    /// </summary>
    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // With no mesh object, the method stops here, so no shadow or animation controller is set
        // up for this actor.
        if (_PartsController._MeshObject == null)
            return;

        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2.25f, 0f, Constants.ShadowType.Default);

        // An existing AnimationControllerBase on the mesh is reused, and one is added only when it
        // is missing, so the mesh never gets a second controller.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

        // The controller gets the clip-name prefix and the folder path
        // "Characters/Monster/blackorc_javeliner/Animation/" built by concatenation.
        _AnimationController.Initialize(this, "blackorc_javeliner_", string.Concat("Characters/", "Monster/blackorc_javeliner/Animation/"));
    }
    
    public override void InitStateMachine()
    {
        // This method does not call the base implementation, so the global state and the states
        // below are the ones registered here. The global state is set before any regular state is
        // added.
        _StateMachine.SetGlobalState(new BlackOrcJavelinerGlobalState(this));

        // 상태 설정
        BlackOrcJavelinerIdleState idleState = new BlackOrcJavelinerIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

        BlackOrcJavelinerPatrolState patrolState = new BlackOrcJavelinerPatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

        BlackOrcJavelinerPrepareCombatState prepareCombatState = new BlackOrcJavelinerPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

        BlackOrcJavelinerChaseState chaseState = new BlackOrcJavelinerChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

        BlackOrcJavelinerMoveToPositionState moveToPositionState = new BlackOrcJavelinerMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

        // Each skill state is registered only when the data table holds a valid code under that
        // column. If a code is missing, that ObjectState key gets no state at all.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            BlackOrcJavelinerSkillActionState skillActionState = new BlackOrcJavelinerSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
            // Skills 1 and 4 also receive the buffs built from the skill code read from the table,
            // while skills 2 and 3 get only the skill info.
            skillActionState.SetActionValue(GetSkillInfo("monster_skill1_code"),
                GameUtil.GetBuffs(
                    (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code")
                    , this, null));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            BlackOrcJavelinerSkillAction2State skillAction2State = new BlackOrcJavelinerSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2State);
            skillAction2State.SetActionValue(GetSkillInfo("monster_skill2_code"));
        }

        // 3, 리젠
        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            BlackOrcJavelinerSkillAction3State skillAction3State = new BlackOrcJavelinerSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3State);
            skillAction3State.SetActionValue(GetSkillInfo("monster_skill3_code"));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
        {
            BlackOrcJavelinerSkillAction4State skillAction4State = new BlackOrcJavelinerSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillAction4State);
            skillAction4State.SetActionValue(GetSkillInfo("monster_skill4_code")
                , GameUtil.GetBuffs(
                    (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code")
                    , this, null));
        }

        BlackOrcJavelinerAttackDelayState attackDelayState = new BlackOrcJavelinerAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

        BlackOrcJavelinerDamagedState damagedState = new BlackOrcJavelinerDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

        BlackOrcJavelinerKnockBackState knockBackState = new BlackOrcJavelinerKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);

        BlackOrcJavelinerStunState stunState = new BlackOrcJavelinerStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

        BlackOrcJavelinerReturnToSpawnPosState returnToSpawnPosState = new BlackOrcJavelinerReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);

        BlackOrcJavelinerDieState dieState = new BlackOrcJavelinerDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

        BlackOrcJavelinerNextActionThinkState nextActionThinkState = new BlackOrcJavelinerNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);

        BlackOrcJavelinerRunAwayState runAwayState = new BlackOrcJavelinerRunAwayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorRunAway, runAwayState);

        MonsterMagnetState magnetState = new MonsterMagnetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);

        MonsterStoneState stoneState = new MonsterStoneState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);

        MonsterFrozenState frozenState = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);

        MonsterFearState fearState = new MonsterFearState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);

        MonsterSleepState sleepState = new MonsterSleepState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);

        MonsterArmorBreaked armorBreak = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreak);

        // The switch to idle comes after every AddState call above, so the machine already holds
        // all the states it may move into.
        ChangeState(Constants.ObjectState.ActorIdle);
    }

    protected override float GetHpbarRatio()
    {
        // This monster uses a fixed HP-bar ratio of 0.7.
        return 0.7f;
    }
    
    public override string GetSkillAnimationName(int skillNum)
    {
        string strAnimationName = string.Empty;
        // Skill numbers 1 to 4 map to the four attack animation fields. Any other number returns
        // an empty string.
        switch (skillNum)
        {
            case 1:
                strAnimationName = _atk01;
                break;
            case 2:
                strAnimationName = _atk02;
                break;
            case 3:
                strAnimationName = _atk03;
                break;
            case 4:
                strAnimationName = _atk04;
                break;
        }
        return strAnimationName;
    }
}
