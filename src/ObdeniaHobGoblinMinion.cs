/*
 * Defines a normal hobgoblin minion monster: type flags, navigation radius, height, damage sound,
 * shadow, animation controller, skill animation names and the states its state machine holds.
 * Effect lookups try HobGoblinMinionEffect first and fall back to the base class. Skills 1 to 3
 * get their states only when the data table holds a valid code for them. Unlike HobGoblinWizard,
 * the machine starts in ActorReadyOrder instead of Idle, and a static create method builds
 * instances through ObjectBase.Create.
 */
using UnityEngine;

//호브고블린 미니언 - 일반형

public class ObdeniaHobGoblinMinion : ObdeniaMonsterRootBase
{
	public int attackCount;

    public ObdeniaHobGoblinMinion()
    {
    }

	public override int GetEffectPathKey(string effectName)
	{
        // The flag passed to HobGoblinMinionEffect is whether the Normal bit is marked; a returned
        // key of 0 or less sends the lookup to the base class.
        int effectKey = HobGoblinMinionEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Normal));

        if (0 < effectKey)
        {
            return effectKey;
        }

		return base.GetEffectPathKey(effectName);
	}

    /// <summary>
    /// Forwards name, parent, local position and local scale to ObjectBase.Create for this type and
    /// returns what it builds.
    /// </summary>
    public static ObdeniaHobGoblinMinion create(string objectName, Transform parent, Vector3 localPosition, Vector3 localScale)
    {
        ObdeniaHobGoblinMinion hobGoblinMinion = ObjectBase.Create<ObdeniaHobGoblinMinion>(objectName, parent, localPosition, localScale);
        return hobGoblinMinion;
    }

    /// <summary>
    /// ORs Normal and Monster into the existing flags; the elite subclass overrides this with Elite
    /// and Monster.
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType = _ExistType | Constants.ActorExistType.Normal;
        _ExistType = _ExistType | Constants.ActorExistType.Monster;
    }

    #region init

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();

		// Runs after the base setup, so this radius from GameUtil.GetRadius with 0.005 replaces
		// whatever the base set.
		_NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();

        _damageSoundPathKey = GetDamageSoundPathKey();
        // Height scales with the actor; e.g. a _Scale of 100 gives 1.6.
        _Height = 0.016f * _Scale;
    }

    /// <summary>
    /// Same key as HobGoblinWizard's damage sound.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return 455401;
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // Without a mesh object the method returns early, leaving the shadow and the animation
        // controller unset.
        if (_PartsController._MeshObject == null)
        {
            return;
        }

        // Shadow size 1.0, against 1.4 for the wizard.
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.0f);

        // Reuses an AnimationControllerBase already on the mesh and adds one only when none
        // exists, then initializes it with the goblin_minion_ prefix and resource path.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        }

        _AnimationController.Initialize(this, "goblin_minion_", "Characters/" + "Monster/hobgoblin_minion/Animation/");
    }

    public override void InitStateMachine()
    {
        // The global state is set first, and every state is added before the final ChangeState.
        _StateMachine.SetGlobalState(new HobGoblinMinionGlobalState(this));

        HobGoblinMinionIdleState idle = new HobGoblinMinionIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idle);

        HobGoblinMinionPatrolState patrol = new HobGoblinMinionPatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrol);

        HobGoblinMinionPrepareCombatState combat = new HobGoblinMinionPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, combat);

        HobGoblinMinionMoveToPositionState moveToPosition = new HobGoblinMinionMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPosition);

        HobGoblinMinionNextActionThinkState next = new HobGoblinMinionNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, next);

        // Each skill block runs only when IsVaildSkillCode accepts the matching column; its state
        // gets GetSkillInfo for that column plus the buffs GameUtil.GetBuffs builds from the raw
        // skill code.
        if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            HobGoblinMinionSkillActionState action1 = new HobGoblinMinionSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, action1);
            action1.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null));
        }

        if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            // Skill 2 uses HobGoblinMinionSkillAction2State, the guard loop that pushes the minion
            // back on frontal hits.
            HobGoblinMinionSkillAction2State action2 = new HobGoblinMinionSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, action2);
            action2.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            HobGoblinMinionSkillAction3State action3 = new HobGoblinMinionSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, action3);
            action3.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null));
        }

        // The reaction and control states from here on are added regardless of skill codes.
        HobGoblinMinionAttackDelayState attackDelay = new HobGoblinMinionAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelay);

        HobGoblinMinionDamagedState damaged = new HobGoblinMinionDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damaged);

        HobGoblinMinionReturnToSpawnPosState returnToSpawnPos = new HobGoblinMinionReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPos);

        HobGoblinMinionStunState minionStun = new HobGoblinMinionStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, minionStun);

        HobGoblinMinionKnockBackState minionKnockBack = new HobGoblinMinionKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, minionKnockBack);

        HobGoblinMinionDieState die = new HobGoblinMinionDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, die);

		MonsterMagnetState monsterMagnet = new MonsterMagnetState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, monsterMagnet);

		MonsterStoneState monsterStone = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone, monsterStone);

		MonsterFrozenState monsterFrozen = new MonsterFrozenState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, monsterFrozen);
		
		MonsterFearState monsterFear = new MonsterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear, monsterFear);

		MonsterSleepState monsterSleep = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, monsterSleep);
		
		ObdeniaMonsterChaseState monsterChase = new ObdeniaMonsterChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, monsterChase);

		MonsterDetourChaseState monsterDetourChase = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, monsterDetourChase);

		// The ready-order state added here is the one entered at the end of this method.
		ObdeniaMonsterReadyOrderState obdeniaMonsterReadyOrderState = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, obdeniaMonsterReadyOrderState);

		MonsterArmorBreaked monsterArmorBreak = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, monsterArmorBreak);

        // The minion starts in ActorReadyOrder, not Idle.
        ChangeState(Constants.ObjectState.ActorReadyOrder);
    }

    #endregion

    /// <summary>
    /// Fixed ratio for this monster, overriding the base value.
    /// </summary>
    protected override float GetHpbarRatio()
    {
        return 0.7f;
    }

    /// <summary>
    /// Only the Boss bit picks the boss clips; e.g. skill 1 gives MonsterRootBase._atk01, or
    /// atk01_boss for a boss, skill 2 always gives _atk02, and a number outside 1 to 3 matches no
    /// case, so no name is chosen.
    /// </summary>
    public override string GetSkillAnimationName(int skillNum)
    {
        string animationName = string.Empty;

        bool bossType = GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss);

        switch (skillNum)
        {
            case 1:
                if (!bossType)
                {
                    animationName = MonsterRootBase._atk01;
                }
                else
                {
                    animationName = "atk01_boss";
                }
                break;

            case 2:
                animationName = MonsterRootBase._atk02;
                break;

            case 3:
                if (!bossType)
                {
                    animationName = MonsterRootBase._atk03;
                }
                else
                {
                    animationName = "atk03_boss";
                }
                break;
        }

        return animationName;
    }
}
