/*
 * Returns the Beholder's sound path keys, lazily created as an empty array.
 */
using UnityEngine;

public class BeholderSound
{
	private static int[] _soundPaths = null;

	private static void SetSounds()
	{
		if(_soundPaths == null)
			_soundPaths = new int[0];
	}

	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}
}
