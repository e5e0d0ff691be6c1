/*
 * Defines the Obdenia hobgoblin wizard on top of ObdeniaMonsterRootBase, with the same setup steps
 * as the swordsman: type flags, navigation radius, height, damage sound, shadow and animation
 * controller, then a state machine. Effect names go through HobGoblinWizardEffect first. The
 * states include a run-away state and up to four data-driven skills, and the wizard starts in
 * ReadyOrder rather than idle. Skill numbers 1 to 4 map to animation names, with boss variants for
 * skills 1, 2 and 4.
 */
using UnityEngine;
using OBTARIX;
using Constants;

public class ObdeniaHobGoblinWizard : ObdeniaMonsterRootBase
{
    public ObdeniaHobGoblinWizard() { }

    public override int GetEffectPathKey(string effectName)
    { 
        // A positive key from the wizard table wins, and 0 or less falls back to the base lookup.
        // The boss flag passed is IsMarked of the exist type against 10.
        int effectKey = HobGoblinWizardEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
        if(0 < effectKey)
            return effectKey;
        return base.GetEffectPathKey(effectName);
    }

	protected override void SetTypes()
	{
        // Normal and Monster are ORed in. The elite subclass sets Elite instead of Normal, and
        // GetSkillAnimationName checks that flag.
        _ExistType |= ActorExistType.Normal;
        _ExistType |= ActorExistType.Monster;
	}

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
        // Set after the base agent setup, so this radius is the value left on the agent.
        _NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();
		_damageSoundPathKey = GetDamageSoundPathKey();
		// Height is 0.016 times the scale; for example, 1.6 for a scale of 100.
		_Height = 0.016f * _Scale;
	}

	public static int GetDamageSoundPathKey()
	{
		// This is the same key value the swordsman uses for its damage sound.
		return 455401;
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		// Without a mesh object this class creates no shadow and sets no animation controller.
		if (_PartsController._MeshObject == null)
			return;

        // The shadow is created with 1.4 where the swordsman passes 1.0.
        _Shadow = ShadowManager.Instance.CreateShadow(gameObject, 1.4f, 0.0f, Constants.ShadowType.Default);
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		// An existing controller is reused, and one is added only when missing.
		if (_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		// Clip names use the "goblin_wizard_" prefix and the hobgoblin_wizard animation folder.
		_AnimationController.Initialize(this, "goblin_wizard_", "Characters/" + "Monster/hobgoblin_wizard/Animation/");
	}

	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new HobGoblinWizardGlobalState(this));

		// Idle
		ObjectStateBase idleState = new HobGoblinWizardIdleState(this);
		_StateMachine.AddState(ObjectState.ActorIdle, idleState);

		// Patrol
		ObjectStateBase patrolState = new HobGoblinWizardPatrolState(this);
		_StateMachine.AddState(ObjectState.ActorPatrol, patrolState);

		// PrepareCombat
		ObjectStateBase prepareCombatState = new HobGoblinWizardPrepareCombatState(this);
		_StateMachine.AddState(ObjectState.ActorPrepareCombat, prepareCombatState);

		// MoveToPosition
		ObjectStateBase moveToPositionState = new HobGoblinWizardMoveToPositionState(this);
		_StateMachine.AddState(ObjectState.ActorMoveToPosition, moveToPositionState);

		// RunAway
		ObjectStateBase runAwayState = new HobGoblinWizardRunAwayState(this);
		// RunAway is registered here; the swordsman registers no such state.
		_StateMachine.AddState(ObjectState.ActorRunAway, runAwayState);

		// skill #1
		if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			// Each of skill slots 1 to 4 gets a state only when the data row holds a valid code
			// for it, and its buffs are built from that code.
			HobGoblinWizardSkillActionState skillState = new HobGoblinWizardSkillActionState(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction, skillState);
			skillState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}
		
		// skill #2
		if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			HobGoblinWizardSkillAction2State skillState = new HobGoblinWizardSkillAction2State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction2, skillState);
			skillState.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}

		// skill #3
		if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			HobGoblinWizardSkillAction3State skillState = new HobGoblinWizardSkillAction3State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction3, skillState);
			skillState.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
		}

		// skill #4
		if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			HobGoblinWizardSkillAction4State skillState = new HobGoblinWizardSkillAction4State(this);
			// GetSkillAnimationName maps 4 to the same names as 1, so this slot shares skill 1's
			// animation names.
			_StateMachine.AddState(ObjectState.ActorSkillAction4, skillState);
			skillState.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
		}

		// AttackDelay
		ObjectStateBase attackDelayState = new HobGoblinWizardAttackDelayState(this);
		_StateMachine.AddState(ObjectState.ActorAttackDelay, attackDelayState);

		// Damaged
		ObjectStateBase damagedState = new HobGoblinWizardDamagedState(this);
		_StateMachine.AddState(ObjectState.ActorDamaged, damagedState);

		// KnockBack
		ObjectStateBase knockBackState = new HobGoblinWizardKnockBackState(this);
		_StateMachine.AddState(ObjectState.ActorKnockBack, knockBackState);

		// Stun
		ObjectStateBase stunState = new HobGoblinWizardStunState(this);
		_StateMachine.AddState(ObjectState.ActorStun, stunState);

		// ReturnToSpawnPos
		ObjectStateBase returnToSpawnPosState = new HobGoblinWizardReturnToSpawnPosState(this);
		_StateMachine.AddState(ObjectState.ActorReturnPosition, returnToSpawnPosState);

		// Die
		ObjectStateBase dieState = new HobGoblinWizardDieState(this);
		_StateMachine.AddState(ObjectState.ActorDie, dieState);

		// NextActionThink
		ObjectStateBase nextActionThink = new HobGoblinWizardNextActionThinkState(this);
		_StateMachine.AddState(ObjectState.ActorNextActionThink, nextActionThink);

        // Magnet
        ObjectStateBase magnetedState = new MonsterMagnetState(this);
        _StateMachine.AddState(ObjectState.ActorMagnet, magnetedState);

        // Stone
        ObjectStateBase stonetedState = new MonsterStoneState(this);
        _StateMachine.AddState(ObjectState.ActorStone, stonetedState);

        // Frozen
        ObjectStateBase freezeState = new MonsterFrozenState(this);
        _StateMachine.AddState(ObjectState.ActorFrozen, freezeState);

        // Fear
        ObjectStateBase fearState = new MonsterFearState(this);
        _StateMachine.AddState(ObjectState.ActorFear, fearState);

        // Sleep
        ObjectStateBase sleepState = new MonsterSleepState(this);
        _StateMachine.AddState(ObjectState.ActorSleep, sleepState);

        // Chase
        ObjectStateBase chaseState = new ObdeniaMonsterChaseState(this);
        // Chase uses the shared ObdeniaMonsterChaseState and is added together with DetourChase
        // after the status-effect states.
        _StateMachine.AddState(ObjectState.ActorChase, chaseState);

        // DetourChase
        ObjectStateBase detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(ObjectState.ActorDetourChase, detourChaseState);
        
        // ReadyOrder
		ObjectStateBase readyOrderState = new ObdeniaMonsterReadyOrderState(this);
		// ReadyOrder is registered here and entered at the end, so the wizard starts in this state
		// instead of idle.
		_StateMachine.AddState(ObjectState.ActorReadyOrder, readyOrderState);

        // RemoveArmor
        ObjectStateBase armorBreaked = new MonsterArmorBreaked(this);
        _StateMachine.AddState(ObjectState.ActorArmorBreak, armorBreaked);

		ChangeState(ObjectState.ActorReadyOrder);
	}

	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}

    public override string GetSkillAnimationName(int skillNum)
    {
        string animationName = string.Empty;
		// The Elite flag picks the variants: with it, skills 1, 2 and 4 get the "_boss" suffix,
		// while skill 3 is "atk_003" either way.
		bool isBoss = GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Elite);
		switch (skillNum)
        {
        case 1: 
            if(!isBoss)
                animationName = "atk_001";
            else
                animationName = "atk_001_boss";
            break;
        case 2: 
            if(!isBoss)
                animationName = "atk_002";
            else
                animationName = "atk_002_boss";
            break;
        case 3: 
            animationName = "atk_003";
            break;
        case 4: 
            if(!isBoss)
                animationName = "atk_001";
            else
                animationName = "atk_001_boss";
            break;
        }
        // Any number outside 1 to 4 returns an empty string.
        return animationName;
    }
}
