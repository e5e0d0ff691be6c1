/*
 * Friend search tab. The player types a character name, which is checked locally and then sent to
 * the server, and the results are shown page by page in the shared scroll list. Create loads the
 * prefab, adds this component and calls Setup, which reads the localized texts, builds the search
 * box and resets the page. SetPage picks the search or recommend list from FriendManager and works
 * out the page count and the item count for the current page. It then starts SetPageSlot, which
 * resizes the scroll list, waits for the end of the frame and fills each slot. The arrow handlers
 * and Refresh reload the search list, never the recommend list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

public class UIBtnFriendFind : UIBtnFriendBase 
{
	public enum SetPageType
	{
		FriendFind,
		FriendRecommend
	}
	
	protected PackedSprite		_imgFind;
	protected SpriteText 		_txtFind;
	protected BTButton 			_btnFriendFindBg;
	protected UITextField		_tefFriendFind;
	protected SpriteText		_txtFriendFind;
	
	protected string			_baseString;
	protected string			_findString;
	
	protected List<FriendInfo>		_searchFriendList;
	
	Regex _regexCheckValidate;
	
	#region Create
	public static UIBtnFriendFind Create(UIFriend parent, Transform target)
	{
		GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351021, null, true) as GameObject;
		UIBtnFriendFind friend = prefab.AddComponent<UIBtnFriendFind>();
		friend.Setup(parent, target);
		
		return friend;
	}
	
	public void Setup(UIFriend parent, Transform target)
	{
		transform.parent = target;
		transform.localScale = Vector3.one;
		transform.localPosition = new Vector3(0f, 0f, -500f);
		
		_target = target;
		_parent = parent;
		
		_txtFriend.Text = LocalizationUtil.GetMent(920215603);
		
		_baseString = LocalizationUtil.GetMent(920215604);
		_findString = LocalizationUtil.GetMent(920215602);
		
		_regexCheckValidate = new Regex(LocalizationUtil.PatternStrict);
		
		// CreateFriendFindImg shows _findString, so the strings above must be read before this
		// call.
		CreateFriendFindImg();
		ReSetup();
		
		_txtEmptyList.Text = LocalizationUtil.GetMent(920215605);
	}
	#endregion
	
	#region Page
	public void SetPage(SetPageType pageType = SetPageType.FriendFind)
	{
		StringBuilder sb = new StringBuilder();
		
		switch (pageType)
		{
		case SetPageType.FriendFind:
			// Search results are sorted by name; recommendations are taken with no sorting.
			_searchFriendList = SingletonGameObjectBase<FriendManager>.Instance._SearchCharacterList.GetList(FriendListBase.SortType.Name);
			break;
		case SetPageType.FriendRecommend:
			_searchFriendList = SingletonGameObjectBase<FriendManager>.Instance._RecommendFriendList.GetList(FriendListBase.SortType.None);
			break;
		}
			
		// N0 writes the count as a whole number with group separators, followed by the localized
		// suffix.
		sb.Append(_searchFriendList.Count.ToString("N0"));
		sb.Append(_baseString);
		
		_txtFriendValue.Text = sb.ToString();
		sb.Length = 0;
		
		// Ceiling division. With 25 results and 10 slots, 25 % 10 = 5, so _maxPage = 2 + 1 = 3; an
		// empty list still counts as one page.
		_maxPage = _searchFriendList.Count % _parent._maxSlotCount == 0 ? _searchFriendList.Count / _parent._maxSlotCount : (_searchFriendList.Count / _parent._maxSlotCount) + 1;
		if(_maxPage == 0)
			_maxPage = 1;
		
		// Items on the current page, capped at the slot count: page 3 of 25 results with 10 slots
		// gives 25 - 20 = 5.
		_remainCount = _parent._maxSlotCount <= (_searchFriendList.Count - ((_pageNum - 1) * _parent._maxSlotCount))
						? _parent._maxSlotCount : (_searchFriendList.Count - ((_pageNum - 1) * _parent._maxSlotCount));
		
		// Slots are filled in a coroutine, so the page text and the items update only after the
		// end of the current frame.
		StartCoroutine(SetPageSlot());
	}
	
	public IEnumerator SetPageSlot()
	{
		// Slot objects are reused across pages; only the difference in count is added or removed.
		int scrollCount = _scrList.Count;

		if (_remainCount != scrollCount)
		{
			if (_remainCount > scrollCount)
			{
				for (int j = 0; j < _remainCount - scrollCount; j++)
				{
					UIFriendListSlotRoot slotRoot = UIFriendListSlotRoot.Create(_scrList);
					UIFriendListSlotBase itemSlot = null;
				
					itemSlot = slotRoot._itemSlot;
					
					if (itemSlot == null)
					{
						slotRoot = UIFriendListSlotRoot.Create(_scrList);
						itemSlot = slotRoot._itemSlot;
					}
				}
			}
			else if (_remainCount < scrollCount)
			{
				// Removes items from the front until the list holds _remainCount items, stopping
				// if the list becomes empty.
				while(_remainCount < _scrList.Count && _scrList.Count > 0)
				{
					_scrList.RemoveItem(0, true);
				}
			}
		}

		// Slots are filled only after the end of the frame in which they were added or removed.
		yield return new WaitForEndOfFrame();
		
		for (int i = 0; i < _remainCount; i++)
		{
			// Item index = slots per page * (page - 1) + i, e.g. page 2 with 10 slots fills items
			// 10 to 19.
			_scrList.GetItem(i).gameObject.GetComponent<UIFriendListSlotRoot>()._itemSlot.InsertItem(_searchFriendList[(_parent._maxSlotCount * (_pageNum - 1)) + i], _parent._curState);
		}
		
		SetPageNumText();
		
		SetScrollListText();
	}
	
	public void SetPageNumText()
	{
		StringBuilder sb = new StringBuilder();
		
		sb.Append(_pageNum);
		sb.Append(" / ");
		sb.Append(_maxPage);
		
		_txtPage.Text = sb.ToString();
		sb.Length = 0;
	}
	
	public void SetScrollListText()
	{
		// The empty-list hint is shown only when no slot exists.
		if(_scrList.Count > 0)
		{
			_txtEmptyList.Text = string.Empty;
		}
		else
		{
			_txtEmptyList.Text = LocalizationUtil.GetMent(920215605);
		}
	}
	#endregion
	
	#region Find Friend
	public void CreateFriendFindImg()
	{
		if (_imgFind == null)
		{
			// The search box is created once and kept; later calls only rebind its children,
			// delegates and texts.
			_imgFind = UIContainerRoot.CreateChild<PackedSprite>(transform, 567749, "UIImgFriendFind",
				new Vector3(-595, 255, -20));
		}
		
		if (_imgFind != null)
		{
			_txtFind = UIContainerRoot.FindChildComponent<SpriteText>(_imgFind.transform, "_txtFind");
			_btnFriendFindBg = UIContainerRoot.FindChildComponent<BTButton>(_txtFind.transform, "_btnFriendFindBg");
			_tefFriendFind = UIContainerRoot.FindChildComponent<UITextField>(_btnFriendFindBg.transform, "_tefFriendFind");
			_txtFriendFind = UIContainerRoot.FindChildComponent<SpriteText>(_tefFriendFind.transform, "_txtFriendFind");
			
			_tefFriendFind.SetCommitDelegate(OnCommitFriendFind);	
			_tefFriendFind.SetInputDelegate(OnClickFriendFind);
		}
		
		if (_txtFind != null)
		{
			_txtFind.Text = LocalizationUtil.GetMent(920215601);
			_txtFriendFind.Text = _findString;
			
			// Puts the input box to the right of the label at label width plus half the box width
			// (its centre) plus a 10-unit gap.
			_btnFriendFindBg.transform.localPosition = new Vector3((_txtFind.TotalWidth + (_btnFriendFindBg.width * 0.5f)) + 10f, 0f, -10f);
		}
	}
		
	void OnClickFriendFind(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			
			// A tap clears both the field and its display text, so the prompt text goes away.
			_tefFriendFind.Text = string.Empty;
			_txtFriendFind.Text = string.Empty;
		}
	}
	
	void OnCommitFriendFind(IKeyFocusable field)
	{
		// An empty commit restores the prompt. A length of 1, or of 16 or more, raises the length
		// popup, so only names of 2 to 15 characters reach the server.
		if( string.IsNullOrEmpty(_txtFriendFind.Text) )
		{
			_txtFriendFind.Text = _findString;
		}
		else if( _txtFriendFind.Text.Length <= 1 || _txtFriendFind.Text.Length >= 16 )
		{
			UISystemPopUp.Show(new SystemPopupInfo(920815602, null, UISystemPopUp.ButtonTextCode.OK), false);
		}
		else if(IsValidCharacterName(_txtFriendFind.Text) == false)
		{
			UISystemPopUp.Show(new SystemPopupInfo(920815601, null, UISystemPopUp.ButtonTextCode.OK), false);
		}
		else
		{
			// On success the page is reset to 1 and the search list is reloaded; on failure
			// nothing changes.
			ProtocolManager.Instance.friendProtocol.RequestFindFriend(_txtFriendFind.Text,
				(bool isSuccess) =>
			{
				if(isSuccess)
				{
					ReSetup();
					SetPage(SetPageType.FriendFind);					
				}
			});
		}
	}
	
	/// <summary>
	/// Returns false for null, empty or whitespace-only names. After Trim any remaining text is
	/// non-empty, since replacing spaces with '\0' keeps the length.
	/// </summary>
	private bool IsValidCharacterName(string characterName)
	{
		if( !string.IsNullOrEmpty(characterName) )
		{
			string inputName = characterName.Trim();
			inputName = inputName.Replace(' ', '\0').ToLower();
			
			return !string.IsNullOrEmpty(inputName);
		}
		
		return false;
	}
	#endregion
	
	/// <summary>
	/// Resets the page to 1 and shows zero results; the scroll list itself is not cleared here.
	/// </summary>
	public void ReSetup()
	{
		_pageNum = 1;
		_txtPage.Text = "1 / 1";
		
		StringBuilder sb = new StringBuilder();
		sb.Append("0");
		sb.Append(_baseString);
				
		_txtFriendValue.Text = sb.ToString();
		sb.Length = 0;
	}
	
	/// <summary>
	/// Clears both result lists in FriendManager and restores the prompt; the slots already shown
	/// stay until the next SetPage.
	/// </summary>
	public void Reset()
	{
		SingletonGameObjectBase<FriendManager>.Instance._SearchCharacterList.ClearList();
		SingletonGameObjectBase<FriendManager>.Instance._RecommendFriendList.ClearList();
		
		if (_txtFriendFind != null)
		{
			_txtFriendFind.Text = _findString;
		}
	}
	
	public override void Refresh ()
	{
		// An inactive panel skips the refresh, and _isRefresh is not set here.
		if (gameObject.activeInHierarchy)
		{
			ReSetup();
			SetPage(SetPageType.FriendFind);
		}
	}
	
	protected override void OnClickLeft(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow);
			
			// Going below page 1 puts it back to 1 without reloading.
			_pageNum--;
			if(_pageNum > 0)
			{
				SetPage(SetPageType.FriendFind);
			}
			else
			{
				_pageNum = 1;
			}
		}
	}
	
	protected override void OnClickRight(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow);
			
			// Going past the last page clamps back to it without reloading.
			_pageNum++;
			if(_pageNum > _maxPage)
			{
				_pageNum = _maxPage;
			}
			else
			{
				SetPage(SetPageType.FriendFind);
			}
		}
	}
}
