/*
 * Lazily builds and returns one shared array holding the sound key the gate's destroy state plays.
 */
using UnityEngine;

public class ZoneBlockGateSound
{
    private static int[] _soundPaths = null;

    private static void SetSounds()
    {
        if (null == _soundPaths)
        {
			_soundPaths = new int[]{ 454202 };
        }
    }
    
    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
