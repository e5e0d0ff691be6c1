/*
 * Maps effect names to effect path keys for this monster, with separate tables for the normal and
 * boss variants. Each table is static, is built the first time its variant is requested, and then
 * stays for the process. Both tables get the eye effect through
 * MonsterRootBase.AddEyeEffectPathkey. GetEffectPaths returns every key in one table as an array.
 * GetEffectPathKey looks up one name and returns 0 when the name is not in the table.
 */
using UnityEngine;
using ClientCommon;
using System.Collections.Generic;

public class BlackOrcJavelinerEffect
{
    protected static Dictionary<string, int> _effectPathKeys = null;
    protected static Dictionary<string, int> _effectPathKeysBoss = null;
    /// <summary>
    /// The null checks make each table get built only once. Every later call, from any instance,
    /// reuses the same dictionary.
    /// </summary>
    private static void SetEffects(bool isBoss)
    {
        if(isBoss)
        {
            if(_effectPathKeysBoss == null)
            {
                _effectPathKeysBoss = new Dictionary<string, int>();
                _effectPathKeysBoss.Add("1", 551400);
                _effectPathKeysBoss.Add("weapon", 551401);
                _effectPathKeysBoss.Add("atk02", 551402);
                _effectPathKeysBoss.Add("4", 551403);
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3020);
            }
        }
        else
        {
            if (_effectPathKeys == null)
            {
                _effectPathKeys = new Dictionary<string, int>();
                _effectPathKeys.Add("1", 551300);
                _effectPathKeys.Add("weapon", 551301);
                _effectPathKeys.Add("atk02", 551302);
                _effectPathKeys.Add("4", 551303);
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3020);
            }
        }
    }

    public static int[] GetEffectPaths(bool isBoss)
    {
        // The variant's table is built before it is read, so this works even on the first call.
        SetEffects(isBoss);

        if(isBoss)
        {
            return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);
        }
        else
        {
            return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
        }
    }

    public static int GetEffectPathKey(string effectName, bool boss = false)
    {
        SetEffects(boss);

        if(boss)
        {
            // This returns 0 for an unknown name. Callers treat 0 as "not found" and fall back.
            return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
        }
        else
        {
            return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
        }
    }
}
