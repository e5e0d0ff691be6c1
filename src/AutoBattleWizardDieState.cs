/*
 * Lets the wizard use the shared auto-battle death state; the constructor only passes its Player
 * owner to the base.
 */
using UnityEngine;

public class AutoBattleWizardDieState : AutoBattlePlayerDieState {

	//------------------------------------------------------------
	//-----						Constructor / Destructor						-----
	//------------------------------------------------------------
	public AutoBattleWizardDieState(Player owner) : base(owner) {	}
		
}
