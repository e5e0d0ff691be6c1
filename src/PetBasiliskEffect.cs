/*
 * A per-type static table mapping basilisk effect names to path keys. It is filled lazily by
 * SetEffects when the table is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetBasiliskEffect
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
		
		// An unknown name returns 0, which PetBasilisk.GetEffectPathKey treats as "try the next
		// table".
		return _effectPathKeys.ContainsKey(effectName) == true ? _effectPathKeys[effectName] : 0;
	}
}
