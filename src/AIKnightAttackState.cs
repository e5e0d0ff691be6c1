/*
 * Runs one swing of an AI knight's combo. SetActionValue can be called before Enter to decide
 * whether the combo restarts at 1. Enter picks the body clip and the effect clip from the current
 * attack count and starts a swing timer. Update counts that timer down, except during hit-stop,
 * and then moves to the after-attack idle state on the last combo or to the attack-delay state
 * otherwise. OnMessage handles the attack animation events. It raises the attack count once per
 * swing, looks for shattering targets to start hit-stop, and then distributes the damage buffs.
 * Hit-stop is shared through the owner's _SpasticityTime, which this state sets and Update reads.
 */
using System.Collections.Generic;
using UnityEngine;

//---------------------------------------------------------------------------------------------------
public class AIKnightAttackState : AIPlayerStateBase
{
    protected AIKnight  _aiKnightRoot;
    protected float     _attackAniTime;
    protected bool      _isLastCombo;
    protected bool      _isSpasticity;
    protected bool      _isAddCount; 
    protected KnightBase _knight;
    protected bool _isResetCount = true;

    //-----------------------------------------------------------------------------------------------
    public AIKnightAttackState(Player owner)
        : base(owner)
    {
        // Both casts use `as`, so the owner must be a KnightBase and an AIKnight. If it is not,
        // the later member accesses on these fields throw.
        if ( _knight == null )
            _knight = owner as KnightBase;
        _aiKnightRoot = owner as AIKnight;
        // The attack effect is created only in MyVillage, and only when the knight has none yet.
        // In every other scene type, Enter and Leave expect _knight._AttackEffect to exist
        // already.
        SceneType curSceneType = SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType;
        switch (curSceneType)
        {
        case SceneType.MyVillage:
            {                
                if (_knight._AttackEffect == null)
                {
                    // The effect is parented to the owner's transform, so it moves with the
                    // knight.
                    _knight.SetAttackEffect(
                        SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
                            _owner.GetEffectPathKey("default"),
                            "AssetBundleCacheAutoDelete",
                            _owner.transform,
                            null
                        )
                    );

                    // The idle effect clip plays only if the effect object has an Animation
                    // component.
                    if( _knight._AttackEffect.animation != null  )
                        _knight._AttackEffect.animation.Play("knight_idle_effect");
                }
                break;
            }
        }        
    }

    /// <summary>
    /// Only a bool first argument changes the flag; any other type is ignored. An empty args array
    /// throws. Enter reads the flag before ReSetValue sets it back to true, so passing false
    /// affects only the next Enter.
    /// </summary>
    public override void SetActionValue(params object[] args)
    {
        if (args[0] is bool)
            _isResetCount = (bool)args[0];
    }

    //-----------------------------------------------------------------------------------------------
    protected void ReSetValue()
    {
        // Clears the per-swing fields. _isResetCount returns to true, so a false from
        // SetActionValue lasts for one Enter only. _isLastCombo is not touched here.
        _attackAniTime      = 0.0f;
        _isSpasticity       = false;
        _isResetCount       = true;
        _isAddCount         = false;
    }    

    //-----------------------------------------------------------------------------------------------
    public override void Enter()
    {
        base.Enter();
        // Resets the effect before this swing sets its own clip and speed.
        _knight.ResetAttackEffect();

        // With a reset, the combo starts at count 1. Without one, the count left by the previous
        // swing is used, and _isLastCombo keeps its previous value unless the check below sets it.
        if (_isResetCount)
        {
            _aiKnightRoot._CurAttackCount = 1;
            _isLastCombo = false;
        }

        // Must come after the _isResetCount check. Running it first would overwrite a false passed
        // through SetActionValue before it is read.
        ReSetValue();

        // For example, with _MaxAttackCount 3 and _CurAttackCount 3, this swing is the last, and
        // Update will go to ActorAttackAfterIdle instead of ActorAttackDelay.
        if (_aiKnightRoot._CurAttackCount == _aiKnightRoot._MaxAttackCount)
            _isLastCombo = true;

        // The clip name uses a three-digit index, so count 2 plays "attack_002". The value
        // returned by Play becomes the swing timer that Update counts down.
        _attackAniTime = _aiKnightRoot._AnimationController.Play("attack_" + _aiKnightRoot._CurAttackCount.ToString("000"), _aiKnightRoot._AtkSpeed, WrapMode.Once);
        _knight._AttackEffect._RootObject.SetActive(true);
        // The effect clip uses a two-digit index, so count 2 gives "knight_atk02_effect". The same
        // name is built again below when assigning the clip.
        string effectAttackName = string.Format("knight_atk{0}_effect", _owner._CurAttackCount.ToString("00"));

        // Without an Animation component on the effect, only the effect clip is skipped.
        if (_knight._AttackEffect.animation != null)
        {
        _knight._AttackEffect.animation[effectAttackName].speed = _owner._AtkSpeed;
        _knight._AttackEffect.animation[effectAttackName].wrapMode = WrapMode.Once;
        _knight._AttackEffect.animation.clip = _knight._AttackEffect.animation.GetClip(string.Format("knight_atk{0}_effect", _owner._CurAttackCount.ToString("00")));
        _knight._AttackEffect.animation.Play();
        }

        // The next combo is allowed 0.3 seconds after the swing time. For example, a 1.2-second
        // swing gives 1.5.
        _aiKnightRoot.SetNextComboTime( _attackAniTime + 0.3f );

        // The target position is flattened to y = 0 before LookAt, and nothing is done when there
        // is no target.
        if (_aiKnightRoot._TargetObject != null)
            _aiKnightRoot.transform.LookAt(new Vector3( _aiKnightRoot._TargetObject.transform.position.x, 0.0f, _aiKnightRoot._TargetObject.transform.position.z));
    }

    //-----------------------------------------------------------------------------------------------
    public override void Update()
    {
        base.Update();

        // Ends hit-stop once the owner's _SpasticityTime has run out. It restores the body clip
        // and the effect to _AtkSpeed after OnMessage had set both to 0.
        if (_isSpasticity && _owner._SpasticityTime <= 0.0f )
        {
            _isSpasticity = false;
            _owner._AnimationController.SetCureentClipSpeed(_owner._AtkSpeed);
            _knight._AttackEffect.SetAnimationSpeed(_owner._AtkSpeed);
        }

        // The swing timer is frozen while hit-stop is running, and it also stops whenever the
        // animation is paused.
        if (_owner._SpasticityTime <= 0.0f)
        {
            if (_attackAniTime > 0.0f)
            {
                if( _aiKnightRoot._AnimationController.GetAnimaionSpeed() > 0.0f )
                    _attackAniTime -= Time.deltaTime;
            }
            else
            {
                // The state change fires on the first frame where the timer is at or below zero
                // and no hit-stop is active.
                if (_isLastCombo)
                {
                    _aiKnightRoot.ChangeState(Constants.ObjectState.ActorAttackAfterIdle, true);
                }
                else
                {
                    _aiKnightRoot.ChangeState(Constants.ObjectState.ActorAttackDelay, true);
                }
            }
        }
    }

    //-----------------------------------------------------------------------------------------------
    public override void Leave()
    {
        // Clears the timer, halts the nav agent and puts the effect back on its idle clip. The
        // effect root object is left active.
        _attackAniTime = 0.0f;
        _aiKnightRoot._NavAgentController.Stop();
        if ( _knight._AttackEffect.animation != null  )
            _knight._AttackEffect.animation.Play("knight_idle_effect");
        base.Leave();
    }

    //-----------------------------------------------------------------------------------------------
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        // Events other than an animation attack event leave this false.
        bool isSuccessMsg = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
            {
                AnimationEvent animationEvent = evt as AnimationEvent;

                switch (animationEvent._AniEventType)
                {
                    case AnimationEventType.Attack:
                    {
                        // A swing can raise several attack events, but the attack count rises
                        // only once per Enter.
                        if ( false == _isAddCount )
                        {
                            _isAddCount = true;
                            _owner.AddAttackCount(1);
                        }

                        // The damage list for this key index is walked twice. The first pass only
                        // detects shattering targets for hit-stop, and the second pass distributes
                        // the buffs.
                        List<BuffEvent> attackDamages     = _owner.GetAttackDamage(animationEvent._KeyIndex);
                        List<ObjectBase> buffers    = null;               

                        for ( int i = 0; i < attackDamages.Count; ++i)
                        {
                            BuffEvent damageInfo = attackDamages[i];
                            // Only damage buffs take part in the shattering check.
                            if ( Buff.IsDamageBuff(damageInfo._BuffCode) )
                            {
                                // Keys 1, 2 and 4 search from a point 0.01 units behind the owner.
                                // Keys 5 and 6 search from 0.4 times the buff reach behind, so a
                                // reach of 3 starts 1.2 units back. Any other key uses the default
                                // search.
                                switch (animationEvent._KeyIndex)
                                {
                                    case 1:
                                    case 2:
                                    case 4:
                                        buffers = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets( damageInfo, _owner.transform.position - _owner.transform.forward * 1.0f * 0.01f, _owner.transform.forward );
                                        break;
                                    case 5:
                                    case 6:
                                        buffers = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets( damageInfo, _owner.transform.position - (_owner.transform.forward * damageInfo._BuffReach * 0.4f), _owner.transform.forward );
                                        break;
                                    default:
                                        buffers = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets( damageInfo );
                                        break;
                                }

                                // Set when any found target implements IShatteringObject. The scan
                                // stops at the first one.
                                bool isShattering = false;

                                for (int j = 0; j < buffers.Count; ++j)
                                {
                                    ObjectBase target = buffers[j];
                                    if (target is IShatteringObject)
                                    {
                                        isShattering = true;
                                        break;
                                    }
                                }

                                // Hit-stop starts at most once per swing. It sets _SpasticityTime
                                // and freezes both the body clip and the effect, and Update undoes
                                // this when the time is spent.
                                if ( isShattering && _isSpasticity == false )
                                {
                                    _isSpasticity = true;
                                    _owner._SpasticityTime = Constants.KnightDefaultAttack.ObjectSpasticityTime;
                                    
                                    _owner._AnimationController.SetCureentClipSpeed(0.0f);
                                    _knight._AttackEffect.SetAnimationSpeed(0.0f);
                                }
                            }
                        }

                        // Each key index uses the same origin offset as the search above. The
                        // default case hands the whole list to AutoDistributionBuffs in one call.
                        switch (animationEvent._KeyIndex)
                        {
                            case 1:
                            case 2:
                            case 4:
                                {
                                    for (int i = 0; i < attackDamages.Count; ++i)
                                    {
                                        BuffEvent damageInfo = attackDamages[i];

                                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff(damageInfo, _owner.transform.position - (_owner.transform.forward * 1.0f * 0.01f), _owner.transform.forward);
                                    }
                                }
                                break;
                            case 5:
                            case 6:
                                {
                                    for (int i = 0; i < attackDamages.Count; ++i)
                                    {
                                        BuffEvent damageInfo = attackDamages[i];

                                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff(damageInfo, _owner.transform.position - (_owner.transform.forward * damageInfo._BuffReach * 0.4f), _owner.transform.forward);
                                    }
                                }
                                break;
                            default:
                                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(attackDamages);
                                break;
                        }

                        // Only the attack event is reported as handled; every other event returns
                        // false.
                        isSuccessMsg = true;
                    }
                    break;
                    default:
                        break;
                }
            }
            break;
            default:
                break;
        }

        return isSuccessMsg;
    }
}
