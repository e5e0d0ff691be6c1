/*
 * A lazily filled static table that maps Lamia effect names to path keys; both getters fill it on
 * first use. GetEffectPathKey returns 0 for unknown names, so PetLamia falls back to its base
 * lookup.
 */
using UnityEngine;

public class PetLamiaEffect 
{	
	protected static System.Collections.Generic.Dictionary<string, int > _effectPathKeys = new System.Collections.Generic.Dictionary<string, int>();
	
	static void SetEffects()
	{
        _effectPathKeys.Add("start", 565108);
        _effectPathKeys.Add("loop", 565109);
        _effectPathKeys.Add("end", 565110);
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
