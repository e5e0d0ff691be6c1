/*
 * Thin Obdenia bugbear soldier states that bind the owner to the base Obdenia chase and skill
 * behaviour.
 */
using UnityEngine;

public class ObdeniaBugbearSoldierChaseState : ObdeniaMonsterChaseState
{
	public ObdeniaBugbearSoldierChaseState(MonsterRootBase owner) : base(owner) { }
}

public class ObdeniaBugbearSoldierSkillAction0State : ObdeniaMonsterSkillAction5Base
{
	public ObdeniaBugbearSoldierSkillAction0State(MonsterRootBase owner) : base(owner) { }
}
