/*
 * Maps the effect names shared by pets ("spawn", "return", "keep") to effect path keys and fills
 * the table on first use. Any other name returns 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetCommonEffect
{
    protected static Dictionary<string, int> _effectPathKeys = new Dictionary<string, int>();
    private static void SetEffects()
    {
        _effectPathKeys.Add("spawn",    564102);
        _effectPathKeys.Add("return",   564101);
        _effectPathKeys.Add("keep",     564100);
    }

    public static int[] GetEffectPaths()
    {
        if (_effectPathKeys.Count == 0)
            SetEffects();
        return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
    }

    public static int GetEffectPathKey(string effectName)
    {
        if (_effectPathKeys.Count == 0)
            SetEffects();
        // ContainsKey guards the lookup, so an unknown name returns 0 instead of throwing.
        return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
    }
}
