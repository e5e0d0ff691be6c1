/*
 * Sets up a stone golem actor on the shared monster base: its type flags, a shadow and an
 * animation controller on its mesh, nav-agent turning and radius, height, damage sound, and its
 * full set of behaviour states. Effect names are looked up in the non-boss golem table first and
 * in the base lookup second. InitStateMachine registers every state and ends by switching into
 * ReadyOrder or Start. Any state a subclass adds after calling it cannot be the first state. Skill
 * states are created only for skill columns the data table accepts.
 */
using UnityEngine;

public class ObdeniaStonegolem : ObdeniaMonsterRootBase
{
    public ObdeniaStonegolem()
    {

    }

    /// <summary>
    /// The boss flag is left at its default of false, so only the non-boss golem table is used. A
    /// positive key wins, and a 0 means the name is missing and the base lookup is tried. Example:
    /// "attack_01" returns 561400 without reaching the base.
    /// </summary>
    public override int GetEffectPathKey(string effectName)
    {
        int key = StonegolemEffect.GetEffectPathKey(effectName);
        if (0 < key)
            return key;

        return base.GetEffectPathKey(effectName);
    }

    /// <summary>
    /// Replaces the base method without calling it and ORs Normal and Monster into whatever bits
    /// _ExistType already holds. A subclass that overrides again, as the elite does, replaces these
    /// two flags with its own.
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType = _ExistType | Constants.ActorExistType.Normal;
        _ExistType = _ExistType | Constants.ActorExistType.Monster;
    }

#region 컴포넌트 정의
    /// <summary>
    /// The base call runs first and _PartsController._MeshObject is checked after it. With no mesh
    /// object, this method sets neither _Shadow nor _AnimationController.
    /// </summary>
    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();
        if (_PartsController._MeshObject == null)
        {
            return;
        }
        // The shadow is attached to this actor's own game object, while the animation controller
        // below lives on the mesh object.
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 3.5f);

        // Looking the component up before adding it keeps a single controller on the mesh object
        // if one is already there.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        }
        // The states call Play on this controller, so it is initialized here with this actor, a
        // clip-name prefix and a resource folder.
        _AnimationController.Initialize(this, "stonegolem_", "Characters/" + "Monster/stonegolem/Animation/");
    }
