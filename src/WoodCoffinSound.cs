/*
 * Lazily builds and returns one shared array holding the coffin's damage sound key and destroy
 * sound key.
 */
using UnityEngine;

public class WoodCoffinSound
{
    private static int[] _soundPaths = null;

    private static void SetSounds()
    {
        if (null == _soundPaths)
        {
			_soundPaths = new int[]{ 454216, 454215 };
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
