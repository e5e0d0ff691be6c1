/*
 * Maps effect names to asset path keys for the WillOWisp monsters, using separate boss and normal
 * tables that are each built lazily on first use. Lookups return 0 for a name that is not listed,
 * and callers use that 0 to fall back to their own lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using static ProudNetClient;

public class WillOWispEffect
{
	protected static Dictionary<string, int> _effectPathKeysBoss = null;//use static

	public WillOWispEffect()
	{
		
	}

	protected static Dictionary<string, int> _effectPathKeys = null;//use static
	static void SetEffects(bool isBoss)
	{
		if(isBoss)
		{
			// The boss table is created empty, so every boss lookup returns 0 and
			// GetEffectPaths(true) has no keys to return.
			if(_effectPathKeysBoss == null)
			{
				_effectPathKeysBoss = new Dictionary<string, int>();
			}
		}
		else
		{
			if(_effectPathKeys == null)
			{
				_effectPathKeys = new Dictionary<string, int>();
				//add
				_effectPathKeys.Add("1", 1291);
				_effectPathKeys.Add("1_loop", 1292);
				_effectPathKeys.Add("2", 1293);
				_effectPathKeys.Add("2_casting", 1294);
				_effectPathKeys.Add("dmg", 1295);
				_effectPathKeys.Add("die", 1296);
			}
		}
	}
	public static int[] GetEffectPaths(bool isBoss)
	{
		SetEffects(isBoss);

		if(isBoss)
		{
			return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);
		}
		else
		{
			return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
		}
	}
	/// <summary>
	/// The requested table is built first if needed. With the default argument, the normal table is
	/// used.
	/// </summary>
	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		SetEffects(boss);
		
		if(boss)
		{
			// ContainsKey guards the indexer, so an unknown name returns 0 and does not throw.
			return _effectPathKeysBoss.ContainsKey(effectName)?_effectPathKeysBoss[effectName]:0;
		}
		else
		{
			return _effectPathKeys.ContainsKey(effectName)?_effectPathKeys[effectName]:0;
		}
	}
}