#endregion
    /// <summary>
    /// NavMeshAgent.angularSpeed is in degrees per second, so 300 lets the golem turn half a circle
    /// in 180 / 300 = 0.6 s.
    /// </summary>
    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();

        _NavAgentController.angularSpeed = 300f;
        _NavAgentController.radius = GameUtil.GetRadius(0.01f, this);
    }

    /// <summary>
    /// Height is scaled from _Scale as it stands after base.InitActorParameter; a _Scale of 50
    /// gives 0.03 × 50 = 1.5.
    /// </summary>
    public override void InitActorParameter()
    {
        base.InitActorParameter();

        _damageSoundPathKey = GetDamageSoundPathKey();

        _Height = 0.03f * _Scale;
    }

    /// <summary>
    /// Static, so the key can be read without an instance.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return 455403;
    }

    /// <summary>
    /// Installs StonegolemGlobalState as the global state, adds one state object per ObjectState
    /// key, and finishes with ChangeState. Every key the final branch or a state switches into must
    /// be added before that last call.
    /// </summary>
    public override void InitStateMachine()
    {
        _StateMachine.SetGlobalState(new StonegolemGlobalState(this));

        //Start
        if (!_StateMachine.IsExistKey(Constants.ObjectState.ActorStart))
        {
            // Start is added only when the key is still free. A subclass can therefore register
            // its own start state before calling this method and keep it, as
            // ObdeniaStonegolem_Elite does.
            StonegolemStartState state_Start = new StonegolemStartState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorStart, state_Start);
        }

        //Idle
        StonegolemIdleState idleState = new StonegolemIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);
        //Patrol
        StonegolemPatrolState patrolState = new StonegolemPatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);
        //PrepareCombat
        StonegolemPrepareCombatState prepareCombatState = new StonegolemPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);
        //MoveToPosition
        StonegolemMoveToPositionState moveToPositionState = new StonegolemMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

        //SkillAction
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            // The skill state exists only when IsVaildSkillCode accepts this column for
            // _ObjectCode. Its action value is a two-element array: GetSkillInfo's result, and the
            // GameUtil.GetBuffs result for the same column's data-table value cast to int. Skills
            // 2 to 4 repeat this with their own keys and classes.
            StonegolemSkillActionState state_SkillAction = new StonegolemSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, state_SkillAction);
            state_SkillAction.SetActionValue(new object[] { GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _ObjectCode, "monster_skill1_code" )  , this, null)} );
        }

        //SkillAction2
        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            StonegolemSkillAction2State state_SkillAction2 = new StonegolemSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, state_SkillAction2);
            state_SkillAction2.SetActionValue(new object[] { GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null) });
        }

        //SkillAction3
        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            StonegolemSkillAction3State state_SkillAction3 = new StonegolemSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, state_SkillAction3);
            state_SkillAction3.SetActionValue(new object[] { GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null) });
        }

        //SkillAction4
        if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
        {
            StonegolemSkillAction4State state_SkillAction4 = new StonegolemSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, state_SkillAction4);
            state_SkillAction4.SetActionValue(new object[] { GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this, null) });
        }

        //AttackDelay
        StonegolemAttackDelayState attackDelayState = new StonegolemAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);


        //Damaged
        StonegolemDamagedState damagedState = new StonegolemDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

        //KnockBack
        StonegolemKnockBackState knockBackState = new StonegolemKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);

        //Stun
        StonegolemStunState stunState = new StonegolemStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

        //ReturnToSpawnPos
        StonegolemReturnToSpawnPosState returnToSpawnPosState = new StonegolemReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);

        //Die
        StonegolemDieState dieState = new StonegolemDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

        //NextActionThink
        StonegolemNextActionThinkState nextActionThinkState = new StonegolemNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);

        //Magnet
        MonsterMagnetState magnetState = new MonsterMagnetState(this);
        // The control states from magnet to sleep are the generic Monster classes, also used by
        // Stonegolem.
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);

        //Stone
        MonsterStoneState stoneState = new MonsterStoneState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);

        //Frozen
        MonsterFrozenState frozenState = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);

        //Fear
        MonsterFearState fearState = new MonsterFearState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);

        //Sleep
        MonsterSleepState sleepState = new MonsterSleepState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);

        //Chase
        ObdeniaStonegolemChaseState chaseState = new ObdeniaStonegolemChaseState(this);
        // Chase is registered late here and uses the Obdenia chase subclass; DetourChase stays the
        // generic monster state.
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);
        //DetourChase
        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

        // 공격준비명령
        ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
        // Needed by this class: the IsNoDirection branch below and StonegolemStartState.UpdatePlay
        // on non-master clients both switch into ReadyOrder.
        _StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);

        //자신의 파괴된 방어구를 복구시키기 위한 상태. 예) 굴속에서 돌아다니는것을 땅에 숨긴 상태로 만듬
        MonsterArmorBreaked armorBreaked = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreaked);

        // With IsNoDirection the intro is skipped and the actor waits in ReadyOrder. Otherwise the
        // registered Start state plays the intro first.
        if (IsNoDirection())
        {
            ChangeState(Constants.ObjectState.ActorReadyOrder, true);
        }
		else
        ChangeState(Constants.ObjectState.ActorStart, true);
    }

    /// <summary>
    /// Skill numbers 1 to 4 map to _atk01 to _atk04. Any other number, including 0 and 5, falls
    /// through the switch and returns string.Empty.
    /// </summary>
    public override string GetSkillAnimationName(int skillNum)
    {
        string animationName = string.Empty;
        switch (skillNum)
        {
            case 1:
                animationName = _atk01;
                break;
            case 2:
                animationName = _atk02;
                break;
            case 3:
                animationName = _atk03;
                break;
            case 4:
                animationName = _atk04;
                break;
        }
        return animationName;
    }
}
