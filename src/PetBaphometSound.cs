/*
 * Lazily builds the Baphomet pet's two sound path keys and returns the same array on every call.
 */
using UnityEngine;

public class PetBaphometSound
{
    private static int[] _soundPaths = null;
    private static void SetSounds()
    {
        if (_soundPaths == null)
            _soundPaths = new int[]
            {
                452900, 452901,
            };
    }

    public static int[] GetSoundPaths()
    {
        SetSounds(); return _soundPaths;
    }
}
