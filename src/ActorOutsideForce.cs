/*
 * Adapts the timed push of OutsideForce to an Actor owner. Every movement step goes through the
 * actor's navigation agent controller, and an absolute-value push resumes that agent when it ends.
 * An owner that is not an Actor leaves the force inactive.
 */
using UnityEngine;

public class ActorOutsideForce : OutsideForce
{
    protected Actor _actor;

    public ActorOutsideForce(ObjectBase owner,
        bool isAbsoluteValue,
        Vector3 forceDir,
        float moveValue,
        float totalTime,
        int senderID,
        MoveType moveType,
        int moveID)
			: base(owner, isAbsoluteValue, forceDir, moveValue, totalTime, senderID, moveType, moveID)
    {
        if(_owner != null)
        {
            _actor = _owner as Actor;
            if(_actor == null)
            {
                _isActive = false;
                return;
            }
        }
    }

    protected override void DeActiveProcess()
    {
        if(_isAbsoluteValue)
            _actor._NavAgentController.Resume();

        _isActive = false;
    }

    /// <summary>
    /// 오버라이드를 위함.
    /// </summary>
    protected override void MoveOwner(Vector3 moveDelta)
    {
        // NavAgentController.Move does nothing while its agent is disabled.
        _actor._NavAgentController.Move(moveDelta);
    }
}
