/*
 * Returns a lazily built one-entry array of sound keys; every caller gets the same array instance.
 */
using UnityEngine;

public class MagmaPuddleBigSound
{
    static int[] _soundPaths = null;

    private static void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[1];

            _soundPaths[0] = 454409;
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();

        return _soundPaths;
    }
}
