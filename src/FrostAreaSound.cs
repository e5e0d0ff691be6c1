/*
 * Lazily builds a one-entry list holding the frost trap sound; every call returns the same cached
 * array.
 */
using UnityEngine;

using _SoundPath = OBTARIX.Audio.SoundPath;

public class FrostAreaSound
{
    private static int[] _soundPaths = null;

    private static void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[]
            {
                (int)_SoundPath.FIELD_TRAP04_FROST01_SND,
            };
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
