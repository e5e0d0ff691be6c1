/*
 * On each Update, moves the hand to CommonEnd once the stage is complete; the current-key check
 * keeps the switch from repeating.
 */
using UnityEngine;

public class MonsterHandGlobalState : MonsterHandBaseState
{
    public MonsterHandGlobalState(ObjectBase owner) : base(owner)
    {

    }

    public override void Update()
    {
        if (_owner.IsStageComplete() == true && _owner._StateMachine._CurrentKey != Constants.ObjectState.CommonEnd) 
        {
            _owner.ChangeState(Constants.ObjectState.CommonEnd);
        }
    }
}
