/*
 * Lets the wizard use the shared auto-battle end-of-game state; the constructor only passes its
 * Player owner to the base.
 */
using UnityEngine;

public class AutoBattleWizardEndGameState : AutoBattlePlayerEndGameState {

	//------------------------------------------------------------
	//-----						Constructor / Destructor						-----
	//------------------------------------------------------------
	public AutoBattleWizardEndGameState(Player owner) : base(owner) {	}
	
}
