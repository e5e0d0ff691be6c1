/*
 * A defense object variant with its own effect table and idle and broken clip names. It adds a
 * special-action state to the base state machine. Mesh setup loops the idle clip and spawns effect
 * 0, and spawn sets height from scale with a hit radius of 0.025. On a stage clear or zone clear
 * it switches to the special-action state, and it ignores all other stage events.
 */
using UnityEngine;

public class DefenseObject001Effect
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
				550145,
				550147,
				550146,
			};
		}
	}

	public static int[] GetEffectPaths()
	{
		SetEffects();

		return _effectPaths;
	}
}
public class DefenseObject001 : DefenseObjectBase
{
	protected override void Awake()
	{
		base.Awake();

		_EffectPathKey = DefenseObject001Effect.GetEffectPaths();

		// If the base left the key array null, no names are written; otherwise its first three
		// slots are overwritten, with slot 1 set to an empty string.
		if (_AnimaionPathKey != null)
		{
			string[] animationPaths = new string[] { "defenseobj_002_idle_001", string.Empty, "defenseobj_002_broken_001" };

			for (int i = 0; i < animationPaths.Length; ++i)
			{
				_AnimaionPathKey[i] = animationPaths[i];
			}
		}
	}

	public override void InitStateMachine()
	{
		// The base states are registered first, and the special-action state added here is the
		// target StageEventAction switches to.
		base.InitStateMachine();

		DefenseObjectSpecialAction specialAction = new DefenseObjectSpecialAction(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectSpecialAction, specialAction);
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
		_Height = 0.018f * _Scale;

		base._Spawn();

		_HitRadius = 0.025f;
	}

	public override void StageEventAction(Constants.StageEventState type)
	{
		if (type == Constants.StageEventState.StageClear ||
			type == Constants.StageEventState.ZoneClear)
		{
			ChangeState(Constants.ObjectState.StageObjectSpecialAction);
		}
	}
}
