/*
 * Defines a defense object that gets its effect keys from a static table built on first request
 * and overwrites its animation keys with idle and broken clip names. Mesh setup loops the idle
 * clip and spawns effect 0. Spawn derives height from scale.
 */
using UnityEngine;

public class BrokenObject001Effect
{
	/// <summary>
	/// 0 : 기본 파티클
	/// </summary>
	private static int[] _effectPaths = null;

	private static void SetEffects()
	{
		// The table is built only on the first call; later calls return that same array instance
		// to every caller.
		if (_effectPaths == null)
		{
			_effectPaths = new int[]
			{
				550148,
				550147,
				550149,
			};
		}
	}

	public static int[] GetEffectPaths()
	{
		SetEffects();

		return _effectPaths;
	}
}

public class BrokenObject001 : DefenseObjectBase
{
	protected override void Awake()
	{
		base.Awake();

		_EffectPathKey = BrokenObject001Effect.GetEffectPaths();

		if (_AnimaionPathKey != null)
		{
			string[] animationPaths = new string[] { "defenseobj_idle_001", string.Empty, "defenseobj_broken_001" };

			for(int i = 0; i < animationPaths.Length; ++i)
			{
				_AnimaionPathKey[i] = animationPaths[i];
			}
		}
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		_AnimationController.Initialize(this, string.Empty, "Background/prop/defenseobj_001");
		_AnimationController.Play(GetAnimationKey(0), WrapMode.Loop);
		CreateSimpleEffect(0, transform);
	}

	protected override void _Spawn()
	{
		// Height is set before base._Spawn and the hit radius after it, so any radius the base
		// spawn writes is replaced; with _Scale 2 the height is 0.036.
		_Height = 0.018f * _Scale;

		base._Spawn();

		_HitRadius = 0.03f;
	}
}
