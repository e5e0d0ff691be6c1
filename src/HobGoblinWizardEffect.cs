/*
 * Maps effect names to effect path keys for the hobgoblin wizard, with a boss table and a normal
 * table kept as static dictionaries and built on first use. Both tables hold the same names with
 * different keys, and each is passed to MonsterRootBase.AddEyeEffectPathkey right after it is
 * filled. GetEffectPaths returns every key of one table as an array, while GetEffectPathKey
 * returns a single key, or 0 for a name the table lacks.
 */
using UnityEngine;
using System.Collections.Generic;

//호브고블린 마법사 이펙트들 - 이펙트 속성에서 확인가능

public class HobGoblinWizardEffect
{
    public HobGoblinWizardEffect()
    {
    }

    protected static Dictionary<string, int> _effectPathKeysBoss = null;
    protected static Dictionary<string, int> _effectPathKeys = null;

    /// <summary>
    /// Builds only the requested table and only while it is null, so each table is filled once and
    /// reused on later calls.
    /// </summary>
    static void SetEffects(bool isBoss)
    {
        if (isBoss)
        {
            if (_effectPathKeysBoss == null)
            {
                _effectPathKeysBoss = new Dictionary<string, int>()
                {
                    { "01_casting", 556400 },
                    { "01_fireball", 556401 },
                    { "01_hit", 556402 },

                    { "casting", 556403 },
                    { "ef_flare", 556406 },
                    { "ef_fireball", 556404 },
                    { "ef_firetail", 556405 },
                    { "ef_magic-circle", 556407 },
                    { "ef_magic-circle_target", 556408 },

                    { "03_casting", 556409 },
                };

                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3025);
            }
        }
        else
        {
            if (_effectPathKeys == null)
            {
                _effectPathKeys = new Dictionary<string, int>()
                {
                    { "01_casting", 556300 },
                    { "01_fireball", 556301 },
                    { "01_hit", 556302 },

                    { "casting", 556303 },
                    { "ef_flare", 556306 },
                    { "ef_fireball", 556304 },
                    { "ef_firetail", 556305 },
                    { "ef_magic-circle", 556307 },
                    { "ef_magic-circle_target", 556308 },

                    { "03_casting", 556309 },
                };

                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3025);
            }
        }
    }

    /// <summary>
    /// SetEffects runs first so the table exists before its values are converted with
    /// GenericHelper.DicToArray.
    /// </summary>
    public static int[] GetEffectPaths(bool isBoss)
    {
        SetEffects(isBoss);

        if (isBoss)
        {
            return GenericHelper.DicToArray(_effectPathKeysBoss.Values);
        }
        else
        {
            return GenericHelper.DicToArray(_effectPathKeys.Values);
        }
    }

    /// <summary>
    /// boss defaults to false, so callers that omit it read the normal table.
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
