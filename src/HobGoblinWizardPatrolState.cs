/*
 * Wizard patrol state that takes all its behavior from MonsterPatrolState.
 */
using UnityEngine;

public class HobGoblinWizardPatrolState : MonsterPatrolState
{
    public HobGoblinWizardPatrolState(MonsterRootBase owner) : base(owner)
    {
    }
}
