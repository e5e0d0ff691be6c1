/*
 * Supplies the wizard's sound path keys as a static array built on first use.
 */
using UnityEngine;

public class HobGoblinWizardSound
{
    public HobGoblinWizardSound()
    {
    }

    static int[] _soundPaths = null;

    static void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[]
            {
                450804,
                450805,
                450802,
                450900,
                455401
            };
        }
    }

    /// <summary>
    /// Returns the same shared array on every call, so a change made by one caller is seen by all.
    /// </summary>
    public static int[] GetSoundPaths()
    {
        SetSounds();

        return _soundPaths;
    }
}
