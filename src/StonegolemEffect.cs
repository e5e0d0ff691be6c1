/*
 * Maps golem effect names to numeric effect path keys, with a separate table for boss golems. Each
 * table is built on first use and kept in a static field, so every caller shares it. Both tables
 * hold the same names with different keys, plus whatever MonsterRootBase.AddEyeEffectPathkey adds.
 * GetEffectPathKey answers single lookups, returning 0 for unknown names, and GetEffectPaths
 * returns all of a table's keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class StonegolemEffect
{
    protected static Dictionary<string, int> _effectPathKeys = null;
    protected static Dictionary<string, int> _effectPathKeysBoss = null;

    /// <summary>
    /// Only the requested table is built, and the null checks build each one only once. Repeating
    /// the Add calls on a filled table would throw ArgumentException for duplicate names.
    /// </summary>
    private static void SetEffects( bool isBoss )
    {
        if (isBoss)
        {
            if (_effectPathKeysBoss == null)
            {
                _effectPathKeysBoss = new Dictionary<string, int>();
                _effectPathKeysBoss.Add("start", 561507);
                _effectPathKeysBoss.Add("start_link_l", 561700);
                _effectPathKeysBoss.Add("start_link_r", 561701);

                _effectPathKeysBoss.Add("die_link", 561601);
                _effectPathKeysBoss.Add("die_link_l", 561600);
                _effectPathKeysBoss.Add("die_link_r", 561602);

                _effectPathKeysBoss.Add("attack_01", 561500);
                _effectPathKeysBoss.Add("attack_02_start", 561503);
                _effectPathKeysBoss.Add("attack_02_loop", 561502);
                _effectPathKeysBoss.Add("attack_02_end", 561501);

                _effectPathKeysBoss.Add("attack_03", 561504);
                _effectPathKeysBoss.Add("attack_04_loop", 561506);
                _effectPathKeysBoss.Add("attack_04_end", 561505);

                // The same value 3039 is passed for both tables.
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3039);
            }
        }
        else
        {
            if (_effectPathKeys == null)
            {
                _effectPathKeys = new Dictionary<string, int>();
                _effectPathKeys.Add("start", 561407);
                _effectPathKeys.Add("start_link_l", 561900);
                _effectPathKeys.Add("start_link_r", 561901);

                _effectPathKeys.Add("die_link", 561801);
                _effectPathKeys.Add("die_link_l", 561800);
                _effectPathKeys.Add("die_link_r", 561802);

                _effectPathKeys.Add("attack_01", 561400);
                _effectPathKeys.Add("attack_02_start", 561403);
                _effectPathKeys.Add("attack_02_loop", 561402);
                _effectPathKeys.Add("attack_02_end", 561401);

                _effectPathKeys.Add("attack_03", 561404);
                _effectPathKeys.Add("attack_04_loop", 561406);
                _effectPathKeys.Add("attack_04_end", 561405);

                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3039);
            }
        }
    }
    
    /// <summary>
    /// Builds the requested table if needed, then converts its values with
    /// GenericHelper.DicToArray.
    /// </summary>
    public static int[] GetEffectPaths( bool isBoss )
	{
        SetEffects(isBoss);
        if (isBoss)
            return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);
        else
            return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
	}

    /// <summary>
    /// Returns 0 for a name the chosen table lacks, and the golem classes treat anything not above
    /// 0 as a miss. Example: "start" gives 561407, or 561507 with boss true.
    /// </summary>
    public static int GetEffectPathKey(string effectName, bool boss = false)
    {
        SetEffects(boss);

        if (boss)
        {
            return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
        }
        else
        {
            return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
        }
    }
}
