/*
 * Checks whether the wizard's default attack projectile hits anything. Enter sets each attack
 * event's owner to the projectile. Each CrashProcess call either only records a target, for a
 * non-AI puppet shooter, or calls Crash. Crash searches the current point and the path back toward
 * the previous position, applies the attack events to new targets and reports whether any were
 * hit. _AttackActorSeqs collects the unique code of every target that was hit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TableInSampe;

public class WizardDefaultAttackMoveState : ProjectileMoveState
{
    protected int _attackCount;
    protected int _cameraShakeType;
    /// <summary>
    /// Applied to hit targets; when this is null, Crash applies the projectile's _Buffs instead.
    /// </summary>
    protected List<BuffEvent> _attackEvts;

    public WizardDefaultAttackMoveState()
    {
        
    }

    public WizardDefaultAttackMoveState(Projectile owner)
        : base(owner)
    {
        
    }

    public WizardDefaultAttackMoveState(int attackCount)
    {
        _attackCount = attackCount;
    }

    public WizardDefaultAttackMoveState(int attackCount, int cameraShakeType, List<BuffEvent> attackEvts)
    {
        _attackCount = attackCount;
        _cameraShakeType = cameraShakeType;
        _attackEvts = attackEvts;
    }

    /// <summary>
    /// Points each attack event at this state's projectile; does nothing when _attackEvts is null.
    /// </summary>
    public override void Enter()
    {
        if (_attackEvts != null)
        {
            for (int i = 0, count = _attackEvts.Count; i < count; ++i)
            {
                _attackEvts[i]._Owner = _owner;
            }
        }
    }

    /// <summary>
    /// A non-AI puppet shooter only detects hits: the first buff event that finds a target records
    /// that target once and returns true, and nothing is distributed. Other shots go through Crash,
    /// and a hit from the hero's shot also shakes the main camera.
    /// </summary>
    protected override bool CrashProcess()
    {
        if (_owner._ShootingOwner != null && _owner._ShootingOwner.IsPuppet() && !_owner._ShootingOwner.IsAIPuppet())
        {
            var cloneEvent = GameUtil.CloneBuffList(_owner._Buffs);
            List<ObjectBase> searchTargets = null;
            for (int i = 0, count = cloneEvent.Count; i < count; ++i)
            {
                searchTargets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(cloneEvent[i], new Vector3(_owner.transform.position.x, _owner._SpawnHeight, _owner.transform.position.z), _owner._MoveDirection.normalized);
                if (0 < searchTargets.Count)
                {
                    if (!_owner.IsExistAttackedActor(searchTargets[0]._UniqueCode))
                    {
                        _owner._AttackActorSeqs.Add(searchTargets[0]._UniqueCode);
                    }

                    return true;
                }
            }

            return false;
        }
        else
        {
            bool crash = Crash();
             
            if (crash && _owner._ShootingOwner != null && _owner._ShootingOwner.IsHero())
            {
                SingletonBase<CameraManager>.Instance._mainCamera.PlayShakeCamera((Constants.ShakeCameraMode)_cameraShakeType);
            }
            return crash;
        }
    }

    /// <summary>
    /// The projectile's _Buffs decide whether a point counts as a hit. The attack events, or _Buffs
    /// when there are none, choose the targets and are the ones applied to them.
    /// </summary>
    protected bool Crash()
    {
        bool isCrash = false;

        var cloneBuffEvent = GameUtil.CloneBuffList(_owner._Buffs);
        var cloneAttackEvent = GameUtil.CloneBuffList(_attackEvts != null ? _attackEvts : _owner._Buffs);

        // Uses the shooter's current height while a shooter exists, and the spawn height
        // otherwise.
        float hitHeight = _owner._SpawnHeight;
        if (_owner._ShootingOwner != null)
        {
            hitHeight = _owner._ShootingOwner.transform.position.y;
        }

        List<ObjectBase> crashTargets = new List<ObjectBase>();

        if (SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(cloneBuffEvent, new Vector3(_owner.transform.position.x, hitHeight, _owner.transform.position.z), _owner._MoveDirection.normalized).Count > 0)
        {
            crashTargets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(cloneAttackEvent, new Vector3(_owner.transform.position.x, hitHeight, _owner.transform.position.z), _owner._MoveDirection.normalized);
        }

        // The sweep step is the largest _BuffScope; a value of 0 turns the sweep off.
        float radius = 0.0f;
        for (int i = 0, count = cloneBuffEvent.Count; i < count; ++i)
        {
            if (cloneBuffEvent[i]._BuffScope > radius)
            {
                radius = cloneBuffEvent[i]._BuffScope;
            }
        }

        float dist = Vector3.Distance(_owner.transform.position, _owner._PrevPosition);

        // Covers the gap skipped this frame by checking points behind the projectile every radius
        // units. For example, with radius 1.5 after moving 4, it checks 1.5 and 3.0 back; the next
        // step, 4.5, is past 4 and ends the loop.
        if (dist > radius && radius > 0.0f)
        {
            float progress = 0.0f;
            while (true)
            {
                progress += radius;

                if (progress > dist)
                {
                    break;
                }
                else
                {
                    // Steps back along the horizontal part of the move direction only, keeping the
                    // search height at hitHeight.
                    Vector3 checkPos = new Vector3(_owner.transform.position.x, hitHeight, _owner.transform.position.z) - new Vector3(_owner._MoveDirection.normalized.x, 0.0f, _owner._MoveDirection.normalized.z) * progress;

                    List<ObjectBase> targets = null;
                    if (SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(cloneBuffEvent, checkPos, _owner._MoveDirection.normalized).Count > 0)
                    {
                        targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(cloneAttackEvent, checkPos, _owner._MoveDirection.normalized);
                    }

                    if (targets != null)
                    {
                        for (int i = 0, count = targets.Count; i < count; ++i)
                        {
                            // A target seen at several points is collected only once.
                            if (!crashTargets.Contains(targets[i]))
                            {
                                crashTargets.Add(targets[i]);
                            }
                        }
                    }
                }
            }
        }

        List<ObjectBase> crashedTargets = new List<ObjectBase>();

        if (crashTargets.Count > 0)
        {
            for (int i = 0, count = crashTargets.Count; i < count; ++i)
            {
                // With HitType.Once, targets already in _AttackActorSeqs are skipped; other hit
                // types record them and hit them again.
                if (_owner._HitType == Proj.HitType.Once)
                {
                    if (_owner.IsExistAttackedActor(crashTargets[i]._UniqueCode))
                    {
                        continue;
                    }
                }

                _owner._AttackActorSeqs.Add(crashTargets[i]._UniqueCode);
                crashedTargets.Add(crashTargets[i]);
            }

            // Each attack event goes to all new targets. If every target was skipped, Crash
            // returns false.
            if (crashedTargets.Count > 0)
            {
                for (int i = 0, countI = cloneAttackEvent.Count; i < countI; ++i)
                {
                    SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvent(crashedTargets, cloneAttackEvent[i]);
                }

                isCrash = true;
            }
        }

        return isCrash;
    }
}
