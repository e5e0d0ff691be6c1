/*
 * Holds the ice elemental's sound keys in a static array built on the first GetSoundPaths call and
 * shared with every caller.
 */
using UnityEngine;

public class IceElementalSound : ElementalBaseSound
{


	public IceElementalSound()
	{
	}


	static int[] _soundPaths = null;
	static void SetSounds()
	{
		if (null == _soundPaths)
		{
			_soundPaths = new int[] {
			457501,
			457502,
			457503,
			457507,
			457508,
			457509,
			457519,
			457520
			};

		}
	}

	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}

}
