/*
 * Maps effect names to effect path keys for the skeleton minion, with one table for bosses and one
 * for other minions. Each table is built lazily on first use and kept in a static field, so all
 * minions share it. Eye effect keys are added to each table through AddEyeEffectPathkey.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkeletonMinionEffect 
{
	protected static Dictionary<string, int> _effectPathKeys = null;
	
	protected static Dictionary<string, int> _effectPathKeysBoss;
	
	/// <summary>
	/// Builds only the requested table, and only while it is still null, so repeated calls do no
	/// work.
	/// </summary>
	private static void SetEffects(bool isBoss)
	{
		if (isBoss)
		{
			if (_effectPathKeysBoss == null)
			{
				_effectPathKeysBoss = new Dictionary<string, int>();
				_effectPathKeysBoss.Add("atk01", 			560800);
				_effectPathKeysBoss.Add("atk02_start",		560805);
				_effectPathKeysBoss.Add("atk02_shield",		560804);
				_effectPathKeysBoss.Add("atk02_block",		560802);
				_effectPathKeysBoss.Add("atk02_loop",		560803);
				_effectPathKeysBoss.Add("block",			560801);
				_effectPathKeysBoss.Add("atk03",			560806);
				_effectPathKeysBoss.Add("start",			560807);
				
				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3036);
			}
		}
		else
		{
			if (_effectPathKeys == null)
			{
				_effectPathKeys = new Dictionary<string, int>();
				_effectPathKeys.Add("atk01", 		560700);
				_effectPathKeys.Add("atk02_start",	560705);
				_effectPathKeys.Add("atk02_shield",	560704);
				_effectPathKeys.Add("atk02_block",	560702);
				_effectPathKeys.Add("atk02_loop",	560703);
				_effectPathKeys.Add("block",		560701);
				_effectPathKeys.Add("atk03",		560706);
				_effectPathKeys.Add("start",		560707);
				
				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3036);
			}
		}
	}

	public static int[] GetEffectPaths(bool isBoss)
	{
		SetEffects(isBoss);
		
		if (isBoss)
			return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);
		else
			return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
	}
	
	/// <summary>
	/// Returns 0 for a name that is not in the table, which the minions' GetEffectPathKey treats as
	/// a signal to use the base key.
	/// </summary>
	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		SetEffects(boss);
		
		if (boss)
			return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
		else
			return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}
