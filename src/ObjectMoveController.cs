/*
 * Moves one owner object by adding up per-frame position deltas and writing the sum to the owner's
 * transform. Deltas come from outside forces held in a list and from a self-move object built in
 * Init. Init must run before the MoveTo, Rotate and Stop methods, because they call _selfMove with
 * no null check. ManualUpdate runs the forces first, applies their delta, drops finished forces,
 * then runs self-move and applies again. While any force marked absolute is present, both Move and
 * self-move are held back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Constants;

public class ObjectMoveController : MonoBehaviour
{
    #region -------------------------- Variables --------------------------
    /// <summary>
    /// Owner whose transform receives the summed delta in ExecuteMoveDelta; it is also passed to
    /// every force this controller builds.
    /// </summary>
    protected ObjectBase      _owner;
    protected ObjectMove.ISelfMove _selfMove;
    /// <summary>
    /// Forces are added by ReceiveOutsideForce and updated each ManualUpdate. They are removed once
    /// _isActive turns false or when one of the Stop methods matches them.
    /// </summary>
    protected List<OutsideForce> _outsideForces = new List<OutsideForce>();
    /// <summary>
    /// Pending movement that has not been applied yet; each ExecuteMoveDelta adds it to the
    /// position and resets it to zero.
    /// </summary>
    private Vector3 _moveDelta = Vector3.zero;
    #endregion -------------------------- Variables --------------------------

    #region -------------------------- Functions --------------------------

    /// <summary>
    /// Reports false when there is no self-move object, so it is safe to read before Init.
    /// </summary>
    public bool IsMoving
    {
        get
        {
            if (_selfMove != null)
                return _selfMove._IsMoving;
            return false;
        }
    }

    /// <summary>
    /// While true, ManualUpdate skips the self-move update, but outside forces still move the
    /// owner.
    /// </summary>
    public bool _IsStiff
    {
        get;
        protected set;
    }

    public virtual void Init(ObjectBase owner)
    {
        _owner     = owner;
        _selfMove  = new ObjectSelfMove(owner);
        _IsStiff   = false;
    }

    /// <summary>
    /// 오브젝트를 직접 움직일 때다. (옮기는 것보단 이동한다 해당 변수에서 이동할 위치를 더하는 것이다.(관성같은..))
    /// </summary>
    /// <param name="moveDelta">Move delta.</param>
    public void Move(Vector3 moveDelta)
    {
        // Any absolute force cancels the whole call. For example, with forces [relative, absolute]
        // the loop returns at index 1 and the delta is dropped.
        for (int i = 0; i < _outsideForces.Count; ++i)
        {
            if (_outsideForces[i]._isAbsoluteValue == true)
            {
                return;
            }
        }

        MoveOwner(moveDelta);
    }

    /// <summary>
    /// Only accumulates. Two calls in one frame with (1,0,0) and (0,0,2) are applied once as
    /// (1,0,2) at the next flush.
    /// </summary>
    public virtual void MoveOwner(Vector3 moveDelta)
    {
        _moveDelta += moveDelta;
    }

    public void MoveToDirectionConstVel(Vector3 moveDir, Nullable<float> speed = null)
    {
        _selfMove.MoveToDirectionConstVel(moveDir, speed);
    }

    public void MoveToTargetPositionConstVel(Vector3 targetPos, float completeDistance, Nullable<float> speed  = null)
    {
        _selfMove.MoveToTargetPositionConstVel(targetPos, completeDistance, speed);
    }

    public void MoveToTargetObject(ObjectBase targetObject, float completeDistance, Nullable<float> speed = null)
    {
        _selfMove.MoveToTargetObject(targetObject, completeDistance, speed);
    }

    public void MoveToTargetPosition(Vector3 targetPos, float completeDistance, Nullable<float> speed = null, bool isLookAt = true)
    {
        _selfMove.MoveToTargetPosition(targetPos, completeDistance, speed, isLookAt);
    }

    public void RotateToTargetPosition(Vector3 targetPos, float angularSpeed, float completeAngle)
    {
        _selfMove.RotateToTargetPosition(targetPos, angularSpeed, completeAngle);
    }

    public void RotateToTargetObject(ObjectBase targetObject, float angularSpeed, float completeAngle = -1f)
    {
        _selfMove.RotateToTargetObject(targetObject, angularSpeed, completeAngle);
    }

    /// <summary>
    /// The force is only appended, so it starts acting at the next ManualUpdate; the same sender
    /// can stack several forces.
    /// </summary>
    public void ReceiveOutsideForce(bool isAbsoluteValue, Vector3 forceDirection, float moveLength, float totalTime, int senderID, ObjectBase target = null, OutsideForce.MoveType moveType = OutsideForce.MoveType.Length, int id = 0)
    {
        OutsideForce force = MakeForce(_owner, isAbsoluteValue, forceDirection, moveLength, totalTime, senderID, moveType, id);
        if (target != null)
            force.SetTarget(target);
        _outsideForces.Add (force);
    }

    /// <summary>
    /// Virtual hook that lets subclasses build a different OutsideForce for the same arguments.
    /// </summary>
    protected virtual OutsideForce MakeForce(ObjectBase owner, bool isAbsoluteValue, Vector3 forceDirection, float moveLength, float totalTime, int senderID, OutsideForce.MoveType moveType = OutsideForce.MoveType.Length, int id = 0)
    {
        return new OutsideForce (_owner, isAbsoluteValue, forceDirection, moveLength, totalTime, senderID, moveType, id);
    }

    public void Stop()
    {
        _selfMove.Stop();
    }

    public void SetStiff(bool isStiff)
    {
        _IsStiff = isStiff;
    }

    /// <summary>
    /// Runs once per frame, driven by the caller rather than by Unity's Update.
    /// </summary>
    public void ManualUpdate()
    {
        // 자기 이동보다 외부 힘을 먼저 적용한다.(부웅 날라가는 느낌)
        bool isAbsolute = false;
        // isAbsolute latches true once any force is absolute. It is read before removal, so a
        // force that ends this frame still blocks self-move for this frame.
        for (int i = 0; i < _outsideForces.Count; ++i)
        {
            _outsideForces[i].Update();

            if (isAbsolute == false)
                isAbsolute = _outsideForces[i]._isAbsoluteValue;
        }

        // The first flush moves the owner by the force deltas before self-move adds its own. This
        // is why the owner is pushed before it walks.
        ExecuteMoveDelta();

        // 제거
        for (int i = _outsideForces.Count - 1; i >= 0; --i)
        {
            // 제거
            if (_outsideForces[i]._isActive == false)
                RemoveOutsideForce(_outsideForces[i]);
        }

        // 본인의 이동
        if (false == isAbsolute)
        {
            // 만약 경직포인트가 오르고 있다면 이동을 하지 못한다.
            if (_IsStiff == false && _selfMove != null)
                _selfMove.Update();
        }

        // The second flush applies whatever the self-move update added, so both kinds of movement
        // land in the same frame.
        ExecuteMoveDelta();
    }

    /// <summary>
    /// A moveID of -1 means "any force"; any other value looks for a force with that move ID.
    /// </summary>
    public bool HasOutsideForce(int moveID = -1)
    {
        if (moveID == -1)
        {
            if (_outsideForces.Count > 0)
            {
                return true;
            }
            return false;
        }

        for (int i = 0; i < _outsideForces.Count; ++i)
        {
            if (_outsideForces[i]._MoveID == moveID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A moveID of -1 clears every force. Otherwise the loop walks backwards so that removing an
    /// item does not skip the next one.
    /// </summary>
    public void StopOutsideForceMoveID(int moveID = -1)
    {
        if (moveID == -1)
        {
            _outsideForces.Clear();
        }
        else
        {
            for (int i = _outsideForces.Count - 1; i >= 0; --i)
            {
                if (_outsideForces[i]._MoveID == moveID)
                {
                    RemoveOutsideForce(_outsideForces[i]);
                }
            }
        }
    }

    /// <summary>
    /// Removes every force from this sender, whatever its move ID.
    /// </summary>
    public void StopOutsideForceUID(int senderID)
    {
        for (int i = _outsideForces.Count - 1; i >= 0; --i)
        {
            if (_outsideForces[i]._SenderID == senderID)
            {
                RemoveOutsideForce(_outsideForces[i]);
            }
        }
    }

    /// <summary>
    /// The backward removal loop already empties the list; Clear follows as well.
    /// </summary>
    public void StopAllOutsideForce()
    {
        for (int i = _outsideForces.Count - 1; i >= 0; --i)
        {
            RemoveOutsideForce(_outsideForces[i]);
        }

        _outsideForces.Clear();
    }

    /// <summary>
    /// Always filters by sender; a moveID of -1 removes all of that sender's forces, any other
    /// value only the matching ones.
    /// </summary>
    public void StopOutsideForce(int senderID, int moveID = -1)
    {
        for (int i = _outsideForces.Count - 1; i >= 0; --i)
        {
            if (_outsideForces[i]._SenderID == senderID)
            {
                if (moveID == -1)
                {
                    RemoveOutsideForce(_outsideForces[i]);
                }
                else
                {
                    if (_outsideForces[i]._MoveID == moveID)
                    {
                        RemoveOutsideForce(_outsideForces[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A zero delta skips touching the transform. The delta is reset after it is applied, so it is
    /// never applied twice.
    /// </summary>
    protected virtual void ExecuteMoveDelta()
    {
        if (_moveDelta != Vector3.zero)
        {
            Transform trans = _owner.transform;
            trans.position += _moveDelta;
            _moveDelta = Vector3.zero;
        }
    }

    /// <summary>
    /// List.Remove drops the first element equal to this force.
    /// </summary>
    protected void RemoveOutsideForce(OutsideForce force)
    {
        _outsideForces.Remove (force);
    }
    #endregion -------------------------- Functions --------------------------
}
