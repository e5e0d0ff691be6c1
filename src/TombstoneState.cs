/*
 * States for Tombstone. The global state keeps the base buff routing and does nothing per frame,
 * and the idle state has no behaviour of its own. The damaged state plays the clash animation once
 * with the damage sound, then returns to idle when the animation ends.
 */
using ClientCommon;
using OBTARIX;
using UnityEngine;

public class TombstoneStateBase : StageObjectStateBase
{
    protected Tombstone _Tombstone;
    public TombstoneStateBase(StageObjectBase owner) : base(owner)
    {
        // _Tombstone is null when the owner is not a Tombstone.
        _Tombstone = owner as Tombstone;
    }
}

public class TombstoneGlobalState : StageObjectGlobalStateBase
{
    public TombstoneGlobalState(StageObjectBase owner) : base(owner) { }

    public override void Update()
    {
    }
}

public class TombstoneIdleState : TombstoneStateBase
{
    public TombstoneIdleState(StageObjectBase owner) : base(owner) { }
}

public class TombstoneDamegedState : TombstoneStateBase
{
    public TombstoneDamegedState(StageObjectBase owner) : base(owner) { }

    public override void Enter()
    {
        _owner._AnimationController.Play("clash_obj_ani", WrapMode.Once, false);
        // This sound plays in addition to the hit sound TakeDamage already played.
        PlayObjectSound(Tombstone.GetDamageSoundPathKey());
    }

    //------------------------------------------------------------------------------------------------------------------------
    public override void Update()
    {
        // Returns to idle once the one-shot clash animation stops playing.
        if (!_owner._AnimationController._IsPlaying)
        {
            _owner.ChangeState(Constants.ObjectState.StageObjectIdle);
        }
    }

    public override void Leave()
    {
    }
}
