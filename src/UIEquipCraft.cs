/*
 * Shows the equipment crafts for the hero's class and the given season, one level band of ten at a
 * time, with left and right arrows stepping between bands. Setup fills the tip texts, stores class
 * and season, has the ItemManager craft controller build its code list, then calls SetEquipCraft
 * with the hero's level and opens. SetEquipCraft normalizes the level and fetches the craft list.
 * BalanceBtnEquipCraft then grows or shrinks the button pool to match before each button is set up
 * with its craft. A Refresh while inactive waits, through _isRefresh, for the next OnEnable, and
 * closing releases the craft controller.
 */
using System.Collections.Generic;
using System.Text;

public class UIEquipCraft : UIContainerBase
{
	//========================================================
	//    4 depth
	//========================================================

	protected BTButton _btnOutBg = null;

	protected BTButton _btnInBg = null;

	protected SpriteText _txtTip = null;

	protected BTButton _btLevel = null;

	protected UIButton _btnLeft = null;

	protected SpriteText _txtLv = null;

	protected UIButton _btnRight = null;

	protected BTButton _btNpcBg = null;

	protected BTButton _btTxtBg = null;

	protected SpriteText _txtMent = null;

	//========================================================
	//    3 depth
	//========================================================

	protected UICommonBase _uiTitle = null;

	//========================================================
	//    Value
	//========================================================

	protected int _ClassCode;

	/// <summary>
	/// Current level band; it is 0 until the first SetEquipCraft, so that first call does not
	/// return early.
	/// </summary>
	protected int _Level;

	/// <summary>
	/// Kept the same length as _craftList by BalanceBtnEquipCraft; button i shows craft i.
	/// </summary>
	protected List<UIBtnEquipCraft> _btnList;

	protected List<EquipCraftInfo> _craftList;

	protected int _SeasonCode;

	/// <summary>
	/// Set when Refresh runs while the object is inactive; OnEnable consumes it.
	/// </summary>
	protected bool _isRefresh;

	public UIEquipCraft()
	{

	}

	public static string GetDefaultName()
	{
		return "UIEquipCraft";
	}

