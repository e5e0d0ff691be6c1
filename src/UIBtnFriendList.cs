/*
 * Friend list tab: shows the player's friends sorted by name, their count against the friend
 * limit, and a send-all button. It loads the same prefab resource as the search tab and adds this
 * component. Setup sets the texts, creates the send-all button once and calls SetPage. SetPage
 * works out pages like the search tab but clamps the current page to the last one, then refills
 * the reused scroll slots in SetPageSlot. Refresh reloads while the panel is active and otherwise
 * sets _isRefresh, so the base OnEnable reloads it later. SendCoin updates one friend in
 * FriendManager and in any visible slot that shows that friend.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class UIBtnFriendList : UIBtnFriendBase 
{
	protected UIButton 			_btnFriendSendAll;
	protected SpriteText 		_txtSendAll;
	
	protected List<FriendInfo>		_myFriendList;
	
	#region Create
	public static UIBtnFriendList Create(UIFriend parent, Transform target)
	{
		GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351021, null, true) as GameObject;
		UIBtnFriendList friend = prefab.AddComponent<UIBtnFriendList>();
		friend.Setup(parent, target);
		
		return friend;
	}
	
	public void Setup(UIFriend parent, Transform target)
	{
		name = "UIBtnFriendList";
		
		transform.parent = target;
		transform.localScale = Vector3.one;
		transform.localPosition = new Vector3(0f, 0f, -500f);
		
		_target = target;
		_parent = parent;
		
		_txtTip.Text = LocalizationUtil.GetMent(920215401);
		_txtFriend.Text = LocalizationUtil.GetMent(920215402);
		
		if (_btnFriendSendAll == null)
		{
			CreateBtnSendAll();
		}
		
		SetPage();
	}
	#endregion
	
	#region Page
	public void SetPage()
	{
		StringBuilder sb = new StringBuilder();
		
		_myFriendList = SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.GetList(FriendListBase.SortType.Name);
		
		sb.Append(_myFriendList.Count);
		sb.Append(" / ");
		sb.Append(SingletonGameObjectBase<FriendManager>.Instance._MaxFriendCount);
		
		_txtFriendValue.Text = sb.ToString();
		sb.Length = 0;
		
		// Same ceiling division as the search tab. The clamp below keeps the page valid when the
		// list shrinks, e.g. page 3 becomes page 2 when friends drop to 15 with 10 slots.
		_maxPage = _myFriendList.Count % _parent._maxSlotCount == 0 ? _myFriendList.Count / _parent._maxSlotCount : (_myFriendList.Count / _parent._maxSlotCount) + 1;
		if(_maxPage == 0)
			_maxPage = 1;
		if(_pageNum > _maxPage)
			_pageNum = _maxPage;
		
		// E.g. page 2 of 15 friends with 10 slots gives 15 - 10 = 5 items.
		_remainCount = _parent._maxSlotCount <= (_myFriendList.Count - ((_pageNum - 1) * _parent._maxSlotCount))
						? _parent._maxSlotCount : (_myFriendList.Count - ((_pageNum - 1) * _parent._maxSlotCount));
		// While the component is disabled, the counts and page are updated but the slots are not
		// refilled.
		if(enabled)
			StartCoroutine(SetPageSlot());
	}
	
	public IEnumerator SetPageSlot()
	{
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
				// Removes from the front until the count matches.
				while(_remainCount != _scrList.Count)
				{
					_scrList.RemoveItem(0, true);
				}
			}
		}

		yield return new WaitForEndOfFrame();
		
		for (int i = 0; i < _remainCount; i++)
		{
			// Item index = slots per page * (page - 1) + i, so page 2 with 10 slots shows friends
			// 10 to 19.
			_scrList.GetItem(i).gameObject.GetComponent<UIFriendListSlotRoot>()._itemSlot.InsertItem(_myFriendList[(_parent._maxSlotCount * (_pageNum - 1)) + i], _parent._curState);
		}
		
		StringBuilder sb = new StringBuilder();
		
		sb.Append(_pageNum);
		sb.Append(" / ");
		sb.Append(_maxPage);
		
		_txtPage.Text = sb.ToString();
		sb.Length = 0;
		
		// The empty-list hint uses the friend list's own localized text.
		if(_scrList.Count > 0)
		{
			_txtEmptyList.Text = string.Empty;
		}
		else
		{
			_txtEmptyList.Text = LocalizationUtil.GetMent(920215404);
		}
	}
	#endregion
	
	#region OnTouch Left & Right
	protected override void OnClickLeft(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow);
			
			_pageNum--;
			if(_pageNum > 0)
			{
				SetPage();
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
			
			_pageNum++;
			if(_pageNum > _maxPage)
			{
				_pageNum = _maxPage;
			}
			else
			{
				SetPage();
			}
		}
	}
	#endregion
	
	#region Refresh
	public override void Refresh ()
	{
		if (gameObject.activeInHierarchy)
		{
			SetPage();
		}
		else
		{
			_isRefresh = true;
		}
	}
	#endregion
	
	#region Send Friend
	public void SendCoin(FriendInfo targetFriend)
	{
		// The manager's list is updated first. Each visible slot whose friend has the same
		// character sequence then takes the new info and rebuilds its button state.
		SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.UpdateList(targetFriend);
		
		for(int i=0; i<_scrList.Count; ++i)
		{
			UIFriendListSlotRoot slotRoot = _scrList.GetItem(i).gameObject.GetComponent<UIFriendListSlotRoot>();
			
			if(slotRoot._itemSlot._curFriend._CharSeq == targetFriend._CharSeq)
			{
				slotRoot._itemSlot._curFriend = targetFriend;
				slotRoot._itemSlot.ResetBtnState();
				slotRoot._itemSlot.SetBtnState();
			}
		}
	}
	#endregion
	
	#region Send All
	public void CreateBtnSendAll()
	{
		if (_btnFriendSendAll == null)
		{
			// The button is created only when it is missing.
			_btnFriendSendAll = UIContainerRoot.CreateChild<UIButton>(_btnBg.transform, 567776, "UIBtnFriendSendAll", new Vector3(500, -210, -10));
		}
		
		if (_btnFriendSendAll != null)
		{
			_btnFriendSendAll.SetInputDelegate(OnClickSendAll);
			
			_txtSendAll = UIContainerRoot.FindChildComponent<SpriteText>(_btnFriendSendAll.transform, "_txtSendAll");
			_txtSendAll.Text = LocalizationUtil.GetMent(920215015);
		}
	}
	
	protected void OnClickSendAll(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			
			// Send-all runs only from the popup's confirm callback; no action is passed for the
			// other button.
			UISystemPopUp.Show(new SystemPopupInfo(
				920815019,
				() =>{SingletonGameObjectBase<FriendManager>.Instance.SendStaminaAll();}, 
				null,
				UISystemPopUp.ButtonTextCode.OK,
				UISystemPopUp.ButtonTextCode.Cancel),
				false);
			
			
		}
	}
	#endregion
}
