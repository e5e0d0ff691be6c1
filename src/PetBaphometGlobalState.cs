/*
 * Baphomet pet global state that handles nothing itself: processed stays false, so every message
 * goes to PetGlobalState.
 */
using UnityEngine;

public class PetBaphometGlobalState : PetGlobalState
{
    public PetBaphometGlobalState(PetBase owner) : base(owner)
    {

    }

    public override bool OnMessage(object sender, BaseEvent evt)
    {
        bool processed = false;

        if (processed) return true;

        return base.OnMessage(sender, evt);
    }
}
