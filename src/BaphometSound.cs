/*
 * Holds Baphomet's sound path keys in a static array that is built on the first GetSoundPaths
 * call. Every call returns that same array instance, so a change made by one caller is seen by all
 * later callers.
 */
using UnityEngine;

public class BaphometSound 
{
	public BaphometSound()
	{
	}

    static int[] _soundPaths = null;
    static void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[]
            {
                450000,
                450001,
                450004,
                450005,
                450006,
                450007,
                450009,
                450010,
                450011,
                450012,
                450013,
                450014,
                450015,
                450016,
                450020
            };
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
