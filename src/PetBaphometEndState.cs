/*
 * Baphomet pet end state; all behaviour is inherited from PetEndState.
 */
using UnityEngine;

public class PetBaphometEndState : PetEndState
{
    public PetBaphometEndState(PetBase owner)
        : base(owner)
	{

	}
}
