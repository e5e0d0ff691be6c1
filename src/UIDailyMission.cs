/*
 * Shows the daily mission list. Setup creates the title bar and the completion button once, asks
 * DailyInitManager whether to refresh, fills the list on success and opens. Missions whose check
 * type is 50 are kept out of the rows and passed to the completion button together with the count
 * of the rest. Refresh reinserts data into existing rows when visible, and otherwise defers to
 * OnEnable through _isRefresh.
 */
using UnityEngine;
using OBTARIX;
using System.Linq;
using System.Collections.Generic;

public class UIDailyMission : UIContainerBase
{
	#region Enum
	public enum DailyMissionState
	{
		Progress,
		Move,
		Reward,
		Got,
	}
	#endregion
	#region Fields
	protected BTButton _btnOutBg;
	protected BTButton _btnInBg;
	protected BTButton _btnInTopBg;
	protected UICommonBase _uiTitle;
	protected UIScrollList _scrollList;
	protected UIBtnDailyCompleteMission _completeMission;
	/// <summary>
	/// Set when Refresh runs while hidden; OnEnable clears it and refreshes.
	/// </summary>
	protected bool _isRefresh = false;
	#endregion

	#region Methods
	public static string GetDefaultName()
	{
		return "UIDailyMission";
	}

	public static UIDailyMission Create()
	{
		UIDailyMission ui = UIDailyMission.Create<UIDailyMission>(GetDefaultName(), 567786, false, null);
		ui.Setup();

		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		Close();
	}
	#region UI Life Cycle
	/// <summary>
	/// Resets the manager's daily reward count to 0 as the screen wakes.
	/// </summary>
	protected override void _Awake()
	{
		BackStepUI();
		AchievementManager.Instance.SetDailyMissionRewardCount(0);
	}

	#endregion
	protected override void CloseProccess()
	{
		if(_uiTitle != null)
		{
			_uiTitle.Close();
		}

		UIControlManager.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnOutBg = FindChildComponent<BTButton>(transform, "_btnOutBg");
		_btnInBg = FindChildComponent<BTButton>(_btnOutBg.transform, "_btnInBg");
		_btnInTopBg = FindChildComponent<BTButton>(_btnOutBg.transform, "_btnInTopBg");
		_scrollList = FindChildComponent<UIScrollList>(_btnInBg.transform, "_scrollList");
	}

	public void Setup()
	{
		if(_uiTitle == null)
		{
			_uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIDailyMission, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.Stamina, UIConstants.Property.None, null);
		}

		if (_completeMission == null)
		{
			_completeMission = UIBtnDailyCompleteMission.Create(_btnInTopBg.transform, new Vector3(0f, 2f, -10f));
		}

		DailyInitManager.Instance.CheckRefreshUI(GetDefaultName() , (bool isSuccess) =>
		{
			if (isSuccess)
			{
				InformSetup();
			}
		});

		Open();
	}

	public void InformSetup()
	{
		List<AchievementInfo> missionInfoList = AchievementManager.Instance.GetAchieveList(AchieveCategoryType.Daily);

		AchievementInfo achieveAll = missionInfoList.Find(x => x._AchievementTableInfo._AchieveCheckType == 50);
		missionInfoList.RemoveAll(x => x._AchievementTableInfo._AchieveCheckType == 50);

		int count = missionInfoList.Count;

		// Rows hold three missions each. For example, 7 missions give (6 / 3) + 1 = 3 rows, and 0
		// missions give (-1 / 3) + 1 = 1 row, since integer division truncates toward zero.
		for (int i = 0, max = ((count - 1) / 3) + 1; i < max; i++)
		{
			UIDailyListSlotRoot ui = UIDailyListSlotRoot.Create(_scrollList);
			UIDailyListSlotBase slot = ui._itemSlot;
			// If the new root has no slot, a second root is created and its slot refreshed before
			// use.
			if (slot == null)
			{
				ui = UIDailyListSlotRoot.Create(_scrollList);
				slot = ui._itemSlot;
				slot.Refresh();
			}

			slot.InsertItem(i);
		}

		_completeMission.Setup(achieveAll, missionInfoList.Count);
	}

	void OnEnable()
	{
		if(_isRefresh)
		{
			_isRefresh = false;
			Refresh();
		}
	}

	public override void Refresh()
	{
		if(transform.gameObject.activeInHierarchy)
		{
			List<AchievementInfo> missionInfoList = AchievementManager.Instance.GetAchieveList(AchieveCategoryType.Daily);
			AchievementInfo achieveAll = missionInfoList.Find(x => x._AchievementTableInfo._AchieveCheckType == 50);

			missionInfoList.RemoveAll(x => x._AchievementTableInfo._AchieveCheckType == 50);

			int count = missionInfoList.Count;

			for (int i = 0, max = ((count - 1) / 3) + 1; i < max; i++)
			{
				// Stops at the first missing row; this method never creates rows and skips the
				// completion button update on that path.
				if (_scrollList.GetItem(i) == null)
				{
					return;
				}

				UIDailyListSlotRoot ui = _scrollList.GetItem(i).gameObject.GetComponent < UIDailyListSlotRoot>();
				if (ui != null)
				{
					ui._itemSlot.InsertItem(i);
				}
			}

			_completeMission.Setup(achieveAll, missionInfoList.Count);
		}
		else
		{
			_isRefresh = true;
		}

		// The title bar properties are refreshed whether or not the list refresh was deferred.
		if (_uiTitle != null)
		{
			_uiTitle.RefreshProperty();
		}
	}
	#endregion
}
