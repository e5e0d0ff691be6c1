/*
 * Minion damaged state that takes all its behavior from MonsterDamagedState.
 */
using UnityEngine;

public class HobGoblinMinionDamagedState : MonsterDamagedState 
{
    public HobGoblinMinionDamagedState(MonsterRootBase owner) : base(owner)
    {
    }
}
