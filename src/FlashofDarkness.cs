/*
 * Runs a channelled wizard skill that plays a start animation and begins a looping attack when the
 * StartAni animation event arrives. While channelling, Update fires an Attack event every
 * "proj_tic" seconds; each tick damages targets in front of the wizard, spends MP and activates
 * the mana shield. The channel ends through EndAttackAnimation, which plays the end clip, swaps
 * the loop effect for the end effect and sets the cooldown. That happens on the skill input again,
 * when the auto-stop time runs out, when a hero can no longer use the skill, when the stage
 * completes, or in Leave. _isAttack and _checkEndSkill carry the channel's phase between these
 * methods.
 */
using UnityEngine;
using System.Collections.Generic;
using ProjectQ;
using Proj;

public class FlashofDarkness : WizardSkillBase
{
    protected string _AnimationLoopName = string.Empty;
    protected string _AnimationEndName = string.Empty;

    protected SimpleEffect _startSkillEffect = null;
    protected SimpleEffect _loopSkillEffect = null;
    protected SimpleEffect _endSkillEffect = null;

    /// <summary>
    /// True only between StartAttackAnimation and EndAttackAnimation; Update's tick logic and the
    /// hero branch of InputAction depend on it.
    /// </summary>
    private bool _isAttack = false;
    /// <summary>
    /// Once true, Update defers to base.Update, and ManualUpdate and Leave will not end the channel
    /// again.
    /// </summary>
    private bool _checkEndSkill = false;

    private float _damageDelay = 0f;
    private float _autoStopSkillTime = 0f;

    public FlashofDarkness() : base()
    {
        _AnimationFileName = "skill07_start_001";
        _AnimationLoopName = "skill07_loop_001";
        _AnimationEndName = "skill07_end_001";
    }

    /// <summary>
    /// A value of -1 marks the data table values as not yet read; Enter loads them while this stays
    /// at or below 0.
    /// </summary>
    private float _DefaultDamageDelay = -1f;
    private float _DefaultAutoStopSkillTime = -1f;

