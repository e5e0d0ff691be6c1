/*
 * Maps effect names to asset path keys for the seed shooter. There is one table for the elite
 * variant and one for the normal variant, each built on first use and cached in a static field.
 * Both tables hold the same eleven names. GetEffectPathKey returns 0 for an unknown name, which
 * ObdeniaSeedShooter treats as a signal to fall back to its base lookup. GetEffectPaths returns
 * every key of one table.
 */
using UnityEngine;
using System.Collections.Generic;

public class SeedShooterEffect
{
	protected static Dictionary<string, int> _effectPathKeysBoss = null;
	protected static Dictionary<string, int> _effectPathKeys = null;
	private static void SetEffects(bool isBoss)
	{
		if(isBoss)
		{
			// The null check fills each table only once, on the first call that asks for it.
			if(_effectPathKeysBoss == null)
			{
				_effectPathKeysBoss = new Dictionary<string, int>();

				_effectPathKeysBoss.Add("start", 560207);
				_effectPathKeysBoss.Add("1_smoke", 560300);
				_effectPathKeysBoss.Add("bobble_start", 560202);
				_effectPathKeysBoss.Add("bobble", 560200);
				_effectPathKeysBoss.Add("bobble_hit", 560201);
				_effectPathKeysBoss.Add("2_smoke", 560301);
				_effectPathKeysBoss.Add("spit", 560302);
				_effectPathKeysBoss.Add("target", 560203);
				_effectPathKeysBoss.Add("atk3_start", 560204);
				_effectPathKeysBoss.Add("atk3_seed_drop", 560206);
				_effectPathKeysBoss.Add("atk3_seed_boom", 560205);
			}
		}
		else
		{
			if(_effectPathKeys == null)
			{
				_effectPathKeys = new Dictionary<string, int>();

				_effectPathKeys.Add("start", 560107);
				_effectPathKeys.Add("1_smoke", 560400);
				_effectPathKeys.Add("bobble_start", 560102);
				_effectPathKeys.Add("bobble", 560100);
				_effectPathKeys.Add("bobble_hit", 560101);
				_effectPathKeys.Add("2_smoke", 560401);
				_effectPathKeys.Add("spit", 560402);
				_effectPathKeys.Add("target", 560103);
				_effectPathKeys.Add("atk3_start", 560104);
				_effectPathKeys.Add("atk3_seed_drop", 560106);
				_effectPathKeys.Add("atk3_seed_boom", 560105);
			}
		}
	}
	
	public static int[] GetEffectPaths(bool isBoss)
	{
		SetEffects (isBoss);
		
		if(isBoss)
		{
			return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);
		}
		
		return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
	}

	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		SetEffects(boss);
		
		if(boss)
		{
			// The ContainsKey check turns a missing name into 0 instead of a KeyNotFoundException.
			return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
		}
		
		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}
