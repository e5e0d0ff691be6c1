/*
 * Shows one in-game match notice and then removes itself. The notices are the ready/fight intro,
 * death and countdown messages, buff banners, time-over, and win/lose/draw results. Create makes a
 * new instance with a unique name, opens it and calls Play. Play picks the animation routine for
 * the notice type. Most routines chain HOTween tweens and, when the last tween finishes, call
 * Close and then the caller's completion action. The win, lose and draw results play a clip on the
 * animation component instead, and Update polls that clip so it can fire the completion action
 * once the clip stops.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;

public class UIModeNotice : UIContainerBase
{
	/// <summary>
	/// Play switches on these values. The alias members below share their targets' underlying
	/// values, so they reach the same branch, and _Type compares equal to either name.
	/// </summary>
	public enum NoticeType
	{
		ReadyFight,
		PlayerDie,
		RemoteDie,
		DieCount,
		PlayerBuffGreen,
		PlayerBuffRed,
		RemoteBuffGreen,
		RemoteBuffRed,
		Win,
		Lose,
		Draw,
		TimeOver,

		// The names the mode managers give the same notices: a result, and a buff or debuff
		// taken by the player (or, E_, by the opponent).
		ResultWin = Win,
		ResultLose = Lose,
		Buff = PlayerBuffGreen,
		Debuff = PlayerBuffRed,
		PVP_BUFF = PlayerBuffGreen,
		PVP_DEBUFF = PlayerBuffRed,
		PVP_E_BUFF = RemoteBuffGreen,
		PVP_E_DEBUFF = RemoteBuffRed,
	}

	/// <summary>
	/// Name of the result clip that Update polls. An empty value means no clip completion is
	/// pending.
	/// </summary>
	private	string	_checkAnimName	= string.Empty;

	protected	PackedSprite	_imgBuffGreen;
	protected	SimpleSprite	_imgBuffGreenIcon;
	protected	SpriteText		_txtBuffGreenName;
	protected	SpriteText		_txtBuffGreenContents;
	protected	PackedSprite	_imgBuffRed;
	protected	SimpleSprite	_imgBuffRedIcon;
	protected	SpriteText		_txtBuffRedName;
	protected	SpriteText		_txtBuffRedContents;
	protected	PackedSprite	_imgPlayerDieCountBg;
	protected	SpriteText		_txtPlayerDieCount;
	protected	PackedSprite	_imgRemoteDieBg;
	protected	SpriteText		_txtRemoteDie;
	protected	BTButton		_imgDraw;
	protected	BTButton		_imgLose;
	protected	Transform		_imgReadyFightBg;
	protected	PackedSprite	_imgFight;
	protected	PackedSprite	_imgReady;
	protected	PackedSprite	_imgPlayerDieBg;
	protected	SpriteText		_txtPlayerDie;
	protected	BTButton		_imgWin;
	protected	PackedSprite	_imgTimeOver;
	protected	SpriteText		_txtTimeOver;
	/// <summary>
	/// Completion action for a result clip. Update calls it once and then clears it together with
	/// _checkAnimName.
	/// </summary>
	private		Action			_completeAction;

	/// <summary>
	/// Static counter shared by every instance and only ever incremented. It gives each created
	/// container a distinct name, for example UIModeNotice1 and then UIModeNotice2, so several
	/// notices can exist at once.
	/// </summary>
	public		static	int		_CreatedCount	= 0;
	/// <summary>
	/// Holds the type exactly as passed to Play. An alias such as Buff is stored as its underlying
	/// value PlayerBuffGreen.
	/// </summary>
	public NoticeType _Type { get; protected set; }

	public static string GetDefaultName()
	{
		return "UIModeNotice";
	}

	public static UIModeNotice Create(NoticeType type, float animTime, Action completeAction, params object[] args)
	{
		// The pre-increment means the first notice is named with suffix 1. CloseProccess later
		// destroys the container under this same unique name.
		UIModeNotice uiModeReady	= Create<UIModeNotice>(UIModeNotice.GetDefaultName() + (++UIModeNotice._CreatedCount), 351133, false);
		// The container is opened before Play, so the routine Play picks runs on an already opened
		// notice.
		uiModeReady.Setup();
		uiModeReady.Play(type, animTime, completeAction, args);
		return	uiModeReady;
	}

	protected override void SetActivatedInputBack()
	{
		// Every notice sets the base flag _IsActivatedInputBack to false.
		_IsActivatedInputBack	= false;
	}

	protected override void SetChild()
	{
		base.SetChild ();

		// Children are looked up by name. The buff, die-count, remote-die, player-die and
		// time-over children are searched under their parent's transform, so each parent must be
		// found before its children.
		_imgBuffGreen			= UIContainerRoot.FindChildComponent<PackedSprite>(this.transform, "_imgBuffGreen");
		_imgBuffGreenIcon		= UIContainerRoot.FindChildComponent<SimpleSprite>(_imgBuffGreen.transform, "_imgBuffGreenIcon");
		_txtBuffGreenName		= UIContainerRoot.FindChildComponent<SpriteText>(_imgBuffGreen.transform, "_txtBuffGreenName");
		_txtBuffGreenContents	= UIContainerRoot.FindChildComponent<SpriteText>(_imgBuffGreen.transform, "_txtBuffGreenContents");
		_imgBuffRed				= UIContainerRoot.FindChildComponent<PackedSprite>(this.transform, "_imgBuffRed");
		_imgBuffRedIcon			= UIContainerRoot.FindChildComponent<SimpleSprite>(_imgBuffRed.transform, "_imgBuffRedIcon");
		_txtBuffRedName			= UIContainerRoot.FindChildComponent<SpriteText>(_imgBuffRed.transform, "_txtBuffRedName");
		_txtBuffRedContents		= UIContainerRoot.FindChildComponent<SpriteText>(_imgBuffRed.transform, "_txtBuffRedContents");
		_imgPlayerDieCountBg	= UIContainerRoot.FindChildComponent<PackedSprite>(this.transform, "_imgPlayerDieCountBg");
		_txtPlayerDieCount		= UIContainerRoot.FindChildComponent<SpriteText>(_imgPlayerDieCountBg.transform, "_txtPlayerDieCount");
		_imgRemoteDieBg			= UIContainerRoot.FindChildComponent<PackedSprite>(this.transform, "_imgRemoteDieBg");
		_txtRemoteDie			= UIContainerRoot.FindChildComponent<SpriteText>(_imgRemoteDieBg.transform, "_txtRemoteDie");
		_imgDraw				= UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_imgDraw");
		_imgLose				= UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_imgLose");
		// The ready/fight background is taken with transform.FindChild as a Transform, and both
		// labels are then searched beneath it.
		_imgReadyFightBg		= this.transform.FindChild("_imgReadyFightBg");
		_imgFight				= UIContainerRoot.FindChildComponent<PackedSprite>(_imgReadyFightBg, "_imgFight");
		_imgReady				= UIContainerRoot.FindChildComponent<PackedSprite>(_imgReadyFightBg, "_imgReady");
		_imgPlayerDieBg			= UIContainerRoot.FindChildComponent<PackedSprite>(this.transform, "_imgPlayerDieBg");
		_txtPlayerDie			= UIContainerRoot.FindChildComponent<SpriteText>(_imgPlayerDieBg.transform, "_txtPlayerDie");
		_imgWin					= UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_imgWin");
		_imgTimeOver			= UIContainerRoot.FindChildComponent<PackedSprite>(this.transform, "_imgTimeOver");
		_txtTimeOver			= UIContainerRoot.FindChildComponent<SpriteText>(_imgTimeOver.transform, "_txtTimeOver");
	}

	protected override void CloseProccess()
	{
		base.CloseProccess ();
		
		// Closing destroys this container through the manager, so every notice instance is used
		// for a single Play.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public void Setup()
	{
		Open();
	}

	public void Play(NoticeType type, float animTime, Action completeAction, params object[] args)
	{
		// The type is stored first, so _Type is already set while the chosen routine starts.
		_Type	= type;

		// 타입별 연출 코드 호출 구간
		switch(type)
		{
			case NoticeType.ReadyFight:
				ReadyFight(animTime, completeAction);
				break;
			case NoticeType.PlayerDie:
				PlayerDie(animTime, completeAction);
				break;
			case NoticeType.RemoteDie:
				RemoteDie(animTime, completeAction);
				break;
			case NoticeType.DieCount:
				DieCount(animTime, completeAction);
				break;
			case NoticeType.PlayerBuffGreen:
				// Only the player's own buffs and debuffs play a sound. The remote variants below
				// are silent.
				UIContainerRoot.PlayUISound(UIConstants.UISound.effect_good, 1.0f);
				PlayerBuffGreen(animTime, completeAction, args);
				break;
			case NoticeType.PlayerBuffRed:
				UIContainerRoot.PlayUISound(UIConstants.UISound.effect_bad, 1.0f);
				PlayerBuffRed(animTime, completeAction, args);
				break;
			case NoticeType.RemoteBuffGreen:
				RemoteBuffGreen(animTime, completeAction, args);
				break;
			case NoticeType.RemoteBuffRed:
				RemoteBuffRed(animTime, completeAction, args);
				break;
			case NoticeType.Win:
				// The result branches pass a clip name and ignore animTime, because the clip's own
				// length decides when they finish.
				Win("pvpResultAnim_Win", completeAction);
				break;
			case NoticeType.Lose:
				Lose("pvpResultAnim_Lose", completeAction);
				break;
			case NoticeType.Draw:
				Draw("pvpResultAnim_Draw", completeAction);
				break;
			case NoticeType.TimeOver:
				TimeOver(animTime, completeAction);
				break;
		}
	}

	/// <summary>
	/// 게임 시작 전 3초 전부터 READY FIGHT 표시
	/// </summary>
	/// <param name="animTime"></param>
	/// <param name="completeAction"></param>
	private void ReadyFight(float animTime, Action completeAction)
	{
		// FIGHT is hidden so that only READY shows first. READY scales from zero to full size over
		// animTime, then it is swapped for FIGHT, which scales in over a fixed 0.5 seconds before
		// the notice closes.
		_imgReadyFightBg.gameObject.SetActive(true);
		_imgFight.gameObject.SetActive(false);
		// "READY"
		ScaleAnim(_imgReady.transform, animTime, delegate()
		{
			_imgReady.gameObject.SetActive(false);
			_imgFight.gameObject.SetActive(true);
			// "FIGHT!"
			ScaleAnim(_imgFight.transform, 0.5f, delegate()
			{
				Close();
				if (completeAction != null)
				{
					completeAction();
				}
			});
		});
	}

	/// <summary>
	/// [플레이어 패배] - 플레이어 캐릭터 사망시 연출
	/// : 플레이어 캐릭터가 死亡(사망)했습니다!
	/// </summary>
	/// <param name="animTime"></param>
	/// <param name="completeAction"></param>
	private void PlayerDie(float animTime, Action completeAction)
	{
		_imgPlayerDieBg.gameObject.SetActive(true);
		// The localized message is set before the text scales in from zero, so it is never shown
		// empty.
		_txtPlayerDie.Text	= LocalizationUtil.GetMent(920236202);
		ScaleAnim(_txtPlayerDie.transform, animTime, delegate()
		{
			Close();
			if (completeAction != null)
			{
				completeAction();
			}
		});
	}

	/// <summary>
	/// [플레이어 승리] - 원격플레이어 캐릭터 사망시 연출
	/// : 상대방 캐릭터가 死亡(사망)했습니다!
	/// </summary>
	/// <param name="animTime"></param>
	/// <param name="completeAction"></param>
	private void RemoteDie(float animTime, Action completeAction)
	{
		_imgRemoteDieBg.gameObject.SetActive(true);
		_txtRemoteDie.Text	= LocalizationUtil.GetMent(920236201);
		ScaleAnim(_txtRemoteDie.transform, animTime, delegate()
		{
			Close();
			if (completeAction != null)
			{
				completeAction();
			}
		});
	}

	/// <summary>
	/// [플레이어 승리] - 5초후에 승리합니다.
	/// : 5초후에 승리합니다.
	/// </summary>
	/// <param name="animTime"></param>
	/// <param name="completeAction"></param>
	private void DieCount(float animTime, Action completeAction)
	{
		_imgPlayerDieCountBg.gameObject.SetActive(true);
		// animTime only sets the starting count, truncated to an int. Each count step always lasts
		// 1.0 second. For example, 3.7 shows 3, then 2, then 1, and then closes about three
		// seconds later.
		int time	= (int)animTime;
		// The localized text is fetched again on every step, so the [NAME] placeholder is present
		// each time and gets replaced with the current count.
		_txtPlayerDieCount.Text	= LocalizationUtil.GetMent(920219504);

		string key	= "[NAME]";
		int index	= _txtPlayerDieCount.Text.IndexOf(key);
		_txtPlayerDieCount.Text	= _txtPlayerDieCount.Text.Remove(index, key.Length);
		_txtPlayerDieCount.Text	= _txtPlayerDieCount.Text.Insert(index, time.ToString());

		ScaleAnim(_txtPlayerDieCount.transform, 1.0f, delegate()
		{
			// time is captured by the delegate. Once it is decremented, a positive value re-enters
			// DieCount with the smaller count, and zero ends the countdown with Close and the
			// callback.
			time--;
			if(0 < time)
			{
				DieCount(time, completeAction);
			}
			else
			{
				Close();
				if (completeAction != null)
				{
					completeAction();
				}
			}
		});
	}

	private void PlayerBuffGreen(float animTime, Action completeAction, params object[] args)
	{
		BuffAnim(_imgBuffGreen, _imgBuffGreenIcon, _txtBuffGreenName, _txtBuffGreenContents, animTime, completeAction, args);
	}

	private void PlayerBuffRed(float animTime, Action completeAction, params object[] args)
	{
		BuffAnim(_imgBuffRed, _imgBuffRedIcon, _txtBuffRedName, _txtBuffRedContents, animTime, completeAction, args);
	}

	private void RemoteBuffGreen(float animTime, Action completeAction, params object[] args)
	{
		// Remote buffs reuse the player's banner objects but pass isRight, which mirrors the
		// banner so it enters from the right edge.
		BuffAnim(_imgBuffGreen, _imgBuffGreenIcon, _txtBuffGreenName, _txtBuffGreenContents, animTime, completeAction, args, true);
	}

	private void RemoteBuffRed(float animTime, Action completeAction, params object[] args)
	{
		BuffAnim(_imgBuffRed, _imgBuffRedIcon, _txtBuffRedName, _txtBuffRedContents, animTime, completeAction, args, true);
	}

	/// <summary>
	/// [플레이어 버프 그린,레드] - 플레이어 캐릭터 버프 획득시 연출
	/// : 활력 포인트+100 획득!
	/// : 폭탄 개수+1 획득!
	/// </summary>
	/// <param name="target"></param>
	/// <param name="animTime"></param>
	/// <param name="completeAction"></param>
	private void BuffAnim(PackedSprite bg, SimpleSprite icon, SpriteText name, SpriteText contents, float animTime, Action completeAction, object[] args, bool isRight = false)
	{
		// args[0] must be the boxed int table code of the buff. The icon and both texts are filled
		// from it.
		if (args[0] != null && args[0] is int)
		{
			bg.gameObject.SetActive(true);
			icon.gameObject.SetActive(true);
			name.gameObject.SetActive(true);
			contents.gameObject.SetActive(true);

			int tableCode	= Convert.ToInt32(args[0]);
			SetBuffImage(icon, tableCode);
			SetBuffText(name, contents, tableCode);

			// The banner starts fully off the left side and slides in by its own width. For
			// example, a width of 400 gives a start x of -640 - 200 = -840 and an end x of -440.
			float	dWidth	= bg.width;
			Vector3	startPos	= bg.transform.localPosition;
			startPos.x	= -640.0f - (dWidth / 2);
			Vector3	endPos		= startPos;
			endPos.x	+= dWidth;

			if (isRight)
			{
				// Mirroring the x positions moves the slide to the right side. With the example
				// above, the banner now goes from 840 to 440.
				startPos.x	*= -1;
				endPos.x	*= -1;

				// The background's x scale is negated to mirror it. The icon and texts are found
				// under it in SetChild and are negated again, and the right-middle anchor makes
				// the texts line up from the mirrored side. None of this is reset, because the
				// container is destroyed on close.
				Transform[] trans	= new Transform[] { bg.transform, icon.transform, contents.transform, name.transform};
				foreach(Transform each in trans)
				{
					each.localScale	= new Vector3(-each.localScale.x, each.localScale.y, each.localScale.z);
				}

				name.Anchor		= SpriteText.Anchor_Pos.Middle_Right;
				contents.Anchor	= SpriteText.Anchor_Pos.Middle_Right;
			}

			// The banner slides in over animTime. It then waits 2 seconds, given as the delay of
			// the return tween, and slides back over animTime, so the whole notice lasts about 2 ×
			// animTime + 2 seconds.
			MoveAnim(bg.transform, animTime, startPos, endPos, delegate()
			{
				MoveAnim(bg.transform, animTime, endPos, startPos, delegate()
				{
					Close();

					if (completeAction != null)
					{
						completeAction();
					}
				}, 2.0f);
			});
		}
	}

	/// <summary>
	/// [승리] - 승리시 연출(애니메이션으로 네개의 에셋 처리)
	/// </summary>
	/// <param name="animTime"></param>
	/// <param name="completeAction"></param>
	private void Win(string animName, Action completeAction)
	{
		_imgWin.gameObject.SetActive(true);
		// Completion is not tied to a tween. SetAnimtionCompleteEvent registers the clip name, and
		// Update invokes completeAction once the clip stops.
		animation.Play(animName);
		SetAnimtionCompleteEvent(animName, completeAction);
	}

	/// <summary>
	/// [패배] - 패배시 연출(애니메이션으로 네개의 에셋 처리)
	/// </summary>
	/// <param name="animName"></param>
	/// <param name="completeAction"></param>
	private void Lose(string animName, Action completeAction)
	{
		_imgLose.gameObject.SetActive(true);
		animation.Play(animName);
		SetAnimtionCompleteEvent(animName, completeAction);
	}

	/// <summary>
	/// [무승부] - 무승부시 연출(애니메이션으로 네개의 에셋 처리)
	/// </summary>
	/// <param name="animName"></param>
	/// <param name="completeAction"></param>
	private void Draw(string animName, Action completeAction)
	{
		_imgDraw.gameObject.SetActive(true);
		animation.Play(animName);
		SetAnimtionCompleteEvent(animName, completeAction);
	}

	/// <summary>
	/// [타임오버] - 타임오버시 연출
	/// </summary>
	/// <param name="animTime"></param>
	/// <param name="completeAction"></param>
	private void TimeOver(float animTime, Action completeAction)
	{
		_imgTimeOver.gameObject.SetActive(true);
		_txtTimeOver.Text	= LocalizationUtil.GetMent(920234201);
		// The container image scales in, not the text, so the text grows along with its
		// background.
		ScaleAnim(_imgTimeOver.transform, animTime, delegate()
		{
			Close();
			if(completeAction != null)
			{
				completeAction();
			}
		});
	}

	/// <summary>
	/// 버프 이미지를 셋업합니다.
	/// </summary>
	/// <param name="target"></param>
	/// <param name="tableCode"></param>
	private void SetBuffImage(SimpleSprite target, int tableCode)
	{
		// The data table value in the icon_img_key column for this code is cast to int and used as
		// the sprite key.
		int imgKey	= (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(tableCode, "icon_img_key");
		ChangeSimpleSprite(target, imgKey, 88, 88);
	}

	/// <summary>
	/// 버프 이름 및 설명을 설정합니다.
	/// </summary>
	/// <param name="targetName"></param>
	/// <param name="targetContents"></param>
	/// <param name="tableCode"></param>
	private void SetBuffText(SpriteText targetName, SpriteText targetContents, int tableCode)
	{
		// The title comes from the name lookup for the table code. The description comes from a
		// localized message whose code is read from the name_code column.
		targetName.Text	= LocalizationUtil.FindName(tableCode);	
		int nameCode	= (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(tableCode, "name_code");
		targetContents.Text	= LocalizationUtil.GetMent(nameCode);
	}

	/// <summary>
	/// 이미지 컬러 애니메이션
	/// </summary>
	/// <param name="target"></param>
	/// <param name="animTime"></param>
	/// <param name="completeAction"></param>
	private void ColorAnim(PackedSprite target, float animTime, Action completeAction)
	{
		ColorAnim(target, animTime, Color.black, Color.white, completeAction);
	}

	private void ColorAnim(PackedSprite target, float animTime, Color start, Color end, Action completeAction, float delay = 0.0f)
	{
		// The colour is set to the start value immediately, so the sprite shows it even before the
		// tween's first update.
		target.Color		= start;
		Tweener tweener	= HOTween.To(target, animTime,
		                      new TweenParms().Prop("Color", end).Delay(delay).OnComplete(delegate()
		{
			if(completeAction != null)
			{
				completeAction();
			}
		}));
		// Each tween is recorded in the base's _hotweenList, the same as the move and scale
		// tweens.
		_hotweenList.Add(tweener);
	}

	/// <summary>
	/// 이미지 이동 애니메이션
	/// </summary>
	/// <param name="target"></param>
	/// <param name="animTime"></param>
	/// <param name="completeAction"></param>
	private void MoveAnim(Transform target, float animTime, Action completeAction)
	{
		MoveAnim(target, animTime, new Vector3(0,0,0), Vector3.one, completeAction);
	}

	private void MoveAnim(Transform target, float animTime, Vector3 start, Vector3 end, Action completeAction, float delay = 0.0f)
	{
		// The position jumps to start before tweening. Because of this, BuffAnim's return trip can
		// pass endPos as the start and slide back from exactly where the first tween ended.
		target.localPosition	= start;
		Tweener tweener			= HOTween.To(target, animTime,
		                          new TweenParms().Prop("localPosition", end).Delay(delay).OnComplete(delegate()
		{
			if(completeAction != null)
			{
				completeAction();
			}
		}));
		_hotweenList.Add(tweener);
	}

	/// <summary>
	/// 이미지 확대 애니메이션(X,Y가 동일한 비율로 스케일링)
	/// </summary>
	/// <param name="target"></param>
	/// <param name="animTime"></param>
	/// <param name="completeAction"></param>
	private void ScaleAnim(Transform target, float animTime, Action completeAciton)
	{
		// Scaling from zero to one makes the target pop in from nothing to its normal size on all
		// three axes.
		ScaleAnim(target, animTime, new Vector3(0,0,0), Vector3.one, completeAciton);
	}

	private void ScaleAnim(Transform target, float animTime, Vector3 start, Vector3 end, Action completeAction)
	{
		target.localScale	= start;
		Tweener tweener		= HOTween.To(target, animTime,
		                      new TweenParms().Prop("localScale", end).OnComplete(delegate()
		{
			if(completeAction != null)
			{
				completeAction();
			}
		}));
		_hotweenList.Add(tweener);
	}

	/// animation 컴포넌트에서 신텍스명 키 해야가 안되네...
	/// 일단 체크타입으로...
	private void SetAnimtionCompleteEvent(string animName, Action completeAction)
	{
		// Only one pending clip is tracked. A second call would replace both the name and the
		// action.
		_checkAnimName	= animName;
		_completeAction	= completeAction;
	}

	private void Update()
	{
		// Nothing happens until a result clip is registered. The routines that use tweens leave
		// both fields unset, so Update stays idle for them.
		if(_completeAction == null || string.IsNullOrEmpty(_checkAnimName))
		{
			return;
		}

		// The check runs every frame. On the first frame the clip is no longer playing, the action
		// runs once, and both fields are cleared so it cannot fire again.
		if(false == animation.IsPlaying(_checkAnimName))
		{
			_completeAction();
			_completeAction	= null;
			_checkAnimName	= string.Empty;
		}
	}
}
