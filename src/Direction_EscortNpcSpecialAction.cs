/*
 * Gives an escort NPC a special action. Enter resolves the NPC from _TargetNpc. Once the NPC has
 * finished creation, DirectionProccess sets up its special info and switches its state, completing
 * in that same call.
 */
using UnityEngine;

public class Direction_EscortNpcSpecialAction : Direction_NpcActionBase
{
    public Constants.ObjectState    _ChangeState        = Constants.ObjectState.ActorSpecialAction;
    public Constants.AfterActionState _AfterAction      = Constants.AfterActionState.Hold;
    
    public WayPoint                 _ActionPlayPoint;   // 연출 플레이 할 곳.

    public SpawnObject              _TargetNpc;
    EscortNpc                       _EscortNpc;

    Vector3                         _movePosition       = Vector3.zero;

    public float                    _ActionTime;        // 연출 시간.

    protected override void Enter()
    {
        // A missing target, root, escort NPC or special info completes before any action is set.
        if(this._TargetNpc == null ||
            this._TargetNpc._ObjectRoot == null)
        {
            this.DirectionComplete();
            return;
        }
        
        this._EscortNpc = this._TargetNpc._ObjectRoot as EscortNpc;
        if( this._EscortNpc == null ||
            this._EscortNpc._SpecialInfo == null)
        {
            this.DirectionComplete();
            return;
        }

        // Without an action point the move position stays Vector3.zero.
        if(this._ActionPlayPoint != null)
        {
            this._movePosition = this._ActionPlayPoint.transform.position;
        }
    }

    protected override void DirectionProccess()
    {
        if(this._EscortNpc == null ||
            this._EscortNpc._IsCompleteCreate == false)
        {
            return;
        }

        // Setup runs before ChangeState, so the after-action, position and duration are in place
        // when the state changes.
        this._EscortNpc._SpecialInfo.Setup(this._AfterAction, this._movePosition, this._ActionTime);
        this._EscortNpc.ChangeState(this._ChangeState);

        this.DirectionComplete();
    }

    void DirectionComplete()
    {
        this._IsDirectionComplete = true;
    }
}
