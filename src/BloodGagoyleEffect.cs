/*
 * Maps effect names to numeric path keys through two static dictionaries, one for the boss variant
 * and one for the normal variant. Each dictionary is built once, on the first request for that
 * variant, and also receives the eye effect key through MonsterRootBase.AddEyeEffectPathkey.
 * GetEffectPaths returns all keys of one table, for example for preloading. GetEffectPathKey
 * returns a single key, or 0 when the name is absent, and callers treat 0 as "fall back to the
 * base lookup".
 */
using UnityEngine;
using System.Collections.Generic;

public class BloodGagoyleEffect
{
    /// <summary>
    /// This stays null until the first boss request builds it.
    /// </summary>
    protected static Dictionary<string, int> _effectPathKeysBoss;
    protected static Dictionary<string, int> _effectPathKeys                   = null;

    /// <summary>
    /// Both public methods call this before reading, so neither dictionary is read while still
    /// null.
    /// </summary>
    private static void SetEffects(bool isBoss)
    {
        if (isBoss == true)
        {
            if (_effectPathKeysBoss == null)
            {
                _effectPathKeysBoss = new Dictionary<string, int>();
                _effectPathKeysBoss.Add("start_start", 1084);
                _effectPathKeysBoss.Add("start_end", 1083);
                _effectPathKeysBoss.Add("start_link_head", 1085);
                _effectPathKeysBoss.Add("start_link_arm", 1086);
                _effectPathKeysBoss.Add("start_link_wing1", 1087);
                _effectPathKeysBoss.Add("start_link_wing2", 1088);
                _effectPathKeysBoss.Add("atk01_casting", 1076);
                _effectPathKeysBoss.Add("atk01_twist", 1077);
                _effectPathKeysBoss.Add("atk02_1", 1078);
                _effectPathKeysBoss.Add("atk02_2", 1079);
                _effectPathKeysBoss.Add("atk03", 1080);
                _effectPathKeysBoss.Add("atk03_link", 1081);
                // Both tables register the same eye effect key, 3045.
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3045);
            }
        }
        else
        {
            if (_effectPathKeys == null)
            {
                _effectPathKeys                   = new Dictionary<string, int>();
                _effectPathKeys.Add("start_start" , 1075);
                _effectPathKeys.Add("start_end"   , 1074);
                _effectPathKeys.Add("start_link_head", 1089);
                _effectPathKeys.Add("start_link_arm", 1090);
                _effectPathKeys.Add("start_link_wing1", 1091);
                _effectPathKeys.Add("start_link_wing2", 1092);
                _effectPathKeys.Add("atk01_casting", 1067);
                _effectPathKeys.Add("atk01_twist", 1068);
                _effectPathKeys.Add("atk02_1", 1069);
                _effectPathKeys.Add("atk02_2", 1070);
                _effectPathKeys.Add("atk03", 1071);
                _effectPathKeys.Add("atk03_link", 1072);
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3045);
            }
        }
    }

    public static int[] GetEffectPaths(bool isBoss)
    {
        SetEffects(isBoss);

        if (isBoss)
        {
            // The array is built from the table's values, so it holds one key per registered
            // effect name.
            return GenericHelper.DicToArray(_effectPathKeysBoss.Values);
        }
        else
        {
            return GenericHelper.DicToArray(_effectPathKeys.Values);
        }

    }
    public static int GetEffectPathKey(string effectName, bool boss = false)
    {
        SetEffects(boss);

        if (boss == true)
        {
            // Returning 0 for a missing name lets callers such as BloodGagoyle.GetEffectPathKey
            // fall through to their base lookup.
            return _effectPathKeysBoss.ContainsKey(effectName) == true ? _effectPathKeysBoss[effectName] : 0;
        }
        else
        {
            return _effectPathKeys.ContainsKey(effectName) == true ? _effectPathKeys[effectName] : 0;
        }

    }
}