	// 처음 시작 / 팝업 호출시 처리
	private void OnEnable()
	{
		// Unity calls OnEnable each time the object becomes active, so a Refresh missed while
		// hidden runs here once and the flag is cleared.
		if (_isRefresh)
		{
			Refresh();
			_isRefresh = false;
		}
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
		// Releases the ItemManager craft controller used in Setup before the container is
		// destroyed.
		SingletonBase<ItemManager>.Instance.ReleaseEquipCraftController();
		CloseToolTip();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	/// <summary>
	/// UI 생성
	/// </summary>
	/// <param name="seasonCode">Season code.</param>
	public static UIEquipCraft Create(int seasonCode = 0)
	{
		UIEquipCraft container = Create<UIEquipCraft>(GetDefaultName() , 4319, false);
		container.Setup(seasonCode);

		return container;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnOutBg = UIContainerRoot.FindChildComponent<BTButton>(transform , "_btnOutBg");
		_btnInBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform , "_btnInBg");
		_txtTip = UIContainerRoot.FindChildComponent<SpriteText>(_btnOutBg.transform , "_txtTip");
		_btLevel = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform , "_btLevel");
		// The arrows are bound to OnClickLeft and OnClickRight, which move the band by ten.
		_btnLeft = UIContainerRoot.SetInputDelegate<UIButton>(_btLevel.transform , "_btnLeft" , OnClickLeft);
		_txtLv = UIContainerRoot.FindChildComponent<SpriteText>(_btLevel.transform , "_txtLv");
		_btnRight = UIContainerRoot.SetInputDelegate<UIButton>(_btLevel.transform , "_btnRight" , OnClickRight);
		_btNpcBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform , "_btNpcBg");
		_btTxtBg = UIContainerRoot.FindChildComponent<BTButton>(_btNpcBg.transform , "_btTxtBg");
		_txtMent = UIContainerRoot.FindChildComponent<SpriteText>(_btTxtBg.transform , "_txtMent");
	}

	public void Setup(int seasonCode)
	{
		if (_uiTitle == null)
		{
			_uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIEquipCraft
							, UIConstants.Property.None
							, UIConstants.Property.None
							, UIConstants.Property.None);
		}

		StringBuilder sb = new StringBuilder();
		sb.Append(LocalizationUtil.GetMent(920278703));
		sb.Append("\n");
		sb.Append(LocalizationUtil.GetMent(920278704));

		_txtTip.Text = sb.ToString();
		sb.Length = 0;
		_txtMent.Text = LocalizationUtil.GetMent(920278810);
		_SeasonCode = seasonCode;
		_ClassCode = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
		// The craft code list is built here before SetEquipCraft queries the controller for craft
		// info.
		SingletonBase<ItemManager>.Instance._EquipCraftController.SetCraftCodeList();
		SetEquipCraft(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value);
		Open();
    }

	protected void OnClickLeft(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow);

			SetEquipCraft(_Level - 10);
		}
	}

	protected void OnClickRight(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow);

			SetEquipCraft(_Level + 10);
		}
	}

	/// <summary>
	/// 아르티펙트 크래프팅
	/// </summary>
	public void SetEquipCraft(int level)
	{
		// Levels above the controller's maximum are capped at it without rounding, others above 10
		// round down to a multiple of ten, and 10 or less becomes 10: 37 gives 30, 5 gives 10, and
		// with a maximum of 75, 80 gives 75.
		if (level > SingletonBase<ItemManager>.Instance._EquipCraftController._MaxLevel)
		{
			level = SingletonBase<ItemManager>.Instance._EquipCraftController._MaxLevel;
		}
		else if (level > 10)
		{
			level = (level / 10) * 10;
		}
		else
		{
			level = 10;
		}

		// An unchanged band returns early, so the left arrow at 10 and the right arrow at the
		// maximum do nothing; from a maximum of 75, left asks for 65 and lands on 60.
		if(_Level == level)
		{
			return;
		}

		_Level = level;

		StringBuilder sb = new StringBuilder();
		sb.Append(LocalizationUtil.GetMent(920250011));
		sb.Append(_Level);
		_txtLv.Text = sb.ToString();
		sb.Length = 0;
		_craftList = SingletonBase<ItemManager>.Instance._EquipCraftController.GetEquipCraftInfoList(_ClassCode, _Level, _SeasonCode);

		// The buttons are balanced first so that _btnList has one entry per craft before the loop
		// indexes it.
		BalanceBtnEquipCraft();

		if(_craftList != null && _craftList.Count > 0)
		{
			for(int i = 0, iMax = _craftList.Count; i < iMax; i++)
			{
				_btnList[i].Setup(this, i, _craftList[i]);
			}
		}
	}

	/// <summary>
	/// EquipCraft 버튼 밸런싱
	/// </summary>
	public void BalanceBtnEquipCraft()
	{
		if (_btnList == null)
		{
			_btnList = new List<UIBtnEquipCraft>();
		}

		if (_craftList != null && _craftList.Count > 0)
		{
			int currentBtnCount = _btnList.Count;
			int craftSlotCount = _craftList.Count;

			if (currentBtnCount != craftSlotCount)
			{
				// Extra buttons are destroyed from the end of the list, and missing ones are
				// created under _btnInBg: 5 buttons for 3 crafts destroys the last 2.
				if (currentBtnCount > craftSlotCount)
				{
					for (int i = 0; i < currentBtnCount - craftSlotCount; ++i)
					{
						if (_btnList.Count > 0)
						{
							UnityEngine.Object.Destroy(_btnList[_btnList.Count - 1].gameObject);
							_btnList.RemoveAt(_btnList.Count - 1);
						}
					}
				}
				else if (currentBtnCount < craftSlotCount)
				{
					for(int i = 0; i < craftSlotCount - currentBtnCount; i++)
					{
						_btnList.Add(UIBtnEquipCraft.Create(_btnInBg.transform));
					}
				}
			}
		}
		else
		{
			// A null or empty craft list destroys every button.
			for (int i = 0; i < _btnList.Count; i++)
			{
				UnityEngine.Object.Destroy(_btnList[i].gameObject);
			}
			_btnList.Clear();
		}
	}

	public void SetToolTip(int targetCode)
	{
		SingletonGameObjectBase<TooltipManager>.Instance.SetItemTooltip(eUI_TYPE.EQUIP_CRAFT
			, targetCode , 0 , 0, null );
	}

	public static void CallCloseToolTip()
	{
		// Finds the open container by its default name; when none is open, nothing happens.
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			UIEquipCraft craft = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIEquipCraft;

			if (craft != null)
			{
				craft.CloseToolTip();
			}
		}
	}

	/// <summary>
	/// 툴팁 닫기
	/// </summary>
	public void CloseToolTip()
	{
	}

	public override void Refresh()
	{
		// While inactive only the flag is set, and OnEnable runs Refresh later.
		if (this.gameObject.activeInHierarchy)
		{
			if (_btnList != null && _btnList.Count > 0)
			{
				for (int i = 0, iMax = _btnList.Count; i < iMax; i++)
				{
					_btnList[i].Refresh();
				}
			}
		}
		else
		{
			_isRefresh = true;
		}
	}
}
