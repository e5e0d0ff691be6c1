/*
 * Gives the stone hydra an effect lookup whose static dictionary stays empty. As a result,
 * GetEffectPathKey returns 0, meaning not found, for every name, and GetEffectPaths returns an
 * empty array.
 */
using Constants;
using UnityEngine;
using System.Collections.Generic;

public class StoneHydraEffect : HydraBaseEffect
{
    public StoneHydraEffect() : base()
    {
    }

    protected static Dictionary<string, int> _effectPathKeys = null;

    static void SetEffects()
    {
        if (_effectPathKeys == null)
        {
            _effectPathKeys = new Dictionary<string, int>();
        }
    }

    public static int[] GetEffectPaths()
    {
        SetEffects();
        return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
    }

    public static int GetEffectPathKey(string effectName)
    {
        SetEffects();
        return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
    }
}
