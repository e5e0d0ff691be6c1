/*
 * A scroll-list row that shows up to three daily achievements. Initialize takes the daily
 * achievement list, drops entries whose check type is 50, and sorts the rest with SortCode. It
 * then fills buttons UIBtnDailyMission1 to 3 with the slice that starts at _index * 3. The buttons
 * are found by name once, cached in _dailyMissionList, and reused on later calls. The slot prefab
 * comes from PrefabPoolManager and goes back to it in DetachChildObject.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

public class UIDailyListSlotBase : UILItemChildContainerBase
{
	#region Method
	public UIDailyListSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
		: base(name, itemRoot, position)
	{
	}

	/// <summary>
	/// When _uiRoot was never bound, it is looked up on the child so the instance can still go back
	/// to the pool under its type name.
	/// </summary>
	protected override void DetachChildObject()
	{
		if (_uiRoot == null)
		{
			_uiRoot = _child.GetComponent<UIDailyListSlot>();
		}

		if (_uiRoot != null)
		{ 
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIDailyListSlot).ToString(), _uiRoot);
			_uiRoot.TryUnloadPathKey();
		}
	}

	protected override int GetChildObjectPathKey()
	{
		return UIDailyListSlot.GetPrefabPathKey();
	}

	protected override GameObject GetChildResource()
	{
		UIDailyListSlot groupUIRoot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIDailyListSlot).ToString()) as UIDailyListSlot;
		
		return groupUIRoot == null ? null : groupUIRoot.gameObject;
	}

	protected override void SetChildObject()
	{
		if (_child == null)
		{
			return;			
		}

		_uiRoot = _child.GetComponent<UIDailyListSlot>();
		_btn = UIContainerRoot.FindChildComponent<BTButton>(_child.transform, "_btn");
	}

	protected override void Initialize()
	{
		List<AchievementInfo> tmpAchive = SingletonGameObjectBase<AchievementManager>.Instance.GetAchieveList(AchieveCategoryType.Daily);
		// Filtering happens before slicing, so row indexes count only the entries that remain.
		tmpAchive.RemoveAll(x => x._AchievementTableInfo._AchieveCheckType == 50);
		tmpAchive.Sort(new SortCode());

		// Row _index covers entries [_index * 3, _index * 3 + 3); for example, _index 2 covers
		// entries 6, 7 and 8.
		int StartIndex = _index * 3;
		int EndIndex = StartIndex + 3;

		// On the first call the cache is empty, so the buttons are found by name. Later calls
		// reuse cached positions 0 to 2.
		if (_dailyMissionList != null && _dailyMissionList.Count == 0)
		{
			StringBuilder tmpSb = new StringBuilder();
			for (int i = StartIndex; i < EndIndex; ++i)
			{
				tmpSb.Append("UIBtnDailyMission");
				// The suffix is the 1-based position within the row, so i = StartIndex gives
				// "UIBtnDailyMission1".
				tmpSb.Append(i - StartIndex + 1);

				UIBtnDailyMission tmpBtn = UIContainerRoot.FindChildComponent<UIBtnDailyMission>(_btn.transform, tmpSb.ToString());
				// Positions past the end of the list are hidden. With 7 entries, row 2 shows entry
				// 6 and hides the other two buttons.
				if (i >= tmpAchive.Count)
				{
					tmpBtn.gameObject.SetActive(false);
				}
				else
				{
					tmpBtn.Setup(tmpAchive[i]);
					tmpBtn.gameObject.SetActive(true);
				}

				// Hidden buttons are cached too, so the cache holds three buttons after the first
				// pass and the else branch can index 0 to 2.
				_dailyMissionList.Add(tmpBtn);

				// The length is reset so the builder can be reused for the next button name.
				tmpSb.Length = 0;
			}
		}

		else
		{
			for (int i = StartIndex; i < EndIndex; ++i)
			{
				if (i >= tmpAchive.Count)
				{
					_dailyMissionList[i- StartIndex].gameObject.SetActive(false);
				}
				else
				{
					_dailyMissionList[i - StartIndex].gameObject.SetActive(true);
					_dailyMissionList[i - StartIndex].Setup(tmpAchive[i]);
				}
			}
		}
	}

	/// <summary>
	/// Sets the row index before enabling the child, because Initialize uses _index to choose its
	/// slice.
	/// </summary>
	public void InsertItem(int index)
	{
		_index = index;

		_isInit = true;

		EnableChildObject();

		if (_uiLitemRoot != null)
		{
			_uiLitemRoot.RefreshClipedRect();
		}
	}

	public Vector3 GetPosition(int index)
	{
		// Slots sit 410 apart: index 0 gives -410, index 1 gives 0 and index 2 gives 410.
		float x = -410f + index * 410;
		float y = 0f;

		return new Vector3(x, y, 0f);
	}
	#endregion

	#region variable
	public int _index;
	#endregion

	protected UIDailyListSlot _uiRoot;
	protected BTButton _btn;


	public List<UIBtnDailyMission> _dailyMissionList = new List<UIBtnDailyMission>();

	/// <summary>
	/// GetReady entries sort first, other states follow in enum order, and equal states are ordered
	/// by table code.
	/// </summary>
	public class SortCode : IComparer<AchievementInfo>
	{
		public int Compare(AchievementInfo x, AchievementInfo y)
		{
			if(x._State.CompareTo(y._State) != 0)
			{
				if (x._State == AchieveState.GetReady)
					return -1;
				if (y._State == AchieveState.GetReady)
					return 1;

				return x._State.CompareTo(y._State);
			}
			return x._tableCode.CompareTo(y._tableCode);
		}
	}
}
