/*
 * Hellhound third skill: a base skill state that only swaps in the owner's skill-3 animation.
 */
using UnityEngine;


public class HellhoundSkillAction3State : MonsterSkillStateBase {
	public HellhoundSkillAction3State(MonsterRootBase owner) : base(owner) {
	}
	
	/**
	 * @brief	애니메이션 이름
	 */
	public override string GetSkillAnimationName() {
		return _owner.GetSkillAnimationName(3);
	} 
}
