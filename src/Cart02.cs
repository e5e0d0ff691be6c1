/*
 * A Cart variant with its own sound and effect tables, each built on first access. Its Awake runs
 * the base Awake and then replaces the crash effect key and the destroy animation name.
 */
using UnityEngine;

public class Cart02Sound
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

public class Cart02Effect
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
				201004,
				};
		}
	}

	public static int[] GetEffectPaths()
	{
		SetEffects();

		return _effectPaths;
	}
}
public class Cart02 : Cart
{
	protected override void Awake()
	{
		base.Awake();

		_CrashEffectFullPathKey = 201004;
		// Assigned after base.Awake, so this name replaces the one Cart sets.
		_animationName = "cart02_damage_001";
	}

	public static int GetDamageSoundPathKey()
	{
		int[] sounds = Cart02Sound.SetSoundPaths();

		return sounds[0];
	}
}
