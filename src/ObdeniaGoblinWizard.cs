/*
 * A goblin wizard actor. It looks up effect keys in GoblinWizardEffect and falls back to the base
 * lookup. It attaches a shadow and an animation controller to its mesh and derives its height from
 * its scale. Its state machine gets a fixed set of behaviour states, plus skill states only for
 * the skill codes present in the data table, each given its skill info and buffs. Once every state
 * is registered, it switches to ready-order. Skill animation names depend on the skill number,
 * with boss variants when the Elite bit is set.
 */
using UnityEngine;
using OBTARIX ;

public class ObdeniaGoblinWizard : ObdeniaMonsterRootBase
{
    public ObdeniaGoblinWizard() : base()
    {
    }

    public override int GetEffectPathKey( string effectName )
    {
        // The flag passed on is whatever IsMarked reports for the combined Elite and Monster mask.
        // That decides which effect variant GoblinWizardEffect returns.
        int effectKey = GoblinWizardEffect.GetEffectPathKey( effectName , GameUtil.IsMarked( ( int )_ExistType , ( int )( Constants.ActorExistType.Elite | Constants.ActorExistType.Monster ) ) ) ;
        // A key of zero or less counts as not found. For example, a lookup returning 0 falls back
        // to base.GetEffectPathKey with the same name.
        if ( 0 < effectKey )
        {
            return effectKey ;
        }
        return ( base.GetEffectPathKey( effectName ) ) ;
    }

    protected override void SetTypes()
    {
        // Normal and Monster are ORed in without calling base.SetTypes. The elite subclass sets
        // Elite instead, which switches on the boss animations below.
        _ExistType |= Constants.ActorExistType.Normal ;
        _ExistType |= Constants.ActorExistType.Monster ;
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent() ;
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent () ;

        // Without a mesh object, the shadow and animation controller setup is skipped entirely.
        if ( _PartsController._MeshObject == null )
            return ;

        // The shadow is attached to the actor's own game object at size 1.8.
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(base.gameObject , 1.8f , 0.0f , ( int )Constants.Layer.TransparentFX ) ;
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>() ;
        // An AnimationControllerBase already on the mesh is reused. Only when none exists is one
        // added.
        if ( _AnimationController == null )
        {
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>() ;
        }
        // The controller gets the goblin_wizard_ clip prefix and the goblin wizard animation
        // folder path.
        _AnimationController.Initialize( this , "goblin_wizard_" , string.Concat( "Characters/" , "Monster/Goblin_Wizard/Animation/" ) ) ;
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter() ;

        _damageSoundPathKey = GetDamageSoundPathKey() ;
        // Height scales linearly with _Scale. For example, a scale of 2 gives 0.015 × 2 = 0.03.
        _Height = 0.015f * _Scale ;
    }

