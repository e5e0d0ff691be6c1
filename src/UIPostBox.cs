/*
 * Builds and drives the mailbox window. SetChild finds the frame, scroll list, labels and two
 * tabs, and Setup creates the title bar, fills the labels and opens the window. InsertPost adds
 * one slot per post to the scroll list and maps the PostInfo to it. CompleteInsert then refreshes
 * the claim-all button, the empty notice, the count label and the tab badges. RemovePost undoes
 * one mapping and list item, and SwitchTap changes the highlighted tab. Tab and claim-all taps go
 * to PostManager.
 */
using UnityEngine;
using OBTARIX;
using System.Collections.Generic;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIPostBox : UIContainerBase
{
	protected BTButton _imgFrame;
	protected BTButton _imgScrListBg;
	protected UIScrollList _scrList;
	protected PackedSprite _imgPostCountBg;
	protected SpriteText _txtPostCount;
	protected SpriteText _txtNotice;
	protected SpriteText _txtEmptyNotice;
	protected UIButton _btnAllGet;
	protected SpriteText _txtAllGet;

	/// <summary>
	/// Has two entries indexed by the int value of PostProtocol.ListType, so Game and Stamina must
	/// cast to 0 and 1.
	/// </summary>
	private Tap[] _taps;

	/// <summary>
	/// Maps each inserted post to its slot. It is created in Setup, so InsertPost, RemovePost,
	/// ClearPosts and CheckEmpty need Setup to have run.
	/// </summary>
	private Dictionary<PostInfo, UIPostBoxSlotBase> _posts;

	private UICommonBase _uiTitle;
	/// <summary>
	/// Used only as the denominator of the count label; nothing here limits insertions by it.
	/// </summary>
	private int _maxPostCount = 50;

	public PostProtocol.ListType _CurrListType
	{
		get;
		protected set;
	}

	public static string GetDefaultName()
	{
		return "UIPostBox";
	}

	private enum TapAnimKey
	{
		Enable = 0,
		Active,
		Disable,
	}

	private struct Tap
	{
		public PackedSprite _img;
		public UIButton _btn;
		public SpriteText _txt;
	}

	public static UIPostBox Create()
	{
		var newCP = UIContainerBase.Create<UIPostBox>(GetDefaultName(), (int)DefaultResourceSeq.UIPostBox_Path, false);

		if (newCP != null)
			newCP.Setup();

		return newCP;
	}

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
		// Closes the title bar created in Setup along with the window, destroys this container by
		// name, and tells AlertManager that the new-post content is closed.
		base.CloseProccess();

		if (_uiTitle != null)
			_uiTitle.Close();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
		SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.NewPost);
	}

	protected override void SetChild()
	{
		base.SetChild();

		_imgFrame = UIContainerRoot.FindChildComponent<BTButton>(transform, "_imgFrame");

		// Without the frame no child can be looked up, so every other field, _taps included, stays
		// null.
		if (_imgFrame == null)
			return;

		_imgScrListBg = UIContainerRoot.FindChildComponent<BTButton>(_imgFrame.transform, "_imgScrListBg");

		if (_imgScrListBg != null)
		{
			_scrList = UIContainerRoot.FindChildComponent<UIScrollList>(_imgScrListBg.transform, "_scrList");
		}

		_imgPostCountBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgFrame.transform, "_imgPostCountBg");

		if (_imgPostCountBg != null)
		{
			_txtPostCount = UIContainerRoot.FindChildComponent<SpriteText>(_imgPostCountBg.transform, "_txtPostCount");
		}

		if (_imgFrame == null)
			return;

		_txtNotice = UIContainerRoot.FindChildComponent<SpriteText>(_imgFrame.transform, "_txtNotice");
		_txtEmptyNotice = UIContainerRoot.FindChildComponent<SpriteText>(_imgFrame.transform, "_txtEmptyNotice");

		_btnAllGet = UIContainerRoot.AddInputDelegate<UIButton>(_imgFrame.transform, "_btnAllGet", OnClickAllGet);
		_txtAllGet = UIContainerRoot.FindChildComponent<SpriteText>(_btnAllGet.transform, "_txtAllGet");

		// Each tab's button and label are looked up beneath that tab's image, so the image must
		// exist.
		_taps = new Tap[2];

		_taps[(int)PostProtocol.ListType.Game]._img = UIContainerRoot.FindChildComponent<PackedSprite>(_imgFrame.transform, "_imgGame");
		_taps[(int)PostProtocol.ListType.Game]._btn = UIContainerRoot.AddInputDelegate<UIButton>(_taps[(int)PostProtocol.ListType.Game]._img.transform, "_btnGame", OnClickGame);
		_taps[(int)PostProtocol.ListType.Game]._txt = UIContainerRoot.FindChildComponent<SpriteText>(_taps[(int)PostProtocol.ListType.Game]._img.transform, "_txtGame");

		_taps[(int)PostProtocol.ListType.Stamina]._img = UIContainerRoot.FindChildComponent<PackedSprite>(_imgFrame.transform, "_imgStamina");
		_taps[(int)PostProtocol.ListType.Stamina]._btn = UIContainerRoot.AddInputDelegate<UIButton>(_taps[(int)PostProtocol.ListType.Stamina]._img.transform, "_btnStamina", OnClickStamina);
		_taps[(int)PostProtocol.ListType.Stamina]._txt = UIContainerRoot.FindChildComponent<SpriteText>(_taps[(int)PostProtocol.ListType.Stamina]._img.transform, "_txtStamina");
	}

	public void Setup()
	{
		_posts = new Dictionary<PostInfo, UIPostBoxSlotBase>();

		if (_uiTitle == null)
			_uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIPostBox, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.HeroCoin, UIConstants.Property.Stamina, new Action(Close));

		SetText();



		Open();

		SingletonGameObjectBase<AlertManager>.Instance.HideAlert(Constants.AlertType.NewPost);
	}

	private void SetText()
	{
		if (_txtAllGet != null)
			_txtAllGet.Text = LocalizationUtil.GetMent((int)TextForSystemCode.AllGet);

		if (_txtNotice != null)
			_txtNotice.Text = LocalizationUtil.GetMent((int)TextForSystemCode.PostCautions);

		// Tab labels take consecutive text codes, starting at Post_Menu_Game, in tab index order.
		// idx advances only for tabs that have a label.
		var idx = (int)TextForSystemCode.Post_Menu_Game;
		for (int i = 0; i < _taps.Length; i++)
		{
			if (_taps[i]._txt != null)
				_taps[i]._txt.Text = LocalizationUtil.GetMent(idx++);
		}
	}

	public void ClearPosts()
	{
		_posts.Clear();

		if (_scrList != null)
			_scrList.ClearList(true);
	}

	public void InsertPost(PostInfo info)
	{
		// Every post gets its own slot root in the scroll list. A null slot is still stored in the
		// map, and RemovePost then logs an error for it.
		UIPostBoxSlotRoot slotRoot = UIPostBoxSlotRoot.Create(_scrList, 1218, 118);
		UIPostBoxSlotBase slot = slotRoot.GetEmptySlot();

		// Dictionary.Add throws if the same PostInfo is inserted twice without a RemovePost in
		// between.
		_posts.Add(info, slot);

		if (slot != null)
		{
			slot.InsertSlot(info);
		}
	}

	public void CompleteInsert()
	{
		SetAllGetEnable();
		CheckEmpty();
		SetPostCountText();
	}

	private void SetAllGetEnable()
	{
		// The button is disabled first so that it stays off when the list or button is missing or
		// the list has no items.
		if (_btnAllGet != null)
			_btnAllGet.controlIsEnabled = false;



		if (_scrList != null && 0 < _scrList.Count && _btnAllGet != null)
			_btnAllGet.controlIsEnabled = true;
	}

	private void CheckEmpty()
	{
		if (_txtEmptyNotice != null)
		{
			if (_posts.Count == 0)
			{
				_txtEmptyNotice.Text = LocalizationUtil.GetMent((int)TextForSystemCode.Post_Empty);
			}
			else
			{
				_txtEmptyNotice.Text = string.Empty;
			}
		}
	}

	bool IsGachaCode(int code)
	{
		// Returns true only for the EVENT_GACHA and COIN_GACHA categories of the code.
		DataTable._Category ct = (DataTable._Category)GameUtil.GetCategory(code);

		switch (ct)
		{
			case DataTable._Category.EVENT_GACHA:
				return true;

			case DataTable._Category.COIN_GACHA:
				return true;

			default:
				return false;
		}
	}

	private void SetPostCountText()
	{
		if (_txtPostCount != null)
		{
			if (_scrList != null)
			{
				// Shows the number of scroll list items over the fixed maximum; for example, 12
				// items give 12/50. SetNBadge runs after every count update.
				_txtPostCount.Text = string.Format("{0}/{1}", _scrList.Count, _maxPostCount);
			}
		}

		SetNBadge();
	}

	public void RemovePost(PostInfo info)
	{
		UIPostBoxSlotBase slot = null;

		// The map entry is dropped on removal, so the same info can be inserted again.
		if (_posts.ContainsKey(info))
		{
			slot = _posts[info];
			_posts.Remove(info);
		}

		if (slot == null)
		{
			Debug.LogError("slot=null");
			return;
		}

		// The list item is removed through the slot's item root. With no root, the map entry is
		// gone but the item stays in the list.
		if (_scrList != null && slot._uiLitemRoot != null)
			_scrList.RemoveItem(slot._uiLitemRoot._ListItemContainer, true);

		SetPostCountText();
		CheckEmpty();
	}

	public void RemovePost(PostProtocol.ListType listType, PostInfo info)
	{
		UIPostBoxSlotBase slot = null;
		if (_posts.ContainsKey(info))
		{
			slot = _posts[info];
			_posts.Remove(info);
		}

		if (slot == null)
		{
			Debug.LogError("slot=null");
			return;
		}

		if (_scrList != null && slot._uiLitemRoot != null)
			_scrList.RemoveItem(slot._uiLitemRoot._ListItemContainer, true);



		// Follows the same steps as the single-argument overload: map entry, list item, then count
		// label and empty notice.
		SetPostCountText();
		CheckEmpty();
	}

	public void SwitchTap(PostProtocol.ListType listType, bool isCurrTypeContinue = true)
	{
		// With the default true, selecting the current tab again does nothing; passing false
		// forces the refresh.
		if (isCurrTypeContinue && _CurrListType == listType)
			return;

		_CurrListType = listType;

		if (_txtPostCount != null)
			_txtPostCount.Text = string.Empty;

		// The chosen tab plays the Active animation and every other tab plays the Enable one.
		for (int i = 0; i < _taps.Length; i++)
		{
			if (i == (int)listType)
			{
				if (_taps[i]._img != null)
					_taps[i]._img.PlayAnim((int)TapAnimKey.Active);
			}
			else
			{
				if (_taps[i]._img != null)
					_taps[i]._img.PlayAnim((int)TapAnimKey.Enable);
			}
		}

		if (_txtEmptyNotice != null)
			_txtEmptyNotice.Text = string.Empty;

		// The count label and empty notice blanked above are rebuilt here from the current list.
		CompleteInsert();
	}

	private void SetNBadge()
	{
		if (_scrList == null)
			return;

		// Only the current list type's unread flag is rewritten from this list's count. The other
		// flag keeps the value PostProtocol already holds.
		switch (_CurrListType)
		{
			case PostProtocol.ListType.Game:
				ProtocolManager.Instance.postProtocol._IsExistUnreadPost_Normal = (_scrList.Count > 0);
				break;

			case PostProtocol.ListType.Stamina:
				ProtocolManager.Instance.postProtocol._IsExistUnreadPost_Gift = (_scrList.Count > 0);
				break;
		}

		// Entry i drives tab i's badge, so this order, Normal then Gift, must match the tab
		// indices.
		bool[] isExistsList = { ProtocolManager.Instance.postProtocol._IsExistUnreadPost_Normal, ProtocolManager.Instance.postProtocol._IsExistUnreadPost_Gift };
		UIImgNewBadge badge = null;

		for (int i = 0; i < _taps.Length; i++)
		{
			badge = UIContainerRoot.FindChildComponent<UIImgNewBadge>(_taps[i]._img.transform, "UIImgNewBadge");

			// A badge is created once per tab at a fixed offset and found by name on later calls.
			if (badge == null)
				badge = UIImgNewBadge.Create(_taps[i]._img.transform, new Vector3(-50, 40, -10), UIImgNewBadge.eBADGE_IMG_KEY.NBadge);

			badge.Enable(isExistsList[i]);
		}
	}

	protected void OnClickAllGet(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			// 한 건이라도 인벤 마지막에 남겨둔 슬롯만큼은 비워 주어야 한다.
			if (SingletonBase<ItemManager>.Instance.CheckCharacterBagIsFull())
			{
				SystemMentTextCode textCode = SystemMentTextCode.NomoreInvenTryAgain;
				SystemPopupInfo popupInfo = new SystemPopupInfo((int)textCode, null, UISystemPopUp.ButtonTextCode.OK);
				UISystemPopUp.Show(popupInfo);

				return;
			}


			
			// The window is refreshed through PostManager only when the claim succeeds. On failure
			// nothing here changes.
			SingletonGameObjectBase<PostManager>.Instance.AcceptAllPosts((isSuccess) =>
				{
					if (isSuccess)
						SingletonGameObjectBase<PostManager>.Instance.UIRefresh();
				});
		}
	}

	protected void OnClickGame(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIContainerRoot.PlayClickAction(_taps[(int)PostProtocol.ListType.Game]._img.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			// A tap on the list type PostManager already holds sends no new request.
			if (SingletonGameObjectBase<PostManager>.Instance._CurPostType != PostProtocol.ListType.Game)
				SingletonGameObjectBase<PostManager>.Instance.InformsPost(PostProtocol.ListType.Game);
		}
	}

	protected void OnClickStamina(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIContainerRoot.PlayClickAction(_taps[(int)PostProtocol.ListType.Stamina]._img.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			if (SingletonGameObjectBase<PostManager>.Instance._CurPostType != PostProtocol.ListType.Stamina)
				SingletonGameObjectBase<PostManager>.Instance.InformsPost(PostProtocol.ListType.Stamina);
		}
	}
}
