/*
 * Maps Beholder effect names to effect path keys, using one static table for normal actors and one
 * for bosses. Each table is built on its first request and reused on later calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeholderEffect
{
	//////////////////////////////////////////////////////////////////////////
	static protected Dictionary<string, int> _effectPathKeys	= null;
	static protected Dictionary<string, int> _effectPathKeysBoss = null;
	
	/// <summary>
	/// Builds only the table for the requested flag, and only while it is still null. Both tables
	/// use the same names but hold different keys.
	/// </summary>
	static private void SetEffects(bool isBoss)
	{
		if(isBoss)
		{
			if(_effectPathKeysBoss == null)
			{
				_effectPathKeysBoss = new Dictionary<string, int>();				
				_effectPathKeysBoss.Add("atk01_start", 551002);
				_effectPathKeysBoss.Add("atk01_loop", 551001);
				_effectPathKeysBoss.Add("atk01_end", 551000);
				_effectPathKeysBoss.Add("atk02", 551003);
				_effectPathKeysBoss.Add("atk02_casting", 551004);
				_effectPathKeysBoss.Add("atk03_link", 551005);

				// Eye effect keys are merged in through the base helper after the attack entries.
				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3031);
			}
		}
		else
		{
			if(_effectPathKeys == null)
			{
				_effectPathKeys = new Dictionary<string, int>();			
				_effectPathKeys.Add("atk01_start", 550902);
				_effectPathKeys.Add("atk01_loop", 550901);
				_effectPathKeys.Add("atk01_end", 550900);
				_effectPathKeys.Add("atk02", 550903);
				_effectPathKeys.Add("atk02_casting", 550904);
				_effectPathKeys.Add("atk03_link", 550905);
				
				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3031);
			}			
		}
	}
	
	static public int[] GetEffectPaths(bool isBoss)
	{
		SetEffects(isBoss);
		
		if(isBoss)
			return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);
		
		return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
	}
	
	/// <summary>
	/// Unknown names yield 0, which Beholder.GetEffectPathKey takes as the cue to use the base
	/// lookup.
	/// </summary>
	static public int GetEffectPathKey(string effectName, bool boss = false)
	{
		SetEffects(boss);
		
		if(boss)
			return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
		
		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}
