/*
 * Skeleton minion skill slot 0; all behaviour is inherited from MonsterSkillAction5Base.
 */
using UnityEngine;

public class SkeletonMinionSkillAction0State : MonsterSkillAction5Base
{
	public SkeletonMinionSkillAction0State(MonsterRootBase owner)
		: base(owner)
	{

	}
}
