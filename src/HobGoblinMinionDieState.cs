/*
 * Minion die state that takes all its behavior from MonsterDieState.
 */
using UnityEngine;
using OBTARIX;

public class HobGoblinMinionDieState : MonsterDieState
{
    public HobGoblinMinionDieState(MonsterRootBase owner) : base(owner)
    {
    }
}
