/*
 * Keeps two static effect-key tables, boss and non-boss, each built on the first request for it,
 * and answers lookups by name or returns all keys of one table. The non-boss table also holds the
 * base, damage and damage_die keys that GoldMandrake uses. Names that are not in a table return 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldMandrakeEffect
{
    /// <summary>
    /// Null until first requested. Each table is built at most once and is then shared by every
    /// caller.
    /// </summary>
    protected static Dictionary<string, int> _effectPathKeysBoss = null;
    protected static Dictionary<string, int> _effectPathKeys = null;

    private static void SetEffects(bool isBoss)
    {
        if (isBoss)
        {
            if (_effectPathKeysBoss == null)
            {
                _effectPathKeysBoss = new Dictionary<string, int>();
                _effectPathKeysBoss.Add("tooth"				, 558101);
                _effectPathKeysBoss.Add("atk3_smog"			, 558100);
                // Adds the eye effect entries through the shared MonsterRootBase helper.
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3006);
            }
        }
        else
        {
            if (_effectPathKeys == null)
            {
                _effectPathKeys = new Dictionary<string, int>();
                _effectPathKeys.Add("tooth"					, 558001);
                _effectPathKeys.Add("atk3_smog"				, 558000);
                _effectPathKeys.Add("base"					, 1100000);
                _effectPathKeys.Add("damage"				, 1100002);
                _effectPathKeys.Add("damage_die"			, 1100003);
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3006);
            }
        }

    }

    /// <summary>
    /// Builds the chosen table if needed and returns all of its values as an array.
    /// </summary>
    public static int[] GetEffectPaths(bool isBoss)
    {
        SetEffects(isBoss);
        if (isBoss)
        {
            return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);
        }
        return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
    }

    public static int GetEffectPathKey(string effectName, bool boss = false)
    {
        SetEffects(boss);
        if (boss)
        {
            // Returns 0 for an unknown name; GoldMandrake treats 0 as not found and falls back to
            // the base lookup.
            return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
        }
        return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
    }
}
