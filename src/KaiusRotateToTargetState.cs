/*
 * Turn-in-place state. When the owner has a target, it picks a left or right turn clip from the
 * target's flattened direction and asks the move controller to rotate toward it. It does no
 * per-frame work and ends only when the move controller reports Cancel or Complete, which sends
 * the owner to next-action thinking. With no target, Enter returns before playing a clip or
 * starting a rotation.
 */
using System;
using UnityEngine;

public class KaiusRotateToTargetState : BaseMonsterState
{
  protected float _rotateSpeed;

  public KaiusRotateToTargetState(MonsterRootBase owner)
    : base(owner)
  {
  }

  public override void Enter()
  {
    if (!((UnityEngine.Object) this._owner._TargetObject != (UnityEngine.Object) null))
      return;
    float rotateSpeed = 110f;
    Vector3 direction = this._owner._TargetObject.transform.position - this._owner.transform.position;
    // Zeroing y keeps the turn on the horizontal plane, so a height difference cannot change the
    // chosen side.
    direction.y = 0.0f;
    // Example: with forward (0,0,1) and a target at (1,0,0), cross y is 0*0 - 1*1 = -1, so the
    // right turn runs at +110. A target on the left gives +1, which flips the speed to -110.
    if ((double) Vector3.Cross(direction.normalized, this._owner.transform.forward).y < 0.0)
    {
      this._owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.turnright_001), WrapMode.Loop, false);
    }
    else
    {
      rotateSpeed *= -1f;
      this._owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.turnleft_001), WrapMode.Loop, false);
    }
    this._owner._MoveController.RotateToTargetPosition(direction, rotateSpeed, 10f);
  }

  public override void Update()
  {
  }

  public override bool OnMessage(object senderObj, BaseEvent evt)
  {
    switch (evt._commonEventType)
    {
      case CommonEventType.MoveEvent:
        switch ((evt as MoveEvent)._moveEventType)
        {
          case MoveEventType.Cancel:
          case MoveEventType.Complete:
            this._owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
            break;
        }
        break;
    }
    // Returns false for every message, including the move events it acts on.
    return false;
  }

  public override void Leave()
  {
  }
}
