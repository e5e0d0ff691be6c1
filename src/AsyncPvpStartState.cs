using UnityEngine;

/// <summary>
/// The fight: both heroes battle on auto, the floor attacks, the clock runs down. A death or the
/// end of the clock moves the match on (AsyncPvpManager.PlayerDie, AsyncHeroDie, TimeOver).
/// </summary>
public class AsyncPvpStartState : AsyncPvpState
{
	public override void Enter()
	{
		Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
		if (hero != null && hero._ActorRoot != null)
		{
			SingletonBase<GameInfo>.Instance.ToggleAutoPlay(hero._ActorRoot, true);
		}
		_Manager.ToggleAuto(true);
		_Manager.ArenaFloorAtkEnable(true);
	}

	public override void Update()
	{
		_Manager.TimeCheck();
		_Manager.RefreshHud(UIAsyncPvpHud.InfoConatinerIdx.Hero);
		_Manager.RefreshHud(UIAsyncPvpHud.InfoConatinerIdx.AsyncHero);
	}

	public override void Leave()
	{
		_Manager.ArenaFloorAtkEnable(false);
	}
}
