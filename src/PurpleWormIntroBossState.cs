/*
 * Plays a boss intro for the worm. Enter hides the owner's hole stone, plays start_002 (or
 * start_001 when that clip is missing) and spawns the "intro" effect. Update counts _delayTime
 * down and shows the stone again when it runs out. Once the intro clip stops playing, Update loops
 * the idle clip, sets _endStartDirection and deletes the effect. Leave always shows the stone
 * again, resets to Ready and deletes any effect still alive, so leaving early still restores the
 * stone.
 */
using UnityEngine;

public class PurpleWormIntroBossState : BaseMonsterState
{
	public enum DirectionState
	{
		Ready,
		Play,
		End,
	}

	protected SimpleEffect _startEffect = null;

	protected bool _endStartDirection = false;

	DirectionState _state = DirectionState.Ready;

	protected float _delayTime = 3.1f;

    public PurpleWormIntroBossState(MonsterRootBase owner) : base(owner)
    {

    }
		
	/// <summary>
	/// The stone is moved to the owner's position before it is toggled, and its colour is set only
	/// when showing it. PurpleWorm is checked before ObdeniaPurpleWorm.
	/// </summary>
	protected void ActiveHole(bool onoff)
	{
		PurpleWorm pw = _owner as PurpleWorm;
		ObdeniaPurpleWorm npw = _owner as ObdeniaPurpleWorm;
		if(pw != null && pw._hole_stone != null)
		{
			pw._hole_stone.transform.position = _owner.transform.position;
			pw._hole_stone._RootObject.SetActive(onoff);
			
			if(onoff)
			{
				pw.SetStoneColor(pw._hole_stone);
			}
		}
		else if(npw != null && npw._hole_stone != null)
		{
			npw._hole_stone.transform.position = _owner.transform.position;
			npw._hole_stone._RootObject.SetActive(onoff);
			
			if(onoff)
			{
				npw.SetStoneColor(npw._hole_stone);
			}
		}		
	}
	
	public override void Enter()
	{
		base.Enter();
		
		ActiveHole(false);
		
		string aniName = EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.start_002);
		bool haveAni = _owner._AnimationController.IsHaveClip(aniName);
		
		if(haveAni)
		{
			// The stone reappears after 3.1 s with start_002, or after 0.1 s with the start_001
			// fallback.
			_delayTime = 3.1f;
			_owner._AnimationController.Play(aniName, WrapMode.Once, false);
		}
		else
		{
			_delayTime = 0.1f;
			_owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.start_001), WrapMode.Once, false);
		}
		
		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("intro"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform);
		
		_state = DirectionState.Play;
	}
	
	public override void Update()
	{
		base.Update();
		
		// The countdown runs once. At 60 fps, 3.1 s reaches zero after about 186 frames;
		// ActiveHole(true) then runs and the check stops because _delayTime is no longer positive.
		if(_delayTime > 0)
		{
			_delayTime -= Time.deltaTime;
			
			if(_delayTime <= 0)
			{
				ActiveHole(true);
			}
		}
		
		// Once the intro clip ends the idle clip is started a single time and _state moves to End.
		if(_state == DirectionState.Play && _owner._AnimationController._IsPlaying == false)
		{
			_endStartDirection = true;
			_state = DirectionState.End;
			
			string aniName = _owner.GetIdleAnimationName();
			
			_owner._AnimationController.Play(aniName, WrapMode.Loop, false);
			
			if(_startEffect != null)
			{
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect (_startEffect.GetHashCode(), 0);
				_startEffect = null;
			}
		}
	}
	
	public override void Leave()
	{
		base.Leave();
		
		ActiveHole(true);
		
		_state = DirectionState.Ready;

		if(_startEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect (_startEffect.GetHashCode(), 0);
			_startEffect = null;
		}
	}
}
