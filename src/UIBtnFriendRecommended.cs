/*
 * Shows the friend-recommendation panel: a scroll list of recommendation slots, a count line, and
 * a button that asks the server to check recommendations. Create builds the child object and calls
 * Setup. Setup fills the fixed texts and requests recommend info; on success it fills the count
 * and the slots. The static Call* helpers look up the friend UI through UIControlManager and
 * forward to whichever UIBtnFriendRecommended it holds, so server callbacks act on that instance.
 * Refresh is deferred through _isRefresh while the panel is inactive and replayed in OnEnable.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIBtnFriendRecommended : UIContainerRoot
{
	protected BTButton _btnBg;
	protected UIScrollList _scrList;
	protected BTButton _btnCountBg;
	protected SpriteText _txtCount;
	protected SpriteText _txtCountValue;
	protected SpriteText _txtTip1;
	protected SpriteText _txtTip2;
	protected BTButton _btnExplainBg;
	protected SpriteText _txtExplain;
	protected SpriteText _txtExplainValue;
	protected UIButton _btnRecommend;
	protected SpriteText _txtRecommend;

	/// <summary>
	/// Set by Refresh when the panel is inactive in the hierarchy, so that OnEnable runs the
	/// refresh once the panel becomes active again.
	/// </summary>
	public bool _isRefresh = false;

	public static string GetDefaultName()
	{
		return "UIBtnFriendRecommended";
	}

	public UIBtnFriendRecommended()
		: base()
	{ }

	public static UIBtnFriendRecommended Create(UIFriend uiParent, Transform parent)
	{
		UIBtnFriendRecommended ui = CreateChild<UIBtnFriendRecommended>(parent, 4010, GetDefaultName(), new Vector3(0f, 0f, -500f));
		ui.Setup();

		return ui;
	}

    protected void Awake()
    {
        SetChild();
    }

	/// <summary>
	/// Nested lookups need their parent widget first, so _btnBg, _btnCountBg and _btnExplainBg must
	/// be found before their children; the recommend button is wired to OnClickRecommend here.
	/// </summary>
	protected void SetChild()
	{
		_btnBg = FindChildComponent<BTButton>(transform, "_btnBg");

		_scrList = FindChildComponent<UIScrollList>(_btnBg.transform, "_scrList");
		
		_btnCountBg = FindChildComponent<BTButton>(_btnBg.transform, "_btnCountBg");
		_txtCount = FindChildComponent<SpriteText>(_btnCountBg.transform, "_txtCount");
		_txtCountValue = FindChildComponent<SpriteText>(_btnCountBg.transform, "_txtCountValue");

		_txtTip1 = FindChildComponent<SpriteText>(_btnBg.transform, "_txtTip1");

		_btnExplainBg = FindChildComponent<BTButton>(_btnBg.transform, "_btnExplainBg");
		_txtExplain = FindChildComponent<SpriteText>(_btnExplainBg.transform, "_txtExplain");
		_txtExplainValue = FindChildComponent<SpriteText>(_btnExplainBg.transform, "_txtExplainValue");

		_txtTip2 = FindChildComponent<SpriteText>(_btnBg.transform, "_txtTip2");

		_btnRecommend = AddInputDelegate<UIButton>(_btnBg.transform, "_btnRecommend", OnClickRecommend);
		_txtRecommend = FindChildComponent<SpriteText>(_btnRecommend.transform, "_txtRecommend");
	}

	public void Setup()
	{
		// Texts need no server data, so they are set before the request; this relies on SetChild
		// having already filled the widget fields.
		SetText();

		ProtocolManager.Instance.characterProtocol.RequestInformRecommend(delegate(bool bSuccess)
		{
			if (bSuccess)
			{
				// On success the count comes from the cached user info and then slots are built;
				// on failure nothing here is updated.
				CallChangeRecommendCount(SingletonBase<GameInfo>.Instance._userInfo._TotalRecommend);
				CallCreateRecommendSlot();
			}
		});
	}

	public void SetText()
	{
		_txtTip1.Text = LocalizationUtil.GetMent(920215101);
		_txtCount.Text = LocalizationUtil.GetMent(920215102);
		_txtExplain.Text = LocalizationUtil.GetMent(920215104);
		_txtExplainValue.Text = LocalizationUtil.GetMent(920215105);
		_txtTip2.Text = LocalizationUtil.GetMent(920215107);
		_txtRecommend.Text = LocalizationUtil.GetMent(920215109);
	}

	public static void CallCreateRecommendSlot()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIFriend.GetDefaultName()))
		{
			UIFriend friendUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIFriend.GetDefaultName()) as UIFriend;
			if (friendUI != null && friendUI._btnFriendRecommended != null)
			{
				friendUI._btnFriendRecommended.CreateRecommendSlot();
			}
		}
	}

	public void CreateRecommendSlot()
	{
		// One new slot is created per code from GetRecommendList, and each slot receives the code
		// together with its list index.
		List<int> recommendInform = GetRecommendList();
		for (int i = 0; i < recommendInform.Count; i++)
		{
			UIFriendRecommendedSlotRoot slotRoot = UIFriendRecommendedSlotRoot.Create(_scrList);
			UIFriendRecommendedSlotBase slotBase = slotRoot._itemSlot;
			if (slotRoot == null)
			{
				slotRoot = UIFriendRecommendedSlotRoot.Create(_scrList);
				slotBase = slotRoot._itemSlot;
			}
			slotBase.InsertItem(recommendInform[i], i);
		}
	}

	public List<int> GetRecommendList()
	{
		List<int> retList = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(920, 215);
		// Keeps only codes whose decimal text has the character '2' at index 6, the seventh digit.
		// Walking backwards lets RemoveAt shorten the list without skipping the entry that slides
		// into the removed position.
		for (int i = retList.Count - 1; i >= 0; i--)
		{
			if (retList[i].ToString().Substring(6, 1) != "2")
			{
				retList.RemoveAt(i);
			}
		}

		return retList;
	}

	public static void CallChangeRecommendCount(int count)
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIFriend.GetDefaultName()))
		{
			UIFriend friendUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIFriend.GetDefaultName()) as UIFriend;
			if (friendUI != null && friendUI._btnFriendRecommended != null)
			{
				friendUI._btnFriendRecommended.ChangeRecommendCount(count);
			}
		}
	}

	public void ChangeRecommendCount(int count)
	{
		// N0 groups the digits, so 1234 becomes 1,234 under an English culture. The localized
		// template and the count go through Constants.StringReplace, and that result goes through
		// Constants.FontReplace with the white colour tag.
		Constants.StringReplace strReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920215103), new string[] { count.ToString("N0") });
		Constants.FontReplace fontReplace = new Constants.FontReplace(strReplace._NewText, "[#FFFFFF]");
		_txtCountValue.Text = fontReplace._NewText;
	}

	public override void Refresh()
	{
		// An active panel re-requests recommend info and then only resets slot button states; it
		// does not rebuild the slots.
		if (gameObject.activeInHierarchy)
		{
			ProtocolManager.Instance.characterProtocol.RequestInformRecommend(delegate(bool bSuccess)
			{
				if (bSuccess)
				{
					CallResetSlot();
				}
			});
		}
		else
		{
			_isRefresh = true;
		}
	}

	protected void OnEnable()
	{
		if (_isRefresh == true)
		{
			// Refresh runs while the object is active, so it takes the request path and does not
			// set the flag again; the flag is then cleared.
			Refresh();
			_isRefresh = false;
		}
	}

	public static void CallResetSlot()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIFriend.GetDefaultName()))
		{
			UIFriend friendUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIFriend.GetDefaultName()) as UIFriend;
			if (friendUI != null && friendUI._btnFriendRecommended != null)
			{
				friendUI._btnFriendRecommended.ResetSlot();
			}
		}
	}

	public void ResetSlot()
	{
		for (int i = 0; i < _scrList.Count; i++)
		{
			// Items without a UIFriendRecommendedSlotRoot are skipped; for the others
			// ResetBtnState runs before SetBtnState.
			UIFriendRecommendedSlotRoot slotRoot = _scrList.GetItem(i).gameObject.GetComponent<UIFriendRecommendedSlotRoot>();
			if (slotRoot != null)
			{
				slotRoot._itemSlot.ResetBtnState();
				slotRoot._itemSlot.SetBtnState();
			}
		}
	}

	protected void OnClickRecommend(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// A tap releases other pointer targets, plays click feedback and sends the check with
			// a null callback, so nothing on this panel changes as a direct result of the click.
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.select_basic);

            ProtocolManager.Instance.characterProtocol.RequestCheckRecommend(null);
		}
	}
}
