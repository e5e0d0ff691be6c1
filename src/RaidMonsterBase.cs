using UnityEngine;

/// <summary>
/// Base of the raid bosses (colossus, elemental, hydra): a monster that knows the raid sequence
/// it belongs to and its HP as a percentage.
/// </summary>
public class RaidMonsterBase : MonsterRootBase
{
	public int _RaidSeq;

	/// <summary>
	/// Current HP in whole percent of the maximum, rounded down (0 to 100).
	/// </summary>
	public int GetPercent()
	{
		if (_MaxHp <= 0f) return 0;
		return Mathf.Clamp((int)(_CurrentHp * 100f / _MaxHp), 0, 100);
	}
}
