/*
 * An Imp global state that only passes its owner to MonsterGlobalState.
 */
using UnityEngine;

public class ImpGlobalState : MonsterGlobalState
{
    public ImpGlobalState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
