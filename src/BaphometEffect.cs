/*
 * Maps Baphomet effect names, as used by animation events and skill states, to effect path keys.
 * The mapping lives in a static dictionary that is built once, on the first lookup. Unknown names
 * return 0, which Baphomet.GetEffectPathKey treats as missing.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaphometEffect
{
    protected static Dictionary<string, int> _effectPathKeys = null;
    static void SetEffects()
    {
        // The null check means the table is built only once. Running these Add calls again on the
        // same dictionary would throw on the duplicate keys.
        if (_effectPathKeys == null)
        {
            _effectPathKeys = new Dictionary<string, int>();
            // skill
            _effectPathKeys.Add("003_1", 550505);
            _effectPathKeys.Add("003_2", 550506);
            _effectPathKeys.Add("003_3", 550507);

            _effectPathKeys.Add("004_01", 550509);
            _effectPathKeys.Add("004_wave", 550511);

            _effectPathKeys.Add("roar_001", 550512);

            _effectPathKeys.Add("skill_01", 550503);
            _effectPathKeys.Add("skill_02", 550504);
            _effectPathKeys.Add("skill_03", 550505);
            _effectPathKeys.Add("skill_04", 550508);
            _effectPathKeys.Add("skill_04_ring", 550510);
            _effectPathKeys.Add("skill_04_jump", 550509);
            _effectPathKeys.Add("skill_05_ef", 550600);
            _effectPathKeys.Add("skill_05_axe", 550502);
            _effectPathKeys.Add("skill_05_axehit", 550501);

            _effectPathKeys.Add("intro", 550513);
            _effectPathKeys.Add("fury_eff", 550403);

            // Adds the eye effect entries from the shared helper after the Baphomet entries.
            MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3008);
        }
    }

    public static int[] GetEffectPaths()
    {
        SetEffects();        
        return GenericHelper.DicToArray(_effectPathKeys.Values);
    }

    public static int GetEffectPathKey(string effectName)
    {
        SetEffects();
        return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
    }
}
