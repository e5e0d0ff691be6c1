/*
 * Shows short quest-progress notices one after another from a static queue shared by every
 * instance. AddGamePopupInfo queues a notice next to others with the same text and calls Popup
 * when no container exists. Popup takes the queue head, creates or reuses the single container,
 * sets out the text and opens it. Opening slides the box in and starts CloseTimer, which folds
 * queued same-text notices into the open box and closes after about a second without one; closing
 * calls Popup again until the queue is empty and the container is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class UIQuestProgressPopup : UIContainerBase {
	/// <summary>
	/// Notice on screen now; shared by static and instance methods, set by Popup and
	/// PopupImpactMent.
	/// </summary>
	protected static QuestProgressPopupInfo _popupInfo;
	
	protected Transform _container;
	private SpriteText _txtProgressMent;
	private SpriteText _txtProgressCount;
	private SimpleSprite _uiSimpleSpriteBg;
	private PackedSprite _imgProgressState;
	private Transform _mentContainer;
	
	private Color _txtcompleteColor = new Color(0f, 240f, 255f);
	private Color _txtcountColor = new Color(255f, 255f, 255f);

	/// <summary>
	/// Pending notices, head first; AddGamePopupInfo keeps entries with the same text next to each
	/// other.
	/// </summary>
	protected static List<QuestProgressPopupInfo> _gamePopupList = new List<QuestProgressPopupInfo>();

	protected override void SetChild() {
		_container = UIContainerRoot.FindChildComponent<Transform>(transform, "Container");
		_imgProgressState = UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgProgressState");		
		_mentContainer = _container.Find("_mentContainer");
		_txtProgressMent = UIContainerRoot.FindChildComponent<SpriteText>(_mentContainer,"_txtProgressMent");
		_txtProgressCount = UIContainerRoot.FindChildComponent<SpriteText>(_mentContainer,"_txtProgressCount");
	}//SetChild()

	protected override void SetActivatedInputBack() {
		_IsActivatedInputBack = false;
	}//SetActivatedInputBack()

	/// <summary>
	/// Places the text and the count side by side from their measured widths. Example: text width
	/// 100 and count width 40 give a total of 140, text x = (-140 + 100) * 0.5 - 20 = -40 and count
	/// x = (140 - 40) * 0.5 = 50. Both labels take the complete colour when the step is done.
	/// </summary>
	protected void InitMent() {
		_txtProgressMent.Text = _popupInfo._ProgressMent;
		_txtProgressCount.Text = _popupInfo._ProgressCount;

		float totalMentWidth = _txtProgressMent.TotalWidth;
		float totalCountWidth = _txtProgressCount.TotalWidth;
		
		float totalWidth = totalMentWidth + totalCountWidth;
		float centerPositionX = (-totalWidth + totalMentWidth) * 0.5f - 20f;
		
		_txtProgressMent.transform.localPosition = new Vector3(
			centerPositionX, 
			_txtProgressMent.transform.localPosition.y,
			_txtProgressMent.transform.localPosition.z
		);
		
		centerPositionX = (totalWidth - totalCountWidth) * 0.5f;
		
		_txtProgressCount.transform.localPosition = new Vector3(
			centerPositionX, 
			_txtProgressCount.transform.localPosition.y,
			_txtProgressCount.transform.localPosition.z
		);

		Color fontColor;
		if(_popupInfo._IsComplete) {
			fontColor = _txtcompleteColor;
		} else {
			fontColor = _txtcountColor;
		}//if~else

		_txtProgressMent.SetColor(fontColor);
		_txtProgressCount.SetColor(fontColor);
	}//InitMent()

	/// <summary>
	/// Frame 1 means complete and frame 0 not yet; only a change replays the animation and punches
	/// the icon from twice its size back to one.
	/// </summary>
	protected void ChangeProgressState() {
		int currAnimIndex = _imgProgressState.CurAnimIndex;
		int setIndex = 0;
		if(_popupInfo._IsComplete) {
			setIndex = 1;
		}//if

		if(currAnimIndex != setIndex) {
			_imgProgressState.PlayAnim(setIndex);
			_imgProgressState.transform.localScale = Vector3.one * 2f;
			HOTween.Punch(
				_imgProgressState.transform, 
				0.3f, "localScale", Vector3.one, 0.5f, 0.3f 
			);
		}//if
	}//ChangeProgressState()

	/// <summary>
	/// Example: with [A1, B1] queued, adding A2 gives [A1, A2, B1], so both A notices are shown in
	/// one box. Popup is called only when no container exists; an open box picks the entry up
	/// later.
	/// </summary>
	public static void AddGamePopupInfo(QuestProgressPopupInfo gamePopupInfo) {
		int lastSameMentIndex = FindLastIndexSameMent(gamePopupInfo._ProgressMent);
		if(lastSameMentIndex >= 0) {
			_gamePopupList.Insert(lastSameMentIndex + 1, gamePopupInfo);
		} else {
			_gamePopupList.Add(gamePopupInfo);
		}//if~else
		
		if(!SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName())) {
			Popup();
		}//if
	}//AddGamePopupInfo()

	/// <summary>
	/// Linear scan that returns the last index whose text matches, or -1.
	/// </summary>
	private static int FindLastIndexSameMent(string ment) {
		int lastIndex = -1;
		for(int uiPopupIndex = 0; uiPopupIndex < _gamePopupList.Count; uiPopupIndex++) {
			if(ment == _gamePopupList[uiPopupIndex]._ProgressMent) {
				lastIndex = uiPopupIndex;
			}//if
		}//for

		return lastIndex;
	}//FindLastIndexSameMent()

	/// <summary>
	/// True when the next queued notice has the same text as the one on screen, so it can update
	/// the open box instead of opening a new one.
	/// </summary>
	protected static bool IsImpactMent() {
		if(_gamePopupList.Count > 0 && _popupInfo._ProgressMent == _gamePopupList[0]._ProgressMent) {
			return true;
		} else {
			return false;
		}//if~else
	}//IsImpactMent()

	/// <summary>
	/// Removes and returns the head, or null when the queue is empty.
	/// </summary>
	protected static QuestProgressPopupInfo DeQueueGamePopupInfo() {
		if(_gamePopupList.Count > 0) {
			QuestProgressPopupInfo gamePopupInfo = _gamePopupList[0];
			_gamePopupList.RemoveAt(0);
			
			return gamePopupInfo;
		} else {
			return null;
		}//if~else
	}//DeQueueGamePopupInfo()
	
	public static string GetDefaultName() {
		return "UIQuestProgressPopup";
	}//GetDefaultName()

	/// <summary>
	/// An empty queue destroys the container and ends the chain. Otherwise an existing container is
	/// refreshed and reopened, or one is created from the notice's _PathKey.
	/// </summary>
	protected static void Popup() {
		_popupInfo = DeQueueGamePopupInfo();
		
		if(_popupInfo == null) {
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName()); 
			return;
		}//if

		UIQuestProgressPopup uiContainer = null;
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName())) {
			uiContainer = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIQuestProgressPopup;
		} else {
			uiContainer = Create<UIQuestProgressPopup>(
								GetDefaultName(),
								_popupInfo._PathKey, 
								false
							);
		}//if~else

		uiContainer.InitMent();
		uiContainer.ChangeProgressState();
		uiContainer.Open();
	}//Popup()

	/// <summary>
	/// Starts at x -150 and slides to x 640 in 0.3 s; the close timer starts only when the slide
	/// finishes.
	/// </summary>
	protected override void OpenProccess() {
		_container.transform.localPosition = new Vector3(-150f, 200f, 0f);
		Tweener openTweener = HOTween.To(
			_container, 0.3f,
			new TweenParms()
				.Prop("localPosition", new Vector3(640f, 200f, 0f))
				.Ease(EaseType.EaseInOutExpo)
				.OnComplete(StartCloseTimer)
		);

		_hotweenList.Add(openTweener);
	}//OpenProccess()
	
	protected void StartCloseTimer() {
		StartCoroutine(CloseTimer());
	}//StartCloseTimer()

	/// <summary>
	/// After a 0.2 s pause, each same-text notice at the queue head is shown in place, resets the
	/// idle count and waits 0.5 s. The box closes once about one second of frames passes with no
	/// such notice.
	/// </summary>
	protected IEnumerator CloseTimer() {
		yield return new WaitForSeconds(0.2f);
		
		float closeWaitTime = 0f; 

		while(true) {
			if(IsImpactMent()) {
				PopupImpactMent();
				closeWaitTime = 0f;
				yield return new WaitForSeconds(0.5f);
			}//if

			if(closeWaitTime < 1f) {
				closeWaitTime += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			} else {
				break;
			}//if~else
		}//while

		Close();
	}//CloseTimer()

	/// <summary>
	/// Same refresh as Popup but without reopening: the count pulses instead of the box sliding in
	/// again. Returns quietly if the container is gone.
	/// </summary>
	protected void PopupImpactMent() {
		_popupInfo = DeQueueGamePopupInfo();
		if(_popupInfo == null) {
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName()); 
			return;
		}//if

		UIQuestProgressPopup uiContainer = null;
		uiContainer = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIQuestProgressPopup;

		if(uiContainer == null) {
			return;

		}//if

		uiContainer.InitMent();
		uiContainer.ChangeProgressState();
		uiContainer.ImpactMent();
	}//PopupImpactMent()

	protected void ImpactMent() {
		_txtProgressCount.transform.localScale = Vector3.one * 2f;
		HOTween.Punch(
			_txtProgressCount.transform, 
			0.3f, "localScale", Vector3.one, 0.5f, 0.3f 
		);
	}//ImpactMent()

	/// <summary>
	/// Closing pulls the next notice, so each close either shows it or destroys the container.
	/// </summary>
	protected override void CloseProccess() {
		Popup();
	}//CloseProccess()

	/// <summary>
	/// Returns 1 when both notices have the same text and -1 otherwise; it never returns 0.
	/// </summary>
	private class PopupSortCamarer : IComparer<QuestProgressPopupInfo> {
		public int Compare(QuestProgressPopupInfo x, QuestProgressPopupInfo y) {
			if(x._ProgressMent == y._ProgressMent) {
				return 1;
			} else {
				return -1;
			}//else
		}//Compare()
	}//PopupSortCamarer
}//UIQuestProgressPopup
