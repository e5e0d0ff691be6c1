/*
 * Keeps two lazily built static tables that map effect names to path keys, one for the boss form
 * and one for the normal form. Both public methods call SetEffects first, so the requested table
 * exists before it is read. GetEffectPaths returns every key in a table, and GetEffectPathKey
 * returns the key for one name or 0 when the name is absent.
 */
using System.Collections.Generic;

public class FairyMandrakeEffect
{
    protected static Dictionary<string, int> _effectPathKeysBoss = null;
    protected static Dictionary<string, int> _effectPathKeys = null;
    /// <summary>
    /// Builds only the table for the requested form, and only while it is still null, so repeated
    /// calls do not rebuild or re-add entries.
    /// </summary>
    private static void SetEffects(bool isBoss)
    {
        if (isBoss)
        {
            if(_effectPathKeysBoss == null)
            {
                _effectPathKeysBoss = new Dictionary<string, int>();
                _effectPathKeysBoss.Add("tooth", 558101);
                _effectPathKeysBoss.Add("atk3_smog", 558100);
                // After the fixed entries, MonsterRootBase adds its eye-effect entries into the
                // same boss dictionary.
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3006);
            }
        }
        else
        {
            if (_effectPathKeys == null)
            {
                // The normal table has "base", "damage" and "damage_die" entries that the boss
                // table lacks, so those names give 0 in boss mode.
                _effectPathKeys = new Dictionary<string, int>();
                _effectPathKeys.Add("tooth", 558001);
                _effectPathKeys.Add("atk3_smog", 558000);
                _effectPathKeys.Add("base", 1100001);
                _effectPathKeys.Add("damage", 1100004);
                _effectPathKeys.Add("damage_die", 1100005);
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3006);
            }
        }        
    }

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
            // An unknown name returns 0, which callers such as FairyMandrake read as a miss and
            // use to fall back to their base lookup.
            return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
        }
        return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
    }
}
