using System.Collections.Generic;

/// <summary>
/// Maps the Bugbear Soldier's effect names to path keys; the table is filled lazily on the first
/// lookup. Callers pass whether the soldier is the boss (elite) kind, as for BugbearWizardEffect.
/// No path key is known for any of these effects, for either kind, so both kinds share one table
/// holding each name at 0: a key that is in no path table, which the asset preload skips and for
/// which EffectManager makes a blank object.
/// </summary>
public class BugbearSoldierEffect
{
	protected static Dictionary<string, int> _effectPathKeys = new Dictionary<string, int>();

	static void SetEffects()
	{
		string[] names = { "attack_01", "attack_02_1", "02_loop", "02_end_hit", "02_end", "attack_03" };
		foreach (string name in names)
		{
			_effectPathKeys.Add(name, 0);
		}
	}

	public static int[] GetEffectPaths(bool isBoss)
	{
		if (_effectPathKeys.Count == 0)
		{
			SetEffects();
		}
		return GenericHelper.DicToArray(_effectPathKeys.Values);
	}

	/// <summary>
	/// Returns 0 for an unknown name so callers can fall back to another table.
	/// </summary>
	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		if (_effectPathKeys.Count == 0)
		{
			SetEffects();
		}
		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}
