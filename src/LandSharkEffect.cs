/*
 * Holds two lazily built tables that map land shark effect names to path keys: one for normal
 * actors and one for boss actors. Each table is also extended with eye-effect keys through
 * MonsterRootBase. Both public methods build the requested table on first use, so callers need no
 * setup call first.
 */
using System.Collections.Generic;
using UnityEngine;

public class LandSharkEffect
{
	/// <summary>
	/// Each table stays null until SetEffects first builds it, and is then shared by every land
	/// shark.
	/// </summary>
	protected static Dictionary<string, int> _effectPathKeys = null;
	protected static Dictionary<string, int> _effectPathKeysBoss;
	
	private static void SetEffects(bool isBoss)
	{
		if(isBoss)
		{		
			if(_effectPathKeysBoss == null)
			{
				_effectPathKeysBoss = new Dictionary<string, int>();
				_effectPathKeysBoss.Add("1", 557400);
				_effectPathKeysBoss.Add("2_start", 557404);
				_effectPathKeysBoss.Add("2_loop", 557403);
				_effectPathKeysBoss.Add("2_end", 557401);
				_effectPathKeysBoss.Add("3", 557405);
				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3026);
			}
		}
		else
		{
			if(_effectPathKeys == null)
			{
				_effectPathKeys = new Dictionary<string, int>();
				_effectPathKeys.Add("1", 557300);
				_effectPathKeys.Add("2_start", 557304);
				_effectPathKeys.Add("2_loop", 557303);
				_effectPathKeys.Add("2_end", 557301);
				_effectPathKeys.Add("3", 557305);
				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3026);
			}
		}		
	}
	
	/// <summary>
	/// Returns the chosen table's values as an array, including the eye-effect keys added at build
	/// time.
	/// </summary>
	public static int[] GetEffectPaths(bool isBoss)
	{
		SetEffects(isBoss);
		
		if(isBoss)
			return GenericHelper.DicToArray(_effectPathKeysBoss.Values);
		else
			return GenericHelper.DicToArray(_effectPathKeys.Values);
	}
	
	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		SetEffects(boss);
		
		if(boss)
			return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
		else
			return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}
