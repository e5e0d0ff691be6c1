/*
 * End state for the ice wolf pet, adding nothing to the base behaviour.
 */
using UnityEngine;

public class PetIceWolfEndState : PetEndState
{
    public PetIceWolfEndState(PetBase owner) : base(owner)
    {
    }
}
