/*
 * Maps Imp effect names to integer path keys, with separate tables for boss and normal Imps. Each
 * table is built once, on the first call for its kind. Both public methods call SetEffects before
 * reading, so neither reads a table that is still null.
 */
using System.Collections.Generic;

public class ImpEffect
{
    protected static Dictionary<string, int> _effectPathKeysBoss;
    protected static Dictionary<string, int> _effectPathKeys = null;
    /// <summary>
    /// Both tables hold the same ten names with different keys. AddEyeEffectPathkey then adds the
    /// same extra key to each.
    /// </summary>
    private static void SetEffects(bool isBoss)
    {
        if (isBoss == true)
        {
            if(_effectPathKeysBoss == null)
            {
                _effectPathKeysBoss = new Dictionary<string,int>();
                _effectPathKeysBoss.Add("1", 1148);
                _effectPathKeysBoss.Add("1fp", 1149);
                _effectPathKeysBoss.Add("1h", 1150);
                _effectPathKeysBoss.Add("2", 1151);
                _effectPathKeysBoss.Add("2fp", 1152);
                _effectPathKeysBoss.Add("2h", 1153);
                _effectPathKeysBoss.Add("2mct", 1154);
                _effectPathKeysBoss.Add("3", 1155);
                _effectPathKeysBoss.Add("3fp", 1156);
                _effectPathKeysBoss.Add("3h", 1157);
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3048);
            }
        }
        else
        {
            if(_effectPathKeys == null)
            {
                _effectPathKeys = new Dictionary<string,int>();
                _effectPathKeys.Add("1", 1158);
                _effectPathKeys.Add("1fp", 1159);
                _effectPathKeys.Add("1h", 1160);
                _effectPathKeys.Add("2", 1161);
                _effectPathKeys.Add("2fp", 1162);
                _effectPathKeys.Add("2h", 1163);
                _effectPathKeys.Add("2mct", 1164);
                _effectPathKeys.Add("3", 1165);
                _effectPathKeys.Add("3fp", 1166);
                _effectPathKeys.Add("3h", 1167);
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3048);
            }
        }
    }

    /// <summary>
    /// Returns every key in the chosen table, including the one AddEyeEffectPathkey added.
    /// </summary>
    public static int[] GetEffectPaths(bool isBoss)
    {
        SetEffects(isBoss);
        if (isBoss == true)
            return GenericHelper.DicToArray(_effectPathKeysBoss.Values);
        return GenericHelper.DicToArray(_effectPathKeys.Values);
    }

    /// <summary>
    /// Example: ("2h", true) gives 1153, ("2h", false) gives 1163, and an unlisted name gives
    /// (int)Constants.ObjectType.Undefined.
    /// </summary>
    public static int GetEffectPathKey(string effectName, bool boss = false)
    {
        SetEffects(boss);
        if (boss == true)
            return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : (int)Constants.ObjectType.Undefined;
        return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : (int)Constants.ObjectType.Undefined;
    }
}
