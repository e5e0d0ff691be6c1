/*
 * Defines the ordinary hobgoblin swordsman monster on top of MonsterRootBase. It sets its type
 * flags, navigation radius, height and damage sound, attaches a shadow and an animation controller
 * to its mesh, and fills its state machine with swordsman states and shared monster states. Effect
 * names are resolved through HobGoblin_SwordmanEffect before falling back to the base class. Skill
 * numbers 1 to 3 are mapped to the animation names that the skill states look up by number.
 * InitMeshObjectComponent must set _AnimationController before any skill state plays an animation,
 * and InitStateMachine registers every state before its final switch to idle.
 */
using UnityEngine;
using OBTARIX;
using Constants;

public class HobGoblin_Swordman : MonsterRootBase
{
    public HobGoblin_Swordman() { }

	public override int GetEffectPathKey(string effectName)
    { 
        // The table returns 0 for names it lacks, so only a positive key is used. For example,
        // "atk01" gives 556500 when the IsMarked check against 10 is false, while an unknown name
        // gives 0 and goes to the base lookup.
        int effectKey = HobGoblin_SwordmanEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
        if(0 < effectKey)
            return effectKey;
        return base.GetEffectPathKey(effectName);
    }
    
	/// <summary>
	/// Adds the Normal and Monster flags with OR, so flags already in _ExistType are kept. The
	/// elite subclass sets Elite and Monster here instead.
	/// </summary>
	protected override void SetTypes()
	{
        _ExistType |= ActorExistType.Normal;
        _ExistType |= ActorExistType.Monster;
	}

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
        // Runs after the base agent setup, so this radius is the value left on the agent.
        _NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();
		_damageSoundPathKey = GetDamageSoundPathKey();
		// Height follows the actor's scale; for example, a _Scale of 100 gives 0.015 × 100 = 1.5.
		_Height = 0.015f * _Scale;
	}

	public static int GetDamageSoundPathKey()
	{
		// The same key appears in HobGoblin_SwordmanSound's list, so it is among the sounds that
		// class reports.
		return 455401;
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		// Without a mesh object the method stops here, and this class sets no shadow and no
		// animation controller.
		if (_PartsController._MeshObject == null)
			return;

        _Shadow = ShadowManager.Instance.CreateShadow(gameObject, 1.0f, 0.0f, Constants.ShadowType.Default);
		// An existing AnimationControllerBase on the mesh is reused, and one is added only when
		// absent, so repeated calls don't stack components.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		// The controller is given this actor, a clip-name prefix and the animation folder; skill
		// states later pass names built from GetSkillAnimationName to its Play.
		_AnimationController.Initialize(this, "hobgoblin_swordman_", "Characters/" + "Monster/HobGoblin_Swordman/Animation/");
	}

	public override void InitStateMachine()
	{
		// The global state is set before the regular states are added, and every state receives
		// this actor as its owner.
		_StateMachine.SetGlobalState(new HobGoblin_SwordmanGlobalState(this));

		// Idle
		ObjectStateBase idleState = new HobGoblin_SwordmanIdleState(this);
		_StateMachine.AddState(ObjectState.ActorIdle, idleState);

		// Patrol
		ObjectStateBase patrolState = new HobGoblin_SwordmanPatrolState(this);
		_StateMachine.AddState(ObjectState.ActorPatrol, patrolState);

		// PrepareCombat
		ObjectStateBase prepareCombatState = new HobGoblin_SwordmanPrepareCombatState(this);
		_StateMachine.AddState(ObjectState.ActorPrepareCombat, prepareCombatState);

		// MoveToPosition
		ObjectStateBase moveToPositionState = new HobGoblin_SwordmanMoveToPositionState(this);
		_StateMachine.AddState(ObjectState.ActorMoveToPosition, moveToPositionState);

		// Chase
		ObjectStateBase chaseState = new HobGoblin_SwordmanChaseState(this);
		_StateMachine.AddState(ObjectState.ActorChase, chaseState);

		// DetourChase
		ObjectStateBase detourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(ObjectState.ActorDetourChase, detourChaseState);

		// skill #1
		if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			// A skill state is registered only when the data row for _ObjectCode holds a valid
			// code for that slot; otherwise that ObjectState key gets no state.
			HobGoblin_SwordmanSkillActionState skillState = new HobGoblin_SwordmanSkillActionState(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction, skillState);
			// Action values are the skill info plus the buffs built from the skill code read from
			// the DataTable row; skills 2 and 3 follow the same pattern.
			skillState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}
		
		// skill #2
		if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			HobGoblin_SwordmanSkillAction2State skillState = new HobGoblin_SwordmanSkillAction2State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction2, skillState);
			skillState.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}

		// skill #3
		if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			HobGoblin_SwordmanSkillAction3State skillState = new HobGoblin_SwordmanSkillAction3State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction3, skillState);
			skillState.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
		}

		// AttackDelay
		ObjectStateBase attackDelayState = new HobGoblin_SwordmanAttackDelayState(this);
		_StateMachine.AddState(ObjectState.ActorAttackDelay, attackDelayState);

		// Damaged
		ObjectStateBase damagedState = new HobGoblin_SwordmanDamagedState(this);
		_StateMachine.AddState(ObjectState.ActorDamaged, damagedState);

		// KnockBack
		ObjectStateBase knockBackState = new HobGoblin_SwordmanKnockBackState(this);
		_StateMachine.AddState(ObjectState.ActorKnockBack, knockBackState);

		// Stun
		ObjectStateBase stunState = new HobGoblin_SwordmanStunState(this);
		_StateMachine.AddState(ObjectState.ActorStun, stunState);

		// ReturnToSpawnPos
		ObjectStateBase returnToSpawnPosState = new HobGoblin_SwordmanReturnToSpawnPosState(this);
		_StateMachine.AddState(ObjectState.ActorReturnPosition, returnToSpawnPosState);

		// Die
		ObjectStateBase dieState = new HobGoblin_SwordmanDieState(this);
		_StateMachine.AddState(ObjectState.ActorDie, dieState);

		// NextActionThink
		ObjectStateBase nextActionThink = new HobGoblin_SwordmanNextActionThinkState(this);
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

        // RemoveArmor
        ObjectStateBase armorBreaked = new MonsterArmorBreaked(this);
        _StateMachine.AddState(ObjectState.ActorArmorBreak, armorBreaked);

		// Entering idle comes last, after every state has been added under its key.
		ChangeState(ObjectState.ActorIdle);
	}

	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}

	public override string GetSkillAnimationName(int skillNum)
	{
		string animationName = string.Empty;
		// Only the Elite flag changes the result, and only for skill 3: an elite gets
		// "atk03_boss", while others get MonsterRootBase._atk03.
		bool isBoss = GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Elite);
		switch (skillNum)
		{
		case 1:
            animationName = MonsterRootBase._atk01;
			break;
		case 2:
            animationName = MonsterRootBase._atk02;
			break;
		case 3:
            if (!isBoss)
                animationName = MonsterRootBase._atk03;
            else
                animationName = "atk03_boss";
			break;
		}
		// Any number other than 1, 2 or 3 returns an empty string.
		return animationName;
	}
}
