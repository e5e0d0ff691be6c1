/*
 * Plays the clash animation once with the damage sound on entry. The coffin returns to idle on the
 * first Update after the animation stops.
 */
using UnityEngine;

public class WoodCoffinDamegedState : WoodCoffinStateBase
{
	public WoodCoffinDamegedState( StageObjectBase owner ) : base( owner )
	{
    }

    public override void Enter()
    {
        _owner._AnimationController.Play("clash_obj_ani", WrapMode.Once);
        PlayObjectSound(WoodCoffin.GetDamageSoundPathKey());
    }

    public override void Update()
    {
        if(_owner._AnimationController._IsPlaying == false)
        {
            _owner.ChangeState( Constants.ObjectState.StageObjectIdle );
        }
    }

    public override void Leave()
    {
    }
}
