/*
 * Defines this monster's states. Most of them subclass the generic monster states unchanged, while
 * the skill 1 state spawns a projectile on the attack animation event. The Wave classes drive
 * projectile objects. The global state counts damage buffs against _LifeCount. The play state
 * repeats a self-attack on a timer and counts down a lifetime in seconds. The moving variant
 * travels along _MoveDirection and ends after _LifeValue of distance. Both play states send the
 * projectile to CommonEnd when the spawner is missing or dead, and on each attack animation event
 * they distribute buffs from a cloned list at an offset point.
 */
using UnityEngine;
using Constants;
using Proj;

/// <summary>
/// 드래곤 위자드 Global 상태
/// </summary>
public class DragonuteWizardGlobalState : MonsterGlobalState
{
    public DragonuteWizardGlobalState( MonsterRootBase owner ) : base( owner ) { }
}

/// <summary>
/// 드래곤 위자드 Idle 상태
/// </summary>
public class DragonuteWizardIdleState : MonsterIdleState
{
    public DragonuteWizardIdleState( MonsterRootBase owner ) : base( owner ) { }
}

/// <summary>
/// 드래곤 위자드 Patrol 상태
/// </summary>
public class DragonuteWizardPatrolState : MonsterPatrolState
{
    public DragonuteWizardPatrolState( MonsterRootBase owner ) : base( owner ) { }
}

/// <summary>
/// 드래곤 위자드 PrepareCombat 상태
/// </summary>
public class DragonuteWizardPrepareCombatState : MonsterPrepareCombatState
{
    public DragonuteWizardPrepareCombatState( MonsterRootBase owner ) : base( owner ) { }
}

/// <summary>
/// 드래곤 위자드 도착위치로 이동 상태
/// </summary>
public class DragonuteWizardMoveToPositionState : MonsterMoveToPositionState
{
    public DragonuteWizardMoveToPositionState( MonsterRootBase owner ) : base( owner ) { }
}

/// <summary>
/// 드래곤 위자드 Chase 상태
/// </summary>
public class DragonuteWizardChaseState : MonsterChaseState
{
    public DragonuteWizardChaseState( MonsterRootBase owner ) : base( owner ) { }
}

/// <summary>
/// 드래곤 위자드 다음 액션 생각 상태
/// </summary>
public class DragonuteWizardNextActionThinkState : MonsterNextActionThinkState
{
    public DragonuteWizardNextActionThinkState( MonsterRootBase owner ) : base( owner ) { }
}

/// <summary>
/// 드래곤 위자드 후퇴 상태
/// </summary>
public class DragonuteWizardRunAwayState : MonsterRunAwayState
{
    public DragonuteWizardRunAwayState( MonsterRootBase owner ) : base( owner ) { }
}

/// <summary>
/// 드래곤 위자드 Skill1 상태
/// </summary>
public class DragonuteWizardSkillActionState : MonsterSkillStateBase
{
    /// <summary>
    /// Starts true and is set to false when the attack event spawns the projectile.
    /// </summary>
    protected bool _isLookAt = true;

