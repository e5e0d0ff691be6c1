/*
 * Lazily builds the magma jelly's list of sound path keys once and hands out that cached array, so
 * every caller shares one instance.
 */
using UnityEngine;

public class MagmaJellySound
{
    static int[] _soundPaths = null;
    static void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[]
			{
				455400,
				456100,
				456101,
				456102,
				456103,
				456104,
				456105,
				456106,
				456107,
			};
        }
    }
    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
