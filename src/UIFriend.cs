/*
 * Runs the friend screen, a front-layer container with four tabs: friend list, pending requests,
 * recommendations and a Bluetooth nearby search. Create builds the container and calls Setup.
 * Setup makes the currency title bar and labels the tabs. It may switch the start tab to pending
 * requests, then selects a tab either at once or after a server-time sync. SetFromState and
 * TapSetup do the selecting: the chosen tab asks the server for its data and shows its lazily
 * created panel under _btnOutBg, and the other tabs' panels are hidden.
 */
using System;
using System.Text;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using HS.Protocol.Friend;
using HS.Protocol.Friend.Tag;

public class UIFriend : UIContainerBase
{
	public enum FriendState
	{
		Friend,
		FriendWaitConfirm,
		FriendFind,
		FriendFindBluetooth,

		Count,
	}

	/// <summary>
	/// Widgets of one tab header: the tap target, the sprite whose animation marks it on or off,
	/// and its label.
	/// </summary>
	public class FriendTab
	{
		public UIButton _btnTabBg;
		public PackedSprite _imgTab;
		public SpriteText _txtTab;
	}

	protected int _tabCount;
	protected FriendTab[] _uiTab;
	protected BTButton _btnOutBg;

	/// <summary>
	/// Index of the shown tab; Setup resets it to Count so the first SetFromState always runs, even
	/// for Friend, which is the field's default value of zero.
	/// </summary>
	[NonSerialized]
	public FriendState _curState;

	public int _maxFriendCount = 50;
	public int _maxSlotCount = 20;

	protected UIBtnFriendList _btnFriendList;
	protected UIBtnFriendWaitConfirm _btnFriendWaitConfirm;
	protected UIBtnFriendFind _btnFriendFind;
	protected UIBtnFriendBluetooth _btnFriendFindBluetooth;

	public UIBtnFriendRecommended _btnFriendRecommended;

	public UICommonBase _uiTitle;

	public bool _isRefresh;

