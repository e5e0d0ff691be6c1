/*
 * Lazily builds and returns one shared array of effect path keys. Its only entry is the crash
 * effect key that WoodBox_Region006 sets.
 */
using UnityEngine;

public class WoodBox_Region006Effect
{
    private static int[] _effectPaths = null;

    private static void SetEffects()
    {
        if (null == _effectPaths)
        {
            _effectPaths = new int[] { 1309 };
        }
    }

    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}
