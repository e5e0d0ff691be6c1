/*
 * Holds the dryad's effect name-to-key table in a static dictionary filled on first use.
 * GetEffectPathKey returns 0 for unknown names so PetDryad falls back to the base lookup, and
 * GetEffectPaths returns every key.
 */
using System.Collections.Generic; // for Dictionary
using GameStruct;

/// <summary>
/// Pet Effect 테이블 데이터 
/// </summary>
public class PetDryadEffect
{
	protected static Dictionary<string, int> _effectPathKeys = new Dictionary<string, int>();

	private static void SetEffects()
	{
		_effectPathKeys.Add("idle",		565103);
		_effectPathKeys.Add("skill",	565104);
		_effectPathKeys.Add("shield",	565105);
	}

	public static int[] GetEffectPaths ()
	{
		if (_effectPathKeys.Count == 0)
			SetEffects();
		
		return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
	}

	public static int GetEffectPathKey (string effectName)
	{
		if (_effectPathKeys.Count == 0)
			SetEffects();
		
		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}
