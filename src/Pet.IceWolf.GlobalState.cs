/*
 * Global state for the ice wolf pet that passes every message straight to the base pet global
 * state.
 */
using UnityEngine;

public class PetIceWolfGlobalState : PetGlobalState
{
    public PetIceWolfGlobalState(PetBase owner) : base(owner)
    {
    }

    public override bool OnMessage(object sender, BaseEvent evt)
    {
        return base.OnMessage(sender, evt);
    }
}
