/*
 * Holds two lazily built tables from effect names to path keys, one for the boss form and one for
 * the normal form. Each public call first builds the table it needs, so neither is read while
 * null, and the eye effect key is added through MonsterRootBase.AddEyeEffectPathkey.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasiliskEffect
{
    protected static Dictionary<string, int> _effectPathKeys = null;
    protected static Dictionary<string, int> _effectPathKeysBoss = null;
	static private void SetEffects(bool isBoss)
	{
        // Only the requested table is built; the other stays null until asked for.
        if (isBoss)
        {
            if (_effectPathKeysBoss == null)
            {
                _effectPathKeysBoss = new Dictionary<string, int>();
                _effectPathKeysBoss.Add("1", 550800);
                _effectPathKeysBoss.Add("2", 550801);
                _effectPathKeysBoss.Add("3", 550802);
                _effectPathKeysBoss.Add("4_atk", 550803);
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3015);
            }
        }
        else
        {
            if (_effectPathKeys == null)
            {
                _effectPathKeys = new Dictionary<string, int>();
                _effectPathKeys.Add("1", 550700);
                _effectPathKeys.Add("2", 550701);
                _effectPathKeys.Add("3", 550702);
                _effectPathKeys.Add("4_atk", 550703);
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3015);
            }
        }
		
	}
	
	static public int[] GetEffectPaths(bool isBoss)
	{
		SetEffects(isBoss);

        if (isBoss)
            return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);

        return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
	}
	
	static public int GetEffectPathKey(string effectName, bool boss = false)
	{
		SetEffects(boss);

        if (boss)
            return (_effectPathKeysBoss.ContainsKey(effectName)) ? _effectPathKeysBoss[effectName] : 0;

        // Unknown names return 0 from either table instead of throwing, so callers can test for a
        // positive key.
        return (_effectPathKeys.ContainsKey(effectName)) ? _effectPathKeys[effectName] : 0;
	}
}
