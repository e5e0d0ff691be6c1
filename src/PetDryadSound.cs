/*
 * Lazily creates the dryad's static sound-key array, which is empty, and returns it on each call.
 */
using System.Collections.Generic; // for Dictionary

public class PetDryadSound
{
	private static int [] _soundPaths = null;

	private static void SetSounds()
	{
		if (null == _soundPaths)
		{
			_soundPaths	= new int []
			{
			};
		}
	}

	public static int [] GetSoundPaths ()
	{
		SetSounds();
		return _soundPaths;
	}
}
