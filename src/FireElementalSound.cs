/*
 * Holds the fire elemental's sound keys in a static array built on the first GetSoundPaths call;
 * every caller gets that same array instance.
 */
using UnityEngine;

public class FireElementalSound : ElementalBaseSound
{


	public FireElementalSound()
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
			457504,
			457505,
			457506,
			457519,
			457520,
			};

		}
	}

	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}



}
