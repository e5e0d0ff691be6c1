using System.Collections.Generic;

/// <summary>
/// Maps the Lich boss's effect names to path keys; the table is filled lazily on the first lookup.
/// No path key is known for any of these effects, so each name is held at 0: a key that is in no
/// path table, which the asset preload skips and for which EffectManager makes a blank object.
/// </summary>
public class LichEffect
{
	protected static Dictionary<string, int> _effectPathKeys = new Dictionary<string, int>();

	static void SetEffects()
	{
		string[] names = {
			"start", "normal", "normal_l", "normal_r", "normal_b",
			"1", "1_lighting",
			"2_start", "2_start_beam", "2_loop", "2_loop_beam", "2_end", "2_end_beam",
			"3_start", "3_shield_start", "3_loop", "3_shield_loop", "3_lightning", "3_end", "3_shield_end",
			"4", "4_blackhole_start", "4_blackhole_loop", "4_blackhole_end",
			"5"
		};
		foreach (string name in names)
		{
			_effectPathKeys.Add(name, 0);
		}
	}

	public static int[] GetEffectPaths()
	{
		if (_effectPathKeys.Count == 0)
		{
			SetEffects();
		}
		return GenericHelper.DicToArray(_effectPathKeys.Values);
	}

	/// <summary>
	/// Returns 0 for an unknown name, which Lich takes as a signal to ask the base class.
	/// </summary>
	public static int GetEffectPathKey(string effectName)
	{
		if (_effectPathKeys.Count == 0)
		{
			SetEffects();
		}
		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}
