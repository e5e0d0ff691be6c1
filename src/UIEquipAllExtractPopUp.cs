/*
 * Lets the player pick equipment grades and break down all equipment of those grades in one
 * request. The chosen grades live in gradeCodes as boxed ints, and each grade's selection sprite
 * is shown or hidden in step with that list; toggles read the sprite, not the list. Setup loads
 * the hero's equipment, sets the texts and selects Green and Blue by default. On confirm, if any
 * listed item of a chosen grade is enchanted or differs from its origin item code, a system popup
 * gets the request as its callback; otherwise the request is sent at once. A successful request
 * reloads the item list and refreshes the bag passed to Create.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIEquipAllExtractPopUp : UIContainerBase
{
	/// <summary>
	/// Cast to int, these values are matched against each item's table GradeCode in CheckGrade and
	/// sent in gradeCodes with the extraction request.
	/// </summary>
	public enum GradeCode
	{
		Green = 110000001,
		Blue = 110000002,
		Purple = 110000003,
		Gold = 110000004,
	}

	//==========================================================
	// Variables
	//==========================================================
	private ArrayList gradeCodes = new ArrayList();

	/// <summary>
	/// Hero's equipment inventory, taken from ItemManager in SetItemList; IsExistUpgradeItem scans
	/// it to decide whether a warning popup comes before the request.
	/// </summary>
	private List<ItemBase> _itemList = new List<ItemBase>();

	//==========================================================
	// UI components
	//==========================================================

	#region UI components

	private UIBag _inven;
	private UIButton _btnBg;
	private BTButton _imgBg;

	private UIButton _btnClose;

	/// <summary>
	/// Parent of the four grade buttons; each button holds a label and a selection sprite whose
	/// active state marks that grade as chosen.
	/// </summary>
	private BTButton _btnEquipGrade;
	private UIButton _btnEquipGrade_Green;
	private PackedSprite _imgEquipSelect_Green;
	private UIText _txtEquipGrade_Green;
	private UIButton _btnEquipGrade_Blue;
	private PackedSprite _imgEquipSelect_Blue;
	private UIText _txtEquipGrade_Blue;
	private UIButton _btnEquipGrade_Purple;
	private PackedSprite _imgEquipSelect_Purple;
	private UIText _txtEquipGrade_Purple;
	private UIButton _btnEquipGrade_Gold;
	private PackedSprite _imgEquipSelect_Gold;
	private UIText _txtEquipGrade_Gold;

	private UIText _txtPopupTitle;
	private UIText _txtPopupDescription;

	private UIButton _btnConfirm;
	private UIText _txtConfirm;
	private UIButton _btnCancle;
	private UIText _txtCancle;

	private BTButton _bg_spline;
	#endregion

	public static string GetDefaultName()
	{
		return "UIEquipAllExtractPopUp";
	}

	//==========================================================
	// Set Base
	//==========================================================
	protected override void SetActivatedInputBack()
	{
		this._IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		Close();
	}

	//==========================================================
	// Close Process
	//==========================================================

	protected override void CloseProccess()
	{
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	//==========================================================
	// Create
	//==========================================================

	public static UIEquipAllExtractPopUp Create(Transform uiBag)
	{
		UIEquipAllExtractPopUp _container = Create<UIEquipAllExtractPopUp>(GetDefaultName() , 351282, false);
		_container.Setup(uiBag);

		return _container;
	}

	protected override void SetChild()
	{
		base.SetChild();


		#region UI components

		// Every other control is looked up under _btnBg or one of its children, so this lookup
		// comes first; AddInputDelegate also binds each button's tap handler.
		_btnBg = UIContainerRoot.FindChildComponent<UIButton>(transform , "_btnBg");
		_imgBg = UIContainerRoot.FindChildComponent<BTButton>(_btnBg.transform , "_imgBg");

		_btnClose = UIContainerRoot.AddInputDelegate<UIButton>(_btnBg.transform , "_btnClose" , new EZInputDelegate(OnClickClose));

		_btnEquipGrade = UIContainerRoot.FindChildComponent<BTButton>(_btnBg.transform , "_btnEquipGrade");
		_btnEquipGrade_Green = UIContainerRoot.AddInputDelegate<UIButton>(_btnEquipGrade.transform , "_btnEquipGrade_Green" , new EZInputDelegate(OnClickEquipGrade_Green));
		_imgEquipSelect_Green = UIContainerRoot.FindChildComponent<PackedSprite>(_btnEquipGrade_Green.transform , "_imgEquipSelect_Green");
		_txtEquipGrade_Green = UIContainerRoot.FindChildComponent<UIText>(_btnEquipGrade_Green.transform , "_txtEquipGrade_Green");
		_btnEquipGrade_Blue = UIContainerRoot.AddInputDelegate<UIButton>(_btnEquipGrade.transform , "_btnEquipGrade_Blue", new EZInputDelegate(OnClickEquipGrade_Blue));
		_imgEquipSelect_Blue = UIContainerRoot.FindChildComponent<PackedSprite>(_btnEquipGrade_Blue.transform , "_imgEquipSelect_Blue");
		_txtEquipGrade_Blue = UIContainerRoot.FindChildComponent<UIText>(_btnEquipGrade_Blue.transform , "_txtEquipGrade_Blue");

		_btnEquipGrade_Purple = UIContainerRoot.AddInputDelegate<UIButton>(_btnEquipGrade.transform , "_btnEquipGrade_Purple", new EZInputDelegate(OnClickEquipGrade_Purple));
		_imgEquipSelect_Purple = UIContainerRoot.FindChildComponent<PackedSprite>(_btnEquipGrade_Purple.transform , "_imgEquipSelect_Purple");
		_txtEquipGrade_Purple = UIContainerRoot.FindChildComponent<UIText>(_btnEquipGrade_Purple.transform , "_txtEquipGrade_Purple");

		_btnEquipGrade_Gold = UIContainerRoot.AddInputDelegate<UIButton>(_btnEquipGrade.transform , "_btnEquipGrade_Gold", new EZInputDelegate(OnClickEquipGrade_Gold));
		_imgEquipSelect_Gold = UIContainerRoot.FindChildComponent<PackedSprite>(_btnEquipGrade_Gold.transform , "_imgEquipSelect_Gold");
		_txtEquipGrade_Gold = UIContainerRoot.FindChildComponent<UIText>(_btnEquipGrade_Gold.transform , "_txtEquipGrade_Gold");

		_txtPopupTitle = UIContainerRoot.FindChildComponent<UIText>(_btnBg.transform , "_txtPopupTitle");
		_txtPopupDescription = UIContainerRoot.FindChildComponent<UIText>(_btnBg.transform , "_txtPopupDescription");

		_btnConfirm = UIContainerRoot.AddInputDelegate<UIButton>(_btnBg.transform , "_btnConfirm", new EZInputDelegate(OnClickConfirm));
		_txtConfirm = UIContainerRoot.FindChildComponent<UIText>(_btnConfirm.transform , "_txtConfirm");
		_btnCancle = UIContainerRoot.AddInputDelegate<UIButton>(_btnBg.transform , "_btnCancle", new EZInputDelegate(OnClickCancle));
		_txtCancle = UIContainerRoot.FindChildComponent<UIText>(_btnCancle.transform , "_txtCancle");

		_bg_spline = UIContainerRoot.FindChildComponent<BTButton>(_btnBg.transform , "_bg_Spline");
		#endregion
	}

	/// <summary>
	/// 생성 후 처리 함수
	/// </summary>
	public void Setup(Transform uiBag)
	{
		// Cleared first so that grades left from an earlier Setup on this container do not carry
		// over before the defaults are added.
		gradeCodes.Clear();

		// _inven stays null when the given transform has no UIBag, and then a successful
		// extraction skips the bag refresh.
		if(uiBag.GetComponent<UIBag>()) {
			_inven = uiBag.GetComponent<UIBag>();
		}

		this.SetText();
		// Loaded here so the confirm check sees the current inventory; it is loaded again after
		// each successful request.
		this.SetItemList();
		SetDefaultSelectedGrade();

		UIContainerRoot.TransformEffect(this.transform);

		Open();
	}

	private void SetText()
	{
		this._txtPopupTitle.Text = LocalizationUtil.GetMent(920293101); // 일괄 아이템 해체
		this._txtPopupDescription.Text = LocalizationUtil.GetMent(920293102); // 장비의 종류와 등급을 선택해 주세요.

		this._txtEquipGrade_Green.Text = LocalizationUtil.GetMent(920293201); // 그린
		this._txtEquipGrade_Blue.Text = LocalizationUtil.GetMent(920293202); // 블루
		this._txtEquipGrade_Purple.Text = LocalizationUtil.GetMent(920293203); // 퍼플
		this._txtEquipGrade_Gold.Text = LocalizationUtil.GetMent(920293204); // 골드

		this._txtConfirm.Text = LocalizationUtil.GetMent(920293105); // 해체
		this._txtCancle.Text = LocalizationUtil.GetMent(920293106); // 취소				
	}

	private void SetDefaultSelectedGrade()
	{
		//기본적으로 그린과 블루 선택
		SelectGrade(GradeCode.Green);
		SelectGrade(GradeCode.Blue);
	}

	private void SetItemList()
	{
		_itemList.Clear();
		_itemList = SingletonBase<ItemManager>.Instance.GetItemList(InventoryCategory.Equip , SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
	}
	
	private bool IsExistUpgradeItem()
	{
		// Returns true on the first item that has a chosen grade and is upgraded; null entries and
		// unchosen grades are skipped, and a null or empty list gives false.
		if (_itemList == null
			|| _itemList.Count == 0)
		{
			return false;
		}

		var itemCount = _itemList.Count;

		for (int i = 0; i < itemCount; i++)
		{
			var item = _itemList[i];
			if (item == null)
			{
				continue;
			}

			if (CheckGrade(item) == false)
			{
				continue;
			}

			if(CheckUpgradeItem(item))
			{
				return true;
			}
		}
		
		return false;
	}

	private bool CheckGrade(ItemBase item)
	{
		// Unboxes each stored grade and compares it with the item's table grade; with no grade
		// chosen, every item fails.
		for(var i=0; i<gradeCodes.Count; i++)
		{
			if(item._ItemTableInfo.GradeCode == (int)gradeCodes[i])
			{
				return true;
			}
		}

		return false;
	}

	private bool CheckUpgradeItem(ItemBase item)
	{
		EquipmentItem equipment = item as EquipmentItem;
		// An item counts as upgraded when its code differs from its table's OriginItemCode or its
		// enchant level is not 0; for example, an origin item at enchant 3 counts.
		if (equipment._ItemCode != equipment._ItemTableInfo.OriginItemCode
			|| equipment._EnchantLevel != 0)
		{
			return true;
		}

		return false;
	}

	// 등급 선택 토글 처리
	private void SelectGrade(GradeCode gradeCode)
	{
		// The list and the sprite are updated together so the stored grades and the shown
		// selection agree.
		AddGrade(gradeCode);

		if (GetGradeSlot(gradeCode) != null)
		{
			GetGradeSlot(gradeCode).SetActive(true);
		}
	}
	private void DeselectGrade(GradeCode gradeCode)
	{
		RemoveGrade(gradeCode);

		if (GetGradeSlot(gradeCode) != null)
		{
			GetGradeSlot(gradeCode).SetActive(false);
		}
	}

	private void AddGrade(GradeCode gradeCode)
	{
		// The Contains check keeps each grade in gradeCodes at most once, so repeated selects
		// cannot stack duplicates; the boxed ints are compared by value.
		if (!gradeCodes.Contains((int)gradeCode))
		{
			gradeCodes.Add((int)gradeCode);
		}
	}

	private void RemoveGrade(GradeCode gradeCode)
	{
		if (gradeCodes.Contains((int)gradeCode))
		{
			gradeCodes.Remove((int)gradeCode);
		}
	}

	private void ToggleGrade(GradeCode gradeCode)
	{
		// Selection is read from the sprite's activeSelf, so the sprite and gradeCodes must stay
		// in step through SelectGrade and DeselectGrade.
		if(IsSelectGrade(gradeCode))
		{
			DeselectGrade(gradeCode);
		}
		else
		{
			SelectGrade(gradeCode);
		}
	}	

	private GameObject GetGradeSlot(GradeCode gradeCode)
	{
		// Only the four enum values map to a sprite; any other value yields null, which callers
		// check before use and which IsSelectGrade reads as not selected.
		switch (gradeCode)
		{
			case GradeCode.Green:
				return _imgEquipSelect_Green.gameObject;
			case GradeCode.Blue:
				return _imgEquipSelect_Blue.gameObject;
			case GradeCode.Purple:
				return _imgEquipSelect_Purple.gameObject;
			case GradeCode.Gold:
				return _imgEquipSelect_Gold.gameObject;
			default:
				return null;
		}
	}

	private bool IsSelectGrade(GradeCode gradeCode)
	{
		if (GetGradeSlot(gradeCode) != null)
		{
			return GetGradeSlot(gradeCode).activeSelf;
		}

		return false;
	}

	/// <summary>
	/// Builds the result container and hands it the given list to display.
	/// </summary>
	public void OpenResultPopup(ArrayList display)
	{
		UIEquipExtractResult uiEquipExtractResult = UIEquipExtractResult.Create();
		uiEquipExtractResult.SetData(display);
	}

	protected void OnClickEquipGrade_Green(ref POINTER_INFO ptr)
	{
		// Only a tap toggles the grade; other pointer events on the button are ignored.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			ToggleGrade(GradeCode.Green);
		}
	}
	protected void OnClickEquipGrade_Blue(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			ToggleGrade(GradeCode.Blue);
		}
	}
	protected void OnClickEquipGrade_Purple(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			ToggleGrade(GradeCode.Purple);
		}
	}
	protected void OnClickEquipGrade_Gold(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			ToggleGrade(GradeCode.Gold);
		}
	}

	protected void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			this.Close();
		}
	}

	protected void OnClickConfirm(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// When upgraded items are among those to be broken down, the request is handed to the
			// system popup as its callback instead of being sent directly.
			if(IsExistUpgradeItem())
			{
				// 강화하거나 가공한 장비가 있습니다.
				UISystemPopUp.Show(new SystemPopupInfo(920893003,ReqAllExtractEquip));

			}
			else
			{
				ReqAllExtractEquip();
			}
		}
	}

	protected void OnClickCancle(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			this.Close();
		}
	}

	/// <summary>
	/// 선택된 아이템 일괄 분해
	/// </summary>
	private void ReqAllExtractEquip()
	{
		// With no grade chosen, a message popup is shown and no request is made.
		if (gradeCodes == null
			|| gradeCodes.Count == 0)
		{
			// 선택된 이퀴프가 없습니다.
			UISystemPopUp.Show(new SystemPopupInfo(920893004));
			return;
		}

		// Sends the chosen grade codes; the callback acts only on success, reloading the inventory
		// list and clearing the bag's checked items before refreshing it.
		ProtocolManager.Instance.itemProtocol.RequestAllExtractEquip(gradeCodes, (isSuccess) =>
		{
			if (isSuccess)
			{
				SetItemList();

				if (_inven != null)
				{
					_inven.ClearCheckItemList();
					_inven.Refresh();
				}
			}
		});
	}
}
