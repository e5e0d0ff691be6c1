/*
 * Lets the wizard use the shared auto-battle state that follows a finished attack, by passing its
 * Player owner to the base state.
 */
using UnityEngine;

public class AutoBattleWizardAttackAfterIdleState : AutoBattlePlayerAttackAfterIdleState {

	//------------------------------------------------------------
	//-----						Constructor / Destructor						-----
	//------------------------------------------------------------
	public AutoBattleWizardAttackAfterIdleState(Player owner) : base(owner) {	}
		
}
