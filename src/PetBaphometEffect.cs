/*
 * Maps the Baphomet pet's effect names to effect path keys and fills the table on first use.
 * Unknown names return 0, which PetBaphomet treats as not found.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetBaphometEffect
{
    protected static Dictionary<string, int> _effectPathKeys = new Dictionary<string, int>();
    private static void SetEffects()
    {
        _effectPathKeys.Add("effect", 564004);
        _effectPathKeys.Add("sock-wave", 564003);
    }

    public static int[] GetEffectPaths()
    {
        // Any call fills the table when it is empty, so callers need no setup step.
        if (_effectPathKeys.Count == 0)
            SetEffects();
        return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
    }

    public static int GetEffectPathKey(string effectName)
    {
        if (_effectPathKeys.Count == 0)
            SetEffects();
        return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
    }
}
