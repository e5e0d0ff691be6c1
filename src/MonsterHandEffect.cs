/*
 * Lazily builds the four effect keys that MonsterHand.GetEffectPathKey maps names to, and returns
 * the same array on every call.
 */
using UnityEngine;

public class MonsterHandEffect
{
    static int[] _effectPaths = null;

    private static void SetEffects()
    {
        if (_effectPaths == null)
        {
            _effectPaths = new int[4];

            _effectPaths[0] = 563300;
            _effectPaths[1] = 563303;
            _effectPaths[2] = 563302;
            _effectPaths[3] = 563301;
        }
    }

    public static int[] GetEffectPaths()
    {
        SetEffects();

        return _effectPaths;
    }
}
