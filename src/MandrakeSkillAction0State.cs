/*
 * Skill 0 state with no behavior beyond MonsterSkillAction5Base; Mandrake_Elite registers it when
 * the skill0 code is valid.
 */
using UnityEngine;
using OBTARIX;


/**
 * 멘드레이크 스킬0 - AttackSkill0 상태
**/
public class MandrakeSkillAction0State : MonsterSkillAction5Base
{
	#region constructor & destructor

	public MandrakeSkillAction0State(MonsterRootBase owner) : base(owner)	{}

	#endregion

}
