/*
 * Plays the Drake's boss intro. On entry it spawns the intro effect and starts a one-shot start
 * animation. Update then waits for that animation to stop playing and hands control to the idle
 * state. The intro effect is created at the owner's transform and then reparented under the
 * EffectManager's transform. Leave deletes it.
 */
using UnityEngine;
using Holoville.HOTween.Plugins;

/// <summary>
/// DrakeIntroBossState
/// </summary>
public class DrakeIntroBossState : BaseMonsterState
{
	#region 변수
	public enum DirectionState
	{
		Ready,
		Play,
		End,
	}

	protected SimpleEffect _startEffect;
	protected bool _endStartDirection;

	/// <summary>
	/// Starts at Ready, the enum's default value, until Enter sets Play; Update reacts only while
	/// it is Play.
	/// </summary>
	private DirectionState _state;

	#endregion 변수

	#region 오버라이딩 함수
	public DrakeIntroBossState(MonsterRootBase owner) : base(owner)
	{
	
	}

	public override void Enter()
	{
		base.Enter();

		// 3. 에펙트
		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("intro"), "AssetBundleCacheAutoDelete", _owner.transform);
		_startEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
		
		// 1. 모션 플레이
		string cameraEffectPath = EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.start_002);
		// Uses the start_002 clip when the animation controller has it, and otherwise falls back
		// to start_001.
		if(_owner._AnimationController.IsHaveClip(cameraEffectPath))
		{
			_owner._AnimationController.Play(cameraEffectPath, XWrapMode.Once);
		}
		else
		{
			_owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.start_001), XWrapMode.Once);
		}

		_state = DirectionState.Play;
	}

	public override void Update()
	{
		base.Update();

		// 모션이 끝나면 연출 엔드.
		if(_state == DirectionState.Play && false == _owner._AnimationController._IsPlaying)
		{
			_endStartDirection = true;
            // End is set before the state change, so a further Update call in the same intro
            // cannot trigger ActorIdle a second time.
            _state = DirectionState.End;
            _owner.ChangeState(Constants.ObjectState.ActorIdle);
			return;
		}
	}

	public override void Leave()
	{
		base.Leave();

		// 1. 에펙트
		if(null != _startEffect)
		{
			// Deletion is keyed by the effect's hash code. Nulling the field afterwards keeps a
			// repeated Leave from deleting again.
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());
			_startEffect = null;
		}
	}
	#endregion 오버라이딩 함수
}
