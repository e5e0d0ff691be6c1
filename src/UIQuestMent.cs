/*
 * Shows one quest dialogue as a paged speech box with an NPC portrait, and lets the player
 * confirm, complete or leave the quest. Show reuses or creates the single container and calls
 * Setup, which works out the quest's sort type, sets up the buttons and portrait, then splits the
 * localized text into pages. Taps on the background turn pages through nextMent. Reaching the last
 * page hands off to NoMoreMentProcess, which, by dialogue type, either keeps tapping, offers a
 * reward box with a confirm button, or shows a complete button. Every way out ends in
 * MentCompleteProcess, which settles the reward box and asks QuestDialogueController for the next
 * dialogue.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;

public class UIQuestMent : UIContainerBase {
	private const float _minOpenedTime		= 0.5f;		// 최소한의 열린 시간

	private Transform _upperLeftContainer;
	private Transform _upperRightContainer;
	private Transform _middleCenterContainer;
	private Transform _lowerCenterContainer;
	private Transform _lowerLeftContainer;
	private Transform _mentContainer;
	
	private UIButton _uiBtnMentBackground;
	private BTButton _imgHeroQuestBackGroundLeft;
	private BTButton _imgSubQuestBackGroundLeft;
	private PackedSprite _uiImgNext;
	private SimpleSprite _uiImgNpc;
	private SpriteText _uitxtNpcName;
	private SpriteText _uitxtMent;
	private SpriteText _uitxtNext;
	private UIButton _uiBtnComplete;
	private UIButton _uiBtnConfirm;
	private UIButton _uiBtnExit;
	private UIButton _uiInputBlock;

	/// <summary>
	/// Pages of the current text, split on blank lines by ShowMent; _mentIdx is the page on screen,
	/// starting at 0.
	/// </summary>
	private List<string> _mentList = new List<string>();
	private int _mentIdx;
	private QuestDialogue _questDialogue;
	/// <summary>
	/// Real time at the last OpenProccess; ClickMentButton ignores page turns until _minOpenedTime
	/// has passed since it.
	/// </summary>
	private float _currentOpenedTime;
	/// <summary>
	/// Looping bob on the next indicator; kept so ShowNextImgae creates it only once, until
	/// HidNextImgae kills it and clears this field.
	/// </summary>
	private Tweener _imgNextTweener;
	/// <summary>
	/// Character size of the text as laid out, captured in SetChild so a page that sets its own
	/// font size does not carry over into later pages or dialogues.
	/// </summary>
	private float _defaultFontSize;

	/// <summary>
	/// Key under which UIControlManager registers this container; Show uses it to find an existing
	/// one.
	/// </summary>
	public static string GetDefaultName() {
		return "UIQuestMent";
	}
	
	/// <summary>
	/// Keeps one instance: an existing registered container is set up again with the new dialogue
	/// instead of a second one being created. Returns null only if Create fails.
	/// </summary>
	public static UIQuestMent Show(QuestDialogue questDialogue) {
		UIQuestMent uiContainer = null;
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName())) {
			uiContainer = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIQuestMent;
		}
		
		if(uiContainer == null) {
			uiContainer = UIQuestMent.Create<UIQuestMent>(GetDefaultName(), 351160, false);
			if(uiContainer != null) {
				uiContainer.Setup(questDialogue);
			}//if
		} else {
			uiContainer.Setup(questDialogue);
		}//if~else

		return uiContainer;
	}//Show()

	/// <summary>
	/// Back input starts disabled; ShowBackButton turns it on for non-tutorial streams.
	/// </summary>
	protected override void SetActivatedInputBack() {
		_IsActivatedInputBack = false;
	}//SetActivatedInputBack()

	/// <summary>
	/// The back key only acts while the exit button is visible, so it cannot leave a dialogue the
	/// exit button could not.
	/// </summary>
	public override void OnInputBack() {
		if(_uiBtnExit.gameObject.activeInHierarchy) {
			OnClickExit();
		}//if
	}//OnInputBack()

	/// <summary>
	/// Opens the container as soon as it wakes.
	/// </summary>
	protected override void _Awake() { 
		Open();
	}//_Awake()

	/// <summary>
	/// Uses realtimeSinceStartup, which ignores the time scale, so the tap guard still measures
	/// real time when the game's time scale changes.
	/// </summary>
	protected override void OpenProccess() { 
		_currentOpenedTime = Time.realtimeSinceStartup;
	}//OpenProccess()

	/// <summary>
	/// Caches child objects, anchors each container to its screen edge and fills the fixed button
	/// labels from localized text. The background tap handler is not wired here but in InitButton,
	/// so each Setup re-arms it.
	/// </summary>
	protected override void SetChild() {
		_upperLeftContainer		= transform.FindChild("_upperLeftContainer");
		
		_middleCenterContainer	= transform.FindChild("_middleCenterContainer");
		_uiInputBlock 			= UIContainerRoot.FindChildComponent<UIButton>(_middleCenterContainer, "_uiInputBlock");

		_upperRightContainer	= transform.FindChild("_upperRightContainer");
		
		_lowerCenterContainer	= transform.FindChild("_lowerCenterContainer");
		_mentContainer 			= _lowerCenterContainer.FindChild("_mentContainer");
		UIContainerBase.SetAnchorPosition(_lowerCenterContainer, UIConstants.Anchor.Lower_Center);
		_uiBtnMentBackground	= UIContainerRoot.FindChildComponent<UIButton>(_lowerCenterContainer, "_uiBtnMentBackground");
		_imgHeroQuestBackGroundLeft 	= UIContainerRoot.FindChildComponent<BTButton>(_lowerCenterContainer, "_imgHeroQuestBackGroundLeft");
		_imgSubQuestBackGroundLeft 		= UIContainerRoot.FindChildComponent<BTButton>(_lowerCenterContainer, "_imgSubQuestBackGroundLeft");

		_uiImgNext = UIContainerRoot.FindChildComponent<PackedSprite>(_mentContainer, "_uiImgNext");
		_uitxtNext = UIContainerRoot.FindChildComponent<SpriteText>(_mentContainer, "_uitxtNext");
		_uitxtNext.Text = LocalizationUtil.GetMent(920203301);
		
		_uiImgNpc			= UIContainerRoot.FindChildComponent<SimpleSprite>(_lowerCenterContainer, "_uiImgNpc");
		_uitxtNpcName 		= UIContainerRoot.FindChildComponent<SpriteText>(_lowerCenterContainer, "_uitxtNpcName");
		_uitxtMent			= UIContainerRoot.FindChildComponent<SpriteText>(_mentContainer, "_uitxtMent");
		_defaultFontSize	= _uitxtMent.characterSize;

		_uiBtnComplete			= UIContainerRoot.AddInputDelegate<UIButton>(_mentContainer, "_uiBtnComplete", ClickCompleteButton);
		_uiBtnComplete.Text 	= LocalizationUtil.GetMent(920203102);
		_uiBtnConfirm			= UIContainerRoot.AddInputDelegate<UIButton>(_mentContainer, "_uiBtnConfirm", ClickConfirmButton);
		_uiBtnConfirm.Text 		= LocalizationUtil.GetMent(920203201);
		
		_lowerLeftContainer = transform.FindChild("_lowerLeftContainer");
		UIContainerBase.SetAnchorPosition(_upperLeftContainer, UIConstants.Anchor.Upper_Left);
		_uiBtnExit = UIContainerRoot.AddInputDelegate<UIButton>(_upperLeftContainer, "_uiBtnExit", ClickExit);
		UIContainerBase.SetAnchorPosition(_upperRightContainer, UIConstants.Anchor.Upper_Right);

		UIContainerBase.SetAnchorPosition(_lowerLeftContainer, UIConstants.Anchor.Lower_Left);
		UIContainerBase.SetAnchorPosition(_middleCenterContainer, UIConstants.Anchor.Middle_Center);
	}//SetChild()

	/// <summary>
	/// Returns before touching any UI when the tutorial or quest cannot be found, leaving the
	/// previous dialogue on screen. A manager type other than Tutorial or QuestEx keeps the
	/// Tutorial sort type. Example: a QuestEx quest whose table sort type is Sub gets the sub-quest
	/// background and, unless a compulsory tutorial exists, a visible exit button.
	/// </summary>
	public void Setup(QuestDialogue questDialogue) {
		_questDialogue = questDialogue;

		Constants.QuestSortType streamType = Constants.QuestSortType.Tutorial;
		if(_questDialogue._managerType == QuestBase.ManagerType.Tutorial) {
			Quest tutorial = SingletonGameObjectBase<QuestManager>.Instance.GetTutorial(_questDialogue._QuestCode);
			if(tutorial == null) {
				return;
			}//if

			streamType = (Constants.QuestSortType)tutorial._QuestStreamType;

		} else if(_questDialogue._managerType == QuestBase.ManagerType.QuestEx) {
			RenewalQuest renewalQuest = SingletonGameObjectBase<QuestManager>.Instance.GetQuest(_questDialogue._QuestCode);
			if(renewalQuest == null) {
				return;
			}//if

			streamType = renewalQuest._QuestTableInfo._SortType;
		}//if~else

		// Order matters: InitButton hides the action buttons and re-arms background taps before
		// ShowMent, because a one-page text calls NoMoreMentProcess at once and may show a button
		// or remove the tap handler.
		InitQuestStreamType(streamType);
		InitButton();
		ShowBackButton(streamType);
		SetNpc(_questDialogue._NpcCode);
		ShowMent(_questDialogue._MentCode);
		SetInputBlock(_questDialogue._BackgroundType);

		if(_questDialogue._isEmphasisMent) {
			StartEmphasisMent();
		}//if
	}//Setup()

	private void InitButton() {
		_uiBtnMentBackground.SetInputDelegate(ClickMentButton);

		_uiBtnComplete.gameObject.SetActive(false);
		_uiBtnConfirm.gameObject.SetActive(false);
	}//InitButton()

	/// <summary>
	/// Tutorial and Main share the hero background and Sub uses its own; any other sort type leaves
	/// both as they were.
	/// </summary>
	private void InitQuestStreamType(Constants.QuestSortType streamType) {
		switch(streamType) {
		case Constants.QuestSortType.Tutorial:
		case Constants.QuestSortType.Main:
			_imgHeroQuestBackGroundLeft.gameObject.SetActive(true);
			_imgSubQuestBackGroundLeft.gameObject.SetActive(false);
			break;
		case Constants.QuestSortType.Sub:
			_imgHeroQuestBackGroundLeft.gameObject.SetActive(false);
			_imgSubQuestBackGroundLeft.gameObject.SetActive(true);
			break;
		}//if~else
	}//InitQuestStreamType()

	/// <summary>
	/// The visibility set in the switch is overwritten by the compulsory-tutorial check below, so
	/// the switch's lasting effect is enabling back input for non-tutorial streams. Example: a Main
	/// quest while a compulsory tutorial exists gets back input enabled but a hidden exit button,
	/// so OnInputBack does nothing.
	/// </summary>
	private void ShowBackButton(Constants.QuestSortType streamType) {
		switch(streamType) {
			case Constants.QuestSortType.Tutorial: {
				_uiBtnExit.gameObject.SetActive(false);
			} 
			break;
			default: {
				_uiBtnExit.gameObject.SetActive(true);
				_IsActivatedInputBack = true;
			} 
			break;
		}//if~else

		if(!SingletonGameObjectBase<QuestManager>.Instance.IsExistCompulsionTutorial()) {
			_uiBtnExit.gameObject.SetActive(true);
		} else {
			_uiBtnExit.gameObject.SetActive(false);
		}//if~else
	}//ShowBackButton()

	/// <summary>
	/// A code of zero or less means an unknown speaker: placeholder name and no portrait texture.
	/// The position is applied in both cases.
	/// </summary>
	private void SetNpc(int npcCode) {
		if(npcCode > 0) {
			_uitxtNpcName.Text = LocalizationUtil.FindName(npcCode);

			int iconIndex	= 0;
			int atlasIndex	= 0;
			int frameIndex	= 0;
			// Fills the atlas, frame and icon indexes by ref for the NPC's portrait.
			UIConstants.UIConst.GetNpcIconInfo(npcCode, ref atlasIndex, ref frameIndex, ref iconIndex);
			ChangeSimpleSprite(_uiImgNpc, iconIndex, atlasIndex, frameIndex);
		} else {
			_uitxtNpcName.Text = "?????";
			_uiImgNpc.SetTexture((Texture2D)null);
		}//if~else
		
		SetNpcImagePosition(_questDialogue._NpcPosition);
	}//SetNpc()

	/// <summary>
	/// Right mirrors the portrait with a negative x scale and moves the text box 350 units left;
	/// any other position leaves the last layout in place.
	/// </summary>
	public void SetNpcImagePosition(QuestDialogue.NpcPosition position) {
		switch(position) {
		case QuestDialogue.NpcPosition.Left:
			_uiImgNpc.transform.localPosition = new Vector3(-410, 0f, -20f);
			_uiImgNpc.transform.localScale = Vector3.one;
			_mentContainer.localPosition = new Vector3(0, 0f, 0f);
			break;
		case QuestDialogue.NpcPosition.Right:
			_uiImgNpc.transform.localPosition = new Vector3(410, 0f, -20f);
			_uiImgNpc.transform.localScale = new Vector3(-1, 1f, 1f);
			_mentContainer.localPosition = new Vector3(-350, 0f, 0f);
			break;
		}//if~else
	}//SetNpcImagePosition()

	/// <summary>
	/// AlphaBlock keeps the blocker object active with its renderer turned off, so it stays in the
	/// scene without being drawn, while GrayBlock draws it.
	/// </summary>
	public void SetInputBlock(QuestDialogue.BackgroundType inputBlockType) {
		switch(inputBlockType) {
		case QuestDialogue.BackgroundType.None:
			_uiInputBlock.gameObject.SetActive(false);
			break;
		case QuestDialogue.BackgroundType.GrayBlock:
			_uiInputBlock.gameObject.SetActive(true);
			_uiInputBlock.GetComponent<Renderer>().enabled = true;
			break;
		case QuestDialogue.BackgroundType.AlphaBlock:
			_uiInputBlock.gameObject.SetActive(true);
			_uiInputBlock.GetComponent<Renderer>().enabled = false;
			break;
		}//if~else
	}//SetInputBlock()

	/// <summary>
	/// Restores the default size first because an earlier page may have set its own size through
	/// FontReplace.
	/// </summary>
	private void ShowMent(int mentCode) {
		if(_uitxtMent.characterSize != _defaultFontSize) {
			_uitxtMent.SetCharacterSize(_defaultFontSize);
		}//if

		_mentIdx = 0;
		_mentList.Clear();

		string mentString = LocalizationUtil.GetMent(mentCode);
		// With no text the page list stays empty and the previous text stays on screen.
		if(string.IsNullOrEmpty(mentString)) {
			return;
		}//if

		// Substitutes the hero's name into the text before it is split.
		Constants.StringReplace stringReplace = new Constants.StringReplace(mentString, new string[] { SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name });
		mentString = stringReplace._NewText;
		// Blank lines separate pages. Each non-blank line is added with a newline; a blank line
		// drops the last newline and closes the page, and a run of blank lines adds nothing.
		// Example: "A\nB\n\nC" splits into A, B, "", C and gives the pages "A\nB" and "C\n"; the
		// last page keeps its trailing newline.
		string[] mentList = mentString.Split(new char[]{'\n'});
		
		string newMent = string.Empty;
		for(int i = 0; i < mentList.Length; i++) {
			if(mentList[i] == string.Empty) {
				if(newMent.Length > 0) {
					newMent = newMent.Remove(newMent.Length - 1);
					_mentList.Add(newMent);
					newMent = string.Empty;
				}//if
			}//if
			else {
				newMent += mentList[i] + '\n';
			}//if~else
		}//for

		if(newMent != string.Empty) {
			_mentList.Add(newMent);
		}//if

		// More than one page shows the next indicator; a single page goes straight to the
		// last-page handling.
		if(_mentList.Count > 1) {
			ShowNextImgae();
		} else {
			NoMoreMentProcess();
		}//if~else

		// FontReplace is applied to the page being shown with the "[#FFFFFF]" argument; a positive
		// size from it overrides the default.
		Constants.FontReplace fontReplace = new Constants.FontReplace(_mentList[_mentIdx], "[#FFFFFF]");
		if(fontReplace._fontSize > 0) {
			_uitxtMent.SetCharacterSize(fontReplace._fontSize);
		}//if

		_uitxtMent.Text = fontReplace._NewText;
	}//ShowMent()

	/// <summary>
	/// Resets the indicator to its start position and creates the endless yoyo bob only if none
	/// exists, so repeated calls do not stack tweens. The bob moves 20 units right over 0.5 s and
	/// back.
	/// </summary>
	private void ShowNextImgae() {
		_uitxtNext.gameObject.SetActive(true);
		_uiImgNext.Hide(false);
		_uiImgNext.transform.localPosition = new Vector3(550, 75f, -30f);

		if(_imgNextTweener == null) {
			_imgNextTweener = HOTween.To(
				_uiImgNext.transform, 
				0.5f, 
				new TweenParms().
					Prop("localPosition", new Vector3(_uiImgNext.transform.localPosition.x + 20, 75f, -30f)).
					Loops(-1, LoopType.Yoyo).
					Ease(EaseType.EaseOutCubic)
			);
			_hotweenList.Add(_imgNextTweener);
		}//if
	}//ShowNextImgae()

	/// <summary>
	/// Kills every HOTween tween on the indicator transform and clears the field so the next
	/// ShowNextImgae builds a fresh bob.
	/// </summary>
	private void HidNextImgae() {
		_uitxtNext.gameObject.SetActive(false);
		_uiImgNext.Hide(true);
		
		HOTween.Kill(_uiImgNext.transform);
		_imgNextTweener = null;
	}//HidNextImgae()

	/// <summary>
	/// Turns one page; landing on the last page triggers NoMoreMentProcess, and a tap while already
	/// on the last page finishes the dialogue. Example with 3 pages: taps move 0 to 1, then 1 to 2
	/// with NoMoreMentProcess, and the third tap calls MentCompleteProcess.
	/// </summary>
	private void nextMent() {
		if(_mentIdx + 1 < _mentList.Count) {
			_mentIdx++;

			Constants.FontReplace fontReplace = new Constants.FontReplace(_mentList[_mentIdx], "[#FFFFFF]");
			if(fontReplace._fontSize > 0) {
				_uitxtMent.SetCharacterSize(fontReplace._fontSize);
			}//if

			_uitxtMent.Text = fontReplace._NewText;

			if(_mentIdx + 1 == _mentList.Count) {
				NoMoreMentProcess();
			}//if
		} else {
			MentCompleteProcess();
		}//if~else
	}//nextMent()

	/// <summary>
	/// Decides what the last page offers. Normal keeps the indicator and tapping, so the next tap
	/// completes. Give and Reward stop background taps; Give opens the reward box and leaves
	/// Confirm to its callback, while Reward shows Complete right away.
	/// </summary>
	private void NoMoreMentProcess() {
		switch(_questDialogue._questDialogueType) {
		case QuestDialogueType.Normal:
			ShowNextImgae();
			_uiBtnMentBackground.SetInputDelegate(ClickMentButton);
			break;
		case QuestDialogueType.Give:
			HideNextImgae();
			_uiBtnMentBackground.RemoveInputDelegate(ClickMentButton);
			ShowReward(_uiBtnConfirm);
			break;
		case QuestDialogueType.Reward:
			HideNextImgae();
			_uiBtnMentBackground.RemoveInputDelegate(ClickMentButton);
			ShowActionButton(_uiBtnComplete);
			break;
		}//if~else
	}//NoMoreMentProcess()

	/// <summary>
	/// Kills any running tween on the button first, so a repeat call restarts the pop from the
	/// squashed 0.7 by 0.9 scale, springing to full size in 0.2 s.
	/// </summary>
	private void ShowActionButton(UIButton button) {
		button.gameObject.SetActive(true);
		
		HOTween.Kill(button.transform);
		button.transform.localScale = new Vector3(0.7f, 0.9f, 1f);
		Tweener icon = HOTween.To(
			button.transform,
			0.2f, 
			new TweenParms().
				Prop("localScale", Vector3.one).
				Ease(EaseType.EaseOutElastic)
		);
		_hotweenList.Add(icon);
	}//ShowActionButton()

	/// <summary>
	/// Shared finish for confirm, complete, exit and the last tap: settles the reward box, then
	/// clears the current dialogue before asking for the next one.
	/// </summary>
	private void MentCompleteProcess() {
		CloseRewardBoxUI();
		SingletonBase<QuestDialogueController>.Instance.ClearCurrentDialogue();
		SingletonBase<QuestDialogueController>.Instance.TryShowNextDialogue();
	}//MentCompleteProcess()

	/// <summary>
	/// Only taps count. A tap within _minOpenedTime of opening still plays the sound but does not
	/// turn the page.
	/// </summary>
	private void ClickMentButton(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayUISound(UIConstants.UISound.button_basic);

			if(Time.realtimeSinceStartup - _currentOpenedTime > _minOpenedTime) {
				nextMent();
			}//if
		}//if
	}//ClickMentButton()

	private void ClickConfirmButton(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction(ptr.targetObj.transform, null);
			PlayUISound(UIConstants.UISound.button_basic);
			PlayUISound(UIConstants.UISound.effect_accept);

			// Every manager type other than QuestEx confirms as a tutorial.
			if(_questDialogue._managerType != QuestBase.ManagerType.QuestEx) {
				SingletonGameObjectBase<QuestManager>.Instance.ConfirmTutorial(_questDialogue._QuestCode);
			} else if(_questDialogue._managerType == QuestBase.ManagerType.QuestEx) {
				SingletonGameObjectBase<QuestManager>.Instance.ConfirmQuest(_questDialogue._QuestCode);
			}//if~else

			MentCompleteProcess();
		}//if
	}//ClickConfirmButton()
	
	private void ClickCompleteButton(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction(ptr.targetObj.transform, null);
			PlayUISound(UIConstants.UISound.button_basic);
			PlayUISound(UIConstants.UISound.effect_questcomplete);

			// A QuestEx quest requests its reward only when no further dialogue is queued; other
			// types always request it.
			if(_questDialogue._managerType != QuestBase.ManagerType.QuestEx) {
				SingletonGameObjectBase<QuestManager>.Instance.RequestReward(_questDialogue._QuestCode, null);
			} else if(_questDialogue._managerType == QuestBase.ManagerType.QuestEx && 
				!SingletonBase<QuestDialogueController>.Instance.IsExistNextDialogue()
			) {
				SingletonGameObjectBase<QuestManager>.Instance.RequestReward(_questDialogue._QuestCode, null);
			}//if~else
			
			MentCompleteProcess();
		}//if
	}//ClickCompleteButton()

	private void ClickExit(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickExit();
		}//if
	}//ClickExit()

	/// <summary>
	/// Removes this quest's dialogue from the controller, then finishes through the same path as
	/// the action buttons.
	/// </summary>
	private void OnClickExit() {
		PlayClickAction(_uiBtnExit.transform, null);
		PlayUISound(UIConstants.UISound.button_basic);
		
		SingletonBase<QuestDialogueController>.Instance.RemoveQuestDialogue(_questDialogue._QuestCode);
		MentCompleteProcess();
	}//OnClickExit()

	/// <summary>
	/// Parks the indicator, stops background taps and hides the indicator and its label; the bob
	/// tween and _imgNextTweener are left as they are.
	/// </summary>
	private void HideNextImgae() {
		_uiImgNext.transform.localPosition = new Vector3(455, 73f, -30f);
		_uiBtnMentBackground.RemoveInputDelegate(ClickMentButton);
		_uiImgNext.Hide(true);
		_uitxtNext.gameObject.SetActive(false);
	}//HideNextImgae()

	/// <summary>
	/// The button is shown from the callback handed to the reward box, not here.
	/// </summary>
	private void ShowReward(UIButton button) {
		UIQuestRewardBox.Create(
			_questDialogue._QuestCode, _questDialogue._NpcPosition, 
			() => {
				ShowActionButton(button);
			},
			false
		);
	}//ShowReward()

	/// <summary>
	/// Removes the container from UIControlManager and returns the village from BuildingEntrance to
	/// Active mode; other village modes are left alone.
	/// </summary>
	protected override void CloseProccess() {
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name); 

		Constants.VillageModeState villageState = SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode;

		if(villageState == Constants.VillageModeState.BuildingEntrance) {
			SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.Active);
		}//if
	}//CloseProccess()

	/// <summary>
	/// Give dialogues close the reward box opened by ShowReward; Reward dialogues create one at the
	/// centre with no callback; Normal dialogues leave it alone.
	/// </summary>
	protected void CloseRewardBoxUI() {
		switch(_questDialogue._questDialogueType) {
		case QuestDialogueType.Give:
			SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuestRewardBox.GetDefaultName());
			break;
		case QuestDialogueType.Reward:
			UIQuestRewardBox.Create(_questDialogue._QuestCode, QuestDialogue.NpcPosition.Center, null, true);
			break;
		}//if~else
	}//CloseRewardBoxUI()

	public void SetVisibleMentContainer(bool isVisible) {
		_mentContainer.gameObject.SetActive(isVisible);
	}//SetVisibleMentContainer()

	/// <summary>
	/// Shakes the whole container's localPosition, relative to where it sits, with a 10-unit vector
	/// on each axis for one second.
	/// </summary>
	public void StartEmphasisMent() {
		HOTween.Shake(
			transform, 1f, 
			new TweenParms().
				Prop("localPosition", new PlugVector3(new Vector3(10, 10, 10), true)).
				TimeScale(1f), 
			0.1f, 
			0.12f
		);
	}//StartEmphasisMent()

}//UIQuestMent
