/*
 * Lazily creates a static three-entry sound-key array for the ice wolf and returns the same array
 * on every call.
 */
using System.Collections.Generic; // for Dictionary

public class PetIceWolfSound
{
	private static int [] _soundPaths = null;

	private static void SetSounds()
	{
		if (null == _soundPaths) {
			_soundPaths	= new int []
			{
				453000,
				453715,
				453716,
			};
		}
	}

	public static int [] GetSoundPaths ()
	{
		SetSounds();
		return _soundPaths;
	}
}
