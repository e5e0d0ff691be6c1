/*
 * Holds the magma elemental's sound path keys. The array is built on the first request, and that
 * same shared array is returned on every later call rather than a copy.
 */
using UnityEngine;
using Constants;

public class MagmaElementalSound
{
    private static int[] _soundPaths = null;

    static void SetSounds()
    {
        if (_soundPaths == null)
        {
            // The first key matches MagmaElemental.GetDamageSoundPathKey.
            _soundPaths = new int[]
            {
                455403,
                454800,
                454801,
                454802,
                454803,
                454804,
                454805,
                454806,
                454807,
                454808,
                454810,
                454811,
            };
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
