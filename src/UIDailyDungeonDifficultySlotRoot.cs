/*
 * Wraps one UIDailyDungeonDifficultySlotBase as a 120 by 145 scroll list cell. It creates the slot
 * in _Awake and passes enable, release and update calls on to it.
 */
using UnityEngine;

public class UIDailyDungeonDifficultySlotRoot : UILItemRoot
{
	public UIDailyDungeonDifficultySlotBase _itemSlot;

	public static new string GetDefaultName()
	{
		return "UIDailyDungeonDifficultySlotRoot";
	}

	public static UIDailyDungeonDifficultySlotRoot Create(UIScrollList targetScroll)
	{
		UIDailyDungeonDifficultySlotRoot uiRow = Create<UIDailyDungeonDifficultySlotRoot>(GetDefaultName(), targetScroll, 120f, 145f);
		return uiRow;
	}

	protected override void _Awake()
	{
		_itemSlot = new UIDailyDungeonDifficultySlotBase("slot", this, new Vector3(0f, 0f, 0f));
	}

	protected override void EnableChildObject()
	{
		_itemSlot.EnableChildObject();
	}

	protected override void ReleaseChildObject()
	{
		_itemSlot.ReleaseChildObject();
	}

	/// <summary>
	/// Returns the slot only while no InsertItem has set its _isInit flag; otherwise it returns
	/// null.
	/// </summary>
	public UIDailyDungeonDifficultySlotBase GetEmptySlot()
	{
		if (_itemSlot._isInit == false) {
			return _itemSlot;
		}

		return null;
	}
	
	protected override void _Upate()
	{
		_itemSlot.Update();
	}
}
