/*
 * End state that adds nothing to PetEndState beyond its owner binding.
 */
using UnityEngine;

public class PetLamiaEndState : PetEndState
{
	public PetLamiaEndState( PetBase owner ) : base( owner ) {}	
	
} // PetLamiaEndState
