/*
 * Boss global state that stops facing attackers and uses the boss buff handler.
 */
using UnityEngine;

public class BaphometGlobalState : MonsterGlobalState
{
    public BaphometGlobalState(MonsterRootBase owner) : base(owner)
    {
        _owner._IsLookAttacker = false;
        _afterTakeBuff = AfterTakeBuffBoss;
    }
}
