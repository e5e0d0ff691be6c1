/*
 * Builds on first request and caches a shared array of four sound keys, including 457200 and
 * 457201, which the attack and falling states play.
 */
using UnityEngine;

public class VolcanoLoop_Region006Sound
{
	private static int[] _soundPaths = null;

	static void SetSounds()
	{
		if( _soundPaths == null )
		{
			_soundPaths = new int[] {
				454402,
				454403,
				457200,
				457201
				  	    			};
		}
	}

	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}
}
