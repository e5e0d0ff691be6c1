/*
 * Lets the wizard use the shared auto-battle move-to-target state; Enter and Leave only forward to
 * the base.
 */
using UnityEngine;

public class AutoBattleWizardMoveToTargetState : AutoBattlePlayerMoveToTargetState {

	//------------------------------------------------------------
	//-----						Constructor / Destructor						-----
	//------------------------------------------------------------
	public AutoBattleWizardMoveToTargetState(Player owner) : base(owner) {	}

	public override void Enter() {
		base.Enter();
	}
	
	public override void Leave() {
		base.Leave();
	}
}
