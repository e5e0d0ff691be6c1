/*
 * Wizard prepare-combat state that takes all its behavior from MonsterPrepareCombatState.
 */
using UnityEngine;

public class HobGoblinWizardPrepareCombatState : MonsterPrepareCombatState
{
    public HobGoblinWizardPrepareCombatState(MonsterRootBase owner) : base(owner)
    {
    }
}
