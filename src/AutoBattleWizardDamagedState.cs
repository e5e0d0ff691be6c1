/*
 * Lets the wizard use the shared auto-battle damaged state; the constructor only passes its Player
 * owner to the base state.
 */
using UnityEngine;

public class AutoBattleWizardDamagedState : AutoBattlePlayerDamagedState {

	//------------------------------------------------------------
	//-----						Constructor / Destructor						-----
	//------------------------------------------------------------
	public AutoBattleWizardDamagedState(Player owner) : base(owner) {	}
		
}
