/*
 * Configures a fungus monster on top of the shared Obdenia monster base: which effect and
 * damage-sound keys it uses, its navigation radius, height and shadow, its animation controller
 * and clip names, and every state its state machine can enter. SetTypes sets the existence flags
 * that GetEffectPathKey and GetSkillAnimationName read later to choose elite or boss variants.
 * InitStateMachine has to register every state before its closing ChangeState picks the first one.
 * Skill states 1 to 5 are registered only when the data table holds a valid code for that slot, so
 * other code can't assume they exist.
 */
using UnityEngine;
using Constants;

public class ObdeniaSpikedFungus : ObdeniaMonsterRootBase
{
	public ObdeniaSpikedFungus()
		:base()
	{		
	}

	/// <summary>
	/// Asks the species effect table first, passing whether the Elite flag is set. Any key above
	/// zero wins, and a zero or negative result falls back to the base lookup.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int key = SpikedFungusEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)ActorExistType.Elite));
		if(0 < key)
			return key;
		
		return base.GetEffectPathKey(effectName);
	}

	/// <summary>
	/// ORs Normal and Monster into the existing flags, so flags already set stay set. The Elite
	/// subclass overrides this and adds Elite instead of Normal.
	/// </summary>
	protected override void SetTypes()
	{
		_ExistType |= ActorExistType.Normal;
		_ExistType |= ActorExistType.Monster;
	}
	
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		// Set after base.InitNavMeshAgent returns, so this value replaces any radius the base
		// setup assigned.
		_NavAgentController.radius = GameUtil.GetRadius(0.006f, this);
	}
	
	public override void InitActorParameter()
	{
		base.InitActorParameter();

		_damageSoundPathKey = GetDamageSoundPathKey();
		// Height follows the actor's scale: with _Scale 2 it is 0.0085 × 2 = 0.017.
		_Height = 0.0085f * _Scale;
	}

	/// <summary>
	/// Static, so the key can be read without an instance. Spike returns the same key, and
	/// SpikedFungusSound lists it.
	/// </summary>
	public static int GetDamageSoundPathKey()
	{
		return 455400;
	}
	
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		// Without a mesh object there is nothing to attach to, so neither the shadow nor the
		// animation controller is set up.
		if(_PartsController._MeshObject == null)
			return;
		
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.33f, 0, Constants.ShadowType.Default);
		
		// Reuses an animation controller already on the mesh object and adds one only when
		// GetComponent finds none.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if(null == _AnimationController)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		
		// The clip prefix and animation folder given here belong to this species; the names from
		// GetSkillAnimationName are played through this controller.
		_AnimationController.Initialize(this, "spikedfungus_", "Characters/"+"Monster/spikedfungus/Animation/");
	}

	public override void InitStateMachine()
	{
		// The global state is set first. Each state below is stored under its ObjectState key, so
		// ChangeState calls elsewhere can reach it.
		_StateMachine.SetGlobalState(new SpikedFungusGlobalState(this));

		SpikedFungusStartState start_state = new SpikedFungusStartState(this);
		_StateMachine.AddState(ObjectState.ActorStart, start_state);
		
		SpikedFungusIdleState idle_state = new SpikedFungusIdleState(this);
		_StateMachine.AddState(ObjectState.ActorIdle, idle_state);
		
		SpikedFungusPatrolState patrol_state = new SpikedFungusPatrolState(this);
		_StateMachine.AddState(ObjectState.ActorPatrol, patrol_state);
		
		SpikedFungusPrepareCombatState prepare_combat_state = new SpikedFungusPrepareCombatState(this);
		_StateMachine.AddState(ObjectState.ActorPrepareCombat, prepare_combat_state);
		
		SpikedFungusMoveToPositionState move_to_position = new SpikedFungusMoveToPositionState(this);
		_StateMachine.AddState(ObjectState.ActorMoveToPosition, move_to_position);
		
		// A slot's state exists only if IsVaildSkillCode accepts the table code. Its state gets
		// the skill info plus buffs built from that same raw table value. An actor whose data
		// lacks a slot has no state under that key.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			SpikedFungusSkillActionState skill_state = new SpikedFungusSkillActionState(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction, skill_state);
			skill_state.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			SpikedFungusSkillAction2State skill_2state = new SpikedFungusSkillAction2State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction2, skill_2state);
			skill_2state.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));	
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			SpikedFungusSkillAction3State skill_3state = new SpikedFungusSkillAction3State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction3, skill_3state);
			skill_3state.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));	
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			SpikedFungusSkillAction4State skill_4state = new SpikedFungusSkillAction4State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction4, skill_4state);
			skill_4state.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));	
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill5_code"))
		{
			SpikedFungusSkillAction5State skill_5state = new SpikedFungusSkillAction5State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction5, skill_5state);
			skill_5state.SetActionValue(GetSkillInfo("monster_skill5_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill5_code"), this));	
		}

		SpikedFungusAttackDelayState attack_delay_state = new SpikedFungusAttackDelayState(this);
		_StateMachine.AddState(ObjectState.ActorAttackDelay, attack_delay_state);
		
		SpikedFungusDamagedState damaged_state = new SpikedFungusDamagedState(this);
		_StateMachine.AddState(ObjectState.ActorDamaged, damaged_state);
		
		SpikedFungusKnockBackState knock_back_state = new SpikedFungusKnockBackState(this);
		_StateMachine.AddState(ObjectState.ActorKnockBack, knock_back_state);
		
		SpikedFungusStunState stun_state = new SpikedFungusStunState(this);
		_StateMachine.AddState(ObjectState.ActorStun, stun_state);
		
		SpikedFungusReturnToSpawnPosState go_to_spawn_state = new SpikedFungusReturnToSpawnPosState(this);
		_StateMachine.AddState(ObjectState.ActorReturnPosition, go_to_spawn_state);
		
		SpikedFungusDieState die_state = new SpikedFungusDieState(this);
		_StateMachine.AddState(ObjectState.ActorDie, die_state);
		
		SpikedFungusNextActionThinkState think_state = new SpikedFungusNextActionThinkState(this);
		_StateMachine.AddState(ObjectState.ActorNextActionThink, think_state);
		
		// From here on the states are shared monster or Obdenia classes, not fungus-specific ones.
		MonsterMagnetState macnet_state = new MonsterMagnetState(this);
		_StateMachine.AddState(ObjectState.ActorMagnet, macnet_state);
		
		MonsterStoneState stone_state = new MonsterStoneState(this);
		_StateMachine.AddState(ObjectState.ActorStone, stone_state);
		
		MonsterFrozenState frozen_state = new MonsterFrozenState(this);
		_StateMachine.AddState(ObjectState.ActorFrozen, frozen_state);
		
		MonsterFearState fear_state = new MonsterFearState(this);
		_StateMachine.AddState(ObjectState.ActorFear, fear_state);
		
		MonsterSleepState sleep_state = new MonsterSleepState(this);
		_StateMachine.AddState(ObjectState.ActorSleep, sleep_state);
		
		ObdeniaMonsterChaseState chase_state = new ObdeniaMonsterChaseState(this);
		_StateMachine.AddState(ObjectState.ActorChase, chase_state);
		
		MonsterDetourChaseState detour_chase_state = new MonsterDetourChaseState(this);
		_StateMachine.AddState(ObjectState.ActorDetourChase, detour_chase_state);
		
		ObdeniaMonsterReadyOrderState ready_order_state = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState(ObjectState.ActorReadyOrder, ready_order_state);

		MonsterArmorBreaked armor_breaked_state = new MonsterArmorBreaked(this);
		_StateMachine.AddState(ObjectState.ActorArmorBreak, armor_breaked_state);

		// Runs only after every state is registered. Actors for which IsNoDirection holds begin in
		// ReadyOrder, and all others begin in ActorStart.
		if(IsNoDirection())
			ChangeState(ObjectState.ActorReadyOrder);
		else
			ChangeState(ObjectState.ActorStart);
	}

	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}

	/// <summary>
	/// Maps a skill slot to a clip name. Slot 4 reuses _atk02 for non-boss actors but a fixed boss
	/// clip when the Boss flag is set. Slot 5 uses a fixed name, and any other number, including 0,
	/// returns an empty string.
	/// </summary>
	public override string GetSkillAnimationName(int skillNum)
	{
		string anim_name = string.Empty;
		bool isBoss = GameUtil.IsMarked((int)_ExistType, (int)ActorExistType.Boss);
		switch(skillNum)
		{
		case 1:
			anim_name = _atk01;
			break;
		case 2:
			anim_name = _atk02;
			break;
		case 3:
			anim_name = _atk03;
			break;
		case 4:
			if(isBoss == false)
				anim_name = _atk02;
			else
				anim_name = "atk02_boss";
			break;
		case 5:
			anim_name = "atk05";
			break;

		}
		
		return anim_name;
	}
}
