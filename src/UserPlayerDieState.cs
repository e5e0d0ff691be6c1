/*
 * Runs the user's death. Enter stops movement, hides chat, resets aggro toward the owner, counts a
 * hero death during field play, runs the owner's death process and plays the death clip once. When
 * the clip ends, Update hands off once to the current mode's manager; in other scenes it hands off
 * to the stage's revive flow with _closeAction as its answer. That action either revives through
 * the resurrection state or opens the give-up question, passing itself on again.
 */
using UnityEngine;

/// <summary>
/// Death of the user's player: plays the fall, then hands over to the mode (revive popup, result).
/// EnterRevive revives at once, as at stage clear.
/// </summary>
public class UserPlayerDieState : UserPlayerStateBase
{
	protected bool _isPopUp = false;
	protected System.Action<bool, int> _closeAction = null;

	public UserPlayerDieState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_isPopUp = false;
		_owner._MoveController.Stop();
		SingletonGameObjectBase<UIControlManager>.Instance.HideChatting();
		SingletonGameObjectBase<ObjectManager>.Instance.ResetAggro(_owner);

		if (_owner.IsHero() && SingletonGameObjectBase<FieldPlayManager>.Instance.IsPlaying())
		{
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroDeadCount++;
		}

		_closeAction = (isRevive, value) =>
		{
			if (isRevive)
			{
				EnterRevive();
			}
			else
			{
				SingletonGameObjectBase<StageManager>.Instance.AskGiveUpPopup(_closeAction);
			}
		};

		_owner.DieProcess();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.die_001.FastToString(), WrapMode.Once, true);
	}

	public override void Update()
	{
		// _isPopUp makes the hand-off below happen only once per death, and nothing is sent while
		// the death clip is still playing.
		if (_isPopUp || _owner._AnimationController._IsPlaying) return;

		_isPopUp = true;
		switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
		{
		case SceneType.BossRaid:
			SingletonGameObjectBase<BossRaidManager>.Instance.RequestRaidResult();
			break;
		case SceneType.ModeInfinity:
			SingletonGameObjectBase<ModeInfinityManager>.Instance.ChangeState(ModeInfinityStateType.Death);
			break;
		case SceneType.ModeBossRelay:
			SingletonGameObjectBase<ModeBossRelayManager>.Instance.DieHero();
			break;
		case SceneType.AsyncPvp:
			SingletonGameObjectBase<AsyncPvpManager>.Instance.PlayerDie();
			break;
		case SceneType.ModeDailyDungeon:
			SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.ChangeState(ModeDailyDungeonConstants.ModeDailyDungeonStateType.HeroDie);
			break;
		default:
			// In PVP field play or for a puppet, no revive flow is started and this state starts
			// nothing further.
			if (SingletonBase<GameInfo>.Instance._FieldPlayType != FieldPlayType.PVP && _owner.IsPuppet() == false)
			{
				SingletonBase<GameInfo>.Instance.Vibrate();
				SingletonGameObjectBase<StageManager>.Instance.ReviveProcess(_closeAction);
			}
			break;
		}
	}

	/// <summary>
	/// Gets up again through the resurrection state.
	/// </summary>
	public void EnterRevive()
	{
		if (_owner == null) return;
		_owner.ChangeState(Constants.ObjectState.ActorResurrection, true, true);
	}

	public override void Leave()
	{
		base.Leave();
		// Removes the default system popup container whichever way the state is left.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UISystemPopUp.GetDefaultName());
		_isPopUp = false;
	}
}
