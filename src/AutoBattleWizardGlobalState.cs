using UnityEngine;

//============================================================
//=====					AutoBattle Wizard 더미 글로벌 상태				=====
//============================================================
public class AutoBattleWizardGlobalState : AutoBattlePlayerGlobalState {

	//------------------------------------------------------------
	//-----						Constructor / Destructor						-----
	//------------------------------------------------------------
	public AutoBattleWizardGlobalState(Player owner) : base(owner) {	}

}
