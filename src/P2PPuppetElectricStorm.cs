/*
 * Adds smooth remote repositioning to the electric storm skill on a puppet. A SmoothMove P2P event
 * stores a target position and a final facing and raises a flag. Each Update then moves the owner
 * toward the target through its state handler until the handler returns no movement. At that point
 * the stored facing is applied and the flag is cleared. Base Update and OnMessage run in every
 * case.
 */
using UnityEngine;

public class P2PPuppetElectricStorm : ElectricStorm
{
    #region SmoothMovement member

    private Vector3 _smoothMovePosition;
    private Vector3 _smoothMoveDirection;

    private bool _isSmoothMove;

    private P2PPuppetHammerlin _p2pHammerline;
    #endregion
    
    //---
    #region Enter

    public P2PPuppetElectricStorm() : base()
	{
    }

    public override void Enter()
    {
        base.Enter();
        // Update uses this reference while a smooth move is active, so the owner needs to be a
        // P2PPuppetHammerlin; any other owner leaves it null.
        _p2pHammerline = _ownerRoot as P2PPuppetHammerlin;
    }
    #endregion

    #region first_version_update
    
    public override void Update()
    {
        if (_isSmoothMove)
        {
            Vector3 forward = (_smoothMovePosition - _ownerRoot.transform.position).normalized;
            Vector3 movement = _p2pHammerline.StateHandle.GetMovement(_smoothMovePosition, forward);

            // A zero movement is taken as arrival: the owner turns to the facing sent in the event
            // and smoothing stops.
            if (movement == new Vector3(0, 0, 0))
            {
                _p2pHammerline.transform.forward = _smoothMoveDirection;

                _isSmoothMove = false;
            }
            else
            {
                // NavMeshAgent.Move applies the offset relative to the agent's current position.
                _p2pHammerline._NavAgentController.Move(movement);

                Vector3 pukDir = _p2pHammerline.StateHandle.GetDirection(forward);
                _p2pHammerline.transform.forward = pukDir;
            }
        }
        base.Update();
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        switch (evt._commonEventType)
        {
            case CommonEventType.P2PEvent:
                P2PEvent p2pEvent = evt as P2PEvent;

                switch (p2pEvent._P2PEventType)
                {
                    case P2PEventType.SmoothMove:

                        if (p2pEvent != null)
                        {
                            // Argument 0 is the target position and argument 1 the facing to keep
                            // on arrival; both are unboxed as Vector3.
                            _smoothMovePosition = (Vector3)p2pEvent._Args[0];
                            _smoothMoveDirection = (Vector3)p2pEvent._Args[1];

                            _isSmoothMove = true;
                        }

                        break;
                }
                break;
        }
        // The event is not consumed here; base also receives every event, SmoothMove included.
        return base.OnMessage(senderObj, evt);
    }

    #endregion


    #region ElectricStorm Parent Class State - Don't Modify This Source Code !!

    #region stormState
    public class P2PPuppetStormEmptyState : StormEmptyState
    {
        public P2PPuppetStormEmptyState(ElectricStorm storm) : base(storm)
        {
        }
    }
    public class P2PPuppetStormStateBase : StormStateBase
    {
        public P2PPuppetStormStateBase(ElectricStorm storm, int pathkey) : base(storm, pathkey)
        {
        }
    }
    public class P2PPuppetStormStartState : StormStartState
    {
        public P2PPuppetStormStartState(ElectricStorm storm, int pathkey) : base(storm, pathkey)
        {
        }
    }
    public class P2PPuppetStormLoopState : StormLoopState
    {
        public P2PPuppetStormLoopState(ElectricStorm storm, int pathkey) : base(storm, pathkey)
        {
        }
    }
    public class P2PPuppetStormEndState : StormEndState
    {
        public P2PPuppetStormEndState(ElectricStorm storm, int pathkey) : base(storm, pathkey)
        {
        }
    }
    #endregion

    #endregion
}
