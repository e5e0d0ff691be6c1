/*
 * Defines OrcSoldier, a monster actor whose overrides supply its setup steps: type flags,
 * navigation radius, height and damage sound, shadow and animation controller, and the full set of
 * behaviour states. Effect names are resolved through the shared OrcSoldierEffect tables, with the
 * boss table chosen when the Boss flag is set. The state machine is filled before the actor enters
 * Idle, and skill states exist only for skill codes the data table marks as valid.
 */
using UnityEngine;

using OBTARIX;

public class OrcSoldier :	MonsterRootBase
{
	public		int						attackCount;
	
	/// <summary>
	/// A key of 0 from OrcSoldierEffect means the name is missing from the chosen table, so the
	/// base lookup is used instead; a boss asking for "power" gets 558902.
	/// </summary>
	public override int	GetEffectPathKey(string effectName)
	{
		int pathkey = OrcSoldierEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss));

		return	(0 < pathkey) ? pathkey : base.GetEffectPathKey(effectName);
	}

	/// <summary>
	/// Factory that forwards to ObjectBase.Create and returns the new OrcSoldier.
	/// </summary>
	public static OrcSoldier	create(string objectName, Transform parent, Vector3 localPosition, Vector3 localScale)
	{
		OrcSoldier	request_object = ObjectBase.Create<OrcSoldier>(objectName, parent, localPosition, localScale);
		
		return request_object;
	}
	
	/// <summary>
	/// Uses |= so flags already present, such as Boss, are kept alongside Normal and Monster.
	/// </summary>
	protected override void	SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}
	
	/// <summary>
	/// Only the radius is changed after base setup; it is computed by GameUtil.GetRadius from 0.01
	/// and this actor.
	/// </summary>
	protected override void	InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		_NavAgentController.radius = GameUtil.GetRadius(0.01f, this);
	}
	
    /// <summary>
    /// Height grows linearly with _Scale; for example, a _Scale of 0.5 gives 0.009.
    /// </summary>
    public override void	InitActorParameter()
    {
        base.InitActorParameter();
		_damageSoundPathKey = GetDamageSoundPathKey();

        _Height = 0.018f * _Scale;
    }
	
	/// <summary>
	/// Static, so the damage sound key can be read without an instance.
	/// </summary>
	public static int	GetDamageSoundPathKey()
	{
		return	455402;
	}
	
	/// <summary>
	/// Creates a default shadow on this GameObject and reuses the mesh's AnimationControllerBase,
	/// adding one only when none is present. Clips load with the "orc_" prefix from the orc_soldier
	/// animation folder.
	/// </summary>
	public override void	InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		if(_PartsController._MeshObject == null)
		{
			// 메쉬를 찾을 수 없다. 그냥 나가자.
			return;
		}
		
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2.5f, 0, Constants.ShadowType.Default);
		
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if(_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		
		_AnimationController.Initialize( this, "orc_", "Characters/" + "Monster/orc_soldier/Animation/" );
	}
	
	
	/// <summary>
	/// Registers one state per ObjectState key. The three skill states are added only when their
	/// skill code is valid, and each receives an object array holding the skill info and the buffs
	/// built from that code.
	/// </summary>
	public override void	InitStateMachine()
	{
		_StateMachine.SetGlobalState( new OrcSoldierGlobalState(this) );
		
		OrcSoldierIdleState			idle_state					= new OrcSoldierIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idle_state);
		
		OrcSoldierPatrolState		patrol_state				= new OrcSoldierPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrol_state);
		
		OrcSoldierPrepareCombatState		combat_state			= new OrcSoldierPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, combat_state);
		
		OrcSoldierMoveToPositionState		move_position_state		= new OrcSoldierMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, move_position_state);
		
		OrcSoldierChaseState		change_state				= new OrcSoldierChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, change_state);

        MonsterDetourChaseState detour_chase_state = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detour_chase_state);
        
		OrcSoldierNextActionThinkState	next_action_think_state		= new OrcSoldierNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, next_action_think_state);
		
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code) == true)
		{
			OrcSoldierSkillActionState		skill_action_state		= new OrcSoldierSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skill_action_state);
			skill_action_state.SetActionValue(new object[]{GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill1_code),
                                                    GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(
                                                    _ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code), this)});
		}
		
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code) == true)
		{
			OrcSoldierSkillAction2State		skill_action_2_state	= new OrcSoldierSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skill_action_2_state);
			skill_action_2_state.SetActionValue(new object[]{GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill2_code), 
                                                       GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(
                                                      _ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code), this)});
		}
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code) == true)
		{
			OrcSoldierSkillAction3State		skill_action_3_state	= new OrcSoldierSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skill_action_3_state);
			skill_action_3_state.SetActionValue(new object[]{GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill3_code),
                                                       GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(
                                                      _ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code), this)});
		}
		
		// The attack delay, damage, recovery, return, crowd-control, death and armor-break states
		// below are registered for every OrcSoldier.
		OrcSoldierAttackDelayState	attack_delay_state			= new OrcSoldierAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attack_delay_state);

		

		OrcSoldierDamagedState		damage_state				= new OrcSoldierDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damage_state);
		
		OrcSoldierDamageRecoveryState	damage_recovery_ing_state	= new OrcSoldierDamageRecoveryState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamageRecovery, damage_recovery_ing_state);

		OrcSoldierReturnToSpawnPosState		chase_change_state				= new OrcSoldierReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, chase_change_state);
		
		OrcSoldierStunState			stun_state					= new OrcSoldierStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stun_state);
		
		OrcSoldierKnockBackState		knock_back_state			= new OrcSoldierKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knock_back_state);
		
		OrcSoldierDieState			die_state					= new OrcSoldierDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, die_state);

        MonsterMagnetState magnet_state = new MonsterMagnetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnet_state);

		MonsterStoneState           stone_state             = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone, stone_state);

        MonsterFrozenState frozen_state = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozen_state);
		
		MonsterFearState			fear_state					= new MonsterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear, fear_state);
		
		MonsterSleepState           sleep_state                 = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, sleep_state);
        
		MonsterArmorBreaked			armorbreak_state			= new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorbreak_state);
		
		// Idle is entered only after every state is registered, so the first transition can find
		// its target.
		ChangeState(Constants.ObjectState.ActorIdle, true);
	}
	
	/// <summary>
	/// Returns a fixed 0.7 as the ratio for the base HP bar.
	/// </summary>
	protected override float	GetHpbarRatio()
	{
		return	0.7f;
	}
	
	/// <summary>
	/// Skill numbers 1 to 3 map to attack clips; any other number returns an empty string.
	/// </summary>
	public override string	GetSkillAnimationName(int skillNum)
	{
		string		animationName		= string.Empty;
		
		switch(skillNum)
		{
			case 1:		animationName = "attack_001";		break;
			case 2:		animationName = "attack_002";		break;
			case 3:		animationName = "attack_003";		break;
		}
		
		return			animationName;
	}
	
	/// <summary>
	/// Returns "Bip01" as the transform name used as the root for yoke effects.
	/// </summary>
	public override string	GetYokeEffectRootName()
	{
		return "Bip01";
	}
}
