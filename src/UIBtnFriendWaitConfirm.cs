/*
 * Shows one page of pending friend confirmations. SetPage re-reads the waiting list from
 * FriendManager, sorted by name, and writes the count over a fixed 30. It then works out the page
 * count and how many entries the current page holds, and starts SetPageSlot. That coroutine grows
 * or shrinks the scroll list to that number of slots, waits for the end of the frame and fills
 * each slot from the page's slice of the list. The arrow handlers move _pageNum and redraw only
 * when the page really changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using System.Text;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIBtnFriendWaitConfirm : UIBtnFriendBase
{
	protected List<FriendInfo> _waitFriendList;

	public UIBtnFriendWaitConfirm()
		: base()
	{ }

	public static UIBtnFriendWaitConfirm Create(UIFriend parent, Transform target)
	{
		GameObject resObj = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351021) as GameObject;
		UIBtnFriendWaitConfirm newbtn = resObj.AddComponent<UIBtnFriendWaitConfirm>();
		newbtn.Setup(parent, target);

		return newbtn;
	}

	public void Setup(UIFriend parent, Transform target)
	{
		this.name = "UIBtnFriendWaitConfirm";
		transform.parent = target;
		transform.localScale = new Vector3(1f, 1f, 1f);
		transform.localPosition = new Vector3(0f, 0f, -500f);
		_target = target;
		_parent = parent;
		_txtTip.Text = String.Empty;
		_txtFriend.Text = LocalizationUtil.GetMent(920215501);
		SetPage();
	}

	public void SetPage()
	{
		StringBuilder sb = new StringBuilder();

		#region Count
		_waitFriendList = SingletonGameObjectBase<FriendManager>.Instance._WaitConfirmFirendList.GetList(FriendListBase.SortType.Name);
		sb.Append(_waitFriendList.Count);
		sb.Append(" / 30");
		_txtFriendValue.Text = sb.ToString();

		sb.Length = 0;
		#endregion Count

		// The page count is the ceiling of entries over slots per page, e.g. 31 entries with 10
		// slots gives 4 pages. An empty list still counts as one page, and a page past the end is
		// pulled back to the last page.
		_maxPage = (_waitFriendList.Count % _parent._maxSlotCount == 0) ? _waitFriendList.Count / _parent._maxSlotCount : _waitFriendList.Count / _parent._maxSlotCount + 1;
		if (_maxPage == 0)
		{
			_maxPage = 1;
		}
		if (_pageNum > _maxPage)
		{
			_pageNum = _maxPage;
		}
		// Entries on the current page are the smaller of the slot count and what is left after the
		// earlier pages, so page 4 in the example holds 31 - 30 = 1 and an empty list holds 0.
		_remainCount = (_parent._maxSlotCount > ((_waitFriendList.Count) - (_pageNum - 1) * _parent._maxSlotCount)) ? ((_waitFriendList.Count) - (_pageNum - 1) * _parent._maxSlotCount) : _parent._maxSlotCount;

		StartCoroutine(SetPageSlot());
	}

	public IEnumerator SetPageSlot()
	{
		int scrollCount = _scrList.Count;
		if (_remainCount != scrollCount)
		{
			if (_remainCount > scrollCount)
			{
				for (int i = 0; i < _remainCount - scrollCount; i++)
				{
					UIFriendListSlotRoot slotRoot = UIFriendListSlotRoot.Create(_scrList);
					UIFriendListSlotBase slotBase = null;
					slotBase = slotRoot._itemSlot;
					if (slotBase == null)
					{
						slotRoot = UIFriendListSlotRoot.Create(_scrList);
						slotBase = slotRoot._itemSlot;
					}
				}
			}
			else if (_remainCount < scrollCount)
			{
				// Surplus slots are removed from the front, one at a time, until the list length
				// matches.
				while (_remainCount != _scrList.Count)
				{
					_scrList.RemoveItem(0, true);
				}
			}
		}

		yield return new WaitForEndOfFrame();

		for (int i = 0; i < _remainCount; i++)
		{
			// The entry index is slots per page times earlier pages plus i, e.g. 10 * 3 + 0 = 30
			// for the first slot on page 4.
			_scrList.GetItem(i).gameObject.GetComponent<UIFriendListSlotRoot>()._itemSlot.InsertItem(_waitFriendList[_parent._maxSlotCount * (_pageNum - 1) + i], _parent._curState);
		}

		StringBuilder sb = new StringBuilder();
		sb.Append(_pageNum);
		sb.Append(" / ");
		sb.Append(_maxPage);

		_txtPage.Text = sb.ToString();

		sb.Length = 0;

		if (_scrList.Count > 0)
		{
			_txtEmptyList.Text = String.Empty;
		}
		else
		{
			_txtEmptyList.Text = LocalizationUtil.GetMent(920215504);
		}
	}

	protected override void OnClickLeft(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayUISound(UIConstants.UISound.button_arrow);
			_pageNum--;

			// Stepping below page 1 is undone without a redraw.
			if (_pageNum > 0)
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
			PlayUISound(UIConstants.UISound.button_arrow);
			_pageNum++;

			// Stepping past the last page is clamped without a redraw; only a real page change
			// calls SetPage.
			if (_pageNum > _maxPage)
			{
				_pageNum = _maxPage;
			}
			else
			{
				SetPage();
			}
		}
	}

	public override void Refresh()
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
}
