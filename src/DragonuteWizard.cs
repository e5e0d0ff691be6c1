/*
 * Sets up one monster actor. Effect keys come from a boss or normal table, picked by the Boss bit
 * in _ExistType. The nav agent radius and height are sized, and the loaded mesh gets a shadow, an
 * animation controller and a staff effect. InitStateMachine first runs InitCommonState, which
 * registers the shared states, adds skills 1 and 4 when the data table has codes for them, and
 * switches to idle. It then adds skills 2 and 3 and calls SetBoss on them. The staff effect is
 * kept in _defaultEffect so DieProcess can delete it before the base death handling runs.
 */
using UnityEngine;

using Constants;
using OBTARIX;

public class DragonuteWizard : MonsterRootBase
{
    // 떨어트리고 있는 이펙트
    protected SimpleEffect _defaultEffect;

    public DragonuteWizard()
    {

    }
    
    public override int GetEffectPathKey( string effectName )
    {
        // DragonuteWizardEffect returns 0 for an unknown name, so any positive key is used and 0
        // falls through to the base lookup. The Boss bit picks which of its two tables is
        // searched; for example, "lwr" gives different keys for boss and normal.
        int key = DragonuteWizardEffect.GetEffectPathKey( effectName, GameUtil.IsMarked( ( int )_ExistType, ( int )ActorExistType.Boss ) );
        if ( 0 < key ) {
            return key;
        }
        
        return base.GetEffectPathKey( effectName );
    }

    // 몬스터의 타입을 세팅합니다.
    protected override void SetTypes()
    {
        // Flags are OR-ed onto whatever _ExistType already holds; the Boss bit that
        // GetEffectPathKey tests is not added here.
        _ExistType |= ActorExistType.Normal;
        _ExistType |= ActorExistType.Monster;
    }

    // 에이전트 초기화
    protected override void InitNavMeshAgent()
    {
        // Base setup runs first, so the radius set on the next line replaces whatever value the
        // base left.
        base.InitNavMeshAgent();
        _NavAgentController.radius = GameUtil.GetRadius( 0.005f, this );
    }

    // 기본 파라미터 입력
    public override void InitActorParameter()
    {
        base.InitActorParameter();

        // The stored key is the same value as the first entry in DragonuteWizardSound's list.
        _damageSoundPathKey = GetDamageSoundPathKey();

        // Height grows linearly with _Scale, e.g. _Scale 2 gives 0.03; the skill 1 projectile
        // spawns at half this height.
        _Height = 0.015f * _Scale;
    }

    static public int GetDamageSoundPathKey()
    {
        return 455401;
    }

    // 메시 오브젝트 컴포넌트 초기화
    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // Without a mesh object nothing below runs, so the actor gets no shadow, no animation
        // controller and no staff effect.
        if ( _PartsController._MeshObject == null )
            return;

        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow( gameObject, 1.3f, 0, Constants.ShadowType.Default );

        // 애니메이션 컨트롤러
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        // An existing controller on the mesh is reused; one is added only when none is found.
        if ( _AnimationController == null )
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        _AnimationController.Initialize( this, "dragonute_wizard_", "SP/" + "Characters/" + "Monster/Dragonute_Wizard/Animation/" );

