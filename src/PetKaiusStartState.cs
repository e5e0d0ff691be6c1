/*
 * Start state that skips any start animation: it turns off automatic playback and moves straight
 * to the active state. If the controller has no animation, the pet stays in the start state.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class PetKaiusStartState : PetStartState
{	
	public PetKaiusStartState( PetBase owner ) : base( owner ) { }	

	public override void Enter()
	{
        if( _owner._AnimationController.animation == null )
            return;

        _owner._AnimationController.animation.playAutomatically = false;

		_owner.ChangeState(Constants.ObjectState.PetActive);
    }
    
} // PetKaiusStartState
