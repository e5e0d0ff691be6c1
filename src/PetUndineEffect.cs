/*
 * Maps undine effect names to effect path keys and fills the table on first use. Unknown names
 * give 0, so the pet falls back to its base lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetUndineEffect
{
	protected static Dictionary<string, int> _effectPathKeys = new Dictionary<string, int>();
	
	private static void SetEffects()
	{
		_effectPathKeys.Add("idle", 565102);
		_effectPathKeys.Add("start", 565100);
		_effectPathKeys.Add("shield", 550129);
	}
	
	public static int[] GetEffectPaths()
	{
		if(_effectPathKeys.Count == 0)
		{	SetEffects();	}
		
		return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
	}
	
	public static int GetEffectPathKey(string effectName)
	{
		if(_effectPathKeys.Count == 0)
		{	SetEffects();	}
		
		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0; 
	}
	   
}