    /// <summary>
    /// This is static, so the damage sound key can be read without an actor instance.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return 455401 ;
    }

    public override void InitStateMachine()
    {
        // Note that this registers the non-networked global, idle, patrol, prepare-combat, move
        // and next-action states, while chase and ready-order use Obdenia classes.
        _StateMachine.SetGlobalState( new GoblinWizardGlobalState( this ) ) ;
        GoblinWizardIdleState idleState = new GoblinWizardIdleState( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorIdle , idleState ) ;
        GoblinWizardPatrolState patrolState = new GoblinWizardPatrolState( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorPatrol , patrolState ) ;
        GoblinWizardPrepareCombatState prepareCombatState = new GoblinWizardPrepareCombatState( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorPrepareCombat , prepareCombatState ) ;
        GoblinWizardMoveToPositionState moveToPositionState = new GoblinWizardMoveToPositionState( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorMoveToPosition , moveToPositionState ) ;

        // Each skill state is registered only when its skill code is valid. If it is not, that
        // ObjectState has no state in this machine.
        if ( IsVaildSkillCode( _ObjectCode , "monster_skill1_code" ) == true )
        {
	        GoblinWizardSkillActionState skillAction1State = new GoblinWizardSkillActionState( this ) ;
	        _StateMachine.AddState( Constants.ObjectState.ActorSkillAction , skillAction1State ) ;
            // Skill actions receive a two-element value: the skill info, then the buffs built from
            // the data table's skill code. Skill 1 is registered under the unnumbered
            // ActorSkillAction.
            skillAction1State.SetActionValue( new object[]{ GetSkillInfo( "monster_skill1_code" ) , GameUtil.GetBuffs( ( int )DataTable.Instance.GetData( _ObjectCode , "monster_skill1_code" ) , this , null ) } ) ;
        }

        if ( IsVaildSkillCode( _ObjectCode , "monster_skill2_code" ) == true )
        {
	        GoblinWizardSkillAction2State skillAction2State = new GoblinWizardSkillAction2State( this ) ;
	        _StateMachine.AddState( Constants.ObjectState.ActorSkillAction2 , skillAction2State ) ;
            skillAction2State.SetActionValue( new object[]{ GetSkillInfo( "monster_skill2_code" ) , GameUtil.GetBuffs( ( int )DataTable.Instance.GetData( _ObjectCode , "monster_skill2_code" ) , this , null ) } ) ;
        }

        if ( IsVaildSkillCode( _ObjectCode , "monster_skill3_code" ) == true )
        {
	        GoblinWizardSkillAction3State skillAction3State = new GoblinWizardSkillAction3State( this ) ;
	        _StateMachine.AddState( Constants.ObjectState.ActorSkillAction3 , skillAction3State ) ;
            skillAction3State.SetActionValue( new object[]{ GetSkillInfo( "monster_skill3_code" ) , GameUtil.GetBuffs( ( int )DataTable.Instance.GetData( _ObjectCode , "monster_skill3_code" ) , this , null ) } ) ;
        }

        if ( IsVaildSkillCode( _ObjectCode , "monster_skill4_code" ) == true )
        {
	        GoblinWizardSkillAction4State skillAction4State = new GoblinWizardSkillAction4State( this ) ;
	        _StateMachine.AddState( Constants.ObjectState.ActorSkillAction4 , skillAction4State ) ;
            // Skill 4 uses the same animation name as skill 1, as chosen in GetSkillAnimationName.
            skillAction4State.SetActionValue( new object[]{ GetSkillInfo( "monster_skill4_code" ) , GameUtil.GetBuffs( ( int )DataTable.Instance.GetData( _ObjectCode , "monster_skill4_code" ) , this , null ) } ) ;
        }

        GoblinWizardAttackDelayState attackDelayState = new GoblinWizardAttackDelayState( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorAttackDelay , attackDelayState ) ;
        GoblinWizardDamagedState damagedState = new GoblinWizardDamagedState( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorDamaged , damagedState ) ;
        GoblinWizardKnockBackState knockBackState = new GoblinWizardKnockBackState( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorKnockBack , knockBackState ) ;
        GoblinWizardStunState stunState = new GoblinWizardStunState( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorStun , stunState ) ;
        GoblinWizardReturnToSpawnPosState returnState = new GoblinWizardReturnToSpawnPosState( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorReturnPosition , returnState ) ;
        GoblinWizardDieState dieState = new GoblinWizardDieState( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorDie , dieState ) ;
        GoblinWizardNextActionThinkState nextActionThinkState = new GoblinWizardNextActionThinkState( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorNextActionThink , nextActionThinkState ) ;
        MonsterMagnetState magnetState = new MonsterMagnetState( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorMagnet , magnetState ) ;
        MonsterStoneState stoneState = new MonsterStoneState( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorStone , stoneState ) ;
        MonsterFrozenState frozenState = new MonsterFrozenState( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorFrozen , frozenState ) ;
        MonsterFearState fearState = new MonsterFearState( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorFear , fearState ) ;
        MonsterSleepState sleepState = new MonsterSleepState( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorSleep , sleepState ) ;
        ObdeniaGoblinWizardChaseState chaseState = new ObdeniaGoblinWizardChaseState( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorChase , chaseState ) ;
        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorDetourChase , detourChaseState ) ;
        ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorReadyOrder , readyOrderState ) ;
        MonsterArmorBreaked monsterArmorBreak = new MonsterArmorBreaked( this ) ;
        _StateMachine.AddState( Constants.ObjectState.ActorArmorBreak , monsterArmorBreak ) ;

        // The change to ready-order comes after every AddState, so it and any state it moves to
        // are already registered. Subclasses that add states after calling this run those
        // additions after the change.
        ChangeState( Constants.ObjectState.ActorReadyOrder , true ) ;
    }

    protected override float GetHpbarRatio()
    {
        // This is the fixed health-bar ratio for this actor.
        return 0.7f ;
    }

    public override string GetSkillAnimationName( int skillNum )
    {
        string skillAniName = string.Empty ;
        // In this method, an elite is treated as a boss and gets the _boss animation variants.
        bool isBossMonster = GameUtil.IsMarked( ( int )_ExistType , ( int )Constants.ActorExistType.Elite ) ;

        // Skills 1 and 4 share atk_001 or atk_001_boss, skill 2 uses atk_002 or atk_002_boss, and
        // skill 3 has only atk_003. Any other number, including 0, returns an empty string.
        switch( skillNum )
        {
            case 1 :
            {
                if ( !isBossMonster )
                {
                    skillAniName = "atk_001" ;
                }
                else
                {
                    skillAniName = "atk_001_boss" ;
                }
                break ;
            }
            case 2 :
            {
                if ( !isBossMonster )
                {
                    skillAniName = "atk_002" ;
                }
                else
                {
                    skillAniName = "atk_002_boss" ;
                }
                break ;
            }
            case 3 :
            {
                skillAniName = "atk_003" ;
                break ;
            }
            case 4 :
            {
                if ( !isBossMonster )
                {
                    skillAniName = "atk_001" ;
                }
                else
                {
                    skillAniName = "atk_001_boss" ;
                }
                break ;
            }
        }

        return skillAniName ;
    }
}
