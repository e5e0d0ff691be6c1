/*
 * Fire golem end state; it inherits all behaviour from PetEndState unchanged.
 */
using UnityEngine;
using Constants;

public class PetFireGolemEndState : PetEndState 
{
	public PetFireGolemEndState(PetBase owner) : base(owner)
	{
	}
}
