/*
 * Builds a fixed table of sound keys on the first request and returns that same static array to
 * every caller.
 */
using UnityEngine;

public class SpikedFungusSound
{
	private static int[] _soundPaths;
	private static void SetSounds()
	{
		if(_soundPaths == null)
		{
			_soundPaths = new int[]{ 
				450605,
				450603,
				450604,
				450600,
				450601,
				452600,
				452601,
				455400
			};
		}
	}
	
	public static int[] GetSoundPaths()
	{
		SetSounds();
		
		return _soundPaths;
	}
}
