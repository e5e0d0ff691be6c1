/*
 * Sets up the ice hydra. Effect keys come from IceHydraEffect first, falling back to HydraBase's
 * lookup when that returns 0. The mesh gets an AnimationControllerBase initialised with the
 * ice_hydra_ prefix and its animation folder. InitStateMachine registers the hydra states; skills
 * 1 to 4 are added only when the data table marks their code as valid. The machine then starts in
 * ActorIdle.
 */
using UnityEngine;

public class IceHydra : HydraBase
{
    public IceHydra(): base()
    {
    }

    /// <summary>
    /// Only a positive key from IceHydraEffect is used, because 0 means that table has no such
    /// name.
    /// </summary>
    public override int GetEffectPathKey(string effectName)
    {
        int effectPathKey = IceHydraEffect.GetEffectPathKey(effectName);

        if (0 < effectPathKey)
            return effectPathKey;

        return base.GetEffectPathKey(effectName);
    }

    protected override void SetTypes()
    {
        base.SetTypes();
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();
    }
	
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		// Without a mesh object it logs a warning and returns before any animation controller is
		// attached.
		if ( _PartsController._MeshObject == null )
		{
		    Debug.LogWarning("objectparts null");
		    return;
		}
				
		// Reuses a controller already on the mesh and adds one only when none is found, so calling
		// this again does not stack components.
		_AnimationController = _PartsController._MeshObject.GetComponent< AnimationControllerBase >();
		if ( _AnimationController == null )
		{
		    _AnimationController = _PartsController._MeshObject.AddComponent< AnimationControllerBase >();
		}
        _AnimationController.Initialize(this, "ice_hydra_", "SP_reserve/characters/raidmonster/hydra/animation/");
	}
	
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState( new HydraBaseGlobalState( this ) );
		
		
		HydraBaseStartState startState = new HydraBaseStartState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorStart , startState );

		HydraBaseIdleState idleState = new HydraBaseIdleState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorIdle , idleState );

		//대기사태(무기를 꺼네는 과정)
		HydraBasePrepareCombatState prepareState = new HydraBasePrepareCombatState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorPrepareCombat , prepareState );
		
		//스킬1 - 지속범위 데미지
		if ( this.IsVaildSkillCode( this._ObjectCode , "monster_skill1_code" ) )
		{
			// Each skill state receives the skill info and the buffs built from the same table
			// code that passed the validity check.
			IceHydraSkill1State skillState1 = new IceHydraSkill1State( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction , skillState1 );
			skillState1.SetActionValue( this.GetSkillInfo( "monster_skill1_code" ) ,
				GameUtil.GetBuffs( (int)OBTARIX.DataTable.Instance.GetData( this._ObjectCode , "monster_skill1_code" ) , this , null ) );
		}

		//스킬2 - 지속범위 데미지
		if ( this.IsVaildSkillCode( this._ObjectCode , "monster_skill2_code" ) )
		{
			IceHydraSkill2State skillState2 = new IceHydraSkill2State( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction2 , skillState2 );
			skillState2.SetActionValue( this.GetSkillInfo( "monster_skill2_code" ) ,
				GameUtil.GetBuffs( (int)OBTARIX.DataTable.Instance.GetData( this._ObjectCode , "monster_skill2_code" ) , this , null ) );
		}
		
		//스킬3 - 지속범위 데미지
		if ( this.IsVaildSkillCode( this._ObjectCode , "monster_skill3_code" ) )
		{
			// Skill 3 uses the shared HydraSkill3State rather than an ice-specific subclass.
			HydraSkill3State skillState3 = new HydraSkill3State( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction3 , skillState3 );
			skillState3.SetActionValue( this.GetSkillInfo( "monster_skill3_code" ) ,
				GameUtil.GetBuffs( (int)OBTARIX.DataTable.Instance.GetData( this._ObjectCode , "monster_skill3_code" ) , this , null ) );
		}

		//스킬4 - 포효
		if ( this.IsVaildSkillCode( this._ObjectCode , "monster_skill4_code" ) )
		{
			RaidMonsterSkill4State skillState4 = new RaidMonsterSkill4State( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction4 , skillState4 );
			skillState4.SetActionValue( this.GetSkillInfo( "monster_skill4_code" ) ,
				GameUtil.GetBuffs( (int)OBTARIX.DataTable.Instance.GetData( this._ObjectCode , "monster_skill4_code" ) , this , null ) );
		}

		HydraBaseAttackDelayState attackDelayState = new HydraBaseAttackDelayState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorAttackDelay , attackDelayState );

		HydraBaseNextActionThinkState nextActionThinkState = new HydraBaseNextActionThinkState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorNextActionThink , nextActionThinkState );

		//죽었다라는 상황
		_StateMachine.AddState( Constants.ObjectState.ActorDie , new RaidMonsterBaseDiesState( this ) );

		//보스몬스터의 기본 인트로 처리
		HydraBaseIntroState hydraBaseIntroState = new HydraBaseIntroState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorBossIntro , hydraBaseIntroState );
		
		//돌 깨지고 나오는 상태
		HydraBaseAwakeFromStone awakeFromStoneState = new HydraBaseAwakeFromStone( this );
		_StateMachine.AddState( Constants.ObjectState.AutoPlayerDetour , awakeFromStoneState );
		// The stone hydra starts just after 3 s in this state and the hydra awakens just after 5
		// s, with the start effect attached to this mouth bone.
		awakeFromStoneState.SetActionValue( 3.0f , "ice_hydra_link_bone_mouse" );

		//캐릭터의 기본상태를 idle로 처리
		ChangeState( Constants.ObjectState.ActorIdle );
	}
}
