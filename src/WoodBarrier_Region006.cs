/*
 * Provides sound and effect key tables, built on first access and shared, plus a WoodBarrier
 * subclass that replaces the crash effect key in Awake. The sound table is also read by
 * WoodBarrier002 and by both barrier state sets.
 */
using UnityEngine;

public class WoodBarrier_Region006Sound
{
	/// <summary>
	/// 0 : 피격음
	/// 1 : 파괴음
	/// </summary>
	private static int[] _soundPaths = null;

	private static void SetSounds()
	{
		if (_soundPaths == null)
		{
			// Index 0 is the hit sound and index 1 the destruction sound for every reader.
			_soundPaths = new int[]
			{
				454219,
				454218,
			};
		}
	}

	public static int[] SetSoundPaths()
	{
		SetSounds();

		return _soundPaths;
	}
}

public class WoodBarrier_Region006Effect
{
	/// <summary>
	/// 0 : 기본 파티클
	/// </summary>
	private static int[] _effectPaths = null;

	private static void SetEffects()
	{
		if (_effectPaths == null)
		{
			_effectPaths = new int[]
			{
				1307,
			};
		}
	}

	public static int[] GetEffectPaths()
	{
		SetEffects();

		return _effectPaths;
	}
}

public class WoodBarrier_Region006 : WoodBarrier
{
	protected override void Awake()
	{
		base.Awake();

		// Assigned after base.Awake, so this key replaces any the base sets.
		_CrashEffectFullPathKey = 1307;
	}
}
