/*
 * When the owner dies, this state clears aggro on the owner and runs its death process. It then
 * plays the die animation held on its last frame. Finally it looks the owner up as an AsyncPvpHero
 * and, in an AsyncPvp scene, reports the death to the AsyncPvpManager.
 */
using UnityEngine;

public class AsyncPvpHeroDieState : AutoBattlePlayerStateBase
{
	private AsyncPvpHero _asyncPvpHero;
	private float _reviveWaitTime;
	
	public AsyncPvpHeroDieState(Player owner)
	:base(owner)
	{
		
	}
	
	public bool _ReviveWait { get; protected set; }
	
	public override void Enter()
	{
		base.Enter();
		
		_ReviveWait = false;
		
		SingletonGameObjectBase<ObjectManager>.Instance.ResetAggro(_owner);
		_owner.DieProcess();
		
        _owner._AnimationController.Play(
            EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.die_001)
            , WrapMode.ClampForever
            , false
            );
        
       	// The lookup uses the owner's unique code; the as-cast leaves the field null when the
       	// character is not an AsyncPvpHero, and ComputeRevive retries the lookup.
       	_asyncPvpHero = SingletonGameObjectBase<CharacterManager>.Instance.GetCharacter(_owner._UniqueCode) as AsyncPvpHero;
       	
       	ComputeRevive();
	}
	
	public void ComputeRevive()
	{
		// Retrying here lets ComputeRevive also work when it is called without Enter having found
		// the hero.
		if(_asyncPvpHero == null)
			_asyncPvpHero = SingletonGameObjectBase<CharacterManager>.Instance.GetCharacter(_owner._UniqueCode) as AsyncPvpHero;
			
		if(_asyncPvpHero != null)
		{
			// Only the AsyncPvp scene type reacts; every other scene type falls through with no
			// action.
			switch( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType )
			{
			case SceneType.AsyncPvp:
				SingletonGameObjectBase<AsyncPvpManager>.Instance.AsyncHeroDie();
				break;
			}
		}
	}
	
	public void RefreshReviveWaitTime()
	{
		// Float bounds give a delay anywhere from 1 to 10 seconds, both inclusive.
		_reviveWaitTime = Random.Range(1f, 10f);
	}
}
