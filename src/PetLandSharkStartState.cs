/*
 * Start state that inherits PetStartState's behaviour unchanged for the land shark.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class PetLandSharkStartState : PetStartState
{	
	public PetLandSharkStartState( PetBase owner ) : base( owner ) { }	
	
} // PetLandSharkStartState
