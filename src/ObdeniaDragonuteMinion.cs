/*
 * Sets up a minion actor for the Obdenia variant. Effect keys come from DragonuteMinionEffect's
 * boss or normal table, with a base fallback. The mesh gets a shadow and an animation controller.
 * The state machine receives the generic monster states, skills 1 to 3 when the data table has
 * codes for them, an Obdenia chase state, a ready-order state and an armor-break state. Unlike the
 * idle start used by the wizard, InitStateMachine ends by switching to ActorReadyOrder. Subclasses
 * that add states after calling this InitStateMachine do so after that switch.
 */
using UnityEngine;
using Constants;
using OBTARIX;

/// <summary>
/// Minion that registers the shared monster states plus Obdenia order states, and starts in the
/// ready-order state instead of idle.
/// </summary>
public class ObdeniaDragonuteMinion : ObdeniaMonsterRootBase
{
    public ObdeniaDragonuteMinion()
    {
    }

    public override int GetEffectPathKey( string effectName )
    {
        // A positive key from DragonuteMinionEffect is used; 0 falls back to the base lookup. The
        // Boss bit in _ExistType picks the table.
        int key = DragonuteMinionEffect.GetEffectPathKey( effectName, GameUtil.IsMarked( ( int )_ExistType, ( int )ActorExistType.Boss ) );
        if ( 0 < key ) {
            return key;
        }

        return base.GetEffectPathKey( effectName );
    }

    // 몬스터의 타입을 세팅합니다.
    protected override void SetTypes()
    {
        // Adds only Normal and Monster; the elite subclass replaces this method instead of
        // extending it.
        _ExistType |= ActorExistType.Normal;
        _ExistType |= ActorExistType.Monster;
    }

    // 에이전트 초기화
    protected override void InitNavMeshAgent()
    {
        // Keeps the base agent setup unchanged, unlike the wizard, which resizes the radius.
        base.InitNavMeshAgent();
    }


    // 메시 오브젝트 컴포넌트 초기화
    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // With no mesh object there is no shadow and no animation controller.
        if ( _PartsController._MeshObject == null )
            return;

        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow( gameObject, 1.8f, 0f, Constants.ShadowType.Default );

        // 애니메이션 컨트롤러
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        // An existing controller on the mesh is reused; one is added only when none is found.
        if ( _AnimationController == null )
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

