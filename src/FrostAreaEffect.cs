/*
 * Lazily builds the three particle keys FrostArea uses for start, loop and end; every call returns
 * the same cached array.
 */
using UnityEngine;

public class FrostAreaEffect
{
    private static int[] _effectPaths = null;

    private static void SetEffects()
    {
        if (_effectPaths == null)
        {
            _effectPaths = new int[]
            {
                1000260,  // start
                1000261,  // loop
                1000262,  // end
            };
        }
    }

    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}
