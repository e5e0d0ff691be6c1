/*
 * Shows the items gained from decomposition as a scrolling list of rows, five items per row. The
 * popup opens itself on wake. SetData then fills the list from an ArrayList, or shows a system
 * message and closes at once when that list is null or empty. Closing by the OK button also closes
 * the all-extract popup when one is registered, then destroys this container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIEquipExtractResult : UIContainerBase
{
	// Start of Field  =======================================
	UIScrollListEx _scr;
	// End of Field ==========================================



	// Start of Constructor  =================================
	public UIEquipExtractResult()
		: base()
	{

	}
	#region 기본 함수 -------------------------
	static public string GetDefaultName()
	{
		return "UIEquipExtractResult";
	}
	static public UIEquipExtractResult Create()
	{
		UIEquipExtractResult newUI = UIContainerBase.Create<UIEquipExtractResult>(
			GetDefaultName(),
			ResourceLoadPool.ResPath.UIEquipExtractResult,
			false,
			null);

		return newUI;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	protected override void _Awake()
	{
		Open();
	}
	public override void Refresh()
	{
		if (!this.transform.gameObject.activeInHierarchy)
			return;
	}
	protected override void CloseProccess()
	{
		base.CloseProccess();

		// The all-extract popup is fetched by name and closed only when the manager reports it
		// exists, so that cast target is present.
		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIEquipAllExtractPopUp.GetDefaultName() ) == true )
		{
			UIEquipAllExtractPopUp equipAllExtractPopUp = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIEquipAllExtractPopUp.GetDefaultName() ) as UIEquipAllExtractPopUp;
			equipAllExtractPopUp.Close();
		}

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		Transform trmPopup = FindChildComponent<BTButton>(this.transform, "_imgBG").transform;
		Transform trmSubBG = FindChildComponent<BTButton>(trmPopup, "_imgSubBG").transform;
		SpriteText _txtTitle = FindChildComponent<SpriteText>(trmPopup.transform, "_txtTitle");
		_txtTitle.Text = LocalizationUtil.GetMent(920105004);

		_scr = FindChildComponent<UIScrollListEx>(trmSubBG, "_scr");

		SetInputDelegate<UIButton>(trmPopup, "_btnOk", OnClickClose);

		TransformEffect(this.transform);
	}
	#endregion


	#region 확장 함수 -------------------------
	public void SetData(ArrayList data)
	{
		PlayUISound(UIConstants.UISound.effect_normal);

		if (data == null || data.Count <= 0)
		{
			UISystemPopUp.Show(
				new SystemPopupInfo(920893004, null, UISystemPopUp.ButtonTextCode.OK),
				false);

			Close();
			return;
		}

		this._scr.SetSize(480f, 85f);

		// Rows are the item count divided by five, rounded up: e.g. 12 items give (12 + 4) / 5 = 3
		// rows holding 5, 5 and 2 items.
		int rows = (data.Count + 4) / 5;
		int colCount = 5;
		for (int i = 0; i < rows; i++)
		{
			UIEquipExtractResultSlot result = _scr.AddItem<UIEquipExtractResultSlot>();
			
			// 보여줄 최대 갯수에 맞춰서 표시
			ArrayList itemList = new ArrayList();
			// Each row takes entries from the front of data and removes them, so the caller's list
			// is left empty. colCount drops to the remainder only for the last, shorter row.
			if (data.Count < colCount)
				colCount = data.Count;
			itemList.AddRange(data.GetRange(0, colCount));
			data.RemoveRange(0, colCount);

			result.SetData(itemList, _scr);
		}
	}
	#endregion ==============================

	#region 이벤트 함수 ============================
	void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		Close();
	}
	#endregion ------------------------------

	// Start of OLD ============================
	// End of OLD ==============================
	// End of Methods
}
