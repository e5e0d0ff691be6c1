/*
 * Player state that moves the owner along a path to _TargetPosition at a dash-boosted run speed.
 * Enter raises the AutomaticMovingManager's _automaticMove flag, starts the run animation and
 * particles, fetches the path and sends a dash request. Update steps toward the first waypoint and
 * drops it once close enough. Movement input switches the owner to ActorRun, and an empty path
 * hands control to the manager's execute. Leave lowers the flag, clears the path and deletes the
 * dash particle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Constants;

public class UserPlayerAutomaticMove2PosState : UserPlayerStateBase
{
    private List<Vector3> _path;
    private SimpleParticle _dashParticle;
    /// <summary>
    /// Fraction added to run speed; a table value of 30 gives 0.3, so the speed is multiplied by
    /// 1.3.
    /// </summary>
    private float _dashRatio;
    public UserPlayerAutomaticMove2PosState(Player owner) : base(owner)
    {
    }
    public override void SetActionValue(params object[] args)
    {
    }
    public override void Enter()
    {
        SingletonBase<AutomaticMovingManager>.Instance._automaticMove = true;
        if (!_owner._IsActive)
        {
            _owner.SetActivity(true);
        }
        // Loops the run clip for the whole trip; Leave stops it.
        _owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.run_001), WrapMode.Loop, false);
        // Faces the target at once, before any path step.
        _owner.transform.LookAt(_owner._TargetPosition);
        SimpleParticle startParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(550114, "AssetBundleCacheNoDelete", _owner.transform, (Action)null);
        startParticle.transform.localPosition += new Vector3(0f, 0.0012999999f, 0f);
        // Reparenting keeps the world position, so the start particle stays at the start point
        // while the owner moves away. It is not stored and Leave does not delete it.
        startParticle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
        _dashRatio = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800109008, "value") * 0.01f;
        // The dash particle stays parented to the owner, and its reference is kept so Leave can
        // delete it.
        _dashParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("dash"), "AssetBundleCacheNoDelete", _owner.transform, (Action)null);
        _path = SingletonBase<AutomaticMovingManager>.Instance.GetPathList(_owner.transform.position, _owner._TargetPosition);
        SingletonGameObjectBase<ChannelNetClient>.Instance.RequestHeroDash();
    }
    public override void Update()
    {
        // No movement happens while the owner is inactive, its nav agent is disabled, or the
        // manager has turned automatic moving off.
        if (!_owner._IsActivity)
        {
            return;
        }
        if (!_owner._NavAgentController.enabled)
        {
            return;
        }
        if (!SingletonBase<AutomaticMovingManager>.Instance._automaticMove)
        {
            return;
        }
        base.Update();
        // A squared magnitude above 0.0001 means any input longer than 0.01 cancels the automatic
        // move.
        if (SingletonGameObjectBase<InputController>.Instance.GetMovementDirection().sqrMagnitude > 0.0001f)
        {
            _owner.ChangeState(Constants.ObjectState.ActorRun, true, new object[0]);
            return;
        }
        if (_path == null || _path.Count <= 0)
        {
            // With no waypoints left, control passes to the manager and this frame moves nothing.
            SingletonBase<AutomaticMovingManager>.Instance.execute();
            return;
        }
        Vector3 toNext = _path[0] - _owner.transform.position;
        // The step is clamped to the distance left, so it never overshoots. For example, run speed
        // 2, ratio 0.3 and deltaTime 0.02 give 0.052.
        _owner._NavAgentController.Move(GameUtil.CorrectMoveDelta(Vector3.ClampMagnitude(toNext.normalized * _owner._RunSpeed * (1f + _dashRatio) * Time.deltaTime, toNext.magnitude), 0.5f));
        // The height difference is zeroed after the move, so the owner turns only around the
        // vertical axis.
        toNext.y = 0f;
        _owner.transform.LookAt(_owner.transform.position + toNext);
        // A waypoint is dropped within 0.01; the next frame heads for the following one.
        if (Vector3.Distance(_owner.transform.position, _path[0]) <= 0.01f)
        {
            _path.RemoveAt(0);
        }
    }
    public override void Leave()
    {
        base.Leave();
        if (_path != null)
        {
            // Emptying the path means a later Update, if reached, goes straight to the manager.
            _path.Clear();
        }
        _owner._AnimationController.Stop();
        _owner._NavAgentController.Stop(false);
        // Lowering the flag also makes any further Update calls return early.
        SingletonBase<AutomaticMovingManager>.Instance._automaticMove = false;
        if (_dashParticle != null)
        {
            // The particle is identified to ParticleManager by its hash code.
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_dashParticle.GetHashCode(), 0f);
            _dashParticle = null;
        }
    }
}
