/*
 * Minion knock-back state that takes all its behavior from MonsterKnockBackState.
 */
using UnityEngine;

public class HobGoblinMinionKnockBackState : MonsterKnockBackState
{
    public HobGoblinMinionKnockBackState(MonsterRootBase owner) : base(owner)
    {
    }
}
