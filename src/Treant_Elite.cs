/*
 * Sets up the elite treant. SetTypes adds the Elite and Monster flags, and InitStateMachine builds
 * its behaviour. It installs the treant global state and registers one state object per
 * ObjectState, mixing treant and shared monster states. Skill states are added only when the data
 * table holds a valid code, and they receive skill info and buffs from that code. Once everything
 * is registered, it enters ActorIdle when IsNoDirection is true, otherwise ActorStart.
 * PreDirection raises _DirectionTrigger; Direction does nothing.
 */
using UnityEngine;


public class Treant_Elite : Treant
{
	protected override void SetTypes()
	{
		// Flags are OR-ed in, so bits already set in _ExistType stay set.
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	public override void InitStateMachine()
	{
		#region add global state
		// Every state is added before the final ChangeState, which enters one of them.
		_StateMachine.SetGlobalState( new TreantGlobalState( this ) );
		#endregion

		#region add state
		#region ActorStart
		// The start state is the only elite-specific state registered here.
		TreantEliteStartState tesState = new TreantEliteStartState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorStart, tesState );
		#endregion

		#region ActorIdle
		TreantIdleState monsterIdleState = new TreantIdleState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorIdle, monsterIdleState );
		#endregion

		#region ActorPatrol
		TreantPatrolState monsterPatrolState = new TreantPatrolState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorPatrol, monsterPatrolState );
		#endregion

		#region ActorPrepareCombat
		TreantPrepareCombatState monsterPrepareCombatState = new TreantPrepareCombatState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorPrepareCombat, monsterPrepareCombatState );
		#endregion

		#region ActorChase
		TreantChaseState monsterChaseState = new TreantChaseState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorChase, monsterChaseState );
		#endregion

		#region MonsterDetourChaseState
		// Detour chase uses the shared monster state rather than a treant one.
		MonsterDetourChaseState monsterDetourChaseState = new MonsterDetourChaseState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorDetourChase, monsterDetourChaseState );
		#endregion

		#region ActorMoveToPosition
		TreantMoveToPositionState monsterMoveToPosState = new TreantMoveToPositionState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorMoveToPosition, monsterMoveToPosState );
		#endregion

		#region ActorSkillAction1
		// A skill whose code the table rejects gets no state for its ObjectState.
		if( IsVaildSkillCode(_ObjectCode, "monster_skill1_code" ) )
		{	
			TreantSkillActionState ttState = new TreantSkillActionState ( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction, ttState );

			// Gets skill info plus the buffs built from the same table code; skills 2 and 3 follow
			// this pattern.
			ttState.SetActionValue( GetSkillInfo( "monster_skill1_code" ), GameUtil.GetBuffs( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _ObjectCode, "monster_skill1_code" ), this ));
		}
		#endregion

		#region ActorSkillAction2
		if( IsVaildSkillCode(_ObjectCode, "monster_skill2_code" ) )
		{
			TreantSkillAction2State skill2State = new TreantSkillAction2State ( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction2, skill2State );

			// If the skill info is a positive float, it becomes the ground area lifetime;
			// otherwise the lifetime is read from the table at skill start.
			skill2State.SetActionValue ( GetSkillInfo ("monster_skill2_code"), GameUtil.GetBuffs( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _ObjectCode, "monster_skill2_code" ), this ) );
		}
		#endregion

		#region ActorSkillAction3
		if( IsVaildSkillCode(_ObjectCode, "monster_skill3_code" ) )
		{
			TreantSkillAction3State skill3State = new TreantSkillAction3State ( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction3, skill3State );

			// If the skill info is a positive float, it sets the throw cap after scaling by 0.01.
			skill3State.SetActionValue ( GetSkillInfo ("monster_skill3_code"), GameUtil.GetBuffs( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _ObjectCode, "monster_skill3_code" ), this ) );
		}
		#endregion

		#region ActorAttackDelay
		// Skill 2 switches to ActorAttackDelay when its end animation finishes.
		TreantAttackDelayState monsterAttackDelayState = new TreantAttackDelayState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorAttackDelay, monsterAttackDelayState );
		#endregion

		#region ActorDamaged
		TreantDamagedState monsterDamagedState = new TreantDamagedState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorDamaged, monsterDamagedState );
		#endregion

		#region TreantKnockBackState
		TreantKnockBackState monsterKnockBackState = new TreantKnockBackState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorKnockBack, monsterKnockBackState );
		#endregion

		#region TreantStunState
		TreantStunState monsterStunState = new TreantStunState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorStun, monsterStunState );
		#endregion

		#region TreantReturnToSpawnPosState
		TreantReturnToSpawnPosState monsterReturnToSpawnPosState = new TreantReturnToSpawnPosState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorReturnPosition, monsterReturnToSpawnPosState );
		#endregion

		#region ActorDie
		TreantDieState TreantDieState = new TreantDieState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorDie, TreantDieState );
		#endregion

		#region ActorNextActionThink
		TreantNextActionThinkState monsterNextActionThinkState = new TreantNextActionThinkState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorNextActionThink, monsterNextActionThinkState );
		#endregion

		#region ActorMagnetState
		// The states from magnet through armor break are the shared monster versions.
		MonsterMagnetState monsterMagnetState = new MonsterMagnetState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorMagnet, monsterMagnetState );
		#endregion

		#region ActorStone
		MonsterStoneState MonsterStoneState = new MonsterStoneState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorStone, MonsterStoneState );
		#endregion

		#region ActorFrozen
		MonsterFrozenState MonsterFrozenState = new MonsterFrozenState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorFrozen, MonsterFrozenState );
		#endregion

		#region ActorFear
		MonsterFearState MonsterFearState = new MonsterFearState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorFear, MonsterFearState );
		#endregion

		#region ActorSleep
		MonsterSleepState MonsterSleepState = new MonsterSleepState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorSleep, MonsterSleepState );
		#endregion

		#region ActorArmorBreak
		MonsterArmorBreaked MonsterArmorBreaked = new MonsterArmorBreaked( this );
		_StateMachine.AddState( Constants.ObjectState.ActorArmorBreak, MonsterArmorBreaked );
		#endregion

		#region ActorSkillAction0
		if( IsVaildSkillCode(_ObjectCode, "monster_skill0_code" ) )
		{
			TreantSkillAction0State monsterSkillAction0State = new TreantSkillAction0State ( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction0, monsterSkillAction0State );
			// Skill 0 gets only its skill info, with no buff list.
			monsterSkillAction0State.SetActionValue( GetSkillInfo( "monster_skill0_code" ) );
		}
		#endregion
		#endregion

		// IsNoDirection skips the start state and goes straight to idle.
		if(IsNoDirection())
			ChangeState( Constants.ObjectState.ActorIdle );
		else
			ChangeState(Constants.ObjectState.ActorStart );
	}

	public override void Direction()
	{
	}

	public override void PreDirection()
	{
		_DirectionTrigger = true;
	}
}
