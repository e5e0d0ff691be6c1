/*
 * Holds one static, lazily created array of sound path keys and returns that same array on every
 * call, so a caller that writes into it changes it for all callers.
 */
using UnityEngine;

public class SpikeSound
{
	public SpikeSound()
	{
	}

	static int[] _soundPaths = null;

  	static void SetSounds()
	{
		if (_soundPaths == null)
		{
           	_soundPaths = new int[] {
				452505,
				452506,
				452502,
				452501,
				452503,
				455400,
			};
		}
	}
	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}
}
