/*
 * Adds no behaviour; everything comes from MonsterSkillAction5Base.
 */
using UnityEngine;

public class SpikedFungusSkillAction0State : MonsterSkillAction5Base
{
	public SpikedFungusSkillAction0State( MonsterRootBase owner ) : base(owner)
	{

	}
}
