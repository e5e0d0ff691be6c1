/*
 * Start state for the ice wolf pet, adding nothing to the base behaviour.
 */
using UnityEngine;

public class PetIceWolfStartState : PetStartState
{
    public PetIceWolfStartState(PetBase owner) : base(owner)
    {
    }
}
