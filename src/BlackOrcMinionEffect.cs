/*
 * Holds two lazily built tables that map minion effect names to asset path keys: one for the boss
 * variant and one for the normal variant. Each public method first calls SetEffects for the
 * variant it was asked for, so that table is filled on first use and reused afterward. Both tables
 * share the same five names and also receive the minion's eye-effect entries.
 */
using System.Collections.Generic;

public class BlackOrcMinionEffect {
    protected static Dictionary<string, int> _effectPathKeysBoss = null;

    public BlackOrcMinionEffect() { }

    protected static Dictionary<string, int> _effectPathKeys = null;

    /// <summary>
    /// Only the requested table is built, and only once. The five named entries are added first,
    /// then AddEyeEffectPathkey appends the eye-effect keys.
    /// </summary>
    private static void SetEffects(bool isBoss) {
        if (isBoss) {
            if (_effectPathKeysBoss == null) {
                _effectPathKeysBoss = new Dictionary<string, int>();
                _effectPathKeysBoss.Add("melee_1", 558900);
                _effectPathKeysBoss.Add("melee_2", 558901);
                _effectPathKeysBoss.Add("power", 558902);
                _effectPathKeysBoss.Add("clack", 558903);
                _effectPathKeysBoss.Add("atk03", 558904);

                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, Constants.EyeEffectPathIndex.BlackOrcMinion);
            }
        } else {
            if (_effectPathKeys == null) {
                _effectPathKeys = new Dictionary<string, int>();
                _effectPathKeys.Add("melee_1", 558800);
                _effectPathKeys.Add("melee_2", 558801);
                _effectPathKeys.Add("power", 558802);
                _effectPathKeys.Add("clack", 558803);
                _effectPathKeys.Add("atk03", 558804);

                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, Constants.EyeEffectPathIndex.BlackOrcMinion);
            }
        }
    }

    /// <summary>
    /// Returns every path key of one table, including the eye-effect entries.
    /// </summary>
    public static int[] GetEffectPaths(bool isBoss) {
        SetEffects(isBoss);
        if (isBoss) {
            return GenericHelper.DicToArray(_effectPathKeysBoss.Values);
        }
        return GenericHelper.DicToArray(_effectPathKeys.Values);
    }

    /// <summary>
    /// Returns 0 for a name not in the table, and callers treat 0 as not found. The lookup is
    /// case-sensitive, so callers pass lower-case names. For example, "clack" gives 558903 when
    /// boss is true and 558803 otherwise.
    /// </summary>
    public static int GetEffectPathKey(string effectName, bool boss = false) {
        SetEffects(boss);
        if (boss) {
            return _effectPathKeysBoss.ContainsKey(effectName)
                ? _effectPathKeysBoss[effectName]
                : 0;
        }
        return _effectPathKeys.ContainsKey(effectName)
            ? _effectPathKeys[effectName]
            : 0;
    }
}
