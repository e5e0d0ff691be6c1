/*
 * Holds the wood box's states. The global and idle states do nothing, and the damaged state plays
 * the shared clash clip once with the box's hit sound, then returns to idle when the clip stops.
 */
using UnityEngine;

public class WoodBoxStateBase : StageObjectStateBase
{
    protected WoodBox _woodBox;

    public WoodBoxStateBase(StageObjectBase owner)
        : base(owner)
    {
        // Set with "as", so it is null for an owner that is not a WoodBox.
        _woodBox = owner as WoodBox;
    }
}


public class WoodBoxGlobalState : StageObjectGlobalStateBase
{
    public WoodBoxGlobalState(StageObjectBase owner)
        : base(owner)
    {
    }

    /// <summary>
    /// The empty body replaces the base global Update.
    /// </summary>
    public override void Update()
    {
    }
}


public class WoodBoxIdleState : WoodBoxStateBase
{
    public WoodBoxIdleState(StageObjectBase owner)
        : base(owner)
    {
    }
}


public class WoodBoxDamegedState : WoodBoxStateBase
{
    public WoodBoxDamegedState(StageObjectBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        _owner._AnimationController.Play("clash_obj_ani", WrapMode.Once, false);
        base.PlayObjectSound(454216);
    }

    public override void Update()
    {
        // The box returns to idle as soon as the once-mode clip stops playing.
        if (_owner._AnimationController._IsPlaying == false)
        {
            _owner.ChangeState(Constants.ObjectState.StageObjectIdle);
            return;
        }
    }

    public override void Leave()
    {
    }
}