	protected float _startPosX = -520;
	protected float _deltaX = 190;
	protected float _startPosY = 235;

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		Close();
	}

	protected override void _Awake()
	{
		BackStepUI();
	}

	protected override void CloseProccess()
	{
		int totalCount = FriendManager.Instance._CurrentMyFriendCount;
		if (totalCount > 0)
			AchievementManager.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_FriendCount, totalCount, true);

		if (_uiTitle != null)
			_uiTitle.Close();

		UIControlManager.Instance.DestroyUIContainer(_name);

		VillageManager.Instance.SetVisibleVillageObjectMesh(true);
	}

	public static string GetDefaultName()
	{
		return "UIFriend";
	}

	public static UIFriend Create(FriendState curState = FriendState.Friend)
	{
		string uiName = GetDefaultName();

		UIFriend ui = UIContainerBase.Create<UIFriend>(uiName, UIContainerBase.ContainerIndex.FrontUI);
		ui.Setup(curState);

		return ui;
	}

	protected override void SetChild()
	{
		base.SetChild();

		// Tab count is the last real state plus one, 4 here, so Count itself gets no tab.
		_tabCount = (int)FriendState.FriendFindBluetooth + 1;

		_btnOutBg = FindChildComponent<BTButton>(transform, "_btnOutBg");

		_uiTab = new FriendTab[_tabCount];

		StringBuilder sb = new StringBuilder();

		for (int i = 0; i < _tabCount; ++i)
		{
			_uiTab[i] = new FriendTab();

			// Builds the names _btnTabBg1 to _btnTabBg4: array index i maps to the suffix i + 1,
			// which OnClickTabBg reverses.
			sb.Append("_btnTabBg");
			sb.Append(i + 1);

			_uiTab[i]._btnTabBg = AddInputDelegate<UIButton>(transform, sb.ToString(), OnClickTabBg);
			sb.Length = 0;

			_uiTab[i]._imgTab = FindChildComponent<PackedSprite>(_uiTab[i]._btnTabBg.transform, "_imgTab");
			_uiTab[i]._txtTab = FindChildComponent<SpriteText>(_uiTab[i]._imgTab.transform, "_txtTab");
		}
	}

	public void Setup(FriendState curState)
	{
		// Forces the later SetFromState to see a change; otherwise selecting Friend would be a
		// no-op and leave every tab unset.
		_curState = FriendState.Count;

		if (_uiTitle == null)
		{
			_uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIFriend,
				UIConstants.Property.Gold,
				UIConstants.Property.Gem,
				UIConstants.Property.HeroCoin);
		}

		// Localization
		_uiTab[(int)FriendState.Friend]._txtTab.Text = LocalizationUtil.GetMent(920215004);
		_uiTab[(int)FriendState.FriendWaitConfirm]._txtTab.Text = LocalizationUtil.GetMent(920215005);
		_uiTab[(int)FriendState.FriendFind]._txtTab.Text = LocalizationUtil.GetMent(920215014);
		_uiTab[(int)FriendState.FriendFindBluetooth]._txtTab.Text = LocalizationUtil.GetMent(920215701);

		// A new friend-invite alert overrides the requested start tab with the pending-request
		// tab.
		if (AlertManager.Instance.SetNewCondition(Constants.AlertType.FriendInvite) == true)
		{
			curState = FriendState.FriendWaitConfirm;
		}

		// When a friend timestamp is already known, tab setup waits for the server time request
		// and is skipped if that fails.
		if (FriendManager.Instance._LatestTime > 0)
		{
			// 서버시간동기화
			ProtocolManager.Instance.couponProtocol.RequestSysServerTime(
				(bool isSuccess) =>
				{
					if (isSuccess)
						CallSetFromState(curState);
				});
		}
		else
		{
			CallSetFromState(curState);
		}

		// Open follows the request directly, so in the sync case the screen may open before any
		// tab is selected.
		Open();

		AlertManager.Instance.HideAlert(Constants.AlertType.FriendInvite);
	}

	/// <summary>
	/// Finds the container by its default name instead of holding an instance, so it only acts
	/// while a UIFriend is registered under that name.
	/// </summary>
	public static void CallSetFromState(FriendState state)
	{
		if (UIControlManager.Instance.IsExistUIContainer(UIFriend.GetDefaultName()))
		{
			UIFriend uiFriend = UIControlManager.Instance.GetUIContainerBase(UIFriend.GetDefaultName()) as UIFriend;
			if (uiFriend != null)
			{
				uiFriend.SetFromState(state);
			}
		}
	}

	public void SetFromState(FriendState state)
	{
		if (_curState != state)
		{
			_curState = state;

			// Each tab goes through TapSetup, one with isOn true and the rest false, so only one
			// panel stays visible.
			for (int i = 0; i < _tabCount; ++i)
			{
				if (i == (int)_curState)
				{
					TapSetup(true, i);
				}
				else
				{
					TapSetup(false, i);
				}
			}
		}
	}

	public void TapSetup(bool isOn, int tabIndex)
	{
		if (isOn)
		{
			_uiTab[tabIndex]._imgTab.PlayAnim("1");

			switch ((FriendState)tabIndex)
			{
				// 친구
				case FriendState.Friend:

					// The panel is created and shown only when the request succeeds; a failed
					// request leaves the tab marked on with no panel.
					ProtocolManager.Instance.friendProtocol.RequestGetFriendList((bool isSuccess) =>
					{
						if (isSuccess)
						{
							if (_btnFriendList == null)
							{
								_btnFriendList = UIBtnFriendList.Create(this, _btnOutBg.transform);
							}

							_btnFriendList.gameObject.SetActive(true);
							_btnFriendList.Refresh();
						}
					});

					break;

				// 친구 신청
				case FriendState.FriendWaitConfirm:

					// 새로운 친구 신청
					ProtocolManager.Instance.friendProtocol.RequestGetFriendList((bool isSuccess) =>
					{
						// Uses the same friend list request as the Friend tab; only the panel that
						// shows the result differs.
						if (isSuccess)
						{
							if (_btnFriendWaitConfirm == null)
							{
								_btnFriendWaitConfirm = UIBtnFriendWaitConfirm.Create(this, _btnOutBg.transform);
							}

							_btnFriendWaitConfirm.gameObject.SetActive(true);
							_btnFriendWaitConfirm.Refresh();
						}
					});

					break;

				// 친구 추천
				case FriendState.FriendFind:

					// Recommendations are requested first, and the find panel is built and
					// switched to its recommend page only on success.
					ProtocolManager.Instance.friendProtocol.RequestReccomendFriendList((bool isSuccess) =>
					{
						if (isSuccess)
						{
							SetBtnFriendFind();
						}
					});
					break;

				// 친구 찾기(블루투스)
				case FriendState.FriendFindBluetooth:
					// Unlike the other tabs, the Bluetooth panel is created and shown before any
					// request; only its Refresh waits for the nearest-friend count.
					if (_btnFriendFindBluetooth == null)
					{
						_btnFriendFindBluetooth = UIBtnFriendBluetooth.Create(this, _btnOutBg.transform);
					}
					_btnFriendFindBluetooth.gameObject.SetActive(true);

					ProtocolManager.Instance.friendProtocol.RequestNearestFriendCount((bool isSuccess) =>
					{
						if (isSuccess == true)
						{
							_btnFriendFindBluetooth.Refresh();
						}
					});

					break;
			}
		}
		else
		{
			_uiTab[tabIndex]._imgTab.PlayAnim("0");

			// Hiding only deactivates an existing panel, keeping it for reuse when the tab is
			// chosen again.
			switch ((FriendState)tabIndex)
			{
				case FriendState.Friend:
					if (_btnFriendList != null)
						_btnFriendList.gameObject.SetActive(false);
					break;

				case FriendState.FriendWaitConfirm:
					if (_btnFriendWaitConfirm != null)
						_btnFriendWaitConfirm.gameObject.SetActive(false);
					break;

				case FriendState.FriendFind:
					if (_btnFriendFind != null)
						_btnFriendFind.gameObject.SetActive(false);
					break;
				case FriendState.FriendFindBluetooth:
					if (_btnFriendFindBluetooth != null)
						_btnFriendFindBluetooth.gameObject.SetActive(false);
					break;
			}
		}

		SetNBadge(AlertManager.Instance.SetNewCondition(Constants.AlertType.FriendInvite));
	}

	/// <summary>
	/// Toggles the new-invite badge on the tab at index 1, the pending-request tab. A badge is
	/// created only when enabling with none present, and disabling with no badge does nothing.
	/// </summary>
	private void SetNBadge(bool enable)
	{
		if (_uiTab.Length < 1)
			return;

		Transform target = _uiTab[1]._btnTabBg.transform;

		UIImgNewBadge badge = FindChildComponent<UIImgNewBadge>(target, "UIImgNewBadge");
		if (enable == false && badge == null)
			return;

		if (badge != null)
		{
			badge.Enable(enable);
		}
		else
		{
			if (enable == true)
			{
				badge = UIImgNewBadge.Create(target
					, new Vector3(-50f, 40f, -10f)
					, UIImgNewBadge.eBADGE_IMG_KEY.NBadge);
			}
		}
	}

	private void SetBtnFriendFind()
	{
		if (_btnFriendFind == null)
		{
			_btnFriendFind = UIBtnFriendFind.Create(this, _btnOutBg.transform);
		}

		_btnFriendFind.gameObject.SetActive(true);
		_btnFriendFind.SetPage(UIBtnFriendFind.SetPageType.FriendRecommend);
	}

	protected void OnClickTabBg(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);

			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);

			// The tab index comes from the last character of the tapped name, so "_btnTabBg3"
			// gives 3 and selects state 2, FriendFind; this relies on single-digit suffixes.
			int index = Convert.ToInt32(ptr.targetObj.name[ptr.targetObj.name.Length - 1].ToString());

			SetFromState((FriendState)index - 1);
		}
	}

	/// <summary>
	/// Routes a coin send to the live screen found by name; it does nothing when no UIFriend is
	/// registered.
	/// </summary>
	public static void CallSendCoin(FriendInfo targetFriend)
	{
		if (UIControlManager.Instance.IsExistUIContainer(UIFriend.GetDefaultName()))
		{
			UIFriend uiFriend = UIControlManager.Instance.GetUIContainerBase(UIFriend.GetDefaultName()) as UIFriend;
			if (uiFriend != null)
			{
				uiFriend.SendCoin(targetFriend);
			}
		}
	}

	public void SendCoin(FriendInfo targetFriend)
	{
		// Only the Friend tab forwards the send to its list panel; in any other state the call is
		// dropped.
		switch (_curState)
		{
			case FriendState.Friend:
				if (_btnFriendList != null)
				{
					_btnFriendList.SendCoin(targetFriend);
				}
				break;
		}
	}

	public override void Refresh()
	{
		// Every panel created so far is refreshed, hidden ones included; while the screen is
		// inactive the work is flagged for OnEnable instead.
		if (gameObject.activeInHierarchy == true)
		{
			if (_btnFriendList != null)
				_btnFriendList.Refresh();

			if (_btnFriendWaitConfirm != null)
				_btnFriendWaitConfirm.Refresh();

			if (_btnFriendFind != null)
				_btnFriendFind.Refresh();

			if (_btnFriendRecommended != null)
				_btnFriendRecommended.Refresh();

			if (_btnFriendFindBluetooth != null)
				_btnFriendFindBluetooth.Refresh();

			SetNBadge(AlertManager.Instance.SetNewCondition(Constants.AlertType.FriendInvite));
		}
		else
		{
			_isRefresh = true;
		}
	}

	/// <summary>
	/// Unity calls this when the object becomes active; a refresh requested while inactive is
	/// replayed once and the flag cleared.
	/// </summary>
	private void OnEnable()
	{
		if (_isRefresh == true)
		{
			Refresh();
			_isRefresh = false;
		}
	}
}
