/*
 * Lets the wizard use the shared auto-battle delay between attacks; the constructor only hands its
 * Player owner to the base state.
 */
using UnityEngine;

public class AutoBattleWizardAttackDelayState : AutoBattlePlayerAttackDelayState {

	//------------------------------------------------------------
	//-----						Constructor / Destructor						-----
	//------------------------------------------------------------
	public AutoBattleWizardAttackDelayState(Player owner) : base(owner) {	}
	
}
