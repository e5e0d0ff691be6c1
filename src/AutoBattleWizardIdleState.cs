/*
 * Lets the wizard use the shared auto-battle idle state, passing its Player owner to the base.
 */
using UnityEngine;

//============================================================
//=====					AutoBattle Wizard 더미 대기 상태				=====
//============================================================
public class AutoBattleWizardIdleState : AutoBattlePlayerIdleState {

	//------------------------------------------------------------
	//-----						Constructor / Destructor						-----
	//------------------------------------------------------------
	public AutoBattleWizardIdleState(Player owner) : base(owner) {	}	


	/// <summary>
	/// Enter and Leave only forward to the base state, so idle behaves exactly like the shared
	/// player version.
	/// </summary>
	public override void Enter() {
		base.Enter();
	}

	public override void Leave() {
		base.Leave();
	}
}
