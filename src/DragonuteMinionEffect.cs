/*
 * Holds two lazily built tables that map the minion's blade effect names to effect path keys: one
 * for boss-marked owners and one for all others. Both public methods call SetEffects for the
 * requested table first, so that table exists before it is read.
 */
using System.Collections.Generic;
using UnityEngine;

public class DragonuteMinionEffect
{
	protected static Dictionary<string, int> _effectPathKeysBoss;

	protected static Dictionary<string, int> _effectPathKeys = null;

	/// <summary>
	/// Each table is built only once, on first request. Later calls find it non-null and skip the
	/// build, which also keeps Dictionary.Add from throwing on keys that are already present.
	/// </summary>
	private static void SetEffects(bool isBoss)
	{
		if (isBoss)
		{
			if (DragonuteMinionEffect._effectPathKeysBoss == null)
			{
				DragonuteMinionEffect._effectPathKeysBoss = new Dictionary<string, int>();
				DragonuteMinionEffect._effectPathKeysBoss.Add("atk01_blade1", 1110);
				DragonuteMinionEffect._effectPathKeysBoss.Add("atk02_blade", 1111);
				DragonuteMinionEffect._effectPathKeysBoss.Add("atk03_blade", 1112);
				MonsterRootBase.AddEyeEffectPathkey(DragonuteMinionEffect._effectPathKeysBoss, 3042);
			}
		}
		else if (DragonuteMinionEffect._effectPathKeys == null)
		{
			DragonuteMinionEffect._effectPathKeys = new Dictionary<string, int>();
			DragonuteMinionEffect._effectPathKeys.Add("atk01_blade1", 1113);
			DragonuteMinionEffect._effectPathKeys.Add("atk02_blade", 1114);
			DragonuteMinionEffect._effectPathKeys.Add("atk03_blade", 1115);
			MonsterRootBase.AddEyeEffectPathkey(DragonuteMinionEffect._effectPathKeys, 3042);
		}
	}

	public static int[] GetEffectPaths(bool isBoss)
	{
		DragonuteMinionEffect.SetEffects(isBoss);
		if (isBoss)
		{
			return GenericHelper.DicToArray<int>(DragonuteMinionEffect._effectPathKeysBoss.Values);
		}
		return GenericHelper.DicToArray<int>(DragonuteMinionEffect._effectPathKeys.Values);
	}

	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		DragonuteMinionEffect.SetEffects(boss);
		if (boss)
		{
			// A name missing from the table gives 0, which DragonuteMinion.GetEffectPathKey treats
			// as the signal to fall back to its base class.
			return (!DragonuteMinionEffect._effectPathKeysBoss.ContainsKey(effectName)) ? 0 : DragonuteMinionEffect._effectPathKeysBoss[effectName];
		}
		return (!DragonuteMinionEffect._effectPathKeys.ContainsKey(effectName)) ? 0 : DragonuteMinionEffect._effectPathKeys[effectName];
	}
}
