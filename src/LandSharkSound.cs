/*
 * Lazily builds and returns the shared array of land shark sound path keys.
 */
using UnityEngine;

public class LandSharkSound
{
	private static int[] _soundPaths = null;
	
	private static void SetSounds()
	{
		if(_soundPaths == null)
		{
			_soundPaths = new int[]
			{
				451506,
				451500,
				451502,
				451501,
				451504,
				455403,
			};
		}
	}
	
	public static int[] GetSoundPaths()
	{
		SetSounds();
		// Returns the same array instance on every call.
		return _soundPaths;
	}
}
