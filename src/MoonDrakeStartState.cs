/*
 * Declares the moon drake start state types for normal and elite drakes, both inheriting all their
 * behaviour.
 */
using UnityEngine;

public class MoonDrakeStartState : DrakeStartState
{
    public MoonDrakeStartState(MonsterRootBase owner)
        : base(owner)
    {
    }
}

public class MoonDrakeEliteStartState : DrakeEliteStartState
{
    public MoonDrakeEliteStartState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
