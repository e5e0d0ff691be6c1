using UnityEngine;

/// <summary>
/// Lists the sound table keys used by both ObdeniaWereWolf variants.
/// </summary>
public class WereWolfSound
{
	public WereWolfSound()
	{}

	static int[]	_soundPaths = null;

	/// <summary>
	/// The array is built lazily on first request and is shared by all callers.
	/// </summary>
	static void SetSounds()
	{
		if(_soundPaths == null)
		{
			//ObdeniaWereWolf
			//ObdeniaWereWolf_Elite
			_soundPaths = new int[] { 452808, 452809, 452804, 452806, 455401 };
		}
	}

	// 이 몬스터가 사용하는 사운드테이블 키값을 받아온다
	public static int[] GetSoundPaths()
	{
		SetSounds();
		return	_soundPaths;
	}
}
