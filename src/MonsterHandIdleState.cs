/*
 * Loops the idle animation on entry, and switches to CommonAttack on the first Update in which
 * SettingTarget returns true.
 */
using UnityEngine;

public class MonsterHandIdleState : MonsterHandBaseState
{
    public MonsterHandIdleState(ObjectBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        _owner._AnimationController.Play("idle", WrapMode.Loop, false);
    }
    public override void Update()
    {
        if (_owner.SettingTarget())
        {
            _owner.ChangeState(Constants.ObjectState.CommonAttack);
        }
    }
}
