/*
 * Supplies a fixed list of sound path keys, built on the first call and returned as the same array
 * on every later call.
 */
using UnityEngine;

public class BasiliskSound
{
    static int[] _soundPaths = null;
	static void SetSounds()
	{
		if( _soundPaths != null )
			return;
		
		_soundPaths = new int[]{
			450100,
			450101,
			450102,
			450103,
			450104,
			450105,
			450106,
			450107,
			450108,
			450109,
			450111,
			450112,
			455403,
		};
	}
	
	static public int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}
}
