/*
 * Static name-to-key table for moon drake effects, filled on first use while empty. Names it does
 * not hold return 0, and GetEffectPaths returns every stored key.
 */
using System.Collections.Generic;
using UnityEngine;

public class PetMoonDrakeEffect 
{
	protected static Dictionary<string, int> _effectPathKeys = new Dictionary<string, int>();

	private static void SetEffects()
	{
    }

	public static int[] GetEffectPaths()
	{
		if (_effectPathKeys.Count == 0)
		{
			SetEffects();
		}
		
		return GenericHelper.DicToArray(_effectPathKeys.Values);
	}
	
	public static int GetEffectPathKey(string effectName)
	{
		if (_effectPathKeys.Count == 0)
		{
			SetEffects();
		}
		
		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}
