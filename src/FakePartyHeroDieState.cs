/*
 * Death state for a FakePartyHero. On entry it clears aggro, runs the death process and plays the
 * die animation held on its last frame, then decides by scene whether to revive. ComputeRevive
 * sets _ReviveWait together with a random delay. Update counts that delay down and, once it has
 * passed, no boss direction is playing and the animation has stopped, adds to the hero's revive
 * count and switches to the resurrection state.
 */
using UnityEngine;

public class FakePartyHeroDieState : AutoBattlePlayerStateBase
{
	private FakePartyHero _fakePartyHero;
	private float _reviveWaitTime;
	
	public FakePartyHeroDieState(Player owner)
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
        
       	_fakePartyHero = SingletonGameObjectBase<CharacterManager>.Instance.GetCharacter(_owner._UniqueCode) as FakePartyHero;
       	
       	ComputeRevive();
	}
	
	public void ComputeRevive()
	{
		if(_fakePartyHero == null)
			_fakePartyHero = SingletonGameObjectBase<CharacterManager>.Instance.GetCharacter(_owner._UniqueCode) as FakePartyHero;
		
		if(_fakePartyHero != null)
		{
			switch( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType )
			{
			case SceneType.BossRaid:
				{					
					// In a boss raid there is no revive once the raid reaches its result state
					// from success or fail; in every other raid state a revive is scheduled.
					if( SingletonGameObjectBase<BossRaidManager>.Instance._CurStateType == BossRaidStateType.Result &&  
					   (SingletonGameObjectBase<BossRaidManager>.Instance._PrevStateType == BossRaidStateType.Success ||SingletonGameObjectBase<BossRaidManager>.Instance._PrevStateType == BossRaidStateType.Fail )
					   )
					{
						_ReviveWait = false;
						return;
					}
					
					RefreshReviveWaitTime();
					_ReviveWait = true;
				}
				break;					
			// Async PVP never schedules a revive; it only reports the death.
			case SceneType.AsyncPvp:
				{
					SingletonGameObjectBase<AsyncPvpManager>.Instance.AsyncHeroDie();
				}
				break;
			default:
				{

					// The stage's zone_revive value is the threshold that the random roll below
					// must stay under.
					int reviveProb = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, "zone_revive");
					
					// Each revive halves the odds. With reviveProb 50, a revive count of 0 gives a
					// range of 100 and a 50% chance; a count of 1 gives 200 and 25%; a count of 2
					// gives 400 and 12.5%.
					int ReviveCount = _fakePartyHero._ReviveCount == 0 ? 1 : _fakePartyHero._ReviveCount * 2;
					
					int crushingchance = Random.Range(0, 100 * ReviveCount);
					// A failed roll leaves _ReviveWait false, so the hero stays dead.
					if(crushingchance < reviveProb)
					{
						RefreshReviveWaitTime();
						_ReviveWait = true;
						return;
					}
				}
				break;
			}
		}
	}
	
	public void RefreshReviveWaitTime()
	{
		// Each scheduled revive waits a fresh random delay of 1 to 10 seconds.
		_reviveWaitTime = Random.Range(1f, 10f);
	}
	
	public override void Update()
	{
		base.Update();
		
		if(_ReviveWait)
		{
			_reviveWaitTime -= Time.deltaTime;
			// Once the timer runs out, the other two conditions are checked every frame until both
			// hold.
			if(_reviveWaitTime < 0f && !SingletonGameObjectBase<FieldPlayManager>.Instance._IsBossDirection && !_owner._AnimationController._IsPlaying)
			{
				// The count rises before the state change, so the next death rolls with lower
				// odds.
				_fakePartyHero.AddReviveCount();
				_owner.ChangeState(Constants.ObjectState.AutoPlayerResurrection, true);
			}
		}
	}
}
