/*
 * Baphomet pet start state that turns off automatic animation playback and moves straight on to
 * the active state.
 */
using UnityEngine;

public class PetBaphometStartState : PetStartState
{
    public PetBaphometStartState(PetBase owner)
        : base(owner)
	{

	}

	public override void Enter()
	{
		// Without a legacy animation, the pet stays in the start state.
		if (_owner._AnimationController.animation == null) return;
		
        _owner._AnimationController.animation.playAutomatically = false;

		_owner.ChangeState(Constants.ObjectState.PetActive);
	}

}
