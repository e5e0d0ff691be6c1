/*
 * Sets up the SeedShooter monster on top of MonsterRootBase: its actor type flags, nav agent size,
 * height, shadow, animation controller and its state machine. The start state that
 * InitStateMachine enters last plays clips through the controller set in InitMeshObjectComponent
 * and resizes the shadow created there. Skill states are added only for skill codes the data table
 * marks valid, each with its skill info and buffs. Effect path keys are looked up in
 * SeedShooterEffect first and fall back to the base lookup.
 */
using UnityEngine;
using Constants;

public class SeedShooter : MonsterRootBase
{
	public override int GetEffectPathKey( string effectName )
	{
		// The flag passed in comes from GameUtil.IsMarked on _ExistType with 10; the effect name
		// itself is passed unchanged.
		int pathKey = SeedShooterEffect.GetEffectPathKey( effectName, GameUtil.IsMarked( (int)_ExistType, 10 ) );
		// A key of 0 or below counts as no match, so the base class resolves the name instead.
		if( 0 < pathKey )
			return pathKey;

		return base.GetEffectPathKey( effectName );
	}

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void SetTypes()
	{
		// The flags are ORed in, so any bits already set on _ExistType are kept; Normal and
		// Monster are added on every call.
		_ExistType |= Constants.ActorExistType.Normal;

		// 몬스터는 무조건 넣어 준다
		_ExistType |= Constants.ActorExistType.Monster;
	}

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		// The same priority of 1 goes to the agent and to _OriAvoidancePriority, so the stored
		// value matches the one this monster starts with.
		_OriAvoidancePriority = _NavAgentController.avoidancePriority = 1;

		// The radius comes from GameUtil.GetRadius with a base value of 0.0080 and this actor.
		_NavAgentController.radius = GameUtil.GetRadius( 0.0080f, this );
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();

		_damageSoundPathKey = GetDamageSoundPathKey();

		// Height scales linearly with _Scale; for example, a scale of 2 gives 0.017 * 2 = 0.034.
		_Height = 0.017f * _Scale;

