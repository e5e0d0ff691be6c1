/*
 * Defines the hobgoblin wizard monster: type flags, navigation radius, height, damage sound,
 * shadow, animation controller and the full set of states in its state machine. Effect lookups try
 * HobGoblinWizardEffect's boss or normal table first and fall back to the base class when that
 * table has no key. Skill states 1 to 4 are added only for skill codes the data table accepts,
 * each set up with its skill info and buffs, and the machine then starts in Idle. Skill animation
 * names switch to boss clips for boss-typed wizards, except for skill 3.
 */
using UnityEngine;

public class HobGoblinWizard : MonsterRootBase
{
    public HobGoblinWizard()
    {
    }

    public override int GetEffectPathKey(string effectName)
    {
        // The flag passed in is Boss or Elite, so only boss- and elite-typed wizards look up the
        // table built when isBoss is true.
        int effectKey = HobGoblinWizardEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)(Constants.ActorExistType.Boss | Constants.ActorExistType.Elite)));

        // A key of 0 or less means the table has no entry for the name, so the base lookup is used
        // instead.
        if (0 < effectKey)
        {
            return effectKey;
        }

        return base.GetEffectPathKey(effectName);
    }

    /// <summary>
    /// ORs Normal and Monster into whatever _ExistType already holds.
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType = _ExistType | Constants.ActorExistType.Normal;
        _ExistType = _ExistType | Constants.ActorExistType.Monster;
    }

    #region init

    /// <summary>
    /// Runs the base setup first, then overrides the agent radius with what GameUtil.GetRadius
    /// derives from 0.005 and this actor.
    /// </summary>
    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();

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
    /// Static, so the key can be read without an instance; HobGoblinWizardSound's list holds the
    /// same key.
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

        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.4f); 

        // Reuses an AnimationControllerBase already on the mesh and adds one only when none
        // exists, then initializes it with the goblin_wizard_ clip prefix and the animation
        // resource path.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        }

        _AnimationController.Initialize(this, "goblin_wizard_", "Characters/" + "Monster/hobgoblin_wizard/Animation/");
    }

    public override void InitStateMachine()
    {
        // The global state is set before any regular state is added.
        _StateMachine.SetGlobalState(new HobGoblinWizardGlobalState(this));

        HobGoblinWizardIdleState idle = new HobGoblinWizardIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idle);

        HobGoblinWizardPatrolState patrol = new HobGoblinWizardPatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrol);

        HobGoblinWizardPrepareCombatState combat = new HobGoblinWizardPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, combat);

		HobGoblinWizardChaseState chase = new HobGoblinWizardChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chase);

        MonsterDetourChaseState detourChase = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChase);

        HobGoblinWizardMoveToPositionState moveToPosition = new HobGoblinWizardMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPosition);

        HobGoblinWizardRunAwayState runAway = new HobGoblinWizardRunAwayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorRunAway, runAway);

        // Each skill block runs only when IsVaildSkillCode accepts the matching column; its state
        // gets GetSkillInfo for that column plus the buffs GameUtil.GetBuffs builds from the raw
        // skill code.
        if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            HobGoblinWizardSkillActionState action1 = new HobGoblinWizardSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, action1);

            action1.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null));
        }

        if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            HobGoblinWizardSkillAction2State action2 = new HobGoblinWizardSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, action2);

            action2.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            HobGoblinWizardSkillAction3State action3 = new HobGoblinWizardSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, action3);

            action3.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null));
        }

        // Skill 4 has its own state and slot but uses skill 1's clips, as GetSkillAnimationName
        // shows.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
        {
            HobGoblinWizardSkillAction4State action4 = new HobGoblinWizardSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, action4);

            action4.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this, null));
        }

        // The reaction and control states from here on are added regardless of skill codes.
        HobGoblinWizardAttackDelayState attackDelay = new HobGoblinWizardAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelay);

        HobGoblinWizardDamagedState damaged = new HobGoblinWizardDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damaged);

        HobGoblinWizardKnockBackState knockBack = new HobGoblinWizardKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBack);

        HobGoblinWizardStunState stun = new HobGoblinWizardStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stun);

        HobGoblinWizardReturnToSpawnPosState returnToSpawnPos = new HobGoblinWizardReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPos);

        HobGoblinWizardDieState die = new HobGoblinWizardDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, die);

        HobGoblinWizardNextActionThinkState next = new HobGoblinWizardNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, next);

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

		MonsterArmorBreaked monsterArmorBreak = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, monsterArmorBreak);

        // Idle is entered only after every state has been added.
        ChangeState(Constants.ObjectState.ActorIdle);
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
    /// Only the Boss bit picks the _boss clips; e.g. skill 1 gives atk_001, or atk_001_boss for a
    /// boss, skill 3 gives atk_003 either way, and a number outside 1 to 4 matches no case, so no
    /// name is chosen.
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
                    animationName = "atk_001";
                }
                else
                {
                    animationName = "atk_001_boss";
                }

                break;

            case 2:
                if (!bossType)
                {
                    animationName = "atk_002";
                }
                else
                {
                    animationName = "atk_002_boss";
                }
                break;

            case 3:
                animationName = "atk_003";
                break;

            case 4:
                if (!bossType)
                {
                    animationName = "atk_001";
                }
                else
                {
                    animationName = "atk_001_boss";
                }

                break;
        }

        return animationName;
    }
}
