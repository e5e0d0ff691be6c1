/*
 * Maps effect names to integer path keys in two lazily built static tables: one for bosses, which
 * has an extra "attack_03_link" entry, and one for everyone else. Both public methods call
 * SetEffects first; it fills the requested table on first use and leaves it untouched afterwards,
 * and every instance shares the result.
 */
using System.Collections.Generic;


public class KoboldHallebardierEffect
{
    protected static Dictionary<string, int> _effectPathKeysBoss;

    public KoboldHallebardierEffect()
    {
    }


    protected static Dictionary<string, int> _effectPathKeys = null;

    /// <summary>
    /// Only the requested table is built. Each table also gets the key added by
    /// MonsterRootBase.AddEyeEffectPathkey.
    /// </summary>
    private static void SetEffects(bool isBoss)
    {
        if (isBoss)
        {
            if (_effectPathKeysBoss == null)
            {
                _effectPathKeysBoss = new Dictionary<string, int>();

                _effectPathKeysBoss.Add("attack_01", 557000);
                _effectPathKeysBoss.Add("attack_02", 557001);
                _effectPathKeysBoss.Add("attack_03", 557002);
                _effectPathKeysBoss.Add("attack_03_link", 557003);

                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3001);
            }
            return;
        }

        if (_effectPathKeys == null)
        {
            _effectPathKeys = new Dictionary<string, int>();

            _effectPathKeys.Add("attack_01", 556900);
            _effectPathKeys.Add("attack_02", 556901);
            _effectPathKeys.Add("attack_03", 556902);

            MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3001);
        }
    }
    public static int[] GetEffectPaths(bool isBoss)
    {
        SetEffects(isBoss);

        if (isBoss)
            return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);

        return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
    }

    /// <summary>
    /// An unknown name returns 0, which callers treat as not found. For example "attack_03" gives
    /// 557002 when boss is true and 556902 otherwise.
    /// </summary>
    public static int GetEffectPathKey(string effectName, bool boss = false)
    {
        SetEffects(boss);

        if (boss)
            return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;

        return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
    }
}
