/*
 * Drives one row of the friend list, built on a pooled prefab: it binds the prefab's controls,
 * then lays out and labels them for the row's FriendState. InsertItem stores the FriendInfo and
 * the state, then enables the child object. SetChildObject finds the controls and blanks them with
 * ResetBtnState. Initialize fills them through SetBtnState, which calls SetFriendSlot for name,
 * level, VIP, score, last login and thumbnail, and SetCoinState for the gift button. The tap
 * handlers pass the row's _CharSeq to FriendManager or the protocol layer, and Update keeps the
 * gift countdown running while _isEnableCoin is false.
 */
using System;
using System.Text;
using OBTARIX;
using UnityEngine;

public class UIFriendListSlotBase : UILItemChildContainerBase
{
	/// <summary>
	/// Component on the pooled prefab instance. Its ChangeSimpleSprite and ClearSimpleSprite load
	/// and clear the thumbnail, and DetachChildObject hands it back to the pool.
	/// </summary>
	protected UIFriendListSlot _uiRoot;

	protected UIButton _btn;

	protected BTButton _btnBg;

	protected UIButton _btnAccept;

	protected SpriteText _txtAccept;

	protected BTButton _btnNameBg;

	protected SpriteText _txtName;

	protected PackedSprite _imgThumbnailBg;

	protected SimpleSprite _imgThumbnail;

	protected UIButton _btnInform;

	protected SpriteText _txtInform;

	protected UIButton _btnStamina;

	protected PackedSprite _imgStamina;

	protected SpriteText _txtStamina;

	protected PackedSprite _imgGs;

	protected SpriteText _txtGs;

	protected PackedSprite _imgVip;

	protected SpriteText _txtVip;

	protected SpriteText _txtLatestTime;

	protected UIButton _btnReject;

	protected SpriteText _txtReject;

	/// <summary>
	/// Friend shown in this row. It is null until InsertItem, and Initialize skips filling the slot
	/// while it is null.
	/// </summary>
	public FriendInfo _curFriend;

	/// <summary>
	/// Starts at Count, which no switch in this class handles, so SetBtnState and the tap handlers
	/// do nothing until InsertItem sets a real state.
	/// </summary>
	public UIFriend.FriendState _curState = UIFriend.FriendState.Count;

	/// <summary>
	/// True while a gift can be sent. SetCoinState sets it from GetGiftDate, OnClickCoin sends only
	/// when it is true, and Update polls the countdown only while it is false.
	/// </summary>
	public bool _isEnableCoin = true;

	public UIFriendListSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
	{
	}

