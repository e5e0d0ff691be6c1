/*
 * Lazily built tables mapping effect names to path keys, one for normal spikes and one for the
 * boss variant. Each table is filled on the first call that needs it, including the eye effect
 * keys added through MonsterRootBase.AddEyeEffectPathkey. GetEffectPaths returns all keys of one
 * table.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpikeEffect
{
	public SpikeEffect()
	{
	}
	/// <summary>
	/// Static, so both tables are shared by every caller.
	/// </summary>
	protected static Dictionary<string, int> _effectPathKeys = null;

    protected static Dictionary<string, int> _effectPathKeysBoss;

	/// <summary>
	/// The null checks fill each table only once; later calls never add entries again.
	/// </summary>
	private static void SetEffects(bool isBoss)
	{
		if (isBoss)
		{
			if (_effectPathKeysBoss == null)
			{
                _effectPathKeysBoss = new Dictionary<string, int>();
				_effectPathKeysBoss.Add("start", 561101);
				_effectPathKeysBoss.Add("loop", 561100);
				_effectPathKeysBoss.Add("thorn", 561102);

				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3027);
			}
		}
		else
		{
           	if (_effectPathKeys == null)
           	{
	            _effectPathKeys = new Dictionary<string, int>();

				_effectPathKeys.Add("start", 561001);
				_effectPathKeys.Add("loop", 561000);
				_effectPathKeys.Add("thorn", 561002);

				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3027);
			}
		}
	}
	public static int[] GetEffectPaths(bool isBoss)
	{
		SetEffects(isBoss);
		if (isBoss)
			return GenericHelper.DicToArray(_effectPathKeysBoss.Values);   
		return GenericHelper.DicToArray(_effectPathKeys.Values);
	}
	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		SetEffects(boss);

        if (boss)
        {
            // A result of 0 means the name is not in the table. ObdeniaSpike then falls back to the
            // base lookup.
            return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
        }
        else
        {
            return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
        }
	}
}
