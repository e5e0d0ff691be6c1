/*
 * Holds two static tables that map effect names to integer path keys, one for the boss variant and
 * one for the normal one, and answers lookups against them. Both public methods call SetEffects
 * first, so the table they read is built on first use and reused after that. Both tables hold the
 * same names with different keys, and the eye-effect keys are appended last through
 * MonsterRootBase.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using Cjson;

public class GoblinBerserkEffect
{
	/// <summary>
	/// Stays null until the first non-boss call; the boss table below follows the same rule for
	/// boss calls.
	/// </summary>
	protected static Dictionary<string, int> _effectPathKeys = null;
	protected static Dictionary<string, int> _effectPathKeysBoss = null;
	
	public GoblinBerserkEffect(){}
	
	/// <summary>
	/// Builds only the table for the requested flag, and only while it is null. Later calls skip
	/// the Add calls, which would otherwise throw on the existing names.
	/// </summary>
	private static void SetEffects(bool isBoss)
	{
		if(isBoss)
		{
			if(_effectPathKeysBoss == null)
			{
				_effectPathKeysBoss = new Dictionary<string, int>();
				_effectPathKeysBoss.Add("atk01_blade1", 554800);
				_effectPathKeysBoss.Add("atk01_blade2", 554801);
				
				_effectPathKeysBoss.Add("atk02_blade1", 554803);
				_effectPathKeysBoss.Add("atk02_blade2", 554804);
				
				_effectPathKeysBoss.Add("atk02_blade3", 554805);
				_effectPathKeysBoss.Add("atk02_blade4", 554806);
				_effectPathKeysBoss.Add("atk02_blade5", 554807);
				_effectPathKeysBoss.Add("atk02_blade6", 554808);
				
				_effectPathKeysBoss.Add("02_aura", 554802);
				
				_effectPathKeysBoss.Add("ax_glowL", 554809);
				_effectPathKeysBoss.Add("ax_glowR", 554810);
				
				_effectPathKeysBoss.Add("atk03", 554813);
				_effectPathKeysBoss.Add("atk03_axe", 554811);
				_effectPathKeysBoss.Add("atk03_axehit", 554812);
				
				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3011);
			}
		}
		else
		{
			if(_effectPathKeys == null)
			{
				_effectPathKeys = new Dictionary<string, int>();
				
				//Blade  
				_effectPathKeys.Add("atk01_blade1", 554700);
				_effectPathKeys.Add("atk01_blade2", 554701);
				
				//Special Attack
				_effectPathKeys.Add("atk02_blade1", 554703);
				_effectPathKeys.Add("atk02_blade2", 554704);
				
				_effectPathKeys.Add("atk02_blade3", 554705);
				_effectPathKeys.Add("atk02_blade4", 554706);
				_effectPathKeys.Add("atk02_blade5", 554707);
				_effectPathKeys.Add("atk02_blade6", 554708);
				
				_effectPathKeys.Add("02_aura", 554702);
				
				//axe glow
				_effectPathKeys.Add("ax_glowL", 554709);
				_effectPathKeys.Add("ax_glowR", 554710);
				
				_effectPathKeys.Add("atk03", 554713);
				_effectPathKeys.Add("atk03_axe", 554711);
				_effectPathKeys.Add("atk03_axehit", 554712);
				
				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3011);
			}
		}
	}
	
	public static int[] GetEffectPaths(bool isBoss)
	{
		SetEffects(isBoss);
		
		if(isBoss)
			return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);
		else
			return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
	}
	
	/// <summary>
	/// Returns 0 for a name not in the chosen table. For example, "atk03" gives 554813 with boss
	/// true and 554713 with boss false.
	/// </summary>
	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		SetEffects(boss);
		
		if(boss)
			return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
		else
			return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}
