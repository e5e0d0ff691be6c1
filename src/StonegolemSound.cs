/*
 * Lazily creates an empty sound-path array once and returns that same instance on every call.
 */
using UnityEngine;

public class StonegolemSound
{
	private static int[] _soundPaths = null;
	
	private static void SetSounds()
	{
		if(_soundPaths == null)
		{
			_soundPaths = new int[]
			{
			};
		}
	}
	
	public static int[] GetSoundPaths()
	{
		SetSounds();
		
		return _soundPaths;
	}
}
