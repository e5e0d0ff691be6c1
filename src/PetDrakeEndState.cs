/*
 * Drake end state; it inherits all behaviour from PetEndState unchanged.
 */
using UnityEngine;
using Constants;

public class PetDrakeEndState : PetEndState 
{
	public PetDrakeEndState(PetBase owner) : base(owner)
	{
	}
}
