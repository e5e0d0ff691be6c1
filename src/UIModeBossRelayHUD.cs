/*
 * Drives the in-battle HUD for the boss relay mode. It covers a remaining-time bar with a marker
 * that slides along it, the score and boss kill counts, a timed lock on the summon-boss button,
 * fading notices, the end-of-run banner, and an option button that pauses the game behind a quit
 * popup. Values come in through the public setters, while Update only advances the summon lock.
 * Setup anchors the four containers, hides both end banners, and resets the counts and the lock
 * before opening. Pausing sets Time.timeScale to 0 and remembers the earlier scale. End sends each
 * end type to a slide-in banner whose sequence finishes by hiding it and calling the given
 * callback.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;

public class UIModeBossRelayHUD : UIContainerBase 
{
	public enum NoticeType		// ment code
	{
		SpawnBoss		= 920235201,
	}

	/// <summary>
	/// Distance, in local units, that the next-monster marker travels from its start x as the time
	/// runs out.
	/// </summary>
	private const int		ProgressTimeWidth		= 284;
	/// <summary>
	/// Local x of the marker while the full time remains.
	/// </summary>
	private const float		ImageNextMonStartX		= 195.0f;
	private const float		EndAnimTime				= 0.35f;

	private Transform		_middleCenterContainer;
	private Transform		_clearContainer;			// 클리어
	private PackedSprite	_imgFailBg;
	private SpriteText		_txtFail;

	private Transform		_upperRightContainer;
	private	UIButton		_btnOption;
	private SpriteText		_txtScore;
	private PackedSprite	_imgScore;
	private SpriteText		_txtBossKill;
	private PackedSprite	_imgBossKill;

	private Transform		_upperCenterContainer;
	private PackedSprite	_imgTimeBg;
	private UIProgressBar	_progressTime;
	private SpriteText		_txtTime;
	private PackedSprite	_imgNextMonsterBg;
	private SpriteText		_txtNotice;
	private SimpleSprite	_imgNextMonster;

	private Transform		_lowerCenterContainer;
	private UIButton		_btnSpawnBoss;
	private UIProgressBar	_progressSpawnBossCover;
	/// <summary>
	/// While true, the cover bar fills from 0 to 1 over _spawnLockTime seconds and summon taps are
	/// refused.
	/// </summary>
	private bool			_isLock;					// 소환 락
	private float			_spawnLockTime;
	private float			_spawnLockCurrentTime;
	/// <summary>
	/// Set while the quit popup is up, so further option taps and back presses don't open another
	/// one.
	/// </summary>
	protected bool _isShowPopup;
	/// <summary>
	/// Time scale from before the last pause, put back when the game resumes.
	/// </summary>
	private float			_PrevTimeScale			= 1.0f;

	public static	string	GetDefaultName()
	{
		return "UIModeBossRelayHUD";
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickOption(false);
	}

	protected	override void	CloseProccess()
	{
		base.CloseProccess();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public static UIModeBossRelayHUD Create()
	{
		UIModeBossRelayHUD container = UIContainerBase.Create<UIModeBossRelayHUD>(GetDefaultName(), 351244);
		container.Setup();

		return container;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_middleCenterContainer			= UIContainerRoot.FindChildComponent<Transform>(transform, "_middleCenterContainer");
		_clearContainer					= UIContainerRoot.FindChildComponent<Transform>(_middleCenterContainer, "_clearContainer");
		_imgFailBg						= UIContainerRoot.FindChildComponent<PackedSprite>(_middleCenterContainer, "_imgFailBg");
		_txtFail						= UIContainerRoot.FindChildComponent<SpriteText>(_imgFailBg.transform, "_txtFail");

		_upperRightContainer			= UIContainerRoot.FindChildComponent<Transform>(transform, "_upperRightContainer");
		_btnOption						= UIContainerRoot.AddInputDelegate<UIButton>(_upperRightContainer, "_btnOption", OnClickOption);
		_txtScore						= UIContainerRoot.FindChildComponent<SpriteText>(_upperRightContainer, "_txtScore");
		_imgScore						= UIContainerRoot.FindChildComponent<PackedSprite>(_txtScore.transform, "_imgScore");
		_txtBossKill					= UIContainerRoot.FindChildComponent<SpriteText>(_upperRightContainer, "_txtBossKill");
		_imgBossKill					= UIContainerRoot.FindChildComponent<PackedSprite>(_txtBossKill.transform, "_imgBossKill");

		_upperCenterContainer			= UIContainerRoot.FindChildComponent<Transform>(transform, "_upperCenterContainer");
		_imgTimeBg						= UIContainerRoot.FindChildComponent<PackedSprite>(_upperCenterContainer, "_imgTimeBg");
		_progressTime					= UIContainerRoot.FindChildComponent<UIProgressBar>(_imgTimeBg.transform, "_progressTime");
		_txtTime						= UIContainerRoot.FindChildComponent<SpriteText>(_imgTimeBg.transform, "_txtTime");
		_imgNextMonsterBg				= UIContainerRoot.FindChildComponent<PackedSprite>(_imgTimeBg.transform, "_imgNextMonsterBg");
		_imgNextMonster					= UIContainerRoot.FindChildComponent<SimpleSprite>(_imgNextMonsterBg.transform, "_imgNextMonster");
		_txtNotice						= UIContainerRoot.FindChildComponent<SpriteText>(_upperCenterContainer, "_txtNotice");

		_lowerCenterContainer			= UIContainerRoot.FindChildComponent<Transform>(transform, "_lowerCenterContainer");
		_btnSpawnBoss					= UIContainerRoot.AddInputDelegate<UIButton>(_lowerCenterContainer, "_btnSpawnBoss", OnClickSpawnBoss);
		_progressSpawnBossCover			= UIContainerRoot.FindChildComponent<UIProgressBar>(_btnSpawnBoss.transform, "_progressSpawnBossCover");
	}
	
	public void Setup()
	{
		_isShowPopup = false;
		SetAnchorPosition(_middleCenterContainer, UIConstants.Anchor.Middle_Center);
		SetAnchorPosition(_upperRightContainer, UIConstants.Anchor.Upper_Right);
		SetAnchorPosition(_upperCenterContainer, UIConstants.Anchor.Upper_Center);
		SetAnchorPosition(_lowerCenterContainer, UIConstants.Anchor.Lower_Center);

		_clearContainer.gameObject.SetActive(false);
		_imgFailBg.gameObject.SetActive(false);

		SetScore(0);
		SetBossKill(0);
		SetSpawnLock(false);

		Open();
	}

	public void Update()
	{
		UpdateSpawnLock();
	}

	public void SetTime(float curTime, float maxTime)
	{
		if(curTime < 0.0f)			// 음수 예외처리
		{
			curTime = 0.0f;
		}

		// Adding 0.9 before truncating rounds most fractions up: 2.3 shows "3", 3.0 shows "3" and
		// 0.05 shows "0".
		_txtTime.Text					= ((int)(curTime + 0.9f)).ToString();		// 올림 처리

		// The bar shows the share of time left, so 30 of 60 seconds gives 0.5.
		float timeRate					= curTime / maxTime;
		_progressTime.Value				= timeRate;

		Vector3 pos					= _imgNextMonsterBg.transform.localPosition;
		// The marker moves left by the used share of the width. With 30 of 60 seconds left, posEd
		// = 0.5 × 284 = 142 and x = 195 − 142 = 53. At zero time it reaches −89. Only x changes.
		float posEd					= (maxTime - curTime) / maxTime * ProgressTimeWidth;
		_imgNextMonsterBg.transform.localPosition = new Vector3(ImageNextMonStartX - posEd, pos.y, pos.z);
	}

	public void SetProgressTimeColor(Color color)
	{
		_progressTime.SetColor(color);
	}

	public void SetNextMonsterIcon(int pathKey)
	{
		ChangeSimpleSprite(_imgNextMonster, pathKey, 72, 64);
	}

	public void SetScore(int score)
	{
		_txtScore.Text = score.ToString();
		// The icon x is −20 minus the text width, so it moves further left as the number grows
		// wider. Its y and z stay fixed.
		_imgScore.transform.localPosition = new Vector3(-20.0f - _txtScore.TotalWidth, -5.0f, -10.0f);
	}

	public void SetBossKill(int bossKill)
	{
		_txtBossKill.Text = bossKill.ToString();
		_imgBossKill.transform.localPosition = new Vector3(-20.0f - _txtBossKill.TotalWidth, -5.0f, -10.0f);
	}

	/// <summary>
	/// Locked shows an empty cover (0) and unlocked a full one (1). Setting false this way also
	/// stops UpdateSpawnLock from advancing.
	/// </summary>
	public void SetSpawnLock(bool isLock)
	{
		_isLock = isLock;
		if(isLock)
		{
			_progressSpawnBossCover.Value = 0.0f;
		}
		else
		{
			_progressSpawnBossCover.Value = 1.0f;
		}
	}

	/// <summary>
	/// Starts a lock of the given length from zero elapsed time. UpdateSpawnLock then fills the
	/// cover and unlocks once the elapsed time reaches time.
	/// </summary>
	public void SetSpawnLockTime(float time)
	{
		SetSpawnLock(true);
		_spawnLockTime		= time;
		_spawnLockCurrentTime	= 0.0f;
	}

	public void ShowNotice(NoticeType noticeType, params string[] strs)
	{
		// Killing earlier tweens on the notice keeps a fade that is still running, and its
		// HideNotice callback, from cutting into the new text.
		HOTween.Kill(_txtNotice);

		// Notice types with no case here would show in white with no fade. SpawnBoss is the enum's
		// one value.
		string notice	= LocalizationUtil.GetMent((int)noticeType);
		Color color		= Color.white;
		Tweener hotween;
		switch(noticeType)
		{
			case NoticeType.SpawnBoss:
				{
					// The given strings are inserted into the localized text. The notice then
					// holds for 1 second and fades its alpha to 0 over 0.3 seconds, after which
					// HideNotice clears it.
					notice		= GameUtil.InsertName(notice, strs);
					color		= new Color(183.0f / 255.0f, 1.0f / 255.0f, 179.0f / 255.0f);
					hotween		= HOTween.To(_txtNotice, 0.3f,
						new TweenParms().Prop("Color", new Color(_txtNotice.Color.r, _txtNotice.Color.g, _txtNotice.Color.b, 0.0f)).Delay(1.0f).OnComplete(HideNotice));
					_hotweenList.Add(hotween);
				}
			break;
		}
		_txtNotice.SetColor(color);
		_txtNotice.Text		= notice;
	}

	public void End(ModeBossRelayManager.EndType endType, Action callback)
	{
		// End types not handled here do nothing, and callback is never called for them.
		switch(endType)
		{
			case ModeBossRelayManager.EndType.Complete:
				{
					Clear(callback);
				}
				break;
			case ModeBossRelayManager.EndType.Die:
				{
					Die(callback);
				}
				break;
			case ModeBossRelayManager.EndType.OverSpawn:
				{
					OverSpawn(callback);
				}
				break;
			case ModeBossRelayManager.EndType.TimeLimit:
				{
					TimeLimit(callback);
				}
				break;
		}
	}

	private void EndAnim(Transform container, Action callback)
	{
		// A null container returns at once, and the callback is not called.
		if(container == null)
		{
			return;
		}

		container.gameObject.SetActive(true);
		// Starts off screen at x = −2000 so it can slide in to the center. y = 80 and z = −10 stay
		// fixed throughout.
		container.transform.localPosition			= new Vector3(-2000.0f, 80.0f, -10.0f);

		// Sequence timing is a 0.1 s wait, a 0.35 s slide in, a 0.56 s pulse, a 0.35 s hold, a
		// 0.35 s slide out to x = 2000 and a 0.1 s wait. The final callback then hides the banner
		// and calls callback, about 1.81 s in all. Each tween is also added to the base class's
		// _hotweenList.
		Sequence seq		= new Sequence();
		seq.AppendInterval(0.1f);
		
		Tweener hotween		= HOTween.To(container, EndAnimTime,
			new TweenParms().Prop("localPosition", new Vector3(0.0f, 80.0f, -10.0f)).Ease(EaseType.EaseOutSine));
		seq.Append(hotween);
		_hotweenList.Add(hotween);

		// Scales up to 1.2 and back in two yoyo loops of 0.28 s each, a pulse once the banner has
		// arrived.
		hotween				= HOTween.To(container, 0.28f,
			new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f)).Ease(EaseType.EaseInOutExpo).Loops(2, LoopType.Yoyo));
		seq.Append(hotween);
		_hotweenList.Add(hotween);

		seq.AppendInterval(EndAnimTime);
		
		hotween				= HOTween.To(container, EndAnimTime,
			new TweenParms().Prop("localPosition", new Vector3(2000.0f, 80.0f, -10.0f)).Ease(EaseType.EaseInSine));
		seq.Append(hotween);
		_hotweenList.Add(hotween);
		seq.AppendInterval(0.1f);

		seq.AppendCallback(delegate
		{
			container.gameObject.SetActive(false);
			if(callback != null)
			{
				callback();
			}
		});

		// play
		seq.Play();
	}

	private void Clear(Action callback)
	{
		EndAnim(_clearContainer, callback);
	}
	
	private void Die(Action callback)
	{
		// Die, OverSpawn and TimeLimit share the fail banner and differ only in text code and red
		// tone. The text is set in the same frame the slide starts, so it is in place before the
		// banner reaches the screen.
		EndAnim(_imgFailBg.transform, callback);
		_txtFail.SetColor(new Color(255.0f / 255.0f,  63.0f / 255.0f,  63.0f / 255.0f));
		_txtFail.Text		= LocalizationUtil.GetMent(920235301);
	}

	private void OverSpawn(Action callback)
	{
		EndAnim(_imgFailBg.transform, callback);
		_txtFail.SetColor(new Color(255.0f / 255.0f,  34.0f / 255.0f,  34.0f / 255.0f));
		_txtFail.Text		= LocalizationUtil.GetMent(920235302);
	}

	private void TimeLimit(Action callback)
	{
		EndAnim(_imgFailBg.transform, callback);
		_txtFail.SetColor(new Color(255.0f / 255.0f,  63.0f / 255.0f,  63.0f / 255.0f));
		_txtFail.Text		= LocalizationUtil.GetMent(920235303);
	}

	private void UpdateSpawnLock()
	{
		if(_isLock == false)
		{
			return;
		}

		_spawnLockCurrentTime		+= Time.deltaTime;
		// With a 5-second lock, the cover shows 0.5 after 2.5 seconds. Time.deltaTime follows
		// Time.timeScale, so the fill stops while the pause holds the scale at 0.
		_progressSpawnBossCover.Value	= _spawnLockCurrentTime / _spawnLockTime;

		// Once the elapsed time meets the lock time, SetSpawnLock(false) shows the full cover and
		// stops the fill.
		if(_spawnLockTime <= _spawnLockCurrentTime)
		{
			SetSpawnLock(false);
		}
	}

	private void HideNotice()
	{
		_txtNotice.Text				= string.Empty;
	}

	protected void OnClickOption(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
			OnClickOption(false);
		}
	}

    public void OnClickOption(bool pauseStatus = false)
    {
		// While a popup is already open, the call returns before anything else, including the
		// pause.
		if(_isShowPopup)
		{
			return;
		}

        // Time is frozen before pauseStatus is checked, so a call with true freezes the game
        // without opening a popup.
        SetTimeScale(false);

		if (pauseStatus == false)
        {
            UIContainerRoot.PlayClickAction(_btnOption.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1.0f);

            _isShowPopup = true;

				// On confirm, time resumes, the relay manager is released, and an action is
				// registered to re-enter the boss relay UI once MyVillage finishes loading; only
				// then is the scene switched to MyVillage. Registering before ChangeState puts the
				// action in place when the load completes. On cancel, the flag clears and time
				// resumes.
				UISystemPopUp.Show(new SystemPopupInfo(920867003, delegate
				{
					_isShowPopup = false;
					SetTimeScale(true);
					SingletonGameObjectBase<ModeBossRelayManager>.Instance.Release();

					SingletonGameObjectBase<SceneManager>.Instance.AddSceneLoadCompleteAction(delegate(SceneType sceneType) {
						if( sceneType == SceneType.MyVillage )
							SingletonGameObjectBase<ModeBossRelayManager>.Instance._UIBossRelayController.EnterBossRelay();
					} );

					SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.MyVillage);
				}, delegate
				{
					_isShowPopup = false;
					SetTimeScale(true);
				}));
        }
    }

    protected void SetTimeScale(bool onoff)
    {
        if (onoff)
        {
			Time.timeScale = _PrevTimeScale;
        }
        else
        {
			// Saving only a positive scale keeps a repeated pause from overwriting the saved value
			// with 0. For example, 1.5 is saved, a second pause keeps 1.5, and resuming puts back
			// 1.5.
			if (Time.timeScale > 0.0f)
				_PrevTimeScale = Time.timeScale;

			Time.timeScale = 0.0f;
        }
    }

	protected	void	OnClickSpawnBoss( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1.0f);

			// While locked, the tap still plays its click feedback but only shows a not-available
			// notice. Otherwise it asks the manager for the next round.
			if(_isLock)
			{
				UINotice.Create(false).ShowNotice(UINotice.NoticeMent.NotAvailable);
			}
			else
			{
				SingletonGameObjectBase<ModeBossRelayManager>.Instance.NextRound(ModeBossRelayManager.NextRoundType.ClickButton);
			}
		}
	}
}
