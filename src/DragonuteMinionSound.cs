/*
 * Lazily builds a fixed list of sound path keys for the minion and returns that same array on
 * every call, so all callers share one instance.
 */
using UnityEngine;

public class DragonuteMinionSound
{
	private static int[] _soundPaths = null;

	private static void SetSounds()
	{
		if (DragonuteMinionSound._soundPaths == null)
		{
			DragonuteMinionSound._soundPaths = new int[]
			{
				451400,
				451401,
				451402,
				451403,
				451406,
				451407,
				455401,
				456400,
				456401
			};
		}
	}

	public static int[] GetSoundPaths()
	{
		DragonuteMinionSound.SetSounds();
		return DragonuteMinionSound._soundPaths;
	}
}
