/*
 * Returns a static sound path array of length zero, created on the first call, so the stone hydra
 * has no sound path keys.
 */
using UnityEngine;

public class StoneHydraSound : HydraBaseSound
{
    public StoneHydraSound() : base()
    {
    }

    static int[] _soundPaths = null;

    static void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[0];
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
