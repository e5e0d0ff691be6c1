/*
 * Lists the boss raid seasons read from the data table in a scroll list, one slot per season code,
 * and scrolls to a requested season. Create runs Setup, which builds the title bar once, loads the
 * season codes, fills the slots, scrolls and opens. Back input closes it, and closing destroys the
 * container.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;

public class UIRaidList : UIContainerBase
{
	protected BTButton _btnOutBg;
	protected BTButton _btnInBg;
	protected UIScrollList _scrList;

	public int _SeasonCode;

	protected UICommonBase _uiTitle;
	protected List<int> _SeasonList;

	public static string GetDefaultName()
	{
		return "UIRaidList";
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
		UIControlManager.Instance.DestroyUIContainer(_name);
	}

	public static UIRaidList Create(int seasonCode = 0)
	{
		UIRaidList newContainer = Create<UIRaidList>(GetDefaultName(), 4317);
		newContainer.Setup(seasonCode);
		return newContainer;
	}

	protected override void SetChild()
	{
		base.SetChild();
		_btnOutBg = FindChildComponent<BTButton>(transform, "_btnOutBg");
		_btnInBg = FindChildComponent<BTButton>(_btnOutBg.transform, "_btnInBg");
		_scrList = FindChildComponent<UIScrollList>(_btnInBg.transform, "_scrList");
	}

	public void Setup(int seasonCode)
	{

		if (_uiTitle == null)
		{
			_uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIRaidList,
			            UIConstants.Property.None, UIConstants.Property.None, UIConstants.Property.None,
			            UIConstants.Property.None, null);
		}

		_SeasonList = OBTARIX.DataTable.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.ModeBossRaidSeason), 101);

		_SeasonCode = seasonCode;
		CreateSlots();
		ScrollSlot();
		
		Open();
	}

	public void CreateSlots()
	{
		if (_SeasonList != null && _SeasonList.Count > 0)
		{
			int max = _SeasonList.Count;
			for (int i = 0; i < max; i++)
			{
				UIRaidListSlotRoot root = UIRaidListSlotRoot.Create(_scrList);
				UIRaidListSlotBase uiItem = root._itemSlot;

				// When the first root yields no item slot, one more root is created and its slot
				// is used instead.
				if (uiItem == null)
				{
					root = UIRaidListSlotRoot.Create(_scrList);
					uiItem = root._itemSlot;
				}

				int seasonCode = _SeasonList[i];
				// The craft flag is true only when craft_open equals exactly 1.
				bool openCraft = (int)OBTARIX.DataTable.Instance.GetData(seasonCode, "craft_open") == 1 ? true : false;

				uiItem.InsertItem(seasonCode, openCraft);
			}
		}
	}

	public void ScrollSlot()
	{
		// 스크롤위치 시즌코드
		int index = 0;
		if (_SeasonList != null && _SeasonList.Count > 0)
		{
			int max = _SeasonList.Count;
			for (int i = 0; i < max; i++)
			{
				if (_SeasonList[i] == _SeasonCode)
				{
					index = i;
					break;
				}
			}
		}

		// Index stays 0 both when the season is first and when it is not found, such as the
		// default seasonCode 0, and in both cases no scroll happens. For seasons [a, b, c] and
		// _SeasonCode c, index is 2 and the list scrolls to item 2.
		if (index != 0)
		{
			_scrList.ScrollToItem(index);
		}		
	}
}