		// Every SeedShooter calls IgnoreMovingDebuff(true) during parameter setup.
		IgnoreMovingDebuff( true );
	}

	/// <summary>
	/// The method is static so the key can be read without an instance; InitActorParameter stores
	/// it in _damageSoundPathKey.
	/// </summary>
	public static int GetDamageSoundPathKey()
	{
		return 455404;
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// With no mesh object, this method sets neither _Shadow nor _AnimationController.
		if( _PartsController._MeshObject == null )
			return;

		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow( this.gameObject, 1.95f, 0.0f, Constants.ShadowType.Default );

		// An AnimationControllerBase already on the mesh object is reused, and one is added only
		// when none is found, so the object never gets a second controller from here.
		_AnimationController = _PartsController._MeshObject.GetComponent< AnimationControllerBase >();
		if( _AnimationController == null )
			_AnimationController = _PartsController._MeshObject.AddComponent< AnimationControllerBase >();

		// The controller gets the "seedshooter_" clip prefix and the folder
		// Characters/Monster/SeedShooter/Animation/.
		_AnimationController.Initialize( this, "seedshooter_", "Characters/" + "Monster/SeedShooter" + "/Animation/" );
	}

	public override void InitStateMachine()
	{
		// The global state is set before any regular state. SeedShooterGlobalState handles sound
		// events and changes how the next action is chosen.
		_StateMachine.SetGlobalState( new SeedShooterGlobalState( this ) );

		SeedShooterStartState aStartState = new SeedShooterStartState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorStart, aStartState );

		SeedShooterIdleState aIdleState = new SeedShooterIdleState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorIdle, aIdleState );

		SeedShooterPrepareCombatState aPrepareCombatState = new SeedShooterPrepareCombatState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorPrepareCombat, aPrepareCombatState );

		// A SeedShooter whose data row has no valid monster_skill1_code gets no ActorSkillAction
		// state. The same pattern repeats for skills 2 to 4, and each state gets the table's code
		// value cast to int, which is turned into buffs.
		if( IsVaildSkillCode( _ObjectCode, "monster_skill1_code" ) )
		{
			SeedShooterSkillActionState aSkillActionState = new SeedShooterSkillActionState( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction, aSkillActionState );
			aSkillActionState.SetActionValue( GetSkillInfo( "monster_skill1_code" ), GameUtil.GetBuffs( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _ObjectCode, "monster_skill1_code" ), this as ObjectBase ) );
		}

		if( IsVaildSkillCode( _ObjectCode, "monster_skill2_code" ) )
		{
			SeedShooterSkillAction2State aSkillAction2State = new SeedShooterSkillAction2State( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction2, aSkillAction2State );
			aSkillAction2State.SetActionValue( GetSkillInfo( "monster_skill2_code" ), GameUtil.GetBuffs( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _ObjectCode, "monster_skill2_code" ), this as ObjectBase ) );
		}

		if( IsVaildSkillCode( _ObjectCode, "monster_skill3_code" ) )
		{
			SeedShooterSkillAction3State aSkillAction3State = new SeedShooterSkillAction3State( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction3, aSkillAction3State );
			aSkillAction3State.SetActionValue( GetSkillInfo( "monster_skill3_code" ), GameUtil.GetBuffs( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _ObjectCode, "monster_skill3_code" ), this as ObjectBase ) );
		}

		if( IsVaildSkillCode( _ObjectCode, "monster_skill4_code" ) )
		{
			SeedShooterSkillAction4State aSkillAction4State = new SeedShooterSkillAction4State( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction4, aSkillAction4State );
			aSkillAction4State.SetActionValue( GetSkillInfo( "monster_skill4_code" ), GameUtil.GetBuffs( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _ObjectCode, "monster_skill4_code" ), this as ObjectBase ) );
		}

		SeedShooterAttackDelayState aDelayState = new SeedShooterAttackDelayState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorAttackDelay, aDelayState );

		SeedShooterDamagedState aDamagedState = new SeedShooterDamagedState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorDamaged, aDamagedState );

		SeedShooterKnockBackState aKnockbackState = new SeedShooterKnockBackState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorKnockBack, aKnockbackState );

		SeedShooterStunState aStunState = new SeedShooterStunState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorStun, aStunState );

		SeedShooterDieState aDieState = new SeedShooterDieState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorDie, aDieState );

		SeedShooterNextActionThinkState anextActionThinkState = new SeedShooterNextActionThinkState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorNextActionThink, anextActionThinkState );

		SeedShooterMagnetState aMagnetState = new SeedShooterMagnetState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorMagnet, aMagnetState );

		// Stone, frozen, sleep and armor-break use the shared monster states, while fear uses the
		// SeedShooter version.
		MonsterStoneState aMonsterStoneState = new MonsterStoneState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorStone, aMonsterStoneState );

		MonsterFrozenState aMonsterFrozenState = new MonsterFrozenState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorFrozen, aMonsterFrozenState );

		SeedShooterFearState aMonsterFearState = new SeedShooterFearState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorFear, aMonsterFearState );

		MonsterSleepState aMonsterSleepState = new MonsterSleepState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorSleep, aMonsterSleepState );

		MonsterArmorBreaked monsterDefaseBreaked = new MonsterArmorBreaked( this );
		_StateMachine.AddState( Constants.ObjectState.ActorArmorBreak, monsterDefaseBreaked );

		// This call runs after every AddState, so the state it enters is already registered. With
		// no direction, the start sequence is skipped and the monster goes straight to Idle.
		if( IsNoDirection() )
			ChangeState( Constants.ObjectState.ActorIdle );
		else
			ChangeState( Constants.ObjectState.ActorStart );
	}

	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}

	/// <summary>
	/// Skills 1 to 3 map to _atk01 to _atk03, and skill 4 reuses _atk01. Any other number returns
	/// an empty string.
	/// </summary>
	public override string GetSkillAnimationName( int skillNum )
	{
		string aniName = string.Empty;
		switch( skillNum )
		{
		case 1: aniName = _atk01; break;
		case 2: aniName = _atk02; break;
		case 3: aniName = _atk03; break;
		case 4: aniName = _atk01; break;
		}

		return aniName;
	}

	public override string GetYokeEffectRootName()
	{
		return "Dummy011";
	}
}
