/*
 * Intro state: on entry it plays start_002 when the owner has that clip, otherwise start_001, and
 * attaches the owner's "intro" effect. Update waits for the clip to stop, then loops the idle
 * clip, marks the intro finished and deletes the effect. Leave resets the phase and deletes the
 * effect if it is still alive.
 */
using UnityEngine;

public class SpiderOrcIntroBossState : BaseMonsterState
{
	public enum DirectionState
	{
		Ready = 0,
		Play,
		End,
	}
	protected SimpleEffect _startEffect;
	/// <summary>
	/// Set to true when the intro clip ends; Leave does not clear it.
	/// </summary>
	protected bool _endStartDirection = false;
	DirectionState _state;
	public SpiderOrcIntroBossState(MonsterRootBase owner) : base(owner)
    {
        
    }
	public override void Enter()
	{
		base.Enter();
		string animationName = Constants.ActorCommonAniName.start_002.FastToString();
		if( _owner._AnimationController.IsHaveClip(animationName) == true )
		{
			_owner._AnimationController.Play(animationName, WrapMode.Once);
		}
		else
			_owner._AnimationController.Play(Constants.ActorCommonAniName.start_001.FastToString(), WrapMode.Once);
		
		this._startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("intro"), "AssetBundleCacheAutoDelete", _owner.transform, null);

		_state = DirectionState.Play;
	}

	public override void Update ()
	{
		base.Update ();
		// Once the intro ends the idle clip is started a single time and the state moves to End.
		if(_state == DirectionState.Play)
		{
			if (_owner._AnimationController._IsPlaying == false)
			{

				_endStartDirection = true;
				_state = DirectionState.End;
				string idleAnimationName = _owner.GetIdleAnimationName();
				_owner._AnimationController.Play(idleAnimationName, WrapMode.Loop);

				// Deleting and then nulling the field keeps Leave from deleting the same effect a
				// second time.
				if (this._startEffect != null)
				{
					SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._startEffect.GetHashCode(), 0f);
					this._startEffect = null;
				}
			}
		}
	}

	public override void Leave()
	{
		base.Leave();
		// Resetting to Ready means any Update before the next Enter does nothing.
		_state = DirectionState.Ready;
		if (this._startEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._startEffect.GetHashCode(), 0f);
			this._startEffect = null;
		}
	}
}
