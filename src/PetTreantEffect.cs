/*
 * Holds static lookup data for a treant pet: a lazily built array of sound path keys and a table
 * of effect names to keys that is filled on first use. Unknown effect names return 0.
 * GetSoundPaths hands back the same array instance on every call, so a caller that changes it
 * changes it for everyone.
 */
using UnityEngine;
using System.Collections.Generic;


public class PetTreantSound 
{
    private static int[] _soundPaths = null;


    static void SetSounds()
    {
        if(_soundPaths == null)
        {
            _soundPaths = new int[] {453600};
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}

public class PetTreantEffect 
{
	protected static Dictionary<string, int> _effectPathKeys = new Dictionary<string, int>();

	static void SetEffects()
	{
		_effectPathKeys.Add("start", 565002);
		_effectPathKeys.Add("loop", 565001);
		_effectPathKeys.Add("end", 565000);
		_effectPathKeys.Add("area", 565003);
		_effectPathKeys.Add("state", 565004);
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