    public DragonuteWizardSkillActionState( MonsterRootBase owner ) : base( owner ) { }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName( 1 );
    }

    public override void Enter()
    {
        base.Enter();
    }
    
    public override void Update()
    {
        base.Update();
    }
    
    public override void Leave()
    {
        base.Leave();
        // Movement is stopped after the base Leave has run.
        _owner._MoveController.Stop();
    }

    public override bool OnMessage( object senderObj, BaseEvent evt )
    {
        bool eventProcessed = false;

        // Only the Attack animation event is handled here; every other message goes to the base
        // handler.
        switch ( evt._commonEventType ) {
            case CommonEventType.AnimationEvent: // 애니메이션 이벤트가 발생
                var animationEvent = ( evt as AnimationEvent );
                switch ( animationEvent._AniEventType ) {
                    case AnimationEventType.Attack: {
                            // 보는 방향 고정
                            _isLookAt = false;

                            // 매직볼 상태 생성
                            StateMachine<ObjectState, object> projectileStateMachine = new StateMachine<ObjectState, object>();
                            // Each projectile gets its own new state machine, with ready, move and
                            // finish states under the common keys.
                            projectileStateMachine.AddState( ObjectState.CommonStart, new ProjectileReadyState() );
                            projectileStateMachine.AddState( ObjectState.CommonMove, new ProjectileMoveState() );
                            projectileStateMachine.AddState( ObjectState.CommonEnd, new ProjectileFinish2State() );

                            // 캐릭터 보는 방향 앞쪽에서 나가도록 보정을 한다.
                            float correctionLength = 0.016f;
                            // Spawn height is half the owner's height, e.g. _Height 0.015 gives
                            // 0.0075.
                            float height = _owner._Height * 0.5f;

                            // 투사체 컴포넌트 구성
                            ProjectileInfo projectileInfo = GameUtil.GetDefaultProjectileInfo( _owner, _BuffEvents );
                            projectileInfo._ExplosionEffectPathKey = _owner.GetEffectPathKey( "1" );
                            // _LifeValue is reduced by the same 0.016 that the start point is
                            // moved forward.
                            projectileInfo._LifeValue -= correctionLength;
                            // Forward is flattened to the XZ plane before normalising, so a tilted
                            // owner still pushes the start point horizontally.
                            Vector3 workPos = _owner.transform.position + new Vector3( _owner.transform.forward.x, 0f, _owner.transform.forward.z ).normalized * correctionLength;

                            // 투사체 추가 보정
                            workPos += Vector3.up * height;
                            // Example: an owner at the origin facing +Z with _Height 0.015 gives
                            // (0, 0, 0.016), then (0, 0.0075, 0.016), then x becomes 0.005, then z
                            // becomes 0.021.
                            workPos += _owner.transform.right.normalized * 0.005f; // 캐릭터보고 오른쪽으로
                            workPos += _owner.transform.forward.normalized * 0.005f; // 캐릭터보고 앞쪽으로

                            // 투사체 매직볼 오브젝트 생성
                            Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile( _owner.GetEffectPathKey( "1p" ), Constants.AssetCacheType.AssetBundleCacheAutoDelete, workPos, projectileInfo, projectileStateMachine );

                            // 그림자 생성
                            GameObject shadow = SingletonBase<ShadowManager>.Instance.CreateShadow( projectile.gameObject, 1f, 0, Constants.ShadowType.Projectile );
                            projectile.transform.localRotation = Quaternion.identity;
                            shadow.transform.localRotation = Quaternion.identity; // 뜬금없이 그림자가 옆으로 누워서 생기는 경우가 있어 초기화
                            Vector3 shadowPos = shadow.transform.position;
                            // The shadow is lowered to the owner's ground height instead of
                            // staying at the projectile's raised height.
                            shadowPos.y = _owner.transform.position.y;
                            shadow.transform.position = shadowPos;

                            eventProcessed = true;
                        }
                        break;
                }
                break;
        }

        if ( eventProcessed ) {
            return true;
        }
        // Unhandled messages fall back to the base skill state handling.
        return base.OnMessage( senderObj, evt );
    }
}


/// <summary>
/// DragonuteWizard Wave(회오리) GlobalState
/// </summary>
public class DragonuteWizardWaveGlobalState : BaseProjectileState
{
    protected Actor _spawner;
    protected float _length;
    protected bool _isBoss;

    public DragonuteWizardWaveGlobalState( Actor spawner )
    {
        _spawner = spawner;
    }

    public override bool OnMessage( object sender, BaseEvent evt )
    {
        // Once the projectile is in CommonEnd, every message is ignored and reported as
        // unprocessed.
        if ( _owner._StateMachine._CurrentKey == ObjectState.CommonEnd )
            return false;

        bool eventProcessed = false;

        switch ( evt._commonEventType ) {
            case CommonEventType.BuffEvent: // 버프이벤트
                {
                    var buffEvent = ( evt as BuffEvent );
                    TakeBuff( buffEvent );

                    eventProcessed = true;
                }
                break;
        }

        // Only buff events count as processed; nothing is passed to a base handler here.
        return eventProcessed;
    }

    void TakeBuff( BuffEvent buffEvent )
    {
        if ( buffEvent == null ) {
            return;
        }

        if ( Buff.IsDamageBuff( buffEvent._BuffCode ) ) {
            // Each damage buff costs one life whatever its amount; e.g. _LifeCount 3 ends the
            // projectile on the third damage buff.
            _owner._LifeCount--;
            if ( _owner._LifeCount <= 0 ) {
                _owner.ChangeState( ObjectState.CommonEnd );
            }
        }
    }
}

/// <summary>
/// DragonuteWizard Wave(회오리) PlayState
/// </summary>
public class DragonuteWizardWavePlayState : BaseProjectileState
{
    protected Actor _spawner;
    protected float _length;
    protected bool _isBoss;
    
    public DragonuteWizardWavePlayState( Actor spawner )
    {
        _spawner = spawner;
    }

    public DragonuteWizardWavePlayState( Projectile owner ) : base( owner )
    {
    }

    public void SetBoss( bool boss = false )
    {
        _isBoss = boss;
    }

    public override void Enter()
    {
        // A missing or dead spawner ends the projectile before the base Enter runs.
        if ( _spawner == null || ( _spawner != null && _spawner._IsDie ) ) {
            _owner.ChangeState( ObjectState.CommonEnd );
            return;
        }

        base.Enter();
        // The tick timer starts full, so the first self-attack comes one interval after entering.
        _owner._CurAttackTickTime = _owner._AttackTickTime;

        // _length becomes half the reach of the last damage buff in the list, e.g. reach 0.04
        // gives 0.02. Without a damage buff it keeps its previous value, which is 0 at first.
        for ( int i = 0; i < _owner._Buffs.Count; i++ ) {
            if ( Buff.IsDamageBuff( _owner._Buffs[i]._BuffCode ) ) {
                _length = _owner._Buffs[i]._BuffReach * 0.5f;
            }
        }
    }

