/*
 * Sets up a goblin soldier monster: type flags, effect keys, shadow and animation controller, nav
 * radius, height and damage sound, and a state machine built mostly from thin state subclasses.
 * Skill states are registered only for skill columns that the data table marks valid, and the
 * machine enters idle only after every state exists. Effect lookups and two skill clip names
 * change when _ExistType also carries Boss or Elite bits, which SetTypes here does not add.
 */
using UnityEngine;
using OBTARIX;

public class GoblinSoldier : MonsterRootBase
{
    public GoblinSoldier() : base()
    {
    }

    /// <summary>
    /// Asks GoblinSoldierEffect first, using its boss table when GameUtil.IsMarked reports the
    /// Boss|Elite mask on _ExistType. A result of 0 or less means the name is not in that table, so
    /// the base lookup answers instead.
    /// </summary>
    public override int GetEffectPathKey(string effectName)
    {
        int bossKey = GoblinSoldierEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)(Constants.ActorExistType.Boss | Constants.ActorExistType.Elite)));
        if (0 < bossKey)
        {
            return bossKey;
        }

        return base.GetEffectPathKey(effectName);
    }

    /// <summary>
    /// Adds bits with OR rather than assigning, so any flags already in _ExistType are kept;
    /// afterwards the actor counts as both Normal and Monster.
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // The base setup runs before _PartsController._MeshObject is read; when that mesh is null
        // the method stops here, leaving no shadow and no animation controller.
        if (_PartsController._MeshObject == null)
            return;

        _Shadow = ShadowManager.Instance.CreateShadow(this.gameObject, 1f, 0f, Constants.ShadowType.Default);

        // Reuses an AnimationControllerBase already on the mesh and adds one only when none
        // exists, so running this setup again does not stack components.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        // Hands the controller this actor, a clip-name prefix and an asset folder under
        // Characters; changing either string changes which animation assets the controller is
        // given.
        _AnimationController.Initialize(this, "goblin_minion_", "Characters/" + "Monster/Goblin_Minion/Animation/");
    }

    public override void InitStateMachine()
    {
        // GoblinSoldierGlobalState plays sounds for PlaySound animation events and passes every
        // other message to the base global state.
        _StateMachine.SetGlobalState(new GoblinSoldierGlobalState(this));
        // Each state object is bound to this actor and stored under its ObjectState key; most are
        // thin subclasses whose behaviour comes entirely from their Monster* bases.
        GoblinSoldierIdleState state_Idle = new GoblinSoldierIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, state_Idle);
        GoblinSoldierPatrolState state_Patrol = new GoblinSoldierPatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, state_Patrol);
        GoblinSoldierPrepareCombatState state_PrepareCombat = new GoblinSoldierPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, state_PrepareCombat);
        GoblinSoldierMoveToPositionState state_MoveToPosition = new GoblinSoldierMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, state_MoveToPosition);
        GoblinSoldierChaseState state_Chase = new GoblinSoldierChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, state_Chase);
        // Detour chase and the control states further down use the shared Monster* classes
        // directly, with no goblin subclass.
        MonsterDetourChaseState state_DetourChase = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, state_DetourChase);
#region FSM_SKILL_INIT
        // Each skill state exists only when IsVaildSkillCode accepts the matching column for
        // _ObjectCode, so a missing skill leaves that ObjectState key unregistered. SetActionValue
        // receives the skill info plus the buffs that GameUtil.GetBuffs builds from the same
        // column's code.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            GoblinSoldierSkillActionState state_SkillAction = new GoblinSoldierSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, state_SkillAction);
            state_SkillAction.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
        }
        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            // Skill 2 is the timed stance in GoblinSoldierSkillAction2State, which reads its loop
            // and push values from this same column.
            GoblinSoldierSkillAction2State state_SkillAction2 = new GoblinSoldierSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, state_SkillAction2);
            state_SkillAction2.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
        }
        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            GoblinSoldierSkillAction3State state_SkillAction3 = new GoblinSoldierSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, state_SkillAction3);
            state_SkillAction3.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
        }
#endregion
        GoblinSoldierAttackDelayState state_AttackDelay = new GoblinSoldierAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, state_AttackDelay);
        GoblinSoldierDamagedState state_Damaged = new GoblinSoldierDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, state_Damaged);
        GoblinSoldierKnockBackState state_KnockBack = new GoblinSoldierKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, state_KnockBack);
        GoblinSoldierStunState state_Stun = new GoblinSoldierStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, state_Stun);
        GoblinSoldierReturnToSpawnPosState state_ReturnPosition = new GoblinSoldierReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, state_ReturnPosition);
        GoblinSoldierDieState state_Die = new GoblinSoldierDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, state_Die);
        GoblinSoldierNextActionThinkState state_NextActionThink = new GoblinSoldierNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, state_NextActionThink);
        MonsterMagnetState state_Magnet = new MonsterMagnetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, state_Magnet);
        MonsterStoneState state_Stone = new MonsterStoneState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStone, state_Stone);
        MonsterFrozenState state_Frozen = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, state_Frozen);
        MonsterFearState state_Fear = new MonsterFearState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFear, state_Fear);
        MonsterSleepState state_Sleep = new MonsterSleepState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, state_Sleep);
        MonsterArmorBreaked state_ArmorBreaked = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, state_ArmorBreaked);

        // Runs last, so every state, including the optional skill states, is already registered
        // when the actor enters ActorIdle.
        ChangeState(Constants.ObjectState.ActorIdle, true);
    }

    /// <summary>
    /// Returns a fixed 0.7 to the base HP bar handling for every goblin soldier, whether or not it
    /// is a boss.
    /// </summary>
    protected override float GetHpbarRatio()
    {
        return 0.7f;
    }

    /// <summary>
    /// Maps a skill slot to a clip name. Slots 1 and 3 switch to atk01_boss and atk03_boss when the
    /// Boss bit is set, slot 2 always uses _atk02, and any other number yields an empty string. For
    /// example, skillNum 3 on a boss returns atk03_boss, while an Elite without the Boss bit gets
    /// _atk03.
    /// </summary>
    public override string GetSkillAnimationName(int skillNum)
    {
        string skillAnimationName = string.Empty;
        bool goblinBoss = GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss);
        switch (skillNum)
        {
            case 1:
                if(!goblinBoss)
                {
                    skillAnimationName = MonsterRootBase._atk01;
                }
                else
                {
                    skillAnimationName = "atk01_boss";
                }
                break;
            case 2:
                skillAnimationName = MonsterRootBase._atk02;
                break;
            case 3:
                if(!goblinBoss)
                {
                    skillAnimationName = MonsterRootBase._atk03;
                }
                else
                {
                    skillAnimationName = "atk03_boss";
                }
                break;
        }

        return skillAnimationName;
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        // Replaces the radius left by the base agent setup with the value GameUtil.GetRadius
        // returns for 0.005 and this actor.
        _NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();

        // Runs after the base call, so these two values replace whatever the base set.
        _damageSoundPathKey = GetDamageSoundPathKey();
        // Height scales with the actor: a _Scale of 2 gives 0.016 × 2 = 0.032.
        _Height = 0.016f * _Scale;
    }

    /// <summary>
    /// Static so that it can be read without an instance; the same key is the last entry in
    /// GoblinSoldierSound's list.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return 455401;
    }
}
