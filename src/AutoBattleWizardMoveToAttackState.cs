/*
 * Lets the wizard use the shared auto-battle move-to-attack state; Enter and Leave only forward to
 * the base.
 */
using UnityEngine;

public class AutoBattleWizardMoveToAttackState : AutoBattlePlayerMoveToAttackState {

	//------------------------------------------------------------
	//-----						Constructor / Destructor						-----
	//------------------------------------------------------------
	public AutoBattleWizardMoveToAttackState(Player owner) : base(owner) {	}

	public override void Enter() {
		base.Enter();
	}
	
	public override void Leave() {
		base.Leave();
	}
}
