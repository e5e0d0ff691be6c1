/*
 * Lazily builds and returns one shared array of sound path keys, including the key the box destroy
 * state plays; every caller gets the same array instance.
 */
using UnityEngine;

public class WoodBox_Region006Sound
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
