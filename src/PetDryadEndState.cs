/*
 * Dryad end state; all its behaviour comes from PetEndState unchanged.
 */
using UnityEngine;
using Constants;

public class PetDryadEndState : PetEndState 
{
	public PetDryadEndState(PetBase owner) : base(owner)
	{
	}
}
