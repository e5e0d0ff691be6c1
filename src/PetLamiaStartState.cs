/*
 * Start state that keeps PetStartState's behaviour unchanged for the Lamia pet.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class PetLamiaStartState : PetStartState
{	
	public PetLamiaStartState( PetBase owner ) : base( owner ) { }	
} // PetLamiaStartState
