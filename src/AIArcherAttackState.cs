/*
 * Plays one step of the AI archer's attack combo and routes to the next state. Enter picks the
 * clip attack_NNN from the combo counter held on the AIArcher, plays it at attack speed and
 * advances the counter with wraparound. Update keeps the archer facing its target and counts the
 * clip time down. At zero it chains into another attack, a delay, or after-idle on the last step.
 * OnMessage reacts to animation events: Attack spawns the arrow and moves the archer's tail and
 * effect objects onto it, StartAni and EndAni show and hide the held arrow. Leave stops navigation
 * and removes an unfired shooting effect.
 */
using UnityEngine;

public class AIArcherAttackState : AIPlayerStateBase
{
    #region field declaration

    /// <summary>
    /// Owner cast with as in the constructor, so it is null if the owner is not an AIArcher.
    /// </summary>
    protected AIArcher _aiArcherRoot;

    /// <summary>
    /// Seconds left of the current clip, as returned by Play; Update counts it down and changes
    /// state once it is zero or less.
    /// </summary>
    protected float _attackAniTime = 0f;
    /// <summary>
    /// True when the step being played equals _MaxAttackCount; sends Update to ActorAttackAfterIdle
    /// instead of chaining.
    /// </summary>
    protected bool  _isLastCombo = false;

    /// <summary>
    /// Only when true does the Spasticity event call SpasticityAnimation; ReSetValue clears it on
    /// every Enter.
    /// </summary>
    protected bool  _isSpasticity;
    /// <summary>
    /// Created by the shootingeffect SpawnEffect event; Leave deletes it unless _isShooting was set
    /// during this play.
    /// </summary>
    protected SimpleEffect _shootingEffect;
    /// <summary>
    /// Cached weapon_l transform used as the arrow spawn point.
    /// </summary>
    protected Transform _leftHandTrans;
    /// <summary>
    /// Decides whether Enter restarts the combo at step 1; set from SetActionValue.
    /// </summary>
    protected bool _isResetCount = true;
    /// <summary>
    /// Set when the Attack event with key index 4 fires; stops Leave from deleting the shooting
    /// effect.
    /// </summary>
    protected bool _isShooting = false; 

    #endregion

    #region initialize
    public AIArcherAttackState(Player owner)
        : base(owner)
    {
        _aiArcherRoot = owner as AIArcher;
    }
    #endregion

    #region virtual & override

    /// <summary>
    /// Only a bool in args[0] is read; anything else leaves the flag unchanged. False keeps the
    /// combo running, which is what the trailing false in Update's ChangeState(ActorAttack, true,
    /// false) supplies.
    /// </summary>
    public override void SetActionValue(params object[] args)
    {
        if (args[0] is bool)
        {
            _isResetCount = (bool)args[0];
        }
    }

    /// <summary> 값 재설정 (<s>생성자대용</s>) </summary>
    protected void ReSetValue()
    {
        // Clears the per-play values; Enter calls it after the reset check has already read
        // _isResetCount.
        _attackAniTime = 0f;
        _isSpasticity = false;
        // Restoring true means a false from SetActionValue covers a single Enter only; the next
        // entry resets the combo unless false is passed again.
        _isResetCount = true;
    }

