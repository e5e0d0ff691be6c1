/*
 * A per-type static table mapping bugbear soldier effect names to path keys. It is filled lazily
 * by SetEffects when the table is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetBugbearSoldierEffect
{
	protected static Dictionary<string, int> _effectPathKeys = new Dictionary<string, int>();
	
	static void SetEffects()
	{
	}
	
	public static int[] GetEffectPaths()
	{
		if(_effectPathKeys.Count == 0) {
			SetEffects();
		}
		return GenericHelper.DicToArray(_effectPathKeys.Values);
	}
	
	public static int GetEffectPathKey(string effectName)
	{
		if(_effectPathKeys.Count == 0) {
			SetEffects();
		}
		
		// An unknown name yields 0, so PetBugbearSoldier falls back to PetBase's lookup.
		return _effectPathKeys.ContainsKey(effectName) == true ? _effectPathKeys[effectName] : 0;
	}
}
