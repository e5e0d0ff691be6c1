using UnityEngine;

/// <summary>
/// Empty subclass; the chase behaviour comes from ObdeniaMonsterChaseState.
/// </summary>
public class ObdeniaFiregolemChaseState : ObdeniaMonsterChaseState
{
	public ObdeniaFiregolemChaseState(MonsterRootBase owner)
		: base(owner)
	{ }
}
