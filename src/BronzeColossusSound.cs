/*
 * Supplies the bronze colossus sound path list. It is created once, the first time it is used, and
 * has zero entries.
 */
using UnityEngine;
using Global;

public class BronzeColossusSound : ElementalBaseSound
{
	public BronzeColossusSound()
	{
	}

	private static int[] _soundPaths = null; 
	private static void SetSounds()
	{
		if(_soundPaths == null)
		{
			// 현재 없습니다.
			_soundPaths = new int[0];
		}
    }
	
	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}
}
