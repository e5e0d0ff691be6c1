/*
 * Builds a one-entry array of sound keys on the first request and hands the same array to every
 * caller.
 */
using UnityEngine;

public class MagmaPuddleSound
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
