/*
 * Lets the player pick items from an equipment bag into a grid of up to sixteen slots and send
 * them off for decomposition. Setup opens the screen, creates the currency title bar once and
 * creates a bag whose selection callback is CmdSelectedItem. Each pick toggles an item into or out
 * of the grid: equipment takes its whole amount, while other items go through a count popup that
 * calls back into InsertPieceItem. The slot list _listItems is the shared state; cleared slots are
 * reused, and the list is kept sorted by ItemCompare and laid out four per row. The extract button
 * is enabled only while some slot holds an item, and tapping it sends every filled slot's serial
 * code and count, after which OpenResultPopup resets the bag and grid and shows the results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIEquipExtract : UIContainerBase
{
	// Start of Field  =======================================
	public UIBag _uiInven;

	UICommonBase _commonTitle;
	UIButton _btnExtract;
	Transform _slotStartPos;

	BTButton _btnDescBg;
	UIText _txtDesc;

	/// <summary>
	/// Slot widgets in display order. A cleared slot stays in the list with a null item, so Count
	/// is the number of slots ever made, at most SLOT_MAX.
	/// </summary>
	List<UIItem> _listItems = new List<UIItem>();

	readonly int SLOT_GAP_X = 12;
	readonly int SLOT_GAP_Y = 6;
	readonly int SLOT_SIZE = 78;
	readonly int SLOT_MAX = 4 * 4; // 한 줄 4개 4줄
	// End of Field ==========================================



	// Start of Constructor  =================================
	public UIEquipExtract()
		: base()
	{

	}
	#region 기본 함수 -------------------------
	static public string GetDefaultName()
	{
		return "UIEquipExtract";
	}
	static public UIEquipExtract Create()
	{
		UIEquipExtract newUI = UIContainerBase.Create<UIEquipExtract>(
			GetDefaultName(),
			ResourceLoadPool.ResPath.UIEquipExtract,
			false,
			null);

		// 타이틀 셋팅
		newUI.Setup();

		return newUI;
	}

	protected override void _Awake()
	{
		// 실행 후 백 스텝을 쌓아준다.
		BackStepUI();
	}
	protected override void CloseProccess()
	{
		if (_commonTitle != null)
		{
			_commonTitle.Close();
		}

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	public override void OnInputBack()
	{
		Close();
	}
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	protected override void SetChild()
	{
		base.SetChild();

		Transform trmBg = FindChildComponent<PackedSprite>(this.transform, "_imgBG").transform;

		// 추출 버튼
		_btnExtract = SetInputDelegate<UIButton>(trmBg, "_btnExtract", OnClickExtract);
		// 슬롯
		_slotStartPos = FindChildComponent<Transform>(trmBg, "_slotStartPos");

		// 툴팁
		Transform trmTooltipBg = FindChildComponent<PackedSprite>(trmBg, "_imgTooltipBg").transform;
		_btnDescBg = FindChildComponent<BTButton>(trmTooltipBg, "_imgTooltipBg_TalkBox");
		_txtDesc = FindChildComponent<UIText>(trmTooltipBg, "_txtDesc");
		// The tooltip background only grows. It is set to the text height plus 35 units of padding
		// when that is taller: e.g. text 120 gives 155, which replaces a 140 background, while a
		// 180 background is left as it is.
		float totalDescHeight = _txtDesc.GetTotalHeight() + 35f;
		float bgHeight = _btnDescBg.height;
		if (totalDescHeight > bgHeight)
			_btnDescBg.height = totalDescHeight;
	}
	#endregion


	#region 확장 함수 -------------------------
	// 타이틀 셋팅
	public void Setup()
	{
		Open();

		if (_commonTitle == null)
		{
			// The title bar is created once and kept across Setup calls; CloseProccess closes it
			// together with this screen.
			_commonTitle = UICommonBase.Create(
				UIConstants.TitleUI.UIEquipExtract,
				UIConstants.Property.Gold,
				UIConstants.Property.Gem,
				UIConstants.Property.Powder,
				UIConstants.Property.PremiumPowder);
		}

		// 인벤토리
		_uiInven = UIBag.Create(this.transform, UIBag.BagState.UIEquipExtract, InventoryCategory.Equip);
		_uiInven.SetCmdSelectedUIItem(CmdSelectedItem);

		// 추출 버튼 비활성화
		_btnExtract.controlIsEnabled = false;
	}
	public void OpenResultPopup(ArrayList display)
	{
		// Clearing the bag's check marks, refreshing the bag and emptying every slot return the
		// screen to its starting state before the result popup is shown. The slots themselves stay
		// in the list for reuse.
		_uiInven.ClearCheckItemList();
		_uiInven.Refresh();

		AllClearSlot();
		_btnExtract.controlIsEnabled = !IsAllSlotEmpty();

		UIEquipExtractResult uiResultPopup = UIEquipExtractResult.Create();
		// The display list is handed over as is, and the result popup removes entries from it
		// while building its rows.
		uiResultPopup.SetData(display);

		_btnExtract.controlIsEnabled = !IsAllSlotEmpty();
	}



	#region 가운데 슬롯 관리
	// 해당 아이템이 슬롯에 들어가 있음
	bool IsSlotFill(ItemBase item)
	{
		for (int i = 0, count = _listItems.Count; i < count; i++)
		{
			if (_listItems[i]._item == item)
				return true;
		}

		return false;
	}

	// 슬롯이 모두 들어 찼음
	bool IsAllSlotFull()
	{
		// Full means that sixteen slots exist and none of them is empty. A cleared slot, or fewer
		// than SLOT_MAX slots created so far, both leave room.
		int count = _listItems.Count;

		if (count <= 0)
			return false;

		for (int i = 0; i < count; i++)
		{
			if (_listItems[i]._item == null)
				return false;
		}

		if (count < SLOT_MAX)
		{
			return false;
		}

		return true;
	}

	// 슬롯이 모두 비었음
	bool IsAllSlotEmpty()
	{
		int count = _listItems.Count;

		// Having no slots at all counts as empty, which keeps the extract button disabled before
		// the first pick.
		if (count <= 0)
			return true;

		for (int i = 0; i < count; i++)
		{
			if (_listItems[i]._item != null)
				return false;
		}

		return true;
	}

	// 아이템이 들어있는 슬롯을 비움
	bool ClearSlot(ItemBase item)
	{
		for (int i = 0, count = _listItems.Count; i < count; i++)
		{
			if (_listItems[i]._item != item)
				continue;

			_listItems[i].Clear();

			// Empty slots compare after filled ones in ItemCompare, so sorting moves the cleared
			// slot behind all filled slots and the filled ones stay packed at the front.
			Rearrange();

			return true;
		}

		return false;
	}

	// 슬롯의 모든 아이템을 비움
	void AllClearSlot()
	{
		for (int i = 0, count = _listItems.Count; i < count; ++i)
		{
			_listItems[i].Clear();
		}
	}

	// 아이템이 들어있지 않은 슬롯을 채움 (슬롯이 없으면 새로운 슬롯을 생성)
	bool CreateSlot(ItemBase item, int count)
	{
		int slotCount = _listItems.Count;
		// An emptied slot is refilled before any new one is made, so the list only grows when
		// every existing slot is in use.
		for (int i = 0; i < slotCount; i++)
		{
			if (_listItems[i]._item != null)
				continue;

			_listItems[i].SetData(item);
			_listItems[i]._count = count;

			Rearrange();

			return true;
		}

		if (slotCount >= SLOT_MAX)
		{
			return false;
		}

		UIItem slot = null;
		if (slotCount <= 0)
		{
			slot = UIItem.Create(this._slotStartPos, Vector2.zero, 0.8f);
		}
		else
		{
			// 한 줄 4개에 4줄 씩
			float x = ((slotCount % 4) * (SLOT_GAP_X + SLOT_SIZE));
			// Grid position by index: e.g. the sixth slot (slotCount 5) goes to column 1, row 1,
			// at x = 1 × (12 + 78) = 90 and y = 1 × (6 + 78) = 84, drawn downward as -84.
			// Rearrange recomputes every position after sorting.
			float y = ((slotCount / 4) * (SLOT_GAP_Y + SLOT_SIZE));
			slot = UIItem.Create(this._slotStartPos, new Vector2(x, -y), 0.8f);
		}

		slot.SetData(item);
		slot._count = count;

		this._listItems.Add(slot);

		Rearrange();

		return true;
	}

	void Rearrange()
	{
		// 정렬
		_listItems.Sort(new ItemCompare());

		// 좌표 재 설정
		int count = _listItems.Count;
		float x = 0f;
		float y = 0f;
		for (int i = 0; i < count; i++)
		{
			// After sorting, each slot is placed from its new index with the same 90-by-84 spacing
			// as CreateSlot, and every slot gets z = -10.
			x = ((i % 4) * (SLOT_GAP_X + SLOT_SIZE));
			if (i > 0)
				y = ((i / 4) * (SLOT_GAP_Y + SLOT_SIZE));

			_listItems[i].transform.localPosition = new Vector3(x, -y, -10f);
		}
	}

	// 아이템 장비 분해 요청
	void SendDecompose()
	{
		int count = _listItems.Count;

		ArrayList param = new ArrayList();
		Dictionary<string, object> dicParam = null;
		for (int i = 0; i < count; i++)
		{
			// Emptied slots are skipped, so the request lists only filled slots, each as a
			// serial_code and item_count pair. The count is the full amount for equipment, or the
			// count chosen in the popup for other items.
			if (_listItems[i]._item == null)
				continue;

			dicParam = new Dictionary<string, object>();
			dicParam.Add("serial_code", _listItems[i]._item._ItemSerialCode);
			dicParam.Add("item_count", _listItems[i]._count);
			param.Add(dicParam);
		}

		ProtocolManager.Instance.itemProtocol.RequestItemDecompose(param);
	}
	#endregion





	#endregion ==============================

	#region 이벤트 함수 ============================
	void OnClickExtract(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		PlayClickAction(ptr.targetObj.transform, null);

		PlayUISound(UIConstants.UISound.button_basic);

		SendDecompose();
	}
	void CmdSelectedItem(UIItem uiItem)
	{
		// Picks made while this screen is hidden in the hierarchy are ignored.
		if (!transform.gameObject.activeInHierarchy)
			return;

		if (uiItem == null || uiItem._item == null)
			return;

		bool succ = false;
		// Picking an item that is already in the grid removes it, so a second pick undoes the
		// first.
		if (IsSlotFill(uiItem._item))
		{
			succ = ClearSlot(uiItem._item);
		}
		else
		{
			// When all sixteen slots are filled, new items are refused without any message.
			if (IsAllSlotFull())
			{
				return;
			}

			if (uiItem._item._ItemTableInfo.IsEquipmentItem)
			{
				succ = CreateSlot(uiItem._item, uiItem._item._Amount);
			}
			else
			{
				// The tooltip close lock is set while the count popup is up. It is cleared in
				// InsertPieceItem, and only after the item has been placed.
				SingletonGameObjectBase<TooltipManager>.Instance.SetLockCloseEvent(true);
				UICountItem popUp = UICountItem.Create(
					uiItem,
					new UICountItem.CmdSelectedItem(InsertPieceItem));
			}
		}

		_btnExtract.controlIsEnabled = !IsAllSlotEmpty();

		// For a non-equipment pick succ stays false here, because the item is placed later by
		// InsertPieceItem, which shows the check image itself.
		if (!succ)
			return;

		_uiInven.ShowCheckImg(uiItem._item);
	}

	void InsertPieceItem(UIItem uiItem, int count)
	{
		// Called back from the count popup with the chosen count. It fails, and leaves the close
		// lock set, if no empty slot exists and SLOT_MAX slots already exist.
		bool ret = CreateSlot(uiItem._item, count);

		_btnExtract.controlIsEnabled = !IsAllSlotEmpty();

		if (!ret)
			return;

		_uiInven.ShowCheckImg(uiItem._item);

		SingletonGameObjectBase<TooltipManager>.Instance.SetLockCloseEvent(false);
	}
	#endregion ------------------------------

	#region 내부 클래스 ================================
	public class ItemCompare : IComparer<UIItem>
	{
		/// <summary>
		/// Orders filled slots before empty ones. Between two equipment items, higher grade comes
		/// first and equal grades go by the lower EquipParts value, e.g. grade 5 before grade 3.
		/// When either item is not equipment, equipment comes first because true compares above
		/// false, then higher grade comes first.
		/// </summary>
		public int Compare(UIItem x, UIItem y)
		{
			if (x._item == null)
				return 1;

			if (y._item == null)
				return -1;

			int result = 0;
			if (x._item._ItemTableInfo.IsEquipmentItem
				&& y._item._ItemTableInfo.IsEquipmentItem)
			{
				// 등급 높은 순
				result = y._item._ItemTableInfo.Grade.CompareTo(x._item._ItemTableInfo.Grade);

				if (result != 0)
					return result;

				// 장비 부위 낮은 순
				result = x._item._ItemTableInfo.EquipParts.CompareTo(
					y._item._ItemTableInfo.EquipParts);

				if (result != 0)
					return result;
			}
			else
			{
				// 장비 먼저
				result = y._item._ItemTableInfo.IsEquipmentItem.CompareTo(
					x._item._ItemTableInfo.IsEquipmentItem);

				if (result != 0)
					return result;

				// 등급 높은 순
				result = y._item._ItemTableInfo.Grade.CompareTo(
					x._item._ItemTableInfo.Grade);
			}

			return result;
		}
	}
	#endregion
	// End of Methods
}
