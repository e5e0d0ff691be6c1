/*
 * Holds the magma pit's sound ids in a static array that is built on the first GetSoundPaths call
 * and shared after that.
 */
using UnityEngine;
using Cs;

public class MagmaPit_Region006Sound
{
    private static int[] _soundPaths = null;
    private static void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[] 
            { 
				454408,
			};
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
