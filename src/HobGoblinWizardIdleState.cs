/*
 * Wizard idle state that takes all its behavior from MonsterIdleState.
 */
using UnityEngine;

public class HobGoblinWizardIdleState : MonsterIdleState
{
    public HobGoblinWizardIdleState(MonsterRootBase owner) : base(owner)
    {
    }
}
