/*
 * Runs one hit of the knight's basic attack combo. Enter picks a target and faces it, plays the
 * body clip and the matching effect clip for the current combo count, and opens the combo input
 * window. Update steers, lifts the playback freeze, counts down the clip time and then switches to
 * the auto or actor attack-delay state. OnMessage queues the next hit or switches to a skill on
 * input. On animation Attack events it applies damage, freezes playback when a shattering object
 * is struck, and shakes the camera. On the final combo hit, super armor and a raised avoidance
 * priority are set, and Leave undoes them.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserKnightAttackState : UserPlayerAttackState
{
    #region member

    /// <summary>
    /// SetActionValue sets this flag. When it is true, Enter restarts the combo at hit 1.
    /// ResetValue sets it back to true, so a false lasts for only one Enter.
    /// </summary>
    protected bool _isResetCount = true; // 외부에서 true-1, false 누적카운팅 임시설계 Count + 1 하지 않음.

    /// <summary>
    /// Countdown set only on the final combo hit. When it crosses zero in Update, AttackShock fires
    /// once. Setting it to -1 cancels a pending shock.
    /// </summary>
    protected float _shockTime; // 누적된경직
    /// <summary>
    /// Remaining play time returned by the animation controller's Play. Update counts it down and
    /// leaves the state when it reaches zero.
    /// </summary>
    protected float _attackAniTime; // 기본 애니매이션
    /// <summary>
    /// Added to the base shake amount in AttackShock. ResetValue zeroes it, and nothing in this
    /// class raises it.
    /// </summary>
    protected float _addForce; // 카메라 충격량 주는값 
    /// <summary>
    /// True while playback is frozen after hitting a shattering object. It blocks a second freeze
    /// in the same hit until Update lifts the first one.
    /// </summary>
    protected bool _isSpasticity = false; //  경직

    /// <summary>
    /// Makes AddAttackCount run once per Enter, even when the clip raises several Attack events.
    /// </summary>
    protected bool _isAddCount = false;
    /// <summary>
    /// The owner as a KnightBase. It is used for the attack effect, super armor and nav agent
    /// access.
    /// </summary>
    protected KnightBase _knight;
    /// <summary>
    /// Cleared by the MovingEnd animation event, after which Update stops turning the knight.
    /// </summary>
    protected bool _isRotate = true;
    #endregion member

    #region init

    public UserKnightAttackState( Player owner )
    : base( owner )
    {
        if ( _knight == null )
        {
            // The `as` cast gives null when the owner is not a KnightBase.
            _knight = ( ( object ) owner ) as KnightBase;
        }
        // In MyVillage no attack effect is created; Enter and the hit-stop skip a missing one.
        if ( SingletonGameObjectBase< SceneManager >.Instance._CurrentSceneType == SceneType.MyVillage ) return;
        if ( _knight._AttackEffect == null )
        {
            // The effect is parented to the owner's transform and starts on its idle clip until
            // Enter plays an attack clip on it.
            _knight.SetAttackEffect( SingletonGameObjectBase< EffectManager >.Instance.CreateEffect( _owner.GetEffectPathKey( "default" ), "AssetBundleCacheAutoDelete", _owner.transform ) );
            if ( _knight._AttackEffect != null && _knight._AttackEffect.animation != null )
            {
                _knight._AttackEffect.animation.Play( "knight_idle_effect" );
            }
        }
    }

    #endregion init

    #region public override

    /// <summary>
    /// Only a bool in the first argument is used. Any other type leaves _isResetCount as it was.
    /// </summary>
    public override void SetActionValue( params object[] args )
    {
        if ( args[0] is bool )
        {
            _isResetCount = ( bool ) args[0];
        }
    }

    /// <summary>
    /// Clears all per-hit state. Enter calls it after reading _isResetCount, and the skill switch
    /// in OnMessage calls it before leaving.
    /// </summary>
    private void ResetValue()
    {
        _owner._isNextAttack = false;
        _attackAniTime = 0.0f;
        _isResetCount = true;
        _shockTime = 0.0f;
        _addForce = 0.0f;
        _isSpasticity = false;
        _isAddCount = false;
        _isRotate = true;
    }

    /// <summary>
    /// -1 means no priority was saved. Leave restores super armor and priority only when a value is
    /// held here.
    /// </summary>
    protected int _orgAvoidancePriority = -1;

    public override void Enter()
    {
        base.Enter();
        _knight.ResetAttackEffect();

        // When no target is found, the previously selected object is kept.
        var positionInfo = _owner.CorrectPlayerAngle();
        if ( positionInfo != null && positionInfo._selectObj != null )
        {
            _selectObject = positionInfo._selectObj;
        }
        RotateSelectObj();

        // Example: with attack speed 2 this becomes 0.5, and the final-hit shock is scheduled 0.64
        // × 0.5 = 0.32 s after Enter.
        float atkTimeForMin = 1f;
        atkTimeForMin /= _owner._AtkSpeed;
        _owner._MoveController.Stop();

        // Must run before ResetValue, which sets _isResetCount back to true.
        if ( _isResetCount )
        {
            _owner._CurAttackCount = 1;  //1st Attack
        }

        ResetValue();
        // Example: combo count 3 plays "attack_003". The returned duration becomes the countdown
        // Update uses.
        _attackAniTime = _owner._AnimationController.Play
        (
            GameUtil.MakeString( "attack_", _owner._CurAttackCount.ToString( "000" ) ),
            _owner._AtkSpeed,
            WrapMode.Once, false
        );

        float startInputTime = _attackAniTime;
        // The window is placed around the clip's end. Example: duration 0.8, before 0.2 and after
        // 0.1 give bounds 0.6 and 0.9.
        SingletonGameObjectBase< InputController >.Instance.StartInputAllowCheck( startInputTime - _owner._beforeComboAllowTime, startInputTime + _owner._afterComboAllowTime );
        
        // player effect
        string attackEffectClip = GameUtil.MakeString( "knight_atk", _owner._CurAttackCount.ToString( "00" ), "_effect" );
        // The effect clip uses two digits, so count 3 gives "knight_atk03_effect". Its speed
        // tracks attack speed so it stays in step with the body clip.
        if ( _knight._AttackEffect != null && _knight._AttackEffect.animation != null )
        {
            _knight._AttackEffect.animation[attackEffectClip].speed = _owner._AtkSpeed;
            _knight._AttackEffect.animation[attackEffectClip].wrapMode = WrapMode.Once;
            _knight._AttackEffect.animation.clip = _knight._AttackEffect.animation.GetClip( attackEffectClip );
            _knight._AttackEffect.animation.Play();
        }

        // Uses the same end time as the input window above.
        _owner.SetNextComboTime( startInputTime + _owner._afterComboAllowTime );
        // Only the final combo hit schedules the shock, sets super armor and saves the agent's
        // avoidance priority before setting it to 5.
        if ( _owner._CurAttackCount == _owner._MaxAttackCount )
        {
            _shockTime = 0.64f * atkTimeForMin;
            _knight.SetSuperArmor( true );

            _orgAvoidancePriority = _knight._NavAgentController._Agent.avoidancePriority;
            _knight._NavAgentController._Agent.avoidancePriority = 5;
        }
    }

    #region update
    public override void Update()
    {
        base.Update();
        // Rotation happens only while allowed and not frozen. MoveInputProcess reports whether
        // move input was present, and without it the knight faces the selected object.
        if ( _isRotate && _owner._SpasticityTime <= 0.0f )
        {
            bool isInput = _owner.MoveInputProcess(() => { NetProxy.ObjectProxy.Direction( _owner ); });
            if (isInput == false)
            {
                RotateSelectObj();
            }
        }

        // Once the freeze time has run out, body and effect playback return to attack speed.
        if ( _isSpasticity && _owner._SpasticityTime <= 0.0f )
        {
            _isSpasticity = false;

            _owner._AnimationController.SetCureentClipSpeed( _owner._AtkSpeed );
            if ( _knight._AttackEffect != null )
            {
                _knight._AttackEffect.SetAnimationSpeed( _owner._AtkSpeed );
            }
        }

        if ( _owner._SpasticityTime <= 0.0f )
        {
            if ( _attackAniTime > 0.0f )
            {
                // The remaining time counts down only while playback is not frozen, so frozen
                // playback delays the switch to the delay state.
                if ( _owner._AnimationController.GetAnimaionSpeed() > 0.0f )
                {
                    _attackAniTime -= Time.deltaTime;
                }
            }
            else
            {
                // The delay state follows the current auto-play mode.
                if ( SingletonBase< GameInfo >.Instance._autoPlayType == AutoPlayType.Auto )
                {
                    _owner.ChangeState( Constants.ObjectState.AutoPlayerAttackDelay, true );
                }
                else
                {
                    _owner.ChangeState( Constants.ObjectState.ActorAttackDelay, true );
                }
            }
        }

        // This countdown runs even during a freeze, unlike the clip countdown above.
        if ( _shockTime > 0.0f )
        {
            _shockTime -= Time.deltaTime;

            if ( _shockTime <= 0.0f )
            {
                AttackShock();
            }
        }
    }
    #endregion update

    public void AttackShock()
    {
        SingletonBase< CameraManager >.Instance._mainCamera.SetCameraShakeOption( 0.001f + _addForce, 0.01f );
        SingletonBase< CameraManager >.Instance._mainCamera.StartShake( 0.05f, ShakeOption.Randomize );
    }

    /// <summary>
    /// Returns true when the event is handled here. Otherwise it falls through to the base state.
    /// </summary>
    public override bool OnMessage( object senderObj, BaseEvent evt )
    {
        if ( evt == null ) return false;
        var evtProcess = false;
        switch ( evt._commonEventType )
        {
        case CommonEventType.InputActionEvent:
        {
            var ev = evt as InputActionEvnet;
            if ( ev != null )
            {
                // Action code 1 sets the next-attack flag only while the input window is open and
                // the owner allows another combo. Otherwise the event goes to the base.
                if ( ev._actionCode == 1 )
                {
                    if ( SingletonGameObjectBase< InputController >.Instance._IsInputAllow
                        && 
                        _owner.IsEnabledNextCombo()
                       )
                    {
                        _owner._isNextAttack = true;
                        evtProcess = true;
                    }
                }
                else
                {
                    // Any other code is tried as a skill. It is marked handled even when
                    // SetUsingSkill refuses it, so the base never sees it.
                    if ( _owner.SetUsingSkill( ev._actionCode ) )
                    {
                        ResetValue();

                        // KnightRollSkill keeps the current combo count, while every other skill
                        // restarts it at 1.
                        if ( !( _owner._CurUsingSkill is KnightRollSkill ) )
                        {
                            _owner._CurAttackCount = 1;
                        }

                        if ( SingletonBase< GameInfo >.Instance._autoPlayType == AutoPlayType.Auto)
                        {
                            _owner.ChangeState( Constants.ObjectState.AutoPlayerSkillAction, true );
                            return true;
                        }
                        else
                        {
                            _owner.ChangeState( Constants.ObjectState.ActorSkillAction, true );
                            return true;
                        }
                    }
                    evtProcess = true;
                }
            }
        }
        break;
        case CommonEventType.AnimationEvent:
        {
            var ev = evt as AnimationEvent;
            switch ( ev._AniEventType )
            {
            // Animation movement has finished, so Update stops steering.
            case AnimationEventType.MovingEnd:
                _isRotate = false;
                break;
            case AnimationEventType.Attack:
                if(_isAddCount == false)
                {
                    _isAddCount = true;
                    _owner.AddAttackCount( 1 );
                }


                var defaultAttackList = _owner.GetAttackDamage(ev._KeyIndex);

                for (int i = 0; i < defaultAttackList.Count; i++)
                {
                    // Damage entries with this buff code get the owner's current position as their
                    // target position.
                    if (defaultAttackList[i]._BuffCode == 330130016)
                    {
                        defaultAttackList[i]._TargetPos = _owner.transform.position;
                    }
                }

               var count = defaultAttackList.Count;
               for ( int i = 0; i < count; ++i )
               {
                   var buffEvent = defaultAttackList[ i ];
                   // Only damage buffs are searched for shattering targets.
                   if ( Buff.IsDamageBuff( buffEvent._BuffCode ) )
                   {
                       List< ObjectBase > objList = null;
                        // Key indexes 1, 2 and 4 search from just behind the owner along its
                        // facing. Indexes 5 and 6 start 40% of the buff's reach behind, so a reach
                        // of 5 starts 2 units back.
                        switch (ev._KeyIndex)
                        {
                            case 1:
                            case 2:
                            case 4:
                                objList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(
                                        buffEvent,
                                        _owner.transform.position - _owner.transform.forward * 0.01f, _owner.transform.forward);
                                break;
                            case 5:
                            case 6:
                                objList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(
                                        buffEvent,
                                        _owner.transform.position - _owner.transform.forward * buffEvent._BuffReach * 0.4f, _owner.transform.forward);
                                break;
                            default:
                                objList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buffEvent);
                                break;
                        }
                        
                       var isExistFocus = false;
                       var focusCount = objList.Count;
                       for ( int j = 0; j < focusCount; ++j )
                       {
                           var obj = objList[ j ];
                           if ( obj is IShatteringObject )
                           {
                               isExistFocus = true;
                               break;
                           }
                       }

                       // The first shattering target in a hit stops the input check, sets the
                       // freeze time and zeroes body and effect speed. Update undoes this once the
                       // freeze time expires.
                       if ( isExistFocus && _isSpasticity == false )
                       {
                           _isSpasticity = true;
                           SingletonGameObjectBase< InputController >.Instance.StopInputCheck();
                           _owner._SpasticityTime = Constants.KnightDefaultAttack.ObjectSpasticityTime;
                           _owner._AnimationController.SetCureentClipSpeed( 0.0f );
                           if ( _knight._AttackEffect != null )
                           {
                               _knight._AttackEffect.SetAnimationSpeed( 0.0f );
                           }
                       }

                   }
               }

               // Targets are gathered per buff with the same origin rules as the search above.
               // Duplicates are dropped with Contains, so each object appears once.
               List< ObjectBase > actionList = null;
               switch (ev._KeyIndex)
               {
                   case 1:
                   case 2:
                   case 4:
                        actionList = new List<ObjectBase>();

                        for (int i = 0, max = defaultAttackList.Count; i < max; i++)
                        {
                            var getList =
                                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff(
                                    defaultAttackList[i],
                                    _owner.transform.position - _owner.transform.forward * 0.01f, _owner.transform.forward);
                            for (int j = 0, cnt = getList.Count; j < cnt; j++)
                            {
                                if (actionList.Contains(getList[j]) == false)
                                    actionList.Add(getList[j]);
                            }
                        }
                        break;
                   case 5:
                   case 6:
                       actionList = new List<ObjectBase>();
                       for (int i = 0, max = defaultAttackList.Count; i < max; i++)
                       {
                           var getList =
                               SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff(
                                   defaultAttackList[i],                                   
                                   _owner.transform.position - _owner.transform.forward * (defaultAttackList[i]._BuffReach * 0.4f), _owner.transform.forward);

                           for (int j = 0, cnt = getList.Count; j < cnt; j++)
                           {
                               if (actionList.Contains(getList[j]) == false)
                                   actionList.Add(getList[j]);
                           }
                       }

                       break;
                   default:
                        actionList = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(defaultAttackList);
                       break;
               }

               // Any target hit shakes the camera. Key indexes 5 and 6 also cancel a pending
               // final-hit shock.
               if ( actionList.Count > 0 )
               {
                   switch ( ev._KeyIndex )
                   {
                       case 5:
                       case 6:
                           _shockTime = -1f;
                           break;
                   }
                   ShakeCamera();
               }

                evtProcess = true;
                break;
            }
        }
        break;
        }
        if ( !evtProcess ) return base.OnMessage( senderObj, evt );
        return evtProcess;
    }

    /// <summary>
    /// The effect goes back to its idle clip before the base Leave runs. Super armor and avoidance
    /// priority are restored only if Enter saved them.
    /// </summary>
    public override void Leave()
    {
        _owner.isAttackInputUpdate = true;
        _owner._MoveController.Stop();
        if ( _knight._AttackEffect != null && _knight._AttackEffect.animation != null )
        {
            _knight._AttackEffect.animation.Play( "knight_idle_effect" );
        }
        
        base.Leave();

        if ( _orgAvoidancePriority != -1 )
        {
            _knight.SetSuperArmor( false );
            _knight._NavAgentController._Agent.avoidancePriority = _orgAvoidancePriority;
            _orgAvoidancePriority = -1;
        }
    }
    #endregion public override
}
