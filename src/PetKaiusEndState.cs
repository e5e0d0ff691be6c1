/*
 * End state that adds nothing to PetEndState beyond binding it to its owner.
 */
using UnityEngine;

public class PetKaiusEndState : PetEndState
{
	public PetKaiusEndState( PetBase owner ) : base( owner ) {}	
	
} // PetKaiusEndState