        _AnimationController.Initialize( this, "kobold_soldier_", "Characters/" + "Monster/Kobold_soldier/Animation/" );
    }

    // 기본 파라미터 입력
    public override void InitActorParameter()
    {
        base.InitActorParameter();

        _damageSoundPathKey = GetDamageSoundPathKey();

        // Height is 0.015 times _Scale, e.g. _Scale 1.5 gives 0.0225.
        _Height = 0.015f * _Scale;
    }

    static public int GetDamageSoundPathKey()
    {
        return 455401;
    }

    // 상태 패턴 초기화
    public override void InitStateMachine()
    {
        // The global state is set before any regular state is added.
        _StateMachine.SetGlobalState( new DragonuteMinionGlobalState( this ) );

        // Idle 상태
        DragonuteMinionIdleState idleState = new DragonuteMinionIdleState( this );
        _StateMachine.AddState( ObjectState.ActorIdle, idleState );

        // Patrol 상태
        DragonuteMinionPatrolState patrolState = new DragonuteMinionPatrolState( this );
        _StateMachine.AddState( ObjectState.ActorPatrol, patrolState );

        // PrepareCombat 상태
        DragonuteMinionPrepareCombatState prepareCombatState = new DragonuteMinionPrepareCombatState( this );
        _StateMachine.AddState( ObjectState.ActorPrepareCombat, prepareCombatState );

        // 스폰 위치까지 이동 상태
        DragonuteMinionMoveToPositionState moveToPositionState = new DragonuteMinionMoveToPositionState( this );
        _StateMachine.AddState( ObjectState.ActorMoveToPosition, moveToPositionState );

        // 스킬액션1 상태 INIT
        if ( IsVaildSkillCode( _ObjectCode, "monster_skill1_code" ) ) {
            DragonuteMinionSkillActionState skillAction1 = new DragonuteMinionSkillActionState( this );
            _StateMachine.AddState( ObjectState.ActorSkillAction, skillAction1 );
            skillAction1.SetActionValue( new System.Object[]{
                GetSkillInfo( "monster_skill1_code" ),
                GameUtil.GetBuffs( ( int )SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "monster_skill1_code" ), this )
            } );
        }
        // 스킬액션2 상태 INIT
        if ( IsVaildSkillCode( _ObjectCode, "monster_skill2_code" ) ) {
            DragonuteMinionSkillAction2State skillAction2 = new DragonuteMinionSkillAction2State( this );
            _StateMachine.AddState( ObjectState.ActorSkillAction2, skillAction2 );
            skillAction2.SetActionValue( new System.Object[] {
                GetSkillInfo( "monster_skill2_code" ),
                GameUtil.GetBuffs( ( int )SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "monster_skill2_code" ), this )
            } );
        }
        // 스킬액션3 상태 INIT
        if ( IsVaildSkillCode( _ObjectCode, "monster_skill3_code" ) ) {
            DragonuteMinionSkillAction3State skillAction3 = new DragonuteMinionSkillAction3State( this );
            _StateMachine.AddState( ObjectState.ActorSkillAction3, skillAction3 );
            skillAction3.SetActionValue( new System.Object[] {
                GetSkillInfo( "monster_skill3_code" ),
                GameUtil.GetBuffs( ( int )SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "monster_skill3_code" ), this )
            } );
        }

        // 다음 액션으로 넘어가기 전 딜레이
        DragonuteMinionAttackDelayState attackDelayState = new DragonuteMinionAttackDelayState( this );
        _StateMachine.AddState( ObjectState.ActorAttackDelay, attackDelayState );

        // 데미지를 입었을 때 상태
        DragonuteMinionDamagedState damagedState = new DragonuteMinionDamagedState( this );
        _StateMachine.AddState( ObjectState.ActorDamaged, damagedState );

        // 넉백 상태(여기서만 넉백처럼 뒤로 밀림)
        DragonuteMinionKnockBackState knockBackState = new DragonuteMinionKnockBackState( this );
        _StateMachine.AddState( ObjectState.ActorKnockBack, knockBackState );

        // 스턴 상태
        DragonuteMinionStunState stunState = new DragonuteMinionStunState( this );
        _StateMachine.AddState( ObjectState.ActorStun, stunState );

        // 스폰위치로 돌아가는 상태
        DragonuteMinionReturnToSpawnPosState returnToSpawnPosState = new DragonuteMinionReturnToSpawnPosState( this );
        _StateMachine.AddState( ObjectState.ActorReturnPosition, returnToSpawnPosState );

        // 사망 상태
        DragonuteMinionDieState dieState = new DragonuteMinionDieState( this );
        _StateMachine.AddState( ObjectState.ActorDie, dieState );

        // 다음 액션 생각 상태
        DragonuteMinionNextActionThinkState nextActionThinkState = new DragonuteMinionNextActionThinkState( this );
        _StateMachine.AddState( ObjectState.ActorNextActionThink, nextActionThinkState );

        // -- 몬스터 미니언 스테이트 --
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
        // Chase 상태
        ObdeniaDragonuteMinionChaseState chaseState = new ObdeniaDragonuteMinionChaseState( this );
        _StateMachine.AddState( ObjectState.ActorChase, chaseState );
        // DetourChase 상태
        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState( this );
        _StateMachine.AddState( ObjectState.ActorDetourChase, detourChaseState );
        // Obdenia 홀드패턴 중인 몬스터에게만 전달되는 명령 대기 상태
        ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState( this );
        // Registered here so that the closing ChangeState has a state under this key.
        _StateMachine.AddState( ObjectState.ActorReadyOrder, readyOrderState );
        // -- 몬스터 미니언 스테이트 --
        // -- 몬스터 보스 스테이트 --
        // 갑옷 제거 상태
        MonsterArmorBreaked armorBreaked = new MonsterArmorBreaked( this );
        // The armor-break state is added for this minion as well, under ActorArmorBreak.
        _StateMachine.AddState( ObjectState.ActorArmorBreak, armorBreaked );

        // -- 몬스터 보스 스테이트 --

        // ------------------Obdenia 몬스터 스테이트---------------
        ChangeState( ObjectState.ActorReadyOrder, true ); // 요걸 붙여줌으로서 확장을 완성 했습니다.
        // ------------------Obdenia 몬스터 스테이트-----------------
    }

    // 몬스터 경직에 쓰이는 타격범위
    protected override float GetHpbarRatio()
    {
        return 0.7f;
    }


    // 몬스터 스킬 애니메이션 이름
    public override string GetSkillAnimationName( int skillNum )
    {
        string animationName = string.Empty;

        // Only 1 and 2 map to animations; skill 3 or any other number returns an empty string.
        switch ( skillNum ) {
            case 1:
                animationName = _atk01;
                break;
            case 2:
                animationName = _atk02;
                break;
        }

        return animationName;
    }
}
