/*
 * A lazily filled static table that maps Kaius effect names to path keys; both getters fill it on
 * first use. GetEffectPathKey returns 0 for unknown names, which PetKaius treats as a signal to
 * use the base lookup.
 */
using UnityEngine;

public class PetKaiusEffect 
{	
	protected static System.Collections.Generic.Dictionary<string, int > _effectPathKeys = new System.Collections.Generic.Dictionary<string, int>();
	
	static void SetEffects()
	{
		_effectPathKeys.Add( "atk01", 1334);
		
		_effectPathKeys.Add( "atk01_falling_rock", 1335);
		
		_effectPathKeys.Add( "tempcircle", 1336);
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
