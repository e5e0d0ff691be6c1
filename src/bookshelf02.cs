/*
 * A Bookshelf subclass with its own sound and effect tables, each built on first access. Its Awake
 * runs the base Awake and then assigns the crash effect key, which the destroy state reads when
 * spawning the effect.
 */
using UnityEngine;

public class Bookshelf02Sound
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
			// Index 0 is the hit sound and index 1 the destruction sound.
			_soundPaths = new int[]
			{
				454216,
				454215,
			};
		}
	}

	public static int[] GetSoundPaths()
	{
		SetSounds();

		return _soundPaths;
	}
}

public class Bookshelf02Effect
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
				567892,
			};
		}
	}

	public static int[] GetEffectPaths()
	{
		SetEffects();

		return _effectPaths;
	}
}

public class Bookshelf02 : Bookshelf, IShatteringObject
{
	protected override void Awake()
	{
		base.Awake();

		// Assigned after base.Awake, so it replaces the key Bookshelf sets.
		_CrashEffectFullPathKey = 567892;
	}
}
