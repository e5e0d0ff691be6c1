/*
 * Maps effect names to effect path keys for the magma elemental, with a separate boss table that
 * uses the same names with different keys. Each table is built lazily on first use and then
 * reused. Lookups of unknown names give 0, which MagmaElemental.GetEffectPathKey treats as the
 * signal to fall back to its base class.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;

public class MagmaElementalEffect
{
    /// <summary>
    /// Both tables start null. SetEffects fills only the one asked for, so the other stays null
    /// until a call with the other flag.
    /// </summary>
    protected static Dictionary<string, int> _effectPathKeys = null;
    protected static Dictionary<string, int> _effectPathKeysBoss;

    /// <summary>
    /// This must run before either table is read. The null check means repeated calls add nothing,
    /// so Dictionary.Add never sees a duplicate key.
    /// </summary>
    static void SetEffects(bool isBoss)
    {
        if(isBoss)
        {
            if (_effectPathKeysBoss == null)
            {
              _effectPathKeysBoss = new Dictionary<string, int>();

              _effectPathKeysBoss.Add("start", 1205);
              _effectPathKeysBoss.Add("start_link_l", 1206);
              _effectPathKeysBoss.Add("start_link_r", 1207);
              _effectPathKeysBoss.Add("atk_idle_link_l_1", 1191);
              _effectPathKeysBoss.Add("atk_idle_link_l_2", 1192);
              _effectPathKeysBoss.Add("atk_idle_link_r_1", 1193);
              _effectPathKeysBoss.Add("atk_idle_link_r_2", 1194);
              _effectPathKeysBoss.Add("die_link", 1203);
              _effectPathKeysBoss.Add("die_link_l", 1202);
              _effectPathKeysBoss.Add("die_link_r", 1204);
              _effectPathKeysBoss.Add("attack_01", 1195);
              _effectPathKeysBoss.Add("attack_02_start", 1198);
              _effectPathKeysBoss.Add("attack_02_loop", 1197);
              _effectPathKeysBoss.Add("attack_02_end", 1196);
              _effectPathKeysBoss.Add("attack_03", 1199);
              _effectPathKeysBoss.Add("attack_04_loop", 1201);
              _effectPathKeysBoss.Add("attack_04_end", 1200);

              // Adds the shared eye-effect entries to the boss table; the normal table below
              // receives the same argument.
              MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3043);
            }
        }
        else
        {
            if (_effectPathKeys == null)
            {
                _effectPathKeys = new Dictionary<string, int>();

                _effectPathKeys.Add("start", 1222);
                _effectPathKeys.Add("start_link_l", 1223);
                _effectPathKeys.Add("start_link_r", 1224);
                _effectPathKeys.Add("atk_idle_link_l_1", 1208);
                _effectPathKeys.Add("atk_idle_link_l_2", 1209);
                _effectPathKeys.Add("atk_idle_link_r_1", 1210);
                _effectPathKeys.Add("atk_idle_link_r_2", 1211);
                _effectPathKeys.Add("die_link", 1220);
                _effectPathKeys.Add("die_link_l", 1219);
                _effectPathKeys.Add("die_link_r", 1221);
                _effectPathKeys.Add("attack_01", 1212);
                _effectPathKeys.Add("attack_02_start", 1215);
                _effectPathKeys.Add("attack_02_loop", 1214);
                _effectPathKeys.Add("attack_02_end", 1213);
                _effectPathKeys.Add("attack_03", 1216);
                _effectPathKeys.Add("attack_04_loop", 1218);
                _effectPathKeys.Add("attack_04_end", 1217);

                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3043);
            }
        }
    }

    /// <summary>
    /// Returns every key value of the chosen table as an array, in the dictionary's enumeration
    /// order.
    /// </summary>
    public static int[] GetEffectPaths(bool isBoss)
    {
        SetEffects(isBoss);

        if (isBoss)
        {
            return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);
        }
        else
        {
            return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
        }
    }

    /// <summary>
    /// For example, "start" gives 1205 with boss true and 1222 with boss false, and a name in
    /// neither table gives 0.
    /// </summary>
    public static int GetEffectPathKey(string effectName, bool boss = false)
    {
        SetEffects(boss);

        if (boss)
        {
            return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
        }

        return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
    }
}
