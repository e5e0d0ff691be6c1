/*
 * Moon drake die state that only forwards its owner to MonsterDieState.
 */
using UnityEngine;

public class MoonDrakeDieState : MonsterDieState
{
    //-------------------------------------------------------------------------------
    public MoonDrakeDieState(MonsterRootBase owner) : base(owner) { }
}