    /// <summary> 들어올 때 연산 </summary>
    public override void Enter()
    {
        base.Enter();

        // Looked up lazily. If no weapon_l exists it stays null, is searched again on the next
        // Enter, and the Attack event falls back to a body position.
        if (_leftHandTrans == null)
        {
            _leftHandTrans = GameUtil.FindTransformByName(_aiArcherRoot.transform, "weapon_l");
        }

        // AttackCount 초기화
        if (_isResetCount)
        {
            // Combo restarts at step 1; _isLastCombo is cleared here and recomputed just below.
            _aiArcherRoot._CurAttackCount = 1;
            _isLastCombo = false;
        }

        ReSetValue();

        // Compared before the increment, so the step about to play decides the flag; with max 4,
        // entering at count 4 marks the last step.
        if (_aiArcherRoot._CurAttackCount == _aiArcherRoot._MaxAttackCount)
        {
            _isLastCombo = true;
        }

        // Clip name is attack_ plus the count padded to three digits, so count 2 plays attack_002;
        // the returned length drives the countdown.
        _attackAniTime = _aiArcherRoot._AnimationController.Play("attack_" + _aiArcherRoot._CurAttackCount.ToString("000"), _aiArcherRoot._AtkSpeed, WrapMode.Once, false);
        // Combo window is the clip time plus 0.3 seconds.
        _aiArcherRoot.SetNextComboTime(_attackAniTime + 0.3f);

        // The counter now names the next step; past the max it wraps to _MinAttackCount, so with
        // max 4 and min 1, 4 becomes 5 and then 1.
        _aiArcherRoot._CurAttackCount++;

        if (_aiArcherRoot._CurAttackCount > _aiArcherRoot._MaxAttackCount)
        {
            _aiArcherRoot._CurAttackCount = _aiArcherRoot._MinAttackCount;
        }

        // Cleared on each entry so only a key-4 Attack event in this play can set it.
        _isShooting = false;
    }

    public override void Update()
    {
        base.Update();

        // 타겟을 바라보고
        if (_owner._TargetObject != null)
        {
            // Height difference is dropped so the archer only turns around the vertical axis
            // toward the target.
            Vector3 diff = (_owner._TargetObject.transform.position - _aiArcherRoot.transform.position);
            diff.y = 0.0f;
            diff.Normalize();

            float rot = GameUtil.ContAngle(_aiArcherRoot.transform.forward, diff);

            // An angle in [180, 360) becomes a negative turn, so 270 becomes -90 and the archer
            // turns the shorter way.
            if (rot >= 180d && rot < 360)
            {
                rot = -(360 - rot);
            }
            // Rotate turns by rot degrees around Y relative to the current facing.
            _aiArcherRoot.transform.Rotate(0.0f, rot, 0.0f);
        }

        if (_attackAniTime > 0.0f)
        {
            // The timer only runs while the animation is not frozen, so frozen animation
            // stretches the attack.
            if (_aiArcherRoot._AnimationController.GetAnimaionSpeed() > 0)
            {
                _attackAniTime -= Time.deltaTime;
            }
        }
        else
        {
            // Runs once the clip time is used up. The last step goes to after-idle. A count of 2
            // or 4 means step 1 or 3 just played, so the state re-enters without a reset and plays
            // the next step. Any other count goes to ActorAttackDelay, so after step 2 (count 3)
            // the archer pauses.
            if (_isLastCombo)
            {
                _aiArcherRoot.ChangeState(Constants.ObjectState.ActorAttackAfterIdle);
            }
            else if (_aiArcherRoot._CurAttackCount == 2 ||
                     _aiArcherRoot._CurAttackCount == 4)
            {
                _aiArcherRoot.ChangeState(Constants.ObjectState.ActorAttack, true, false);
            }
            else
            {
                _aiArcherRoot.ChangeState(Constants.ObjectState.ActorAttackDelay);
            }
        }
    }

    public override void Leave()
    {
        _attackAniTime = 0.0f;

        // Leaving always halts navigation and hides the held arrow, whichever state comes next.
        _aiArcherRoot._NavAgentController.Stop();
        _aiArcherRoot._AttachedArrow.SetActive(false);

        // An effect spawned without the key-4 shot is deleted here. Once the shot was flagged, the
        // effect is left to play and the field keeps its reference.
        if (!_isShooting && _shootingEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_shootingEffect.GetHashCode());
            _shootingEffect = null;
        }

