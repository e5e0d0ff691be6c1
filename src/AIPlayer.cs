/*
 * Implements the state objects an AI-controlled Player switches between: following its user root,
 * chasing and attacking a target, skill use, hit and knock-back reactions, revive, death and timed
 * control effects. States override Enter, Update and Leave from AIPlayerStateBase and act only
 * through their _owner, driving its nav agent, animation controller and move controller, and move
 * on by calling _owner.ChangeState, most often to ActorNextActionThink or ActorIdle. Arguments
 * arrive through SetActionValue and are kept in fields that Enter, Update or Leave later read or
 * reset. Targets and threats live on the owner, so states read, set and clear _TargetObject and
 * _ThreatLevelList. The stun, fear, sleep, magnet, stop and stone states share timing, effect
 * cleanup and fading in AIPlayerAbnormalState through overridable hooks.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviourMachine;
using AssetBundles;
using Holoville.HOTween;

/// <summary>
/// Follows the user root: each frame it steers the nav agent toward a point offset from _UserRoot,
/// goes idle on arrival or when stuck, and breaks off into NextActionThink as soon as an enemy is
/// found.
/// </summary>
public class AIPlayerFollowMoveState : AIPlayerStateBase
{
    /// <summary>
    /// Remaining path distance under which the follower counts as arrived; set to 0.008 in the
    /// constructor.
    /// </summary>
    protected float _detectDistance;
    /// <summary>
    /// Last position recorded by CheckStay; the zero vector serves as its "not yet recorded"
    /// marker, which Enter restores.
    /// </summary>
    protected Vector3 _stayPos = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Seconds the owner has stayed within 0.001 of _stayPos; once this passes 1 second CheckStay
    /// reports the owner as stuck.
    /// </summary>
    protected float _stayTime;

	public AIPlayerFollowMoveState(Player owner) : base(owner) 
	{	
        _detectDistance = 0.008f;
    }

    public override void Enter()
    {
        base.Enter();
        // Clears any target and, below, the threat list, so the follow starts with nothing to
        // fight.
        _owner.ChangeTarget(null);
        _stayPos = new Vector3(0f, 0f, 0f);
        _stayTime = 0f;

        _owner._AnimationController.Play(Constants.ActorCommonAniName.run_001.FastToString(), false);
        _owner._NavAgentController.speed = _owner._RunSpeed;
        // Agent rotation is switched off because SetDest turns the owner toward the path end
        // itself; Leave switches it back on.
        _owner._NavAgentController._Agent.updateRotation = false;
        _owner._ThreatLevelList.ClearList();

        SetDest();
    }

    public override void Update()
    {
        // The destination is recomputed every frame because _UserRoot can move.
        SetDest();

        // Arrival is either the agent coming within _detectDistance of the path end or CheckStay
        // finding no progress for over a second, which also covers points the agent cannot reach.
        if (_owner._NavAgentController.remainingDistance < _detectDistance || CheckStay())
        {
            // Turns to face the same way as _UserRoot before idling.
            _owner.transform.LookAt(_owner.transform.position + _owner._UserRoot.transform.forward);
            _owner.ChangeState(Constants.ObjectState.ActorIdle, true);
        }

        // Searches all around (360 degrees) within _NotifySight; this runs every frame, including
        // the frame on which the arrival check above fires.
        _owner._TargetObject = GameUtil.SearchEnemy(_owner, _owner._NotifySight, 360f, true);
        if(_owner._TargetObject != null)
        {
            // The found enemy is entered in the threat list before NextActionThink, which decides
            // what to do with it.
            _owner.SetThreat(_owner._TargetObject, 0, true);
            _owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
        }
    }

    public override void Leave()
    {
        base.Leave();
        // Undoes what Enter changed on the agent and halts it, so the next state starts with a
        // stopped agent and normal rotation.
        _owner._NavAgentController._Agent.updateRotation = true;
        _owner._NavAgentController.speed = _owner._RunSpeed;
        _owner._NavAgentController.Stop();
    }

    /// <summary>
    /// Returns true once the owner has moved less than 0.001 on the flat plane for more than 1
    /// second in total. Example: at 0.016 s per frame about 63 still frames are needed; any frame
    /// that moves further re-records _stayPos and restarts the count at zero.
    /// </summary>
    protected bool CheckStay()
    {
        if(_stayPos == new Vector3(0f, 0f, 0f))
        {
            // The first call after Enter only records the position, so the first frame never
            // counts as stuck.
            _stayPos = _owner.transform.position;
            return false;
        }
        else
        {
            if(GameUtil.FlatDistace(_owner.transform.position, _stayPos) < 0.001f)
                _stayTime += Time.deltaTime;
            else
            { 
                _stayPos = _owner.transform.position;
                _stayTime = 0f;
            }

            if(_stayTime > 1f)
            {
                return true;
            }
        }
        return false;
    }

    protected void SetDest()
    {
        NavMeshHit nmHit;
        // The target point is _Offset taken in _UserRoot's local space, so the follower keeps its
        // slot relative to both the root's position and its facing.
        Vector3 pos = _owner._UserRoot.transform.TransformPoint(_owner._Offset);
        // Snaps the point onto the NavMesh if one lies within 0.03 (all areas, mask -1); if none
        // is found the raw point is used as the path target.
        if(NavMesh.SamplePosition(pos, out nmHit, 0.03f, -1))
        {
            pos = nmHit.position;
        }
        _owner._NavAgentController.UpdatePath(pos);
        // Faces the end of the computed path, which can differ from pos when that point cannot be
        // reached exactly.
        _owner.transform.LookAt(_owner._NavAgentController._Agent.pathEndPosition);
    }
}

/// <summary>
/// Runs toward _TargetObject until it is within _targetDistance plus the target's radius, then
/// hands over to NextActionThink; it also gives up when the countdown runs out or when the target
/// is gone or dead.
/// </summary>
public class AIPlayerMoveToAttackState : AIPlayerStateBase
{
    protected float _curMoveTime;
    /// <summary>
    /// Time limit in seconds for one approach; Enter copies it into _curMoveTime.
    /// </summary>
    protected float _maxMoveTime = 10f;
    /// <summary>
    /// Wanted gap beyond the target's radius, passed in through SetActionValue; it keeps its
    /// previous value if args[0] is not a float.
    /// </summary>
    protected float _targetDistance;

	public AIPlayerMoveToAttackState(Player owner) : base(owner) {}

    /// <summary>
    /// args[0] must exist; only a float there changes _targetDistance.
    /// </summary>
    public override void SetActionValue(params object[] args)
    {
        if(args[0] is float)
        {
            _targetDistance = (float)args[0];
        }
    }

    public override void Enter()
    {
        base.Enter();
        _owner._AnimationController.Play(Constants.ActorCommonAniName.run_001.FastToString(), false);
        _owner._NavAgentController.speed = _owner._RunSpeed;
        _owner._NavAgentController._Agent.updateRotation = false;
        if (_owner._TargetObject != null)
        {
            _owner._NavAgentController.speed = _owner._RunSpeed;
            // Sets an initial destination; Update keeps repathing toward the target's current
            // position.
            _owner._NavAgentController.SetDestination(_owner._TargetObject.transform.position);
        }
        else
        {
             // With nothing to chase, falls back to following the user root.
             _owner.ChangeState(Constants.ObjectState.ActorFollowMove, true);
        }

        // Starts the give-up countdown, 10 seconds unless _maxMoveTime is changed.
        _curMoveTime = _maxMoveTime;
    }

    public override void Update()
    {
        base.Update();
        if(_curMoveTime > 0f)
        {
            _curMoveTime -= Time.deltaTime;
        }

        // When the countdown runs out the approach is abandoned even if the target is still alive.
        if(_curMoveTime <= 0f)
        {
            _owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
            return;
        }

        // A missing or dead target is removed from the threat list (only when it is an Actor) and
        // cleared before rethinking.
        if (_owner._TargetObject == null || _owner._TargetObject._IsDie == true )
        {
            if (_owner._TargetObject != null && _owner._TargetObject is Actor)
            {
                _owner._ThreatLevelList.RemoveTarget((Actor)_owner._TargetObject);
            }

            _owner.ChangeTarget(null);
            _owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
        }

        if (_owner && _owner._TargetObject)
        {
            float _dis = Vector3.Distance(_owner._TargetObject.transform.position, _owner.transform.position);
            _dis = GameUtil.CustomAbs(_dis);
            // Reach is _targetDistance plus the target radius, never below 0. Example: 0.02 + 0.01
            // gives 0.03, so at a distance of 0.025 the owner stops and rethinks; with
            // _targetDistance -0.05 and radius 0.01 the reach clamps to 0.
            float _range = Mathf.Max(0f, _targetDistance + _owner._TargetObject._Radius);
            if (_dis <= _range)
                _owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
            else
            {
                _owner._NavAgentController.speed = _owner._RunSpeed;
                // Repaths every frame while out of reach because the target may move.
                _owner._NavAgentController.UpdatePath(_owner._TargetObject.transform.position);
                _owner.transform.LookAt(_owner._NavAgentController._Agent.pathEndPosition);
            }
        }
    }

    public override void Leave()
    {
        base.Leave();
        // Clears the countdown on exit; Enter arms it again on the next approach.
        _curMoveTime = 0f;
        _owner._NavAgentController.Stop();
        _owner._NavAgentController._Agent.updateRotation = true;
    }
}

/// <summary>
/// Like the follow state but paths to _TargetObject; arriving or getting stuck hands over to
/// NextActionThink instead of Idle, and losing the target drops to Idle.
/// </summary>
public class AIPlayerMoveToTargetState : AIPlayerStateBase
{
    /// <summary>
    /// Remaining path distance counted as arrival; 0.008 from the constructor.
    /// </summary>
    protected float _detectDistance;


    /// <summary>
    /// The zero vector marks "no position recorded yet" for CheckStay and is restored on each
    /// Enter.
    /// </summary>
    protected Vector3 _stayPos = new Vector3(0f, 0f, 0f);
    protected float _stayTime;

    public AIPlayerMoveToTargetState(Player owner) : base(owner)
    {
        _detectDistance = 0.008f;
    }

    public override void Enter()
    {
        base.Enter();
        _stayPos = new Vector3(0f, 0f, 0f);
        _stayTime = 0f;
        _owner._AnimationController.Play(Constants.ActorCommonAniName.run_001.FastToString(), false);
        _owner._NavAgentController.speed = _owner._RunSpeed;
        _owner._NavAgentController._Agent.updateRotation = false;

        SetDest();
    }

    public override void Update()
    {
        SetDest();

        // Same arrival test as the follow state: near the path end, or no progress for over a
        // second.
        if (_owner._NavAgentController.remainingDistance < _detectDistance || CheckStay())
        {
            // Before rethinking, turns to the user root's facing.
            _owner.transform.LookAt(_owner.transform.position + _owner._UserRoot.transform.forward);
            _owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
        }
    }

    public override void Leave()
    {
        base.Leave();
        _owner._NavAgentController.speed = _owner._RunSpeed;
        _owner._NavAgentController.Stop();
        _owner._NavAgentController._Agent.updateRotation = true;
    }

    /// <summary>
    /// Stuck detection matching the follow state: true after more than 1 second of flat movement
    /// under 0.001 per frame, with the first call only recording the position.
    /// </summary>
    protected bool CheckStay()
    {
        if (_stayPos == new Vector3(0f, 0f, 0f))
        {
            _stayPos = _owner.transform.position;
            return false;
        }
        else
        {
            if (GameUtil.FlatDistace(_owner.transform.position, _stayPos) < 0.001f)
                _stayTime += Time.deltaTime;
            else
            {
                _stayPos = _owner.transform.position;
                _stayTime = 0f;
            }

            if (_stayTime > 1f)
            {
                return true;
            }
        }
        return false;
    }
    protected void SetDest()
    {
        NavMeshHit nmHit;
        Vector3 pos = _owner._UserRoot.transform.TransformPoint(_owner._Offset);
        if (NavMesh.SamplePosition(pos, out nmHit, 0.03f, -1))
        {
            pos = nmHit.position;
        }
        // The path goes to the target's current position every frame; with no target the owner
        // goes idle.
        if (_owner._TargetObject != null)
        {
            _owner._NavAgentController.UpdatePath(_owner._TargetObject.transform.position);
            _owner.transform.LookAt(_owner._NavAgentController._Agent.pathEndPosition);
        }
        else
        {
            _owner.ChangeState(Constants.ObjectState.ActorIdle, true);
        }
    }
}

/// <summary>
/// Runs the owner's current skill: Enter, Update, Leave and OnMessage are forwarded to
/// _CurUsingSkill, and the base state's versions are not called.
/// </summary>
public class AIPlayerSkillActionState : AIPlayerStateBase
{
    protected bool _isAbleSkillAction = false;

    public AIPlayerSkillActionState(Player owner) : base(owner) 
    {
        SetDelayTime();
    }

    /// <summary>
    /// Seeds _CommonSkillDelayTime with a random value between the GameDefines minimum and maximum.
    /// Example: a minimum of 1 and a maximum of 3 can give any value from 1 to 3.
    /// </summary>
    protected void SetDelayTime()
    {
        float _min = SingletonBase<GameDefines>.Instance.commonSkillDelayTimeMin;
        float _max = SingletonBase<GameDefines>.Instance.commonSkillDealyTimeMax;
        _owner._CommonSkillDelayTime = Random.Range(_min, _max);
    }

    public override void Enter()
    {
        if(_owner._TargetObject != null)
        {
            // Looks at the target at the owner's own height, so the owner only turns around the
            // vertical axis and never tilts.
            _owner.transform.LookAt(new Vector3(_owner._TargetObject.transform.position.x, _owner.transform.position.y, _owner._TargetObject.transform.position.z));
        }
        if (_owner._CurUsingSkill != null)
        {
            _owner._CurUsingSkill.Enter();
        }
    }

    public override void Update()
    {
        if (_owner._CurUsingSkill != null)
        {
            _owner._CurUsingSkill.Update();
        }
    }

    public override void Leave()
    {
        if (_owner._CurUsingSkill != null)
        {
            // The skill's own _AiSkillDelay replaces the random starting value, and it is read
            // before the skill's Leave runs.
            _owner._CommonSkillDelayTime = _owner._CurUsingSkill._AiSkillDelay;
            _owner._CurUsingSkill.Leave();
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        if (_owner._CurUsingSkill != null)
        {
            // Whether the event counts as handled is up to the skill; with no skill nothing is
            // handled.
            return _owner._CurUsingSkill.OnMessage(senderObj, evt);
        }
        return false;
    }
}

/// <summary>
/// Pauses after an attack for a random 0.5 to 1.5 seconds while the target lives, then rethinks; a
/// lost or dead target ends the pause at once.
/// </summary>
public class AIPlayerAttackAfterIdleState : AIPlayerStateBase
{
    protected float _waitTime;

	public AIPlayerAttackAfterIdleState(Player owner) : base(owner) 
	{
    }

    public override void Enter()
    {
        base.Enter();

        // The pause length is picked anew on each Enter.
        _waitTime = Random.Range(0.5f, 1.5f);
        _owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), false);
    }
    public override void Update()
    {
        base.Update();
        // The target counts as alive while its _CurrentHp is above 0.
        if (_owner._TargetObject != null && _owner._TargetObject._CurrentHp > 0)
        {
            if(_waitTime > 0f)
            {
                _waitTime -= Time.deltaTime;
                // The transition fires on the frame the countdown drops below zero. Example: with
                // 0.01 left, a 0.016 s frame gives -0.006 and triggers it.
                if(_waitTime < 0f)
                {
                    _owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
                }
            }
        }
        else
        {
            // Only Actor targets are removed from the threat list; any target is then cleared.
            if (_owner._TargetObject != null && _owner._TargetObject is Actor)
            {
                _owner._ThreatLevelList.RemoveTarget((Actor)_owner._TargetObject);
            }
            _owner.ChangeTarget(null);
            _owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
        }
    }

    public override void Leave()
    {
        base.Leave();
        _waitTime = 0;
    }

}

/// <summary>
/// Waits _AttackDelayTime seconds, then attacks if the target is still alive, otherwise drops it
/// and rethinks.
/// </summary>
public class AIPlayerAttackDelayState : AIPlayerStateBase
{
    protected float time;
	public AIPlayerAttackDelayState(Player owner) : base(owner) {}

    public override void Enter()
    {
        base.Enter();
        // The delay is read from the owner on every Enter, so a change to _AttackDelayTime applies
        // to the next delay.
        time = _owner._AttackDelayTime;
    }

    public override void Update()
    {
        base.Update();
        // Frames with time left only count down; the check runs on the first frame at or below
        // zero, so a delay of 0 attacks on the first Update.
        if (time > 0f)
        {
            time -= Time.deltaTime;
            return;
        }
        else if (time <= 0f)
        {
            if (_owner._TargetObject != null && _owner._TargetObject._CurrentHp > 0)
            {
                // The attack state is entered only for a target with hp above 0.
                _owner.ChangeState(Constants.ObjectState.ActorAttack, true, false);
            }
            else
            {
                if (_owner._TargetObject != null && _owner._TargetObject is Actor)
                {
                    _owner._ThreatLevelList.RemoveTarget((Actor)_owner._TargetObject);
                }
                _owner.ChangeTarget(null);
                _owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
            }
        }
    }
}

/// <summary>
/// Plays a one-shot hit clip with the agent stopped, and returns to NextActionThink once the clip
/// has ended and the move controller reports no outside force.
/// </summary>
public class AIPlayerDamagedState : AIPlayerStateBase
{
	public AIPlayerDamagedState(Player owner) : base(owner) {}

    public override void Enter()
    {
        base.Enter();
        // The agent is stopped for the hit reaction and resumed in Leave.
        _owner._NavAgentController.Stop();
        _owner._AnimationController.Play(GetClipName(), WrapMode.Once, false);
    }

    /// <summary>
    /// Subclasses override this to play a different clip through the same Enter.
    /// </summary>
    public virtual string GetClipName()
    {
        return Constants.ActorCommonAniName.damage_001.FastToString();
    }

    public override void Update()
    {
        base.Update();
        // Both conditions must hold, so a push still under way keeps the owner in this state after
        // the clip ends.
        if (_owner._AnimationController._IsPlaying == false && _owner._MoveController.HasOutsideForce(0) == false)
        {
            _owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
        }
    }

    public override void Leave()
    {
        base.Leave();
        _owner._NavAgentController.Resume();
    }
}

/// <summary>
/// Knock-back reaction: turns toward the hit origin, plays the knock-back clip at 1.5 speed, scales
/// the animation-driven movement by force over resistance, and leaves as soon as the clip ends.
/// </summary>
public class AIPlayerKnockBackState : AIPlayerDamagedState
{
    /// <summary>
    /// World position passed in through SetActionValue; null when none was given.
    /// </summary>
    protected Vector3? _sendPos;

    /// <summary>
    /// Multiplier for the animation movement, 1 by default and capped at 2.
    /// </summary>
    protected float _ratio = 1f;

	public AIPlayerKnockBackState(Player owner) : base(owner) {}

    /// <summary>
    /// args[0] is required; args[1] is optional.
    /// </summary>
    public override void SetActionValue(params object[] args)
    {
        if (args[0] is Vector3)
        {
            _sendPos = (Vector3)args[0];
        }

        if (args.Length >= 2 && args[1] is float)
        {
            float _force = (float)args[1];
            if (_owner._KnockBackResistance > 0f)
            {
                // Ratio is force divided by resistance, capped at 2. Example: force 5 against
                // resistance 10 gives 0.5; force 30 against 10 gives 3, clamped to 2. With a
                // resistance of 0 or below the ratio keeps its current value.
                _ratio = _force / _owner._KnockBackResistance;
                if(_ratio > 2f)
                {
                    _ratio = 2f;
                }
            }
        }
    }

    public override string GetClipName()
    {
        return Constants.ActorCommonAniName.knockback_001.FastToString();
    }

    public override void Enter()
    {
        // The turn comes before base.Enter, so the owner already faces the hit origin when the
        // clip starts.
        if (_sendPos.HasValue == true)
        {
            _owner.transform.LookAt(new Vector3(_sendPos.Value.x, _owner.transform.position.y, _sendPos.Value.z));
        }
        base.Enter();
        // These must follow base.Enter, which starts the clip whose speed is set here.
        _owner._AnimationController.SetCureentClipSpeed(1.5f);
        _owner._AnimationMoving.SetAnyRatio(_ratio);
    }

    public override void Update()
    {
        // Unlike the base damaged state, only the clip end is checked; outside force is not waited
        // for.
        if (_owner._AnimationController._IsPlaying == false)
        {
            _owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
        }
    }

    public override void Leave()
    {
        base.Leave();
        // Also stops the move controller, and resets the ratio and origin so a later knock-back
        // without those arguments uses ratio 1 and keeps the current facing.
        _owner._MoveController.Stop();
        _ratio = 1f;
        _sendPos = default(Vector3?);
    }
}


/// <summary>
/// Revive sequence: plays the revive clip, resets the owner, keeps it invincible for the clip and
/// then for a further GameDefines time, shows a revive effect and hands out a cached set of buffs.
/// </summary>
public class AIPlayerResurrectionState : AIPlayerStateBase
{
    /// <summary>
    /// Loaded from GameDefines on the first Enter and reused afterwards.
    /// </summary>
    protected float? _invicibleTime;
    protected SimpleEffect _reviveEffect;
    /// <summary>
    /// Buff list built once on the first Enter and kept as the source for every later revive.
    /// </summary>
    protected List<BuffEvent> _buffEvents;
    public AIPlayerResurrectionState(Player owner) : base(owner) { }

    public override void Enter()
    {
        base.Enter();
        if (_invicibleTime == null)
        {
            _invicibleTime = SingletonBase<GameDefines>.Instance.invicibleTime;
        }

        if (_buffEvents == null)
        {
            _buffEvents = GameUtil.GetBuffs(320903001, _owner, null);
        }

        // Play returns the clip length, which becomes the first invincibility span.
        float _clipLength = _owner._AnimationController.Play(Constants.ActorCommonAniName.revive_001.FastToString(), WrapMode.Once, false);
        _owner.Reset();
        _owner.SetInvincible(_clipLength);
        _reviveEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.Revive), "AssetBundleCacheAutoDelete", _owner.transform, null);

        // Only the list returned by CloneBuffList is handed to the owner and ObjectManager;
        // _buffEvents itself is never passed on.
        List<BuffEvent> _builtBuffEvents = GameUtil.CloneBuffList(_buffEvents);
        _owner.SetSendBuffEvents(_builtBuffEvents);
        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(_builtBuffEvents);
    }

    public override void Update()
    {
        base.Update();
        if (_owner._AnimationController._IsPlaying == false)
        {
            // When the clip ends, a second invincibility span of _invicibleTime starts as the
            // owner goes idle; Enter has already filled the value before any Update reaches here.
            _owner.SetInvincible(_invicibleTime.Value);
            _owner.ChangeState(Constants.ObjectState.ActorIdle, true);
            return;
        }
    }

    public override void Leave()
    {
        base.Leave();
        if (_reviveEffect != null)
        {
            // Effects are deleted by the hash code of the SimpleEffect returned from CreateEffect.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_reviveEffect.GetHashCode());
            _reviveEffect = null;
        }
    }
}


/// <summary>
/// Death: calls ObjectManager.ResetAggro for the owner, runs its DieProcess, then plays the die
/// clip once; base.Enter is not called and no Update or Leave is defined.
/// </summary>
public class AIPlayerDieState : AIPlayerStateBase
{
	public AIPlayerDieState(Player owner) : base(owner) {}

    public override void Enter()
    {
        SingletonGameObjectBase<ObjectManager>.Instance.ResetAggro(_owner);
        _owner.DieProcess();
        _owner._AnimationController.Play(Constants.ActorCommonAniName.die_001.FastToString(), WrapMode.Once, false);
    }
}

/// <summary>
/// Adds nothing of its own; all behavior comes from AIPlayerStateBase.
/// </summary>
public class AIPlayerEndGameState : AIPlayerStateBase
{
    public AIPlayerEndGameState(Player owner) : base(owner) { }
}

/// <summary>
/// Shared base for timed control effects. Subclasses fill in SetMarked, SetAbnormalEffect and
/// GetFadeColor and set the two flags; the base stops all movement, shows the effect, then ends the
/// state after _abnormalTime seconds, or when the color fade finishes if _IsColorFade is set, and
/// always returns to Idle.
/// </summary>
public class AIPlayerAbnormalState : AIPlayerStateBase
{
    /// <summary>
    /// When true the current clip is frozen at speed 0 instead of playing the idle loop.
    /// </summary>
    protected bool _IsAnimationStop = false;
    /// <summary>
    /// When true the state ends when the ColorFader stops, not on the elapsed timer.
    /// </summary>
    protected bool _IsColorFade = false;

    protected float _elapsedTime;
    /// <summary>
    /// Duration in seconds, 5 unless SetActionValue supplies a float.
    /// </summary>
    protected float _abnormalTime = 5f;
    /// <summary>
    /// Length of the fade in, taken out of the duration when the fade's second time argument is
    /// computed.
    /// </summary>
    protected float _fadeInTime = 0.3f;
    protected SimpleEffect _abnormalEffect;

    public AIPlayerAbnormalState(Player owner) : base(owner) { }

    /// <summary>
    /// Hook to set or clear the owner's abnormal flag; called with true on Enter and false on
    /// Leave.
    /// </summary>
    protected virtual void SetMarked(bool mark) { }

    protected virtual Color GetFadeColor()
    {
        // Negative R, G and B values handed to the fader; subclasses can return another color.
        return new Color(-1f, -1f, -1f, 1f);
    }

    protected virtual void SetAbnormalEffect()
    {
    }

    public override void SetActionValue(params object[] args)
    {
        if (args[0] is float)
        {
            // A new time also restarts the elapsed count, so a repeated effect runs its full new
            // length.
            float _time = (float)args[0];
            _abnormalTime = _time;
            _elapsedTime = 0f;
        }
    }

    public override void Enter()
    {
        base.Enter();
        SetMarked(true);
        _owner._NavAgentController.Stop();
        _owner._MoveController.Stop();
        SetAbnormalEffect();

        // Any running fade is stopped and a new one started. Its second time argument is
        // max(_abnormalTime - _fadeInTime, 0): 5 - 0.3 gives 4.7, while a 0.2 second effect gives
        // 0.
        if(_IsColorFade)
        {
            _owner._ColorFader.Stop();

            _owner._ColorFader.Fade(_fadeInTime, Mathf.Max(_abnormalTime - _fadeInTime, 0f), 0f, GetFadeColor(), 0, ColorFader.FadeColor.R | ColorFader.FadeColor.G | ColorFader.FadeColor.B, true);
        }

        if (_IsAnimationStop)
        {
            _owner._AnimationController._CurClip.speed = 0f;
        }
        else
        {
            _owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), WrapMode.Loop);
        }

        // Elapsed time restarts on every Enter.
        _elapsedTime = 0f;
    }

    public override void Update()
    {
        bool _isComplete = false;

        _elapsedTime += Time.deltaTime;
        // Remaining time is passed to the owner each frame, never below 0.
        _owner.SetCurAbnormalTime(Mathf.Max(0f, _abnormalTime - _elapsedTime));

        // With a fade the state ends when the fader stops; without one it ends when the elapsed
        // time reaches _abnormalTime.
        if(_IsColorFade)
        {
            if(_owner._ColorFader._IsFading == false)
            {
                _isComplete = true;
            }
        }
        else if(_elapsedTime >= _abnormalTime)
        {
            _isComplete = true;
        }

        if(_isComplete == true)
        {
            _owner.ChangeState(Constants.ObjectState.ActorIdle, true);
        }
    }

    public override void Leave()
    {
        base.Leave();
        SetMarked(false);
        if (_abnormalEffect != null)
        {
            // The effect is removed by the SimpleEffect's hash code, the same way the other states
            // delete effects.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_abnormalEffect.GetHashCode());
            _abnormalEffect = null;
        }
    }
}

/// <summary>
/// Stun: marks the Stun abnormal and attaches the stun effect to the mesh object, raised by the
/// owner's height.
/// </summary>
public class AIPlayerStunState : AIPlayerAbnormalState
{
    public AIPlayerStunState(Player owner) : base(owner) { }
    
    protected override void SetMarked(bool mark)
    {
        _owner.SetCurAbnormal(Constants.AbnormalType.Stun, mark);
    }

    protected override void SetAbnormalEffect()
    {
        _abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StunEffect), "AssetBundleCacheAutoDelete", _owner._PartsController._MeshObject.transform, null);
        // The effect is shifted up by _Height from where CreateEffect placed it.
        _abnormalEffect.transform.position += new Vector3(0f, _owner._Height, 0f);
    }
}

/// <summary>
/// Fear: on top of the timed abnormal, moves the owner away from a given point each frame at half
/// run speed.
/// </summary>
public class AIPlayerFearState : AIPlayerAbnormalState
{
    /// <summary>
    /// Point to flee from, taken from args[1]; null means no point was given.
    /// </summary>
    protected Vector3? _startPos;
    public AIPlayerFearState(Player owner) : base(owner) { }
    
    protected override void SetMarked(bool mark)
    {
        _owner.SetCurAbnormal(Constants.AbnormalType.Fear, mark);
    }

    protected override void SetAbnormalEffect()
    {
        _abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.FearEffect), "AssetBundleCacheAutoDelete", _owner._PartsController._MeshObject.transform, null);
        _abnormalEffect.transform.position += new Vector3(0f, _owner._Height, 0f);
    }

    /// <summary>
    /// Same time handling as the base, plus an optional Vector3 at args[1].
    /// </summary>
    public override void SetActionValue(params object[] args)
    {
        if (args[0] is float)
        {
            float _time = (float)args[0];
            _abnormalTime = _time;
            _elapsedTime = 0f;
        }

        if(args.Length >= 2 && args[1] is Vector3)
        {
            _startPos = (Vector3)args[1];
        }
    }

    public override void Update()
    {
        // Timing and the return to Idle are handled by the base before the movement below.
        base.Update();

        Vector3 _dir = Vector3.zero;
        if(_startPos.HasValue)
        {
            // The direction points from the start point to the owner, so the distance between them
            // grows.
            _dir = (_owner.transform.position - _startPos.Value).normalized;
        }
        else
        {
            _dir = -_owner.transform.forward;
        }

        // Turns to face the flee direction flattened onto the ground plane.
        _owner.transform.LookAt(_owner.transform.position + new Vector3(_dir.x, 0f, _dir.z));
        // Step is direction times half the run speed times frame time. Example: a run speed of 0.1
        // and a 0.02 s frame give a step of 0.001.
        Vector3 _delta = _dir * _owner._RunSpeed * 0.5f * Time.deltaTime;

        //삐져나가기 방지
        _owner._NavAgentController.Move(GameUtil.CorrectMoveDelta(_delta, 0.5f));
    }

    public override void Leave()
    {
        base.Leave();
        // Cleared so a later fear without a point uses the facing-based direction.
        _startPos = default(Vector3?);
    }
}

/// <summary>
/// Sleep: timed like the other abnormals, but it can also end early when a buff event arrives that
/// ActorValueDetector.IsLeaveSleep accepts.
/// </summary>
public class AIPlayerSleepState : AIPlayerAbnormalState
{
    /// <summary>
    /// Set by OnMessage and checked at the start of the next Update.
    /// </summary>
    protected bool _isChange = false;

    public AIPlayerSleepState(Player owner) : base(owner) { }
    
    protected override void SetMarked(bool mark)
    {
        _owner.SetCurAbnormal(Constants.AbnormalType.Sleep, mark);
    }
    protected override void SetAbnormalEffect()
    {
        _abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.SleepEffect), "AssetBundleCacheAutoDelete", _owner._PartsController._MeshObject.transform, null);
        _abnormalEffect.transform.position += new Vector3(0f, _owner._Height, 0f);
    }

    public override void Update()
    {
        // The early exit goes straight to Idle and skips the timer.
        if (_isChange)
        {
            _owner.ChangeState(Constants.ObjectState.ActorIdle, true);
            return;
        }

        base.Update();
    }

    public override void Leave()
    {
        base.Leave();
        _isChange = false;
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool _result = false;
        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                default:
                    break;
                case CommonEventType.BuffEvent:
                    // After the flag is set, the event is still forwarded to base.OnMessage below.
                    if(ActorValueDetector.IsLeaveSleep(evt as BuffEvent))
                    {
                        _isChange = true;
                    }
                    break;
            }
        }

        if (_result == true)
        {
            return true;
        }

        return base.OnMessage(senderObj, evt);
    }
}

/// <summary>
/// Magnet pull: while the matching buff is present, moves the owner toward the buff's owner and
/// shakes the mesh on arrival; it marks the Stun abnormal and otherwise uses the abnormal timer.
/// </summary>
public class AIPlayerMagnetState : AIPlayerAbnormalState
{
    public AIPlayerMagnetState (Player owner) : base(owner) { }

    protected override void SetAbnormalEffect()
    {
        _abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StunEffect), "AssetBundleCacheAutoDelete", _owner._PartsController._MeshObject.transform, null);
        // Raised 0.006 higher than the stun state's effect.
        _abnormalEffect.transform.position += new Vector3(0f, _owner._Height + 0.006f, 0f);
    }

    protected override void SetMarked(bool mark)
    {
        _owner.SetCurAbnormal(Constants.AbnormalType.Stun, mark);
    }

    public override void Enter()
    {
        base.Enter();
        // Only this one buff code in _TempEvent starts the pull; otherwise the state ends at once
        // into Idle.
        if (_owner._TempEvent != null && _owner._TempEvent._BuffCode == 330130009)
        {
            // Stop distance is the puller's radius, at least 0.003; speed is _BuffValue times
            // 0.01. Example: radius 0.002 and value 150 give a stop distance of 0.003 and a speed
            // of 1.5.
            _owner._MoveController.MoveToTargetPositionConstVel(_owner._TempEvent._Owner.transform.position, _owner._TempEvent._Owner._Radius < 0.003f ? 0.003f : _owner._TempEvent._Owner._Radius, _owner._TempEvent._BuffValue * 0.01f);
            // The duration comes from the buff and is set after base.Enter, so it replaces any
            // time from SetActionValue.
            _abnormalTime = _owner._TempEvent._BuffTotalTime;
        }
        else
        {
            _owner.ChangeState(Constants.ObjectState.ActorIdle, true);
        }
    }

    public override void Leave()
    {
        base.Leave();
        // The pull is stopped on leaving, whether or not it finished.
        _owner._MoveController.Stop();
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool _result = false;
        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                default:
                    break;
                case CommonEventType.MoveEvent:
                    MoveEvent _eve = evt as MoveEvent;
                    switch (_eve._moveEventType)
                    {
                        default:
                            break;
                        // When the pull finishes: stops the mover, kills tweens on the mesh
                        // transform so shakes do not stack, then shakes its localPosition with a z
                        // offset of 0.01 over 1 second, and ResetLocalPosition zeroes it when the
                        // shake ends. The event is consumed and not passed to the base.
                        case MoveEventType.Complete:
                            _owner._MoveController.Stop();
                            HOTween.Kill(_owner._PartsController._MeshObject.transform);
                            HOTween.Shake(_owner._PartsController._MeshObject.transform, 1f, new TweenParms()
                                .Prop("localPosition", new Vector3(0f, 0f, 1f) * 0.01f, true).TimeScale(1f).OnComplete(ResetLocalPosition), 1f, 10);
                            _result = true;
                            break;
                    }

                    break;
            }
        }

        if (_result == false)
        {
            return base.OnMessage(senderObj, evt);
        }
        return _result;
    }

    /// <summary>
    /// Tween completion callback; each guard returns quietly if the owner, its parts controller or
    /// its mesh object is missing by the time the shake ends.
    /// </summary>
    protected void ResetLocalPosition()
    {
        if (this == null)
        {
            return;
        }

        if (_owner == null)
        {
            return;
        }

        if (_owner._PartsController == null)
        {
            return;
        }

        if (_owner._PartsController._MeshObject == null)
        {
            return;
        }

        _owner._PartsController._MeshObject.transform.localPosition = new Vector3(0f, 0f, 0f);
    }
}

/// <summary>
/// Freeze: keeps the current pose at clip speed 0, runs a color fade whose end ends the state,
/// raises the agent's avoidance priority while stopped, and swallows a set of hit and control
/// buffs.
/// </summary>
public class AIPlayerStopState : AIPlayerAbnormalState
{
    /// <summary>
    /// The agent's avoidance priority, saved in Enter and put back in Leave.
    /// </summary>
    protected int _oriAvoidancePriority = 0;
    protected Constants.ActorAvoidancePriority _stopiAvoidancePriority = Constants.ActorAvoidancePriority.P10;

    public AIPlayerStopState(Player owner) : base(owner) 
    {
        // Both flags are set here so the abnormal base freezes the clip and times the state by the
        // fade.
        _IsAnimationStop = true;
        _IsColorFade = true;
    }

    public override void Enter()
    {
        base.Enter();
        _oriAvoidancePriority = _owner._NavAgentController.avoidancePriority;
        // Set after base.Enter; the enum value is cast to the int the agent uses.
        _owner._NavAgentController.avoidancePriority = (int)_stopiAvoidancePriority;
    }

    public override void Leave()
    {
        base.Leave();
        _owner._NavAgentController.avoidancePriority = _oriAvoidancePriority;
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool _result = false;
        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                default:
                    break;
                case CommonEventType.BuffEvent:
                    BuffEvent _eve = evt as BuffEvent;
                    // Any listed buff code makes OnMessage return true without reaching the base,
                    // so these effects are consumed while frozen; other events go to the base.
                    switch (_eve._BuffCode)
                    {
                        case (int)BuffCodes.Stun:
                        case (int)BuffCodes.Sleep:
                        case (int)BuffCodes.KnockBack:
                        case (int)BuffCodes.Oust:
                        case (int)BuffCodes.Bash:
                        case (int)BuffCodes.Oust2:
                        case (int)BuffCodes.HpDrain:
                        case (int)BuffCodes.KnockBackWeaken:
                        case (int)BuffCodes.Damage_NormalAttack:
                        case (int)BuffCodes.Damage_SkillAttack:
                        case (int)BuffCodes.Damage_MaxHpPer:
                        case (int)BuffCodes.Damage_PetSkill:
                        case (int)BuffCodes.Damage_MonsterNormalAttack:
                        case (int)BuffCodes.Damage_RaidBossAttack:
                            _result = true;
                            break;
                    }
                    break;
            }
        }

        if (_result == false)
        {
            return base.OnMessage(senderObj, evt);
        }
        return _result;
    }
}

/// <summary>
/// Stone: a freeze with its own mark, fade color and effect, and Frozen added to the consumed
/// buffs.
/// </summary>
public class AIPlayerStoneState : AIPlayerStopState
{
    public AIPlayerStoneState(Player owner) : base(owner) { }

    public override void SetActionValue(params object[] args)
    {
        base.SetActionValue(args);
        // If the member is already turned to stone, the running fade is kept and stretched to the new time
        // instead of starting over.
        if(GameUtil.IsMarked((int)_owner._CurrentAbnormal, (int)Constants.AbnormalType.Stone) == true)
        {
            _owner._ColorFader.SetTime(Mathf.Max(_abnormalTime - _fadeInTime, 0f), ColorFader.FadeState.Keep, true);
        }
    }

    protected override void SetMarked(bool mark)
    {
        _owner.SetCurAbnormal(Constants.AbnormalType.Stone, mark);
    }
    
    protected override Color GetFadeColor()
    {
        // The three-argument Color sets alpha to 1, so this differs from the base fade color only
        // in the R, G and B amounts.
        return new Color(-0.6f, -0.6f, -0.6f);
    }

    protected override void SetAbnormalEffect()
    {
        // The effect goes 0.0045 below the named bone when that bone exists, otherwise at the
        // owner's root position; either way _target becomes the transform it then follows.
        Transform _target = GameUtil.FindTransformByName(_owner.transform, "Bip001 Spine");
        if (_target != null)
            _abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StoneEffect), "AssetBundleCacheAutoDelete", _target.position + new Vector3(0f, -0.0045f, 0f));
        else
        {
            _abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StoneEffect), "AssetBundleCacheAutoDelete", _owner.transform.position);
            _target = _owner.transform;
        }

        // The effect is created at a world position, so a TraceObject, reused or newly added,
        // keeps it at its offset from _target as the owner moves.
        TraceObject _trace = _abnormalEffect._RootObject.GetComponent<TraceObject>();
        if(_trace == null)
        {
            _trace = _abnormalEffect._RootObject.AddComponent<TraceObject>();
        }

        if(_trace != null)
        {
            _trace.SetOffset(_target, _abnormalEffect.transform.position - _target.position);
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool _result = false;
        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                default:
                    break;
                case CommonEventType.BuffEvent:
                    BuffEvent _eve = evt as BuffEvent;
                    switch (_eve._BuffCode)
                    {
                        // Frozen buffs are consumed here as well; everything else goes on to
                        // AIPlayerStopState's list and then to the abnormal base.
                        case (int)BuffCodes.Frozen:
                            _result = true;
                            break;
                    }
                    break;
            }
        }

        if (_result == false)
        {
            return base.OnMessage(senderObj, evt);
        }
        return _result;
    }
}
