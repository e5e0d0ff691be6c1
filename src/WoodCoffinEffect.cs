/*
 * Lazily builds and returns one shared array holding the coffin's crash effect key, the same value
 * WoodCoffin.Awake sets.
 */
using UnityEngine;

public class WoodCoffinEffect
{
    private static int[] _effectPaths = null;

    private static void SetEffects()
    {
        if (null == _effectPaths)
        {
            _effectPaths = new int[] { 566300 };
        }
    }

    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}
