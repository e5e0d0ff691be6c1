/*
 * Keeps two lazily built static tables that map effect names to effect path keys, one for the
 * normal goblin soldier and one for its boss form. Each public method builds the requested table
 * first if needed, so neither method reads a null table. Unknown names return 0, which
 * GoblinSoldier.GetEffectPathKey treats as a miss.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoblinSoldierEffect
{
    protected static Dictionary<string, int> _effectPathKeys = null;

    protected static Dictionary<string, int> _effectPathKeysBoss;
    static void SetEffects(bool isBoss)
    {
        if (isBoss)
        {
            if (_effectPathKeysBoss == null)
            {
                // Built on the first request only; later calls find the table non-null and skip
                // this block, so Add never meets a duplicate name.
                _effectPathKeysBoss = new Dictionary<string, int>();

                // Both tables list the same five names with different keys, and each is then
                // passed to MonsterRootBase.AddEyeEffectPathkey.
                _effectPathKeysBoss.Add("attack_01", 555001);
                _effectPathKeysBoss.Add("attack_02", 555002);
                _effectPathKeysBoss.Add("attack_02_loop", 555003);
                _effectPathKeysBoss.Add("block", 555000);
                _effectPathKeysBoss.Add("attack_03", 555004);
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3012);
            }
        }
        else
        {
            if (_effectPathKeys == null)
            {
                _effectPathKeys = new Dictionary<string, int>();

                _effectPathKeys.Add("attack_01", 554901);
                _effectPathKeys.Add("attack_02", 554902);
                _effectPathKeys.Add("attack_02_loop", 554903);
                _effectPathKeys.Add("block", 554900);
                _effectPathKeys.Add("attack_03", 554904);
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3012);
            }
        }
    }
    /// <summary>
    /// Returns only the key values of the chosen table as an array, for callers that need every key
    /// rather than one name.
    /// </summary>
    public static int[] GetEffectPaths(bool isBoss)
    {
        SetEffects(isBoss);
        if (isBoss)
            return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);

        return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
    }
    public static int GetEffectPathKey(string effectName, bool boss = false)
    {
        SetEffects(boss);
        if (boss)
            return (_effectPathKeysBoss.ContainsKey(effectName) == true) ? _effectPathKeysBoss[effectName] : 0;
        
        return (_effectPathKeys.ContainsKey(effectName) == true) ? _effectPathKeys[effectName] : 0;
    }
}