    public override void Update()
    {
        if ( _spawner == null || ( _spawner != null && _spawner._IsDie ) ) {
            _owner.ChangeState( ObjectState.CommonEnd );
            return;
        }

        if ( 0f < _owner._CurAttackTickTime ) {
            _owner._CurAttackTickTime -= Time.deltaTime;
        }
        // This is checked after the decrement, so the frame that crosses zero attacks and refills
        // the timer.
        if ( _owner._CurAttackTickTime <= 0f ) {
            _owner._CurAttackTickTime = _owner._AttackTickTime;
            _owner.OrderSelfAttack();
        }

        // Here _LifeValue counts down in seconds of frame time, and the projectile ends at zero or
        // below.
        if ( 0f < _owner._LifeValue ) {
            _owner._LifeValue -= Time.deltaTime;
        }
        if ( _owner._LifeValue <= 0f ) {
            _owner.ChangeState( ObjectState.CommonEnd );
        }
    }

    public override bool OnMessage( object senderObj, BaseEvent evt )
    {
        bool eventProcessed = false;

        switch ( evt._commonEventType ) {
            case CommonEventType.AnimationEvent: //애니메이션 이벤트가 발생
                {
                    var animationEvent = ( evt as AnimationEvent );
                    switch ( animationEvent._AniEventType ) {
                        case AnimationEventType.Attack:
                            // 일반 공격
                            {
                                // Buffs are distributed from the list CloneBuffList returns rather
                                // than from _owner._Buffs itself.
                                var cloneBuffs = GameUtil.CloneBuffList( _owner._Buffs );
                                if ( _isBoss ) {
                                    // The hit point lies _length behind the projectile along its
                                    // negative forward axis; both branches use this same point.
                                    SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( cloneBuffs, _owner.transform.position + -_owner.transform.forward * _length );
                                }
                                else {
                                    SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( cloneBuffs, _owner.transform.position + -_owner.transform.forward * _length );
                                }
                            }
                            eventProcessed = true;
                            break;
                    }
                }
                break;
        }

        if ( !eventProcessed ) {
            return base.OnMessage( senderObj, evt );
        }
        return true;
    }
}

/// <summary>
/// DragonuteWizard Wave(회오리) MoveWavePlayState ( 이동하는 회전공격 )
/// </summary>
public class DragonuteWizardMoveWavePlayState : DragonuteWizardWavePlayState
{
    public DragonuteWizardMoveWavePlayState( Actor spawner ) : base( spawner )
    {
    }

    public DragonuteWizardMoveWavePlayState( Projectile owner ) : base( owner )
    {
    }

    /// <summary>
    /// Replaces the base Update. There is no lifetime countdown in seconds; this projectile ends by
    /// distance travelled.
    /// </summary>
    public override void Update()
    {
        if ( _spawner == null || ( _spawner != null && _spawner._IsDie ) ) {
            _owner.ChangeState( ObjectState.CommonEnd );
            return;
        }

        if ( 0f < _owner._CurAttackTickTime ) {
            _owner._CurAttackTickTime -= Time.deltaTime;
        }
        if ( _owner._CurAttackTickTime <= 0f ) {
            _owner._CurAttackTickTime = _owner._AttackTickTime;
            _owner.OrderSelfAttack();
        }

        // 이동
        _owner._PrevPosition = _owner.transform.position;
        // Position advances by speed times frame time along the normalised direction, e.g.
        // _Velocity 0.1 at 0.02 s per frame moves 0.002.
        _owner.transform.position += ( _owner._MoveDirection.normalized * _owner._Velocity * Time.deltaTime );

        // 이동거리 체크
        _owner.AddTotalMoveLength( Vector3.Distance( _owner._PrevPosition, _owner.transform.position ) );
        // Here _LifeValue is a distance: at 0.002 per frame with _LifeValue 0.05, the projectile
        // ends after 25 frames.
        if ( _owner._TotalMoveLength >= _owner._LifeValue ) {
            _owner.ChangeState( ObjectState.CommonEnd );
        }
    }

    public override bool OnMessage( object senderObj, BaseEvent evt )
    {
        bool eventProcessed = false;

        switch ( evt._commonEventType ) {
            case CommonEventType.AnimationEvent: // 애니메이션 이벤트가 발생
                {
                    var animationEvent = ( evt as AnimationEvent );
                    switch ( animationEvent._AniEventType ) {
                        case AnimationEventType.Attack: {
                                var cloneBuffs = GameUtil.CloneBuffList( _owner._Buffs );
                                if ( _isBoss ) {
                                    // Boss hits land a fixed 0.03 ahead; other hits land _length
                                    // times 2.5 ahead, e.g. _length 0.02 gives 0.05.
                                    SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( cloneBuffs, _owner.transform.position + _owner.transform.forward * 0.03f );
                                }
                                else {
                                    SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( cloneBuffs, _owner.transform.position + _owner.transform.forward * _length * 2.5f );
                                }
                            }
                            eventProcessed = true;
                            break;
                    }
                }
                break;
        }

        if ( !eventProcessed ) {
            return base.OnMessage( senderObj, evt );
        }
        return true;
    }
}
