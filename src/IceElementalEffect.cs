/*
 * Maps the ice elemental's effect names to effect keys in a static dictionary built on first use
 * by either lookup. It uses the same names as the fire table with different keys; GetEffectPathKey
 * returns 0 for unknown names and GetEffectPaths returns every key.
 */
using UnityEngine;
using System.Collections.Generic;

public class IceElementalEffect : ElementalBaseEffect
{
	public IceElementalEffect()
	{
	}

	protected static Dictionary<string, int> _effectPathKeys = null;
	private static void SetEffects()
	{
		// The null check makes the dictionary fill only once.
		if (null == _effectPathKeys)
		{
			_effectPathKeys = new Dictionary<string, int>();

			_effectPathKeys.Add("die_001", 568420);
			_effectPathKeys.Add("roar_001", 568421);
			_effectPathKeys.Add("skill01", 568422);
			_effectPathKeys.Add("skill02_meteo", 568423);
			_effectPathKeys.Add("skill02_meteo_indicator", 568424);
			_effectPathKeys.Add("skill02_end", 568425);
			_effectPathKeys.Add("skill02_loop", 568426);
			_effectPathKeys.Add("skill02_start", 568427);
			_effectPathKeys.Add("skill03", 568428);
			_effectPathKeys.Add("start_001", 568429);
		}

	}

	public static int[] GetEffectPaths()
	{
		SetEffects();

		return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
	}

	public static int GetEffectPathKey(string effectName)
	{
		SetEffects();

		return (_effectPathKeys.ContainsKey(effectName)) ? _effectPathKeys[effectName] : 0;
	}
}
