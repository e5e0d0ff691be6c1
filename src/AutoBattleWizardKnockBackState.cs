using UnityEngine;

public class AutoBattleWizardKnockBackState : AutoBattlePlayerKnockBackState {

	//------------------------------------------------------------
	//-----						Constructor / Destructor						-----
	//------------------------------------------------------------
	public AutoBattleWizardKnockBackState(Player owner) : base(owner){	
		//자동전투 원격 딜러 객체라면 부여된 수치 변경
		_checkPointRatio = 0.59f;
		// Timing specific to the ranged wizard, which replaces the base knockback values.
		_totalPlayTime = 0.999f;
	}

}
