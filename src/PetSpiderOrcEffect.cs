/*
 * Maps the spider-orc's effect names to numeric path keys, filling a shared static table on first
 * use. Unknown names return 0, and PetSpiderOrc.GetEffectPathKey treats that as the cue to fall
 * back to its base lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetSpiderOrcEffect 
{
	protected static Dictionary<string, int> _effectPathKeys = new Dictionary<string, int>();

	static void SetEffects()
	{
		_effectPathKeys.Add("swing", 564903);
		_effectPathKeys.Add("rock_storm", 564901);
		_effectPathKeys.Add("casting", 564900);
	}

	public static int[] GetEffectPaths()
	{
		if(_effectPathKeys.Count == 0)
		{
			SetEffects();
		}
		return GenericHelper.DicToArray(_effectPathKeys.Values);
	}

	public static int GetEffectPathKey(string effectName)
	{
		if(_effectPathKeys.Count == 0)
		{
			SetEffects();
		}
		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}