	/// <summary>
	/// Returns the prefab instance to PrefabPoolManager under the type-name key that
	/// GetChildResource reads, then calls TryUnloadPathKey on it. _uiRoot is looked up from _child
	/// first in case SetChildObject never ran for this instance; nothing is pooled if the component
	/// is missing.
	/// </summary>
	protected override void DetachChildObject()
	{
		if (_uiRoot == null)
		{
			_uiRoot = _child.GetComponent<UIFriendListSlot>();
		}
		if (_uiRoot != null)
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIFriendListSlot).ToString(), _uiRoot);
			_uiRoot.TryUnloadPathKey();
		}
	}

	protected override int GetChildObjectPathKey()
	{
		return UIFriendListSlot.GetPrefabPathKey();
	}

	/// <summary>
	/// Takes a pooled instance under the same type-name key; a missing entry, or one that is not a
	/// UIFriendListSlot, gives null.
	/// </summary>
	protected override GameObject GetChildResource()
	{
		UIFriendListSlot slot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIFriendListSlot).ToString()) as UIFriendListSlot;
		if (slot == null)
		{
			return null;
		}
		return slot.gameObject;
	}

	/// <summary>
	/// Each lookup searches under the transform found by the previous one, so the prefab must keep
	/// this nesting of names; a missing node leaves a null that the next line dereferences.
	/// </summary>
	protected override void SetChildObject()
	{
		if (!(_child == null))
		{
			_uiRoot = _child.GetComponent<UIFriendListSlot>();
			_btn = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btn");
			_btnBg = UIContainerRoot.FindChildComponent<BTButton>(_btn.transform, "_btnBg");
			_btnAccept = UIContainerRoot.FindChildComponent<UIButton>(_btnBg.transform, "_btnAccept");
			_btnAccept.SetInputDelegate(OnClickAccept);
			_txtAccept = UIContainerRoot.FindChildComponent<SpriteText>(_btnAccept.transform, "_txtAccept");
			_btnNameBg = UIContainerRoot.FindChildComponent<BTButton>(_btnBg.transform, "_btnNameBg");
			_txtName = UIContainerRoot.FindChildComponent<SpriteText>(_btnNameBg.transform, "_txtName");
			_imgThumbnailBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgThumbnailBg");
			_imgThumbnail = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgThumbnailBg.transform, "_imgThumbnail");
			_btnInform = UIContainerRoot.AddInputDelegate<UIButton>(_btnBg.transform, "_btnInform", OnClickInform);
			_btnInform.SetInputDelegate(OnClickInform);
			_txtInform = UIContainerRoot.FindChildComponent<SpriteText>(_btnInform.transform, "_txtInform");
			_btnStamina = UIContainerRoot.AddInputDelegate<UIButton>(_btnBg.transform, "_btnStamina", OnClickCoin);
			_btnStamina.SetInputDelegate(OnClickCoin);
			_imgStamina = UIContainerRoot.FindChildComponent<PackedSprite>(_btnStamina.transform, "_imgStamina");
			_txtStamina = UIContainerRoot.FindChildComponent<SpriteText>(_imgStamina.transform, "_txtStamina");
			_imgGs = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgGs");
			_txtGs = UIContainerRoot.FindChildComponent<SpriteText>(_imgGs.transform, "_txtGs");
			_imgVip = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgVip");
			_txtVip = UIContainerRoot.FindChildComponent<SpriteText>(_imgVip.transform, "_txtVip");
			_txtLatestTime = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtLatestTime");
			_btnReject = UIContainerRoot.AddInputDelegate<UIButton>(_btnBg.transform, "_btnReject", OnClickReject);
			_btnReject.SetInputDelegate(OnClickReject);
			_txtReject = UIContainerRoot.FindChildComponent<SpriteText>(_btnReject.transform, "_txtReject");
			// A reused pool instance may still show the previous row's text, buttons and
			// thumbnail, so everything is blanked before any data is applied.
			ResetBtnState();
		}
	}

	protected override void Initialize()
	{
		if (_curFriend != null)
		{
			SetBtnState();
		}
	}

	/// <summary>
	/// Initialize reads _curFriend and _curState, so both are assigned, together with _isInit,
	/// before EnableChildObject; the item root's clipped rect is refreshed afterwards.
	/// </summary>
	public void InsertItem(FriendInfo curFriend, UIFriend.FriendState curState)
	{
		_curFriend = curFriend;
		_curState = curState;
		_isInit = true;
		EnableChildObject();
		_uiLitemRoot.RefreshClipedRect();
	}

	/// <summary>
	/// Shows, positions and labels the row's buttons for _curState, and the x offsets differ per
	/// state. For example, Friend puts reject, inform and stamina at 230, 360 and 510, while
	/// FriendWaitConfirm puts inform, accept and reject at 270, 400 and 530. Any other state,
	/// including the initial Count, changes nothing.
	/// </summary>
	public void SetBtnState()
	{
		if (!(_child == null))
		{
			switch (_curState)
			{
			case UIFriend.FriendState.Friend:
				_btnReject.gameObject.SetActive(true);
				_btnReject.transform.localPosition = new Vector3(230f, 0f, -10f);
				_txtReject.Text = LocalizationUtil.GetMent(920215403);
				_btnInform.gameObject.SetActive(true);
				_btnInform.transform.localPosition = new Vector3(360f, 0f, -10f);
				_txtInform.Text = LocalizationUtil.GetMent(920215008);
				_btnStamina.gameObject.SetActive(true);
				_btnStamina.transform.localPosition = new Vector3(510f, 0f, -10f);
				// Cleared here and then set by SetCoinState below, which writes either nothing or
				// the remaining time.
				_txtStamina.Text = string.Empty;
				_btnAccept.gameObject.SetActive(false);
				SetFriendSlot();
				SetCoinState();
				break;
			case UIFriend.FriendState.FriendWaitConfirm:
				_btnInform.gameObject.SetActive(true);
				_btnInform.transform.localPosition = new Vector3(270f, 0f, -10f);
				_txtInform.Text = LocalizationUtil.GetMent(920215008);
				_btnAccept.gameObject.SetActive(true);
				_btnAccept.transform.localPosition = new Vector3(400f, 0f, -10f);
				_txtAccept.Text = LocalizationUtil.GetMent(920215502);
				_btnStamina.gameObject.SetActive(false);
				_btnReject.gameObject.SetActive(true);
				_btnReject.transform.localPosition = new Vector3(530f, 0f, -10f);
				_txtReject.Text = LocalizationUtil.GetMent(920215503);
				SetFriendSlot();
				break;
			// Only inform and accept are set here; stamina and reject keep whatever state they
			// already had, which after ResetBtnState is hidden.
			case UIFriend.FriendState.FriendFind:
				_btnInform.gameObject.SetActive(true);
				_btnInform.transform.localPosition = new Vector3(400f, 0f, -10f);
				_txtInform.Text = LocalizationUtil.GetMent(920215008);
				_btnAccept.gameObject.SetActive(true);
				_btnAccept.transform.localPosition = new Vector3(530f, 0f, -10f);
				_txtAccept.Text = LocalizationUtil.GetMent(920215016);
				SetFriendSlot();
				break;
			}
		}
	}

	/// <summary>
	/// Leaves _txtInform, _txtAccept, _txtReject and _txtStamina untouched; SetBtnState rewrites
	/// the visible ones for each state.
	/// </summary>
	public void ResetBtnState()
	{
		if (!(_child == null))
		{
			_txtName.Text = string.Empty;
			_txtVip.Text = string.Empty;
			_txtGs.Text = string.Empty;
			_txtLatestTime.Text = string.Empty;
			_btnStamina.gameObject.SetActive(false);
			_btnAccept.gameObject.SetActive(false);
			_btnInform.gameObject.SetActive(false);
			_btnReject.gameObject.SetActive(false);
			_uiRoot.ClearSimpleSprite(_imgThumbnail);
		}
	}

	/// <summary>
	/// Fills _txtName, _txtVip, _txtGs and _txtLatestTime from _curFriend and starts the thumbnail
	/// load; with no friend it blanks the row through ResetBtnState instead. One StringBuilder is
	/// reused, emptied by setting Length to 0 between texts.
	/// </summary>
	public void SetFriendSlot()
	{
		if (_curFriend != null)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(LocalizationUtil.GetMent(920250011));
			stringBuilder.Append(_curFriend._Levels[0]);
			// Levels at or above the data-table threshold also show _Levels[1] with thousands
			// separators. Level 75, threshold 70 and _Levels[1] 12345 give the prefix, then
			// 75(12,345), two spaces and the name. Convert.ToInt32 rounds the float to the nearest
			// integer.
			int levelLimit = Convert.ToInt32((float)SingletonGameObjectBase<DataTable>.Instance.GetData(800204011, "value"));
			if (_curFriend._Levels[0] >= levelLimit)
			{
				stringBuilder.Append("(");
				stringBuilder.Append(_curFriend._Levels[1].ToString("N0"));
				stringBuilder.Append(")");
			}
			stringBuilder.Append("  ");
			stringBuilder.Append(_curFriend._Name);
			_txtName.Text = stringBuilder.ToString();
			stringBuilder.Length = 0;
			_txtVip.Text = GameUtil.VipCode2Level(_curFriend._Vip).ToString();
			_txtGs.Text = _curFriend._HS.ToString();
			stringBuilder.Append(LocalizationUtil.GetMent(920215009));
			stringBuilder.Append(" ");
			// A positive day count is shown as that number plus a localized word; otherwise the
			// time since _LoginTime, converted to local time, is used.
			int passedLoginDay = Convert.ToInt32(_curFriend._PassedLoginDay);
			if (passedLoginDay > 0)
			{
				stringBuilder.Append(passedLoginDay);
				stringBuilder.Append(" ");
				stringBuilder.Append(LocalizationUtil.GetMent(920215010));
			}
			else
			{
				TimeSpan sinceLogin = DateTime.Now - _curFriend._LoginTime.ToLocalTime();
				// Hours and Minutes are the TimeSpan components, not totals. 3 h 20 min shows 3
				// with the hours word, 45 min shows 45 with the minutes word, and under one
				// minute, or a _LoginTime in the future, shows 0.
				int hours = sinceLogin.Hours;
				if (hours > 0)
				{
					stringBuilder.Append(hours);
					stringBuilder.Append(LocalizationUtil.GetMent(920215011));
				}
				else
				{
					int minutes = sinceLogin.Minutes;
					if (minutes > 0)
					{
						stringBuilder.Append(sinceLogin.Minutes);
					}
					else
					{
						stringBuilder.Append(0);
					}
					stringBuilder.Append(LocalizationUtil.GetMent(920215012));
				}
			}
			stringBuilder.Append(LocalizationUtil.GetMent(920215013));
			_txtLatestTime.Text = stringBuilder.ToString();
			stringBuilder.Length = 0;
			// The thumbnail needs a positive class code that has a thumbnail_key row. The sprite
			// is loaded at 70 by 70, and the clipped rect is refreshed once loading succeeds. A
			// key of zero or less leaves the current sprite in place.
			if (_curFriend._ClassCode > 0 && SingletonGameObjectBase<DataTable>.Instance.HasData(_curFriend._ClassCode, "thumbnail_key"))
			{
				int thumbnailKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_curFriend._ClassCode, "thumbnail_key");
				if (thumbnailKey > 0)
				{
					_uiRoot.ChangeSimpleSprite(_imgThumbnail, thumbnailKey, 70, 70, false, delegate(bool isSuccess)
					{
						if (isSuccess)
						{
							_uiLitemRoot.RefreshClipedRect();
						}
					});
				}
			}
			else
			{
				_uiLitemRoot.ClearSimpleSprite(_imgThumbnail);
			}
		}
		else
		{
			ResetBtnState();
		}
	}

	/// <summary>
	/// A gift date of zero or less means a gift can be sent: animation 0 and no text. Otherwise it
	/// plays animation 1 and shows the remaining time, which Update then keeps current. Requires
	/// _curFriend to be set.
	/// </summary>
	public void SetCoinState()
	{
		if (_curFriend.GetGiftDate() <= 0f)
		{
			_isEnableCoin = true;
			_imgStamina.PlayAnim("0");
			_txtStamina.Text = string.Empty;
		}
		else
		{
			_isEnableCoin = false;
			_imgStamina.PlayAnim("1");
			SetRemainTImeText();
		}
	}

	private void SetRemainTImeText()
	{
		// The float gift date is truncated to an int before GameUtil formats it.
		_txtStamina.Text = GameUtil.GetTimeTextTilMinute((int)_curFriend.GetGiftDate());
	}

	/// <summary>
	/// Accept confirms a pending request in FriendWaitConfirm and sends a new request in
	/// FriendFind. In Friend, SetBtnState hides the button and a tap does nothing. Only TAP events
	/// act.
	/// </summary>
	protected void OnClickAccept(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			switch (_curState)
			{
			case UIFriend.FriendState.Friend:
				break;
			case UIFriend.FriendState.FriendWaitConfirm:
				SingletonGameObjectBase<FriendManager>.Instance.ConfirmFriendship(_curFriend._CharSeq);
				break;
			case UIFriend.FriendState.FriendFind:
				SingletonGameObjectBase<FriendManager>.Instance.RequestFriendship(_curFriend._CharSeq);
				break;
			}
		}
	}

	protected void OnClickInform(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			switch (_curState)
			{
			case UIFriend.FriendState.Friend:
			case UIFriend.FriendState.FriendWaitConfirm:
			case UIFriend.FriendState.FriendFind:
				// Records the friend's user seq, char seq, class code and name in
				// OtherPlayerManager, then requests that character's data by _CharSeq.
				SingletonBase<OtherPlayerManager>.Instance.SetSearchNickInfo(new OtherPlayerManager.SearchNickInfo(_curFriend._UserSeq, _curFriend._CharSeq, _curFriend._ClassCode, _curFriend._Name));
				ProtocolManager.Instance.modeProtocol.RequestOtherPlayerList(_curFriend._CharSeq);
				break;
			}
		}
	}

	/// <summary>
	/// Only the Friend state with _isEnableCoin true acts, by opening a confirmation popup whose
	/// accept callback sends the gift request.
	/// </summary>
	protected void OnClickCoin(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		switch (_curState)
		{
		case UIFriend.FriendState.Friend:
			if (_isEnableCoin)
			{
				UISystemPopUp.Show(new SystemPopupInfo(920815006, delegate
				{
					ProtocolManager.Instance.friendProtocol.RequestGiveStamina(_curFriend._CharSeq, delegate(bool isSuccess)
					{
						if (isSuccess)
						{
							UISystemFadeOutPopUp.ConfirmDynamicFont(920815014, true, null, _curFriend._Name);
							UIContainerRoot.PlayUISound(UIConstants.UISound.effect_send, 1f, false);
							// Sets the friend's gift date locally to 86400 and reruns
							// SetCoinState, so the button switches to its countdown state and
							// blocks further sends right away.
							_curFriend.SetGiftDate(86400);
							SetCoinState();
						}
					});
				}));
			}
			break;
		case UIFriend.FriendState.FriendWaitConfirm:
			break;
		}
	}

	/// <summary>
	/// Both removal paths ask for confirmation first and act only from the popup callback; in
	/// FriendFind a tap does nothing.
	/// </summary>
	protected void OnClickReject(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			switch (_curState)
			{
			case UIFriend.FriendState.Friend:
				UISystemPopUp.Show(new SystemPopupInfo(920815007, delegate
				{
					SingletonGameObjectBase<FriendManager>.Instance.DelFirend(_curFriend._CharSeq);
				}));
				break;
			case UIFriend.FriendState.FriendWaitConfirm:
				UISystemPopUp.Show(new SystemPopupInfo(920815012, delegate
				{
					SingletonGameObjectBase<FriendManager>.Instance.RefusalWaitFriendship(_curFriend._CharSeq);
				}));
				break;
			}
		}
	}

	/// <summary>
	/// Called through UIFriendListSlotRoot._Upate. While a gift is on cooldown it redraws the
	/// remaining time, or calls SetCoinState to re-enable the button once GetGiftDate reaches zero
	/// or below.
	/// </summary>
	public override void Update()
	{
		if (!_isEnableCoin)
		{
			if (_curFriend.GetGiftDate() <= 0f)
			{
				SetCoinState();
			}
			else
			{
				SetRemainTImeText();
			}
		}
	}
}
