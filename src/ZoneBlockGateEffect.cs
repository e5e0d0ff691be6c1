/*
 * Lazily builds one shared array of the gate's effect keys, including the opening, closing and
 * idle particle keys that the gate states spawn.
 */
using UnityEngine;

public class ZoneBlockGateEffect
{
    private static int[] _effectPaths = null;

    private static void SetEffects()
    {
        if (null == _effectPaths)
        {
            _effectPaths = new int[]{ 200784, 567403, 567402, 567401 };
        }
    }
    
    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}
