/*
 * Returns undine sound path keys, building the array once on the first request.
 */
using UnityEngine;


public class PetUndineSound
{
	private static int[] _soundPaths = null;
	
	private static void SetSounds()
	{
		if(_soundPaths == null)
		{
			_soundPaths = new int[]
			{453700, 453701};
		}
	}
	
	public static int[] GetSoundPaths()
	{	SetSounds();	return _soundPaths;	}
}
