/*
 * Runs a player's death. Enter stops movement, hides chat, counts a hero death only while field
 * play is running, clears monster aggro aimed at the owner, turns auto play off, runs the owner's
 * death processing and plays the one-shot death clip. When that clip stops, Update hands off once
 * to a scene-specific manager, guarded by _isPopUp. In ordinary scenes it passes closeAction to
 * StageManager's revive flow. The answer to that popup either moves to the resurrection state or
 * opens the give-up popup with the same callback. Leave destroys the system popup and clears
 * _isPopUp so a later death can show it again.
 */
using UnityEngine;
using System;

public class AutoBattlePlayerDieState : AutoBattlePlayerStateBase
{
	/// <summary>
	/// Null means not read yet; it is filled from GameDefines on the first Enter only and kept
	/// across later deaths.
	/// </summary>
	protected float? _invicibleTime = null;
	/// <summary>
	/// Set once the post-death hand-off is made so Update does it only once per stay in this state;
	/// cleared in Leave.
	/// </summary>
	protected bool _isPopUp = false;
	/// <summary>
	/// Rebuilt on each Enter; receives (isRevive, value) from the popups, and the int is not used.
	/// </summary>
	protected Action<bool, int> closeAction = null;

	public AutoBattlePlayerDieState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_owner._MoveController.Stop();
		SingletonGameObjectBase<UIControlManager>.Instance.HideChatting();

		if (SingletonGameObjectBase<FieldPlayManager>.Instance.IsPlaying())
		{
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroDeadCount++;
		}

		// True revives through ReviveAction; false opens the give-up popup, which gets this same
		// callback.
		closeAction = (isRevive, Value) =>
		{
			if (isRevive)
			{
				ReviveAction();
			}
			else
			{
				AskGiveUp();
			}
		};

		// 죽을 경우 나를 타겟으로 잡고있는 몬스터의 어그로 수정
		SingletonGameObjectBase<ObjectManager>.Instance.ResetAggro(_owner);

		// 오토 활성화인 상태에서 죽을 경우 오토를 꺼줌
		if (SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
		{
			// The on-screen auto battle button is also switched off, but only if it exists and is
			// a UIBtnAutoBattle.
			SingletonBase<GameInfo>.Instance.ToggleAutoPlay(_owner, false);

			UIContainerBase autoBattleBtn = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBtnAutoBattle.GetDefaultName());
			if (autoBattleBtn != null)
			{
				UIBtnAutoBattle btnAutoBattle = autoBattleBtn as UIBtnAutoBattle;
				if (btnAutoBattle != null)
				{
					btnAutoBattle.OffAutoPlayBattle();
				}
			}
		}

		_owner.DieProcess();

		if (_invicibleTime == null)
		{
			_invicibleTime = SingletonBase<GameDefines>.Instance.invicibleTime;
		}

		// Played once; Update waits for it to stop before any death UI is shown.
		_owner._AnimationController.Play(Constants.ActorCommonAniName.die_001.FastToString(), WrapMode.Once);
	}

	public void ReviveAction()
	{
		if (this == null || _owner == null)
		{
			return;
		}
		// The extra argument true is passed on to the resurrection state.
		_owner.ChangeState(Constants.ObjectState.AutoPlayerResurrection, true, new object[] { true });
	}

	public override void Update()
	{
		// Nothing happens until the death clip has finished, and then only until _isPopUp is set.
		if (_owner._AnimationController._IsPlaying == false && _isPopUp == false)
		{
			SingletonGameObjectBase<UIControlManager>.Instance.HideChatting();
			// 보스 레이드에서 Field와 별개로 팝업을 띄우기 때문에 이쪽으로 처리
			switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
			{
				case SceneType.BossRaid:
					_isPopUp = true;
					SingletonGameObjectBase<BossRaidManager>.Instance.RequestRaidResult();
					break;
				case SceneType.ModeInfinity:
					_isPopUp = true;
					SingletonGameObjectBase<ModeInfinityManager>.Instance.ChangeState(ModeInfinityStateType.Death);
					break;
				case SceneType.ModeBossRelay:
					// Set here so DieHero is called only once while this state lasts.
					_isPopUp = true;
					SingletonGameObjectBase<ModeBossRelayManager>.Instance.DieHero();
					break;
				case SceneType.AsyncPvp:
					_isPopUp = true;
					// The async PvP manager is told whether it was the hero or the other side that
					// died.
					if (_owner.IsHero())
					{
						SingletonGameObjectBase<AsyncPvpManager>.Instance.PlayerDie();
					}
					else
					{
						SingletonGameObjectBase<AsyncPvpManager>.Instance.AsyncHeroDie();
					}
					break;
				case SceneType.ModeDailyDungeon:
					_isPopUp = true;
					SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.ChangeState(ModeDailyDungeonConstants.ModeDailyDungeonStateType.HeroDie);
					break;

				default:
					// PvP field play and puppets get no revive popup; _isPopUp then stays false,
					// so this check and HideChatting repeat every frame.
					if (SingletonBase<GameInfo>.Instance._FieldPlayType != FieldPlayType.PVP
						&& SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.ModeInfinity
						&& SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.ModeBossRelay
						&& _owner.IsPuppet() == false)
					{
						_isPopUp = true;
						SingletonBase<GameInfo>.Instance.Vibrate();
						SingletonGameObjectBase<StageManager>.Instance.ReviveProcess(closeAction);
					}
					break;
			}
		}
	}

	void AskGiveUp()
	{
		SingletonGameObjectBase<StageManager>.Instance.AskGiveUpPopup(closeAction);
	}

	public override void Leave()
	{
		base.Leave();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UISystemPopUp.GetDefaultName());
		// Cleared so the next death in this state object shows its popup again.
		_isPopUp = false;
	}
}
