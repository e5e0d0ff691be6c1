/*
 * Lazily builds one static array of skeleton minion sound keys, including the damage sound key
 * 455405, and returns that same array on every call.
 */
using UnityEngine;

public class SkeletonMinionSound 
{
	private static int[] _soundPaths = null;
	
	private static void SetSounds()
	{
		if (_soundPaths == null)
		{
			_soundPaths = new int[]{
				455000,
				455001,
				455002,
				455004,
				455005,
				455006,
				455007,
				455008,
				455009,
				455405,
			};
		}
	}
	
	public static int[] GetSoundPaths()
	{
		SetSounds();
		
		return _soundPaths;
	}
}
