/*
 * Sets up a berserk goblin on ObdeniaMonsterRootBase: type flags, effect lookup through
 * GoblinBerserkEffect, shadow, animation controller, height and damage sound, and a state machine
 * that starts in ActorReadyOrder rather than idle. Skill states are registered only for the skill
 * columns that IsVaildSkillCode accepts. Boss status changes only the slot-2 clip name and which
 * effect table is asked. ObdeniaGoblinBerserk_Elite extends this setup.
 */
using UnityEngine;
using OBTARIX;

public class ObdeniaGoblinBerserk : ObdeniaMonsterRootBase
{
    public ObdeniaGoblinBerserk() : base()
    {
    }

    /// <summary>
    /// Asks GoblinBerserkEffect first, using its boss table when GameUtil.IsMarked reports the
    /// Boss|Elite mask. Any result of 0 or less is left to the base lookup.
    /// </summary>
    public override int GetEffectPathKey(string effectName)
    {
        int bossKey = GoblinBerserkEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)(Constants.ActorExistType.Boss | Constants.ActorExistType.Elite)));
        if(0 < bossKey)
        {
            return bossKey;
        }

        return base.GetEffectPathKey(effectName);
    }

    /// <summary>
    /// ORs in Normal and Monster without clearing other bits; ObdeniaGoblinBerserk_Elite replaces
    /// this method with one that sets Elite and Monster.
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    /// <summary>
    /// Adds nothing to the base agent setup, so the radius stays as the base leaves it, unlike
    /// GoblinSoldier, which resizes it.
    /// </summary>
    protected override void InitNavMeshAgent() 
    { 
        base.InitNavMeshAgent(); 
    } 

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // Stops after the base setup when no mesh object exists, so no shadow and no animation
        // controller are created.
        if (_PartsController._MeshObject == null)
            return;

        _Shadow = ShadowManager.Instance.CreateShadow(this.gameObject, 1f, 0f, Constants.ShadowType.Default);

        // An AnimationControllerBase already on the mesh is reused, and one is added only when
        // none exists.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        // Same call as GoblinSoldier's, but with the goblin_berserk_ prefix and the Goblin_Berserk
        // folder.
        _AnimationController.Initialize(this, "goblin_berserk_", "Characters/" + "Monster/Goblin_Berserk/Animation/");
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();

        // Assigned after the base call, so it replaces any value the base set. Height is 0.015 ×
        // _Scale, for example 0.03 at a scale of 2.
        _damageSoundPathKey = GetDamageSoundPathKey();

        _Height = 0.015f * _Scale;
    }

    /// <summary>
    /// Returns the same key as GoblinSoldier.GetDamageSoundPathKey.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return 455401;
    }

    public override void InitStateMachine()
    {
        // The global state and each regular state are bound to this actor. They come from
        // GoblinBerserk* classes, from the shared Monster* classes, or from Obdenia* classes for
        // chase and ready-order.
        _StateMachine.SetGlobalState(new GoblinBerserkGlobalState(this));
        GoblinBerserkIdleState state_Idle = new GoblinBerserkIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, state_Idle);
        GoblinBerserkPatrolState state_Patrol = new GoblinBerserkPatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, state_Patrol);
        GoblinBerserkPrepareCombatState state_PrepareCombat = new GoblinBerserkPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, state_PrepareCombat);
        GoblinBerserkMoveToPositionState state_MoveToPosition = new GoblinBerserkMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, state_MoveToPosition);
#region FSM_SKILL_INIT
        // An optional skill state is created only when IsVaildSkillCode accepts that column for
        // _ObjectCode. It receives the skill info and the buffs that GameUtil.GetBuffs builds from
        // the column's code.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            GoblinBerserkSkillActionState state_SkillAction = new GoblinBerserkSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, state_SkillAction);
            state_SkillAction.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
        }
        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            GoblinBerserkSkillAction2State state_SkillAction2 = new GoblinBerserkSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, state_SkillAction2);
            state_SkillAction2.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
        }
        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            GoblinBerserkSkillAction3State state_SkillAction3 = new GoblinBerserkSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, state_SkillAction3);
            state_SkillAction3.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
        }
#endregion
        GoblinBerserkAttackDelayState state_AttackDelay = new GoblinBerserkAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, state_AttackDelay);
        GoblinBerserkDamagedState state_Damaged = new GoblinBerserkDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, state_Damaged);
        GoblinBerserkKnockBackState state_KnockBack = new GoblinBerserkKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, state_KnockBack);
        GoblinBerserkStunState state_Stun = new GoblinBerserkStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, state_Stun);
        GoblinBerserkReturnToSpawnPosState state_ReturnPosition = new GoblinBerserkReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, state_ReturnPosition);
        GoblinBerserkDieState state_Die = new GoblinBerserkDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, state_Die);
        GoblinBerserkNextActionThinkState state_NextActionThink = new GoblinBerserkNextActionThinkState(this);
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
        // Chase uses the Obdenia chase subclass, and ActorReadyOrder is registered here but not in
        // GoblinSoldier's machine.
        ObdeniaGoblinBerserkChaseState state_Chase = new ObdeniaGoblinBerserkChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, state_Chase);
        MonsterDetourChaseState state_DetourChase = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, state_DetourChase);
        ObdeniaMonsterReadyOrderState state_ReadyOrder = new ObdeniaMonsterReadyOrderState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, state_ReadyOrder);
        MonsterArmorBreaked state_ArmorBreaked = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, state_ArmorBreaked);

        // Called after every state is added, so ActorReadyOrder is registered when the actor
        // enters it. Subclasses that add states after calling this method add them after that
        // entry.
        ChangeState(Constants.ObjectState.ActorReadyOrder, true);
    }
    /// <summary>
    /// A fixed 0.7 ratio is handed to the base HP bar handling.
    /// </summary>
    protected override float GetHpbarRatio()
    {
        return 0.7f;
    }

    /// <summary>
    /// Only slot 2 depends on the Boss bit and gives atk02_boss for a boss. Slots 1 and 3 always
    /// use the shared _atk01 and _atk03 names, and any other number gives an empty string, so an
    /// Elite without the Boss bit gets _atk02.
    /// </summary>
    public override string GetSkillAnimationName(int skillNum)
    {
        string skillAnimationName = string.Empty;
        switch (skillNum)
        {
            case 1:
                skillAnimationName = MonsterRootBase._atk01;
                break;
            case 2:
                bool berserkBoss = GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss);
                if(!berserkBoss)
                {
                    skillAnimationName = MonsterRootBase._atk02;
                }
                else
                {
                    skillAnimationName = "atk02_boss";
                }
                break;
            case 3:
                skillAnimationName = MonsterRootBase._atk03;
                break;
        }

        return skillAnimationName;
    }
}
