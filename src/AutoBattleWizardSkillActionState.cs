/*
 * Lets the wizard use the shared auto-battle skill-action state; the constructor only passes its
 * Player owner to the base.
 */
using UnityEngine;

public class AutoBattleWizardSkillActionState : AutoBattlePlayerSkillActionState {

	//------------------------------------------------------------
	//-----						Constructor / Destructor						-----
	//------------------------------------------------------------
	public AutoBattleWizardSkillActionState(Player owner) : base(owner) {	}
	
}
