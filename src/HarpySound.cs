/*
 * Builds the harpy's sound key array once and returns that same array to every caller, so a change
 * made by one caller is seen by all.
 */
using UnityEngine;

/// <summary>
/// [Monster] 하피 - SoundKeys
/// </summary>
public class HarpySound {
	static int[] _soundPaths = null;

	static void SetSounds()
	{
		if (_soundPaths == null)
		{
			_soundPaths = new int[] { 
				451000,
				451001,
				451002,
				451003,
				451004,
				451006,
				451007,

				455401
			};
		}
	}

	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}
}