        // 기본 이펙트
        Transform targetTransform = GameUtil.FindTransformByName( transform, "weapon_R" );
        // If the bone is not found, the staff effect is not created and _defaultEffect stays null.
        if ( targetTransform != null ) {
            _defaultEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( GetEffectPathKey( "lwr" ), Constants.AssetCacheType.AssetBundleCacheAutoDelete, targetTransform );
        }
    }

    public override void DieProcess()
    {
        // The effect is deleted by its hash code and the field is cleared, so a second DieProcess
        // call skips this block.
        if ( _defaultEffect != null ) {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _defaultEffect.GetHashCode(), 0 );
            _defaultEffect = null;
        }

        base.DieProcess();
    }

    protected override void InitCommonState()
    {
        // The global state is set first; every following state is stored under the ObjectState key
        // passed to AddState.
        _StateMachine.SetGlobalState( new DragonuteWizardGlobalState( this ) );

        // Idle 상태
        DragonuteWizardIdleState idleState = new DragonuteWizardIdleState( this );
        _StateMachine.AddState( ObjectState.ActorIdle, idleState );

        // Patrol 상태
        DragonuteWizardPatrolState patrolState = new DragonuteWizardPatrolState( this );
        _StateMachine.AddState( ObjectState.ActorPatrol, patrolState );

        // PrepareCombat 상태
        DragonuteWizardPrepareCombatState prepareCombatState = new DragonuteWizardPrepareCombatState( this );
        _StateMachine.AddState( ObjectState.ActorPrepareCombat, prepareCombatState );

        // 도착위치까지 이동 상태
        DragonuteWizardMoveToPositionState moveToPositionState = new DragonuteWizardMoveToPositionState( this );
        _StateMachine.AddState( ObjectState.ActorMoveToPosition, moveToPositionState );

        // Chase 상태
        DragonuteWizardChaseState chaseState = new DragonuteWizardChaseState( this );
        _StateMachine.AddState( ObjectState.ActorChase, chaseState );

        // DetourChase 상태
        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState( this );
        _StateMachine.AddState( ObjectState.ActorDetourChase, detourChaseState );

        // 다음 액션 생각 상태
        DragonuteWizardNextActionThinkState nextActionThinkState = new DragonuteWizardNextActionThinkState( this );
        _StateMachine.AddState( ObjectState.ActorNextActionThink, nextActionThinkState );

        // 후퇴 상태
        DragonuteWizardRunAwayState runAwayState = new DragonuteWizardRunAwayState( this );
        _StateMachine.AddState( ObjectState.ActorRunAway, runAwayState );

        // 스킬액션1 상태 INIT
        if ( IsVaildSkillCode( _ObjectCode, "monster_skill1_code" ) ) {
            DragonuteWizardSkillActionState skillAction1 = new DragonuteWizardSkillActionState( this );
            _StateMachine.AddState( ObjectState.ActorSkillAction, skillAction1 );
            skillAction1.SetActionValue( new System.Object[] {
                GetSkillInfo( "monster_skill1_code" ), GameUtil.GetBuffs( ( int )SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "monster_skill1_code" ), this )
            } );
        }

        // 스킬액션4 상태 INIT
        if ( IsVaildSkillCode( _ObjectCode, "monster_skill4_code" ) ) {
            DragonuteWizardSkillAction4State skillAction4 = new DragonuteWizardSkillAction4State( this );
            _StateMachine.AddState( ObjectState.ActorSkillAction4, skillAction4 );
            skillAction4.SetActionValue( new System.Object[] {
                GetSkillInfo( "monster_skill4_code" ), GameUtil.GetBuffs( ( int )SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "monster_skill4_code" ), this )
            } );
        }

        // 다음 액션으로 넘어가기 전 딜레이
        DragonuteWizardAttackDelayState attackDelayState = new DragonuteWizardAttackDelayState( this );
        _StateMachine.AddState( ObjectState.ActorAttackDelay, attackDelayState );

        // 데미지를 입었을 때 상태
        DragonuteWizardDamagedState damagedState = new DragonuteWizardDamagedState( this );
        _StateMachine.AddState( ObjectState.ActorDamaged, damagedState );

        // 스폰위치로 돌아가는 상태
        DragonuteWizardReturnToSpawnPosState returnToSpawnPosState = new DragonuteWizardReturnToSpawnPosState( this );
        _StateMachine.AddState( ObjectState.ActorReturnPosition, returnToSpawnPosState );

        // 스턴 상태
        DragonuteWizardStunState stunState = new DragonuteWizardStunState( this );
        _StateMachine.AddState( ObjectState.ActorStun, stunState );

        // 넉백 상태(여기서만 넉백처럼 뒤로 밀림)
        DragonuteWizardKnockBackState knockBackState = new DragonuteWizardKnockBackState( this );
        _StateMachine.AddState( ObjectState.ActorKnockBack, knockBackState );

        // 사망 상태
        DragonuteWizardDieState dieState = new DragonuteWizardDieState( this );
        _StateMachine.AddState( ObjectState.ActorDie, dieState );

        

        // -- 몬스터 상태 --
        // 마그넷 상태
        MonsterMagnetState magnetState = new MonsterMagnetState( this );
        _StateMachine.AddState( ObjectState.ActorMagnet, magnetState );
        // 스톤 상태
        MonsterStoneState stoneState = new MonsterStoneState( this );
        _StateMachine.AddState( ObjectState.ActorStone, stoneState );
        // 얼음 상태
        MonsterFrozenState frozenState = new MonsterFrozenState( this );
        _StateMachine.AddState( ObjectState.ActorFrozen, frozenState );
        // 공포 상태
        MonsterFearState fearState = new MonsterFearState( this );
        _StateMachine.AddState( ObjectState.ActorFear, fearState );
        // 잠재움 상태
        MonsterSleepState sleepState = new MonsterSleepState( this );
        _StateMachine.AddState( ObjectState.ActorSleep, sleepState );
        // -- 몬스터 상태 --

        ChangeState( ObjectState.ActorIdle, true );
    }

    // Elite 상태도 있고 Boss 상태도 있는 드라곤웨이브는 StateMachine 초기화가 2번 되지 않도록 한번 빼논 상태
    public override void InitStateMachine()
    {
        // The shared states and the idle switch come first; only skills 2 and 3 are added in this
        // method.
        InitCommonState();
        // 스킬액션2 상태 INIT
        if ( IsVaildSkillCode( _ObjectCode, "monster_skill2_code" ) ) {
            DragonuteWizardSkillAction2State skillAction2 = new DragonuteWizardSkillAction2State( this );
            _StateMachine.AddState( ObjectState.ActorSkillAction2, skillAction2 );
            skillAction2.SetActionValue( new System.Object[] {
                GetSkillInfo( "monster_skill2_code" ), GameUtil.GetBuffs( ( int )SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "monster_skill2_code" ), this )
            } );
            // SetBoss is called whenever this state is created, whatever the actor's Boss bit is.
            skillAction2.SetBoss();
        }

        // 스킬액션3 상태 INIT
        if ( IsVaildSkillCode( _ObjectCode, "monster_skill3_code" ) ) {
            DragonuteWizardSkillAction3State skillAction3 = new DragonuteWizardSkillAction3State( this );
            _StateMachine.AddState( ObjectState.ActorSkillAction3, skillAction3 );
            skillAction3.SetActionValue( new System.Object[] {
                GetSkillInfo( "monster_skill3_code" ), GameUtil.GetBuffs( ( int )SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "monster_skill3_code" ), this )
            } );
            skillAction3.SetBoss();
        }
    }

    // 몬스터 경직에 쓰이는 타격범위
    protected override float GetHpbarRatio()
    {
        // Returns a fixed 0.7 for the base class to use.
        return 0.7f;
    }

    // 몬스터 스킬 애니메이션 이름
    public override string GetSkillAnimationName( int skillNum )
    {
        string animationName = string.Empty;

        // Numbers 1 to 3 map to _atk01, _atk02 and _atk03; any other number, including 4, returns
        // an empty string.
        switch ( skillNum ) {
            case 1:
                animationName = _atk01;
                break;
            case 2:
                animationName = _atk02;
                break;
            case 3:
                animationName = _atk03;
                break;
        }

        return animationName;
    }
}
