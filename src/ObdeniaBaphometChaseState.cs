/*
 * Chase variant for this boss: SetActionValue sets the detect attack range, and move events end
 * the chase, going idle on cancel and to next-action thinking on arrival.
 */
using UnityEngine;

public class ObdeniaBaphometChaseState : ObdeniaMonsterChaseState
{
    public ObdeniaBaphometChaseState(MonsterRootBase owner)
        : base(owner)
    {
    }

    public override void SetActionValue(params System.Object[] args)
    {
        if (args[0] is float)
        {
            // Scaled by 0.01, so 300 becomes 3.0; a non-float first argument leaves the range as
            // it was.
            _owner._DetectAttackRange = (float)args[0] * 0.01f;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        switch (evt._commonEventType)
        {
            case CommonEventType.MoveEvent:
                {
                    MoveEvent moveEvt = evt as MoveEvent;
                    switch (moveEvt._moveEventType)
                    {
                        case MoveEventType.Cancel:
                            {
                                _owner.ChangeState(Constants.ObjectState.ActorIdle);
                                break;
                            }
                        case MoveEventType.Complete:
                            {
                                _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
                                break;
                            }
                    }
                    break;
                }
        }

        // Always returns false and never calls the base handler, so other messages get no handling
        // here.
        return false;
    }
}
