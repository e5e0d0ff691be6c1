/*
 * Defines the archer's default-attack projectile states, and only the move state carries logic.
 * For a remote non-AI puppet, each collision check in CrashProcess only records the first target
 * found and reports a hit. For other shooters, Crash searches for targets around the projectile
 * and, when it travelled farther than its largest buff scope in one step, also at points sampled
 * back along its move direction. It then filters repeat hits, distributes the attack buffs and may
 * shake the camera. Owner buffs decide whether anything is hit, while attack buffs, when supplied,
 * decide who is hit and what is applied.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;
using HS.Quest;
using SBGameScene;

public class ArcherDefaultAttackReadyState : ProjectileReadyState
{
    public ArcherDefaultAttackReadyState() { }
    public ArcherDefaultAttackReadyState(Projectile owner) : base(owner) { }
    public ArcherDefaultAttackReadyState(int attackIdx) { }
}

public class ArcherDefaultAttackMoveState : ProjectileMoveState
{
    protected int _attackCount;
    protected int _cameraShakeType;
    protected bool _isAttackApply;
    /// <summary>
    /// Buffs applied on hit in place of the projectile's own buffs when not null. Enter sets this
    /// projectile as the owner of each one.
    /// </summary>
    protected List<BuffEvent> _attackEvts;

    public ArcherDefaultAttackMoveState() { }
    public ArcherDefaultAttackMoveState(Projectile owner) : base(owner) { }
    public ArcherDefaultAttackMoveState(int attackCount, int cameraShakeType, List<BuffEvent> attackEvts)
    {
        _attackCount = attackCount;
        _cameraShakeType = cameraShakeType;
        _attackEvts = attackEvts;
    }

    public override void Enter()
    {
        if (_attackEvts != null)
        {
            for (int i = 0, cnt = _attackEvts.Count; i < cnt; ++i)
            {
                _attackEvts[i]._Owner = _owner;
            }
        }
    }

    protected override bool CrashProcess()
    {
        // For this puppet case, only the first buff that finds any target counts. Its first target
        // is recorded in _AttackActorSeqs and true is returned without applying buffs here. If no
        // buff finds a target, the result is false.
        if (_owner._ShootingOwner != null && _owner._ShootingOwner.IsPuppet() && !_owner._ShootingOwner.IsAIPuppet())    //멀티
        {
            List<BuffEvent> buffList = GameUtil.CloneBuffList(_owner._Buffs);
            List<ObjectBase> targets = null;

            for (int i = 0, cnt = buffList.Count; i < cnt; ++i)
            {
                targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buffList[i], new Vector3(_owner.transform.position.x, _owner._SpawnHeight, _owner.transform.position.z), _owner._MoveDirection.normalized);

                if (0 < targets.Count)
                {
                    if(!_owner.IsExistAttackedActor(targets[0]._UniqueCode))
                        _owner._AttackActorSeqs.Add(targets[0]._UniqueCode);

                    return true;
                }
            }

            return false;
        }

        bool retValue = Crash();

        // The camera shakes only for a hero shooter while _attackCount is below 4, using the mode
        // cast from _cameraShakeType.
        if (retValue && _owner._ShootingOwner != null && _owner._ShootingOwner.IsHero() && _attackCount < 4)
            SingletonBase<CameraManager>.Instance._mainCamera.PlayShakeCamera((Constants.ShakeCameraMode)_cameraShakeType);

        return retValue;
    }

    protected bool Crash()
    {
        bool retValue = false;

        //Crash - 받아들이는 쪽 Crash list 
        List<BuffEvent> buffList = GameUtil.CloneBuffList(_owner._Buffs);
        //Crash - 내보내는 쪽 Crash list 
        List<BuffEvent> attackBuffList = GameUtil.CloneBuffList(_attackEvts == null ? _owner._Buffs : _attackEvts);
        // Searches run at the shooter's current height when there is a shooter, otherwise at the
        // projectile's spawn height.
        float spawnHeight = _owner._SpawnHeight;
        if (_owner._ShootingOwner != null)
            spawnHeight = _owner._ShootingOwner.transform.position.y;

        List<ObjectBase> targets = new List<ObjectBase>();

        // The owner buffs act as a gate. Only if they find a target does the search with
        // attackBuffList run, and its results become the targets.
        if (SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffList, new Vector3(_owner.transform.position.x, spawnHeight, _owner.transform.position.z), _owner._MoveDirection.normalized).Count > 0)
        {
            targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(attackBuffList, new Vector3(_owner.transform.position.x, spawnHeight, _owner.transform.position.z), _owner._MoveDirection.normalized);
        }

        // Ends as the largest _BuffScope among the owner buffs, and this sets the spacing of the
        // sampled points below.
        float minBuffRange = 0f;

        for (int i = 0, cnt = buffList.Count; i < cnt; ++i)
        {
            if (buffList[i]._BuffScope > minBuffRange)
            {
                minBuffRange = buffList[i]._BuffScope;
            }
        }

        float distance = Vector3.Distance(_owner.transform.position, _owner._PrevPosition);

        // Example: with scope 2 and a step of 5 units, points 2 and 4 units back along the move
        // direction are sampled; at 6 the loop stops because 6 exceeds 5. A step no longer than
        // the scope, or a scope of zero, samples nothing extra.
        if (minBuffRange > 0f && distance > minBuffRange)
        {
            float add = 0f;
            while (true)
            {
                add += minBuffRange;

                if (add > distance)
                    break;

                // Steps back along the horizontal part of the move direction, keeping the search
                // height fixed.
                Vector3 point = new Vector3(_owner.transform.position.x, spawnHeight, _owner.transform.position.z) - new Vector3(_owner._MoveDirection.normalized.x, 0f, _owner._MoveDirection.normalized.z) * add;
                List<ObjectBase> localTargets = null;

                if (SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffList, new Vector3(point.x, spawnHeight, point.z), _owner._MoveDirection.normalized).Count > 0)
                {
                    localTargets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(attackBuffList, point, _owner._MoveDirection.normalized);
                }

                if (localTargets != null)
                {
                    for (int i = 0, cnt = localTargets.Count; i < cnt; ++i)
                    {
                        // Contains keeps each target only once, even if several sampled points
                        // found it.
                        if (targets.Contains(localTargets[i]) == false)
                            targets.Add(localTargets[i]);
                    }
                }
            }
        }


        List<ObjectBase> attackTargets = new List<ObjectBase>();

        if (targets.Count > 0)
        {
            for (int i = 0, cnt = targets.Count; i < cnt; ++i)
            {
                // With HitType.Once, actors already in _AttackActorSeqs are skipped. Other hit
                // types can hit the same actor again on later checks.
                if(_owner._HitType == Proj.HitType.Once && _owner.IsExistAttackedActor(targets[i]._UniqueCode))
                {
                    continue;
                }

                _owner._AttackActorSeqs.Add(targets[i]._UniqueCode);
                attackTargets.Add(targets[i]);
            }

            if (attackTargets.Count > 0)
            {
                // Each attack buff is distributed to all newly hit targets.
                for (int i = 0, cnt = attackBuffList.Count; i < cnt; ++i)
                {
                    SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvent(attackTargets, attackBuffList[i]);
                }

                Player player = _owner._ShootingOwner as Player;

                // The passive is tried only for a local player shooter, with the hit targets as
                // its argument.
                if (player != null && player.IsPuppet() == false)
                {
                    player.TryInvokePassive(322401001, new object[] { attackTargets });
                }

                retValue = true;
            }
        }

        return retValue;
    }
}

public class ArcherDefaultAttackFinishState : ProjectileFinishState
{
    public ArcherDefaultAttackFinishState() { }
    public ArcherDefaultAttackFinishState(Projectile owner) : base(owner) { }
    public ArcherDefaultAttackFinishState(int attackIdx) { }
}
