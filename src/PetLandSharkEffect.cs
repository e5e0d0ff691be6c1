/*
 * Uses the same lazy effect-key table as the other pets, but SetEffects adds no entries. With the
 * table empty, GetEffectPathKey returns 0 and PetLandShark uses its base lookup.
 */
using UnityEngine;

public class PetLandSharkEffect 
{	
	protected static System.Collections.Generic.Dictionary<string, int > _effectPathKeys = new System.Collections.Generic.Dictionary<string, int>();
	
	static void SetEffects()
	{
	}

	public static int[] GetEffectPaths() 
	{
		if(_effectPathKeys.Count == 0)
		{			
			SetEffects();
		}
		return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
	}	
	
	public static int GetEffectPathKey(string effectName)
	{
		if(_effectPathKeys.Count == 0)
		{			
			SetEffects();
		}
				
		return (_effectPathKeys.ContainsKey(effectName)) ? _effectPathKeys[effectName] : 0;
	}
}
