/*
 * Sets up the poison mandrake monster: its existence type flags, its mesh-side shadow and
 * animation controller, every state of its state machine, and the mapping from skill numbers to
 * clip names. Effect lookups go first to the Poison_MandrakeEffect tables, using the boss table
 * when _ExistType has the Boss bit, and fall back to the base class on a miss. The states for
 * skills 1, 2 and 4, and the die state's skill 3 payload, are set up only when IsVaildSkillCode
 * accepts that skill's code key. InitStateMachine registers every state before its closing switch
 * to ReadyOrder. The elite subclass adds its extra states after that switch has already run.
 */
using UnityEngine;

using OBTARIX;

/// <summary>
/// Mandrake monster built on ObdeniaMonsterRootBase: starts in ReadyOrder and has a die state driven
/// by skill 3.
/// </summary>
public class ObdeniaPoison_Mandrake :	ObdeniaMonsterRootBase
{
	/// <summary>
	/// Returns the mandrake table key when there is one, otherwise the base key. For example,
	/// without the Boss bit, "spit" gives 559900, which is returned. "range" is only in the boss
	/// table, so that lookup gives 0 and the base class decides.
	/// </summary>
	public override int	GetEffectPathKey(string effectName)
	{
		int pathkey = Poison_MandrakeEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss));

		return	(0 < pathkey) ? pathkey : base.GetEffectPathKey(effectName);
	}
	
	/// <summary>
	/// ORs Normal and Monster into _ExistType without clearing it, so any flags already set stay
	/// set.
	/// </summary>
	protected override void	SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}
	
	protected override void	InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
	}
	
	public override void	InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		// With no mesh, the method returns before the shadow and the animation controller are
		// created, so neither is set by this call.
		if(_PartsController._MeshObject == null)
		{
			// 메쉬를 찾을 수 없다. 그냥 나가자.
			return;
		}
		
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.2f, 0, Constants.ShadowType.Default);
		
		// Reuses an AnimationControllerBase already on the mesh object and adds one only when none
		// exists, so this method never puts a second controller on the mesh.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if(_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		
		_AnimationController.Initialize( this, "poison_mandrake_", "Characters/" + "Monster/Poison_Mandrake/Animation/" );
	}
	
	public override void	InitStateMachine()
	{
		_StateMachine.SetGlobalState(new PoisonMandrakeGlobalState(this));
	
		PoisonMandrakeIdleState idle_state = new PoisonMandrakeIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idle_state);
		
		PoisonMandrakePrepareCombatState prepare_combat_state = new PoisonMandrakePrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepare_combat_state);
		
		PoisonMandrakeMoveToPositionState move_position_state = new PoisonMandrakeMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, move_position_state);
		
		// A skill state is registered only when its code is valid, so an invalid skill leaves that
		// ObjectState key without a state. The action value is a two-element array: the skill
		// info, and the buffs built from the skill code read from this monster's data row and cast
		// to int.
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code) == true)
		{
			
			PoisonMandrakeSkillActionState	skill_action_state = new PoisonMandrakeSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skill_action_state);
			skill_action_state.SetActionValue(new object[]{GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill1_code), 
                GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(
                _ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code), this) });
		}
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code) == true)
		{
			PoisonMandrakeSkillAction2State skill_action_2_state = new PoisonMandrakeSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skill_action_2_state);
			skill_action_2_state.SetActionValue(new object[]{GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill2_code),
                                                       GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(
                                                      _ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code), this)});
		}
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill4_code) == true)
		{
			PoisonMandrakeSkillAction4State skill_action_4_state = new PoisonMandrakeSkillAction4State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skill_action_4_state);
			skill_action_4_state.SetActionValue(new object[]{GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill4_code),
                                                       GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(
                                                      _ObjectCode, OBTARIX.DataTableKeyName.monster_skill4_code), this)});
		}
		
		PoisonMandrakeAttackDelayState attack_delay_state = new PoisonMandrakeAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attack_delay_state);
		
		PoisonMandrakeDamagedState damage_state = new PoisonMandrakeDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damage_state);
		
		PoisonMandrakeKnockBackState knock_back_state = new PoisonMandrakeKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knock_back_state);
		
		PoisonMandrakeStunState stun_state = new PoisonMandrakeStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stun_state);
		
		PoisonMandrakeReturnToSpawnPosState	chase_change_state = new PoisonMandrakeReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, chase_change_state);
		
		// The die state is always registered. It gets a skill 3 payload only when skill 3's code
		// is valid; otherwise this method never sets its action value.
		PoisonMandrakeDieState die_state = new PoisonMandrakeDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, die_state);
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code) == true)
		{
			die_state.SetActionValue(new object[]{GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill3_code),
                                                       GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(
                                                      _ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code), this)});
		}
		PoisonMandrakeNextActionThinkState	next_action_think_state = new PoisonMandrakeNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, next_action_think_state);
		
		MonsterMagnetState magnet_state = new MonsterMagnetState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnet_state);

		MonsterStoneState stone_state = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone, stone_state);

        MonsterFrozenState frozen_state = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozen_state);
		
		MonsterFearState fear_state = new MonsterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear, fear_state);
		
		MonsterSleepState sleep_state = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, sleep_state);
		
		ObdeniaPoisonMandrakeChaseState		change_state = new ObdeniaPoisonMandrakeChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, change_state);

		MonsterDetourChaseState detour_chase_state = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detour_chase_state);
		
		ObdeniaMonsterReadyOrderState	react_state = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, react_state);
		
		MonsterArmorBreaked			armorbreak_state			= new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorbreak_state);
		// This call comes after every AddState call, so the ReadyOrder state is already registered
		// when it is entered.
		ChangeState(Constants.ObjectState.ActorReadyOrder, true);
	}
	
	protected override float	GetHpbarRatio()
	{
		return	0.7f;
	}
	
	/// <summary>
	/// Maps a skill number to a clip name: 1 gives "attack_001", 2 gives "atk02" and 4 gives
	/// "atk03". Any other number, including 0 and 3, matches no case and returns string.Empty.
	/// </summary>
	public override string	GetSkillAnimationName(int skillNum)
	{
		string		animationName		= string.Empty;
		
		switch(skillNum)
		{
		case 1:
			animationName = "attack_001";		
			break;
		case 2:
			animationName = "atk02";		
			break;
		case 4:
			animationName = "atk03";		
			break;
		}
		return			animationName;
	}
	
	/// <summary>
	/// Can only turn the base result from true to false. While the current state key is
	/// ActorSkillAction3 the damage motion change is refused; in every other state the base
	/// decision stands.
	/// </summary>
	public override bool	CheckChangeDamageMotionState()
	{
		bool change = base.CheckChangeDamageMotionState();	
		
		if (change == true)
		{
			if (_CurrentStateKey == Constants.ObjectState.ActorSkillAction3)
			{
				change = false;
			}
		}
		 
		return change;
	}
}