    //------------------------------------------------------------------------------------------
    public override void PrepareAssets( )
    {
        // Registers three asset ids for the current effect level; other levels register none.
        switch( _effectLevel )
        {
        case 1:
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 565925 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 565924 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 565923 );
            break;
        case 2:
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566021 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566020 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566019 );
            break;
        case 3:
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566121 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566120 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566119 );
            break;
        case 4:
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566139 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566140 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566141 );
            break;
        }
    }

    /// <summary>
    /// Creates and at once deletes the start, loop and end effects, so their first real use is not
    /// also their first load under the shared cache tag.
    /// </summary>
    public override void PreLoadEffects( )
    {
        SimpleEffect pPillar = null;
        pPillar = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( GetSkillEffectPath("skill07_start"), "AssetBundleCacheNoDelete");
        if(pPillar != null)
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( pPillar.GetHashCode() );
        pPillar = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( GetSkillEffectPath("skill07_loop"), "AssetBundleCacheNoDelete");
        if(pPillar != null)
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( pPillar.GetHashCode() );
        pPillar = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( GetSkillEffectPath("skill07_end"), "AssetBundleCacheNoDelete");
        if(pPillar != null)
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( pPillar.GetHashCode() );
    }

    //------------------------------------------------------------------------------------------
    public override void Enter()
    {
        GameUtil.CheckUserSKillCritical( _ownerRoot, _MyCode, 1 );

        // The defaults are read only once per instance; a table value of 0 or less makes Enter
        // read them again on the next entry.
        if( _DefaultDamageDelay <= 0f )
        {
            _DefaultDamageDelay = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode,"proj_tic");
            _damageDelay = _DefaultDamageDelay;

            _DefaultAutoStopSkillTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode,"proj_lifevalue");
            _autoStopSkillTime = _DefaultAutoStopSkillTime;
        }

        if( _ownerRoot.IsHero() )
        {
            CleanEffect();
            // Scales the clip length by attack speed, e.g. a 1.2s clip at speed 1.5 plays in 0.8s.
            // Input for the next state is allowed from 0.8 minus _skillInputAllowTime until the
            // clip ends.
            float animationPlayTime = _ownerRoot._AnimationController.GetClipPlayTime( _AnimationFileName ) * (1f / _ownerRoot._AtkSpeed);
            StartInputCheckForNextState(animationPlayTime-_skillInputAllowTime, animationPlayTime);

            _ownerRoot.MoveInputProcess( null );

            // The hero pays the MP cost up front unless the field manager waives MP. Update
            // charges it again on every tick.
            if( !SingletonGameObjectBase<FieldPlayManager>.Instance._IsNonNeedMp )
                AddMp( -_NeedMp );
            _ownerRoot._MoveController.Stop();

            _ownerRoot._AnimationController.Play( _AnimationFileName, WrapMode.Once );
        }
        else
        {
            // Non-hero owners skip the hero setup above and use the base class entry.
            base.Enter();
        }
        _wizardRoot.SetSuperArmor( true );

        // The original avoidance priority is saved only while the field still holds -1, so
        // repeated entries do not overwrite it with the replaced value.
        if( _orgAvoidancePriority == -1 )
        {
            _orgAvoidancePriority = _wizardRoot._NavAgentController._Agent.avoidancePriority;
            _wizardRoot._NavAgentController._Agent.avoidancePriority = _DefaultAvoidancePriority;
        }
    }

    /// <summary>
    /// Reports true for Field and daily-dungeon scenes when the stage controller's state is
    /// Complete, and for infinity mode when its manager is in the Result state. Every other scene
    /// gives false.
    /// </summary>
    public bool CheckStageComplete()
    {
        if( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field || SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeDailyDungeon )
        {
            MapControllerBase mapController = MapControllerBase.GetStageController();
            if( mapController != null && mapController._StageState == Constants.StageState.Complete )
            {
                return true;
            }
        }
        else if( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeInfinity )
        {

            if( SingletonGameObjectBase<ModeInfinityManager>.Instance._CurStateType == ModeInfinityStateType.Result )
            {
                return true;
            }
        }

        return false;
    }

    public override void Update()
    {
        if( CheckStageComplete() )
        {
            // Auto-playing heroes and AI-driven owners go to the end-game state; a manually played
            // hero goes to idle. Both changes pass true.
            if( (_ownerRoot.IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto) || _ownerRoot.IsAIHero() || _ownerRoot.IsAIPuppet() )
            {
                _wizardRoot.ChangeState(Constants.ObjectState.AutoPlayerEndGame, true);
            }
            else
            {
                _wizardRoot.ChangeState(Constants.ObjectState.ActorIdle, true);
            }
            return;
        }

        if( _checkEndSkill )
        {
            base.Update();
        }
        else
        {
            // Before the channel has ended, the base update is replaced by stiffness handling and,
            // while input updates are enabled, movement input turns the wizard and sends its
            // direction over the network.
            UpdateStiff();
            if( _wizardRoot.isAttackInputUpdate  )
            {
                _wizardRoot.MoveInputProcess ( () =>{
                    NetProxy.ObjectProxy.Direction( _wizardRoot );
                } );
            }
        }

        if( _isAttack )
        {
            // Tick timer: with proj_tic of 0.5 a hit fires about every 0.5 seconds, and each hit
            // also spends _NeedMp.
            _damageDelay -= Time.deltaTime;
            if( _damageDelay <= 0f )
            {
                _damageDelay = _DefaultDamageDelay;
                // Sent through this skill's own OnMessage, where the Attack case applies the
                // damage.
                OnMessage( _wizardRoot as ObjectBase, new AnimationEvent("", AnimationEventType.Attack, 0 ) );

                AddMp( -_NeedMp );
                ActiveManaShield();
            }

            // Counts down only while attacking, and only stops the channel when CheckAutoSkill is
            // true; otherwise the timer keeps running without effect.
            _autoStopSkillTime -= Time.deltaTime;
            if( CheckAutoSkill() )
            {
                if( _autoStopSkillTime <= 0f )
                {
                    InputAction();
                    return;
                }
                else
                    UpdateTargetObject();
            }

            // A hero who can no longer use the skill ends the channel through InputAction.
            if( !IsUseAble() && _ownerRoot.IsHero() == true )
            {
                InputAction();
            }
        }
    }

    public override void ManualUpdate()
    {
        base.ManualUpdate( );

        // Ends the channel the first time a stage-complete check succeeds; setting _checkEndSkill
        // prevents a repeat.
        if ( CheckStageComplete ( ) )
        {
            if ( _checkEndSkill == false )
            {
                EndAttackAnimation( );
                _checkEndSkill = true;
            }
        }
    }

    //------------------------------------------------------------------------------------------
    public override void Leave()
    {
        base.Leave();

        // Input updates are turned off before the channel is closed, so Update's turning logic
        // stops for this skill.
        _wizardRoot.isAttackInputUpdate = false;

        if( !_checkEndSkill )
        {
            EndAttackAnimation();
        }
    }

    // ---------------------------------------------------------------------------------------
    private void StartAttackAnimation()
    {
        // Reset here so Update and Leave treat the channel as active.
        _checkEndSkill = false;

        _ownerRoot._AnimationController.Play( _AnimationLoopName, WrapMode.Loop );

        // An effect path of 0 or less skips the loop effect, so _loopSkillEffect stays null.
        int effectid =GetSkillEffectPath("skill07_loop");
        if( 0 < effectid )
        {
            _loopSkillEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( effectid , "AssetBundleCacheNoDelete", _wizardRoot.transform);
            if( _loopSkillEffect != null )
                _loopSkillEffect.SetOwner( _wizardRoot );
        }

        _wizardRoot.isAttackInputUpdate = true;
        _isAttack = true;

        SetHighLightEffect( true );
    }

    private void EndAttackAnimation()
    {
        // Without an active channel nothing is played; _isAttack is still cleared below.
        if( _isAttack )
        {
            _ownerRoot._AnimationController.Play( _AnimationEndName, WrapMode.Once );

            int effectid = GetSkillEffectPath("skill07_end");
            if( 0 < effectid )
            {
                _endSkillEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effectid, "AssetBundleCacheNoDelete", _wizardRoot.transform);
                if( _endSkillEffect != null )
                    _endSkillEffect.SetOwner( _wizardRoot );
            }

            // The loop effect is deleted and the end effect is created in its place, both attached
            // to the wizard.
            if( _loopSkillEffect != null )
            {
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _loopSkillEffect.GetHashCode() );
                _loopSkillEffect = null;
            }

            if( _ownerRoot.IsHero() == true )
                SetHighLightEffect( false );

            _checkEndSkill = true;
            // The cooldown starts only when an active channel ends.
            SetCoolTime( 1f );
        }

        _isAttack = false;
    }

    // ---------------------------------------------------------------------------------------
    public override void InputAction()
    {
        // A hero can stop only a running channel; AI heroes and puppets always run the stop path,
        // which does nothing more when no channel is running.
        if( (_ownerRoot.IsHero() && _isAttack) || _ownerRoot.IsAIHero() || _ownerRoot.IsAIPuppet() )
        {
            // Restores the full auto-stop time for the next channel.
            _autoStopSkillTime = _DefaultAutoStopSkillTime;
            EndAttackAnimation();
        }
    }

    // ---------------------------------------------------------------------------------------
    public override bool OnMessage( object senderObj, BaseEvent evt )
    {
        bool result = false;

        if( evt != null )
        {
            switch (evt._commonEventType )
            {
            case CommonEventType.InputActionEvent :
                {
                    InputActionEvnet iaEvent = evt as InputActionEvnet;
                    // Only the hero's input event carrying this skill's own code stops the
                    // channel; other codes fall through to base.OnMessage.
                    if( iaEvent != null && _ownerRoot.IsHero() && _MyCode == iaEvent._actionCode )
                    {
                        InputAction();
                        result = true;
                    }
                }
                break;

            case CommonEventType.AnimationEvent :
                {
                    AnimationEvent animationEvent = evt as AnimationEvent;
                    switch( animationEvent._AniEventType )
                    {
                    case AnimationEventType.SpawnEffect:
                        int startEffectId = GetSkillEffectPath("skill07_start");
                        if( 0 < startEffectId )
                        {
                            SimpleEffect skillStartEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( startEffectId, "AssetBundleCacheNoDelete", _wizardRoot.transform);
                            if( skillStartEffect != null )
                            {
                                skillStartEffect.SetOwner( _wizardRoot );
                                // The start effect removes itself after 1.2 seconds, so it is not
                                // kept in a field.
                                skillStartEffect.SelfDestroy( 1.2f );
                            }
                        }
                        result = true;
                        break;

                    case AnimationEventType.Attack :
                        List<BuffEvent> sendBuffEvents = GameUtil.CloneBuffList( _BuffEvents );
                        SetDamageValue( sendBuffEvents, 1f );

                        // Targets are chosen from the wizard's position and facing; the hit
                        // feedback plays only when at least one target is returned.
                        List<ObjectBase> activeTargets = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( sendBuffEvents, _wizardRoot.transform.position, _wizardRoot.transform.forward );
                        if( activeTargets.Count > 0 )
                            PlayHittingSense(true,false);

                        result = true;
                        break;

                    case AnimationEventType.StartAni :
                        StartAttackAnimation();
                        result = true;
                        break;

                    // EndAni is consumed here so base.OnMessage does not handle it.
                    case AnimationEventType.EndAni :
                        // nothing
                        result = true;
                        break;
                    }
                }
                break;
            }

        }

        // Events that none of the cases handled, including a null evt, go to the base class.
        if( !result )
            return base.OnMessage( senderObj,evt );

        return result;
    }
}
