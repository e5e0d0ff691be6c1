/*
 * Keeps two lazily built tables that map short effect names to effect path keys: one is used when
 * boss is true and the other otherwise. Both public methods fill the needed table before reading
 * it.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public class FlameElementalEffect
{
    protected static Dictionary<string, int> _effectPathKeys = null;
    protected static Dictionary<string, int> _effectPathKeysBoss;

    public FlameElementalEffect()
    {
    }

    /// <summary>
    /// Returns every key of the chosen table, including whatever
    /// MonsterRootBase.AddEyeEffectPathkey added with 3046.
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

    /// <summary>
    /// Returns 0 for a name that is not in the table, and FlameElemental.GetEffectPathKey reads
    /// that 0 as a miss.
    /// </summary>
    public static int GetEffectPathKey(string effectName, bool boss = false)
    {
        SetEffects(boss);
        if (boss)
        {
            return (_effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0);
        }
        return (_effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0);
    }

    private static void SetEffects(bool isBoss)
    {
        // Each table is built only on the first request for its kind and then kept. Both use the
        // same names and differ only in their keys.
        if (isBoss)
        {
            if (_effectPathKeysBoss == null)
            {
                _effectPathKeysBoss = new Dictionary<string, int>();
                _effectPathKeysBoss.Add("1", 1134);
                _effectPathKeysBoss.Add("2b", 1325);
                _effectPathKeysBoss.Add("2l", 1326);
                _effectPathKeysBoss.Add("2p", 1327);
                _effectPathKeysBoss.Add("3", 1136);
                _effectPathKeysBoss.Add("4", 1137);
                _effectPathKeysBoss.Add("4b", 1138);
                _effectPathKeysBoss.Add("4gh", 1139);
                _effectPathKeysBoss.Add("4s", 1140);
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3046);
            }
        }
        else if (_effectPathKeys == null)
        {
            _effectPathKeys = new Dictionary<string, int>();
            _effectPathKeys.Add("1", 1141);
            _effectPathKeys.Add("2b", 1322);
            _effectPathKeys.Add("2l", 1323);
            _effectPathKeys.Add("2p", 1324);
            _effectPathKeys.Add("3", 1143);
            _effectPathKeys.Add("4", 1144);
            _effectPathKeys.Add("4b", 1145);
            _effectPathKeys.Add("4gh", 1146);
            _effectPathKeys.Add("4s", 1147);
            MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3046);
        }
    }
}
