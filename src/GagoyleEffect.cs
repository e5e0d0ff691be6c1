/*
 * Maps effect names to integer path keys using two static dictionaries, one for the boss variant
 * and one for the normal variant. Both public methods call SetEffects first, which builds only the
 * requested table and only on first use, so the other table stays null until it is asked for.
 * GetEffectPathKey returns 0 for an unknown name, and GetEffectPaths returns every key of one
 * table as an array.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;

public class GagoyleEffect
{
    static protected Dictionary<string, int> _effectPathKeys = null;
    static protected Dictionary<string, int> _effectPathKeysBoss;

    /// <summary>
    /// The null checks make each table build once; both tables are filled with the same effect
    /// names, so a name found in one is found in the other, only with a different key.
    /// </summary>
    static private void SetEffects(bool isBoss)
    {
        if (isBoss == true)
        {
            if (_effectPathKeysBoss == null)
            {
                _effectPathKeysBoss = new Dictionary<string, int>();

                _effectPathKeysBoss.Add("start_start", 553807);
                _effectPathKeysBoss.Add("start_end", 553808);
                _effectPathKeysBoss.Add("start_link_head", 553900);
                _effectPathKeysBoss.Add("start_link_arm", 554000);
                _effectPathKeysBoss.Add("start_link_wing1", 554100);
                _effectPathKeysBoss.Add("start_link_wing2", 554200);

                _effectPathKeysBoss.Add("atk01_casting", 553800);
                _effectPathKeysBoss.Add("atk01_twist", 553801);

                _effectPathKeysBoss.Add("atk02_1", 553802);
                _effectPathKeysBoss.Add("atk02_2", 553803);

                _effectPathKeysBoss.Add("atk03", 553804);
                _effectPathKeysBoss.Add("atk03_link", 553805);

                // The eye effect entries come from the shared MonsterRootBase helper, called with
                // the same argument for both tables.
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3033);
            }
        }
        else
        {
            if (_effectPathKeys == null)
            {
                _effectPathKeys = new Dictionary<string, int>();

                _effectPathKeys.Add("start_start", 553707);
                _effectPathKeys.Add("start_end", 553708);
                _effectPathKeys.Add("start_link_head", 554300);
                _effectPathKeys.Add("start_link_arm", 554400);
                _effectPathKeys.Add("start_link_wing1", 554500);
                _effectPathKeys.Add("start_link_wing2", 554600);

                _effectPathKeys.Add("atk01_casting", 553700);
                _effectPathKeys.Add("atk01_twist", 553701);

                _effectPathKeys.Add("atk02_1", 553702);
                _effectPathKeys.Add("atk02_2", 553703);

                _effectPathKeys.Add("atk03", 553704);
                _effectPathKeys.Add("atk03_link", 553705);

                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3033);
            }
        }
    }

    /// <summary>
    /// The chosen table is built first if needed, then its values are turned into an int array by
    /// GenericHelper.
    /// </summary>
    static public int[] GetEffectPaths(bool isBoss)
    {
        SetEffects(isBoss);

        if (isBoss == true)
        {
            return GenericHelper.DicToArray(_effectPathKeysBoss.Values);
        }
        else
        {
            return GenericHelper.DicToArray(_effectPathKeys.Values);
        }
    }

    /// <summary>
    /// boss defaults to false, so callers that omit it get the normal table; an unknown name yields
    /// 0, which Gagoyle.GetEffectPathKey treats as a signal to use the base lookup.
    /// </summary>
    static public int GetEffectPathKey(string effectName, bool boss=false)
    {
        SetEffects(boss);

        if (boss == true)
        {
            return (_effectPathKeysBoss.ContainsKey(effectName) == true) ? _effectPathKeysBoss[effectName] : 0;
        }
        else
        {
            return (_effectPathKeys.ContainsKey(effectName) == true) ? _effectPathKeys[effectName] : 0;
        }
    }
}