        _isShooting = false;
    }

    /// <summary><see cref="IMessageReceiver"/> </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        // A null event is not handled and returns false.
        if (evt == null)
        {
            return false;
        }

        bool processed = false;

        CommonEventType eventType = evt._commonEventType;
        // Only AnimationEvent is handled; other event types return false.
        switch (eventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvt = evt as AnimationEvent;

                    switch (aniEvt._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            {
                                // Damage comes from GetAttackDamage for this key index, so each
                                // arrow key in a clip can carry its own damage.
                                Proj.ProjectileInfo projectileInfo = GameUtil.GetDefaultProjectileInfo(_owner, _owner.GetAttackDamage(aniEvt._KeyIndex));
                                Vector3 pos = new Vector3(0, 0, 0);

                                // Spawns at the left-hand bone when found. Otherwise it spawns
                                // 0.005 ahead along the move direction and 0.01 up from the body
                                // origin.
                                if (_leftHandTrans != null)
                                {
                                    pos = _leftHandTrans.position;
                                }
                                else
                                {
                                    pos = _owner.transform.position + projectileInfo._MoveDirection * 0.5f * 0.01f + Vector3.up * 0.01f;
                                }

                                Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(200963, "AssetBundleCacheAutoDelete", pos, projectileInfo, null);


                                GameObject objArrowTail = _aiArcherRoot._ResArrowTailObj;

                                // The archer has one tail object and one effect object. Each shot
                                // reparents them under the new projectile's model at zero local
                                // offset, taking them from the previous arrow.
                                objArrowTail.transform.parent = projectile._ModelObject.transform;
                                objArrowTail.transform.localPosition = new Vector3(0, 0, 0);
                                objArrowTail.transform.localRotation = Quaternion.identity;


                                GameObject objArrowEf = _aiArcherRoot._ResArrowEfObj;

                                objArrowEf.transform.parent = projectile._ModelObject.transform;
                                objArrowEf.transform.localPosition = new Vector3(0, 0, 0);
                                objArrowEf.transform.localRotation = Quaternion.identity;

                                // 화살 방향 조절
                                projectile.transform.LookAt(projectile.transform.position + projectileInfo._MoveDirection);

                                // Key index 4 marks the shot that keeps the shooting effect alive
                                // through Leave.
                                if (aniEvt._KeyIndex == 4)
                                {
                                    _isShooting = true;
                                }

                                // Set for Attack, EndAni and StartAni; Spasticity and SpawnEffect
                                // return false even when they act.
                                processed = true;
                            }
                            break;
                        case AnimationEventType.EndAni:
                            {
                                // End of clip hides the held arrow; StartAni shows it again.
                                _aiArcherRoot._AttachedArrow.SetActive(false);
                                processed = true;

                            }
                            break;
                        case AnimationEventType.StartAni:
                            {
                                _aiArcherRoot._AttachedArrow.SetActive(true);
                                processed = true;

                            }
                            break;
                        case AnimationEventType.Spasticity:
                            {
                                // This break leaves only the case, skipping SpasticityAnimation
                                // while _isSpasticity is false.
                                if (false == _isSpasticity)
                                {
                                    break;
                                }

                                _aiArcherRoot.SpasticityAnimation();
                            }
                            break;
                        case AnimationEventType.SpawnEffect:
                            {
                                // Key name is compared lower-cased. The effect is attached to the
                                // owner's transform and sped up by attack speed to match the clip.
                                if (aniEvt._KeyName.ToLower() == "shootingeffect")
                                {
                                    _shootingEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk_005"), "AssetBundleCacheAutoDelete", _owner.transform); 
                                    _shootingEffect.SetOwner(_owner);
                                    _shootingEffect.SetAnimationSpeed(_owner._AtkSpeed);
                                }
                            }
                            break;
                        case AnimationEventType.MovingStart:
                            {

                            }
                            break;
                        case AnimationEventType.MovingEnd:
                            {

                            }
                            break;
                        default:
                            break;
                    }
                }
                break;
        }

        return processed;
    }

    #endregion
}
