/*
 * Orc skill 0 state that OrcSoldier_Elite registers under ActorSkillAction0 when its code is
 * valid.
 */
using UnityEngine;

using OBTARIX;

public class OrcSoldierSkillAction0State :	MonsterSkillAction5Base
{
	public OrcSoldierSkillAction0State(MonsterRootBase owner) : base(owner) { }
}
