/*
 * Chase and skill-0 states for the Obdenia Gagoyle that add nothing to their Obdenia monster base
 * states besides the constructor.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Cjson;
using Hospital;

public class ObdeniaGagoyleChaseState : ObdeniaMonsterChaseState
{
	public ObdeniaGagoyleChaseState(MonsterRootBase owner) : base(owner) {}
}

public class ObdeniaGagoyleSkillAction0State : ObdeniaMonsterSkillAction5Base
{
	public ObdeniaGagoyleSkillAction0State(MonsterRootBase owner) : base(owner) {}
}
