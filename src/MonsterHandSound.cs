/*
 * Returns a one-entry array of sound keys, built on first use and shared by every caller.
 */
using UnityEngine;

public class MonsterHandSound
{
    static int[] _soundPaths = null;

    private static void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[1];

            _soundPaths[0] = 454405;
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();

        return _soundPaths;
    }
}
