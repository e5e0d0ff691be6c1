/*
 * Lists the items in the TodayShop code category that the hero's class may use and that are marked
 * buyable, sorted by their "order" column, as two-item rows in a scroll list. Setup fills
 * _itemCodes through GetCodeList before starting the CreateSlot coroutine. That coroutine reads
 * the list, builds the rows and, after the frame ends, scrolls to a spot set by the hero's level
 * in steps of ten. Closing closes the title bar and the tooltip before the container is destroyed.
 */
using System.Collections;
using System.Collections.Generic;

public class UIEquipAlchemy : UIContainerBase
{
	//==========================================================
	// 4 depth
	//==========================================================

	protected BTButton _btnOutBg = null;
	protected BTButton _btnInBg = null;
	protected UIScrollList _scrList = null;
	protected SpriteText _txtTip = null;

	//==========================================================
	// 3 depth
	//==========================================================

	public UICommonBase _uiTitle = null;
	
	//==========================================================
	// Variables
	//==========================================================

	protected List<int> _itemCodes = null;
	public UIEquipAlchemy()
	{
	}

	public static string GetDefaultName()
	{
		return "UIEquipAlchemy";
	}

	//==========================================================
	// Set Base
	//==========================================================
	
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

	//==========================================================
	// Close Process
	//==========================================================

	protected override void CloseProccess()
	{
		// The title bar is made in Setup rather than in SetChild, so it is closed here along with
		// the tooltip before the container itself is destroyed by name.
		if (_uiTitle != null)
		{
			_uiTitle.Close();
		}

		CloseToolTip();
		
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	//==========================================================
	// Create
	//==========================================================

	public static UIEquipAlchemy Create()
	{
		UIEquipAlchemy _container = Create<UIEquipAlchemy>(GetDefaultName() , 351106, false);
		_container.Setup();

		return _container;
	}

	protected override void SetChild()
	{
		base.SetChild();
				
		// Each lookup searches under a transform found by an earlier one, so these must stay in
		// this order: the scroll list sits inside _btnInBg, which sits inside _btnOutBg.
		_btnOutBg = UIContainerRoot.FindChildComponent<BTButton>(transform , "_btnOutBg");
		_btnInBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform , "_btnInBg");
		_scrList = UIContainerRoot.FindChildComponent<UIScrollList>(_btnInBg.transform , "_scrList");
		_txtTip = UIContainerRoot.FindChildComponent<SpriteText>(_btnOutBg.transform , "_txtTip");
	}

	public void Setup()
	{
		// The title bar is made only once, so a repeat Setup keeps the same one.
		if (_uiTitle == null)
		{
			_uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIEquipAlchemy
							, UIConstants.Property.PremiumPowder
							, UIConstants.Property.Powder
							, UIConstants.Property.Stamina);
		}

		// The code list is filled before CreateSlot starts, because the coroutine reads _itemCodes
		// for its very first row.
		GetCodeList();
		
		StartCoroutine(CreateSlot());

		this.Open();
		
		SingletonGameObjectBase<AlertManager>.Instance.HideAlert(Constants.AlertType.ItemAlchemyAble);
	}
	
	public void GetCodeList()
	{
		_itemCodes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.TodayShop));

		// Both loops run backward so that RemoveAt never shifts an unvisited code into the index
		// just checked; an empty list skips filtering and sorting.
		if (0 < _itemCodes.Count)
		{
			int myClass = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;

			for (int i = _itemCodes.Count - 1; i >= 0; i--)
			{
				// Keeps only codes whose item NeedClassInt equals the hero's class code.
				if (myClass != ItemTableInfo.GetItemInfo(_itemCodes[i]).NeedClassInt)
				{
					_itemCodes.RemoveAt(i);
				}
			}

			for (int i = _itemCodes.Count - 1; i >= 0; i--)
			{
				// Drops codes whose "buy_able" data column is 0.
				if (0 == (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_itemCodes[i], "buy_able"))
				{
					_itemCodes.RemoveAt(i);
				}
			}

			_itemCodes.Sort(new ItemOrderSort());
		}
	}

	public IEnumerator CreateSlot()
	{		
		// Two codes share one slot: five codes give slots (c0,c1), (c2,c3) and (c4,0), the 0
		// filling the empty second half.
		for (int i = 0; i < _itemCodes.Count; i += 2)
		{
			UIEquipAlchemySlotRoot root = UIEquipAlchemySlotRoot.Create(_scrList);		
			UIEquipAlchemySlotBase slot = root._itemSlot;

			if (slot == null)
			{
				root = UIEquipAlchemySlotRoot.Create(_scrList);
				slot = root._itemSlot;
			}

			if (i + 1 < _itemCodes.Count)
			{
				slot.InserItem(this, _itemCodes[i], _itemCodes[i + 1]);
				continue;
			}

			slot.InserItem(this, _itemCodes[i], 0);
		}

		// Scrolling waits for the end of the frame in which the rows were created.
		yield return new UnityEngine.WaitForEndOfFrame();

		// The level is cut into bands of ten and spread over _scrList.Count / 4 - 1 steps: level
		// 35 gives band 3, and a Count of 20 gives 3 / 4 = 0.75. With a Count of 4 to 7 the
		// divisor is 0, so any band above 0 gives infinity and is clamped to 1.
		int myLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
		int toLevel = myLevel / 10;
		float position = System.Convert.ToSingle(toLevel) / System.Convert.ToSingle((_scrList.Count / 4) - 1);

		// This clamps the scroll to 0..1. A NaN (band 0 over 0) scrolls to the top, as band 0 does.
		if (0 > position || float.IsNaN(position))
		{
			_scrList.ScrollListTo(0);
		}
		else if (1 < position)
		{
			_scrList.ScrollListTo(1);
		}
		else
		{
			_scrList.ScrollListTo(position);
		}

		yield return new UnityEngine.WaitForEndOfFrame();
				
	}

	public void SetToolTip(int alchemyCode)
	{
		SingletonGameObjectBase<TooltipManager>.Instance.SetItemTooltip(eUI_TYPE.EQUIP_ALCHEMY
			, alchemyCode , 0 , 1, null );
	}

	public void CloseToolTip()
	{
		SingletonGameObjectBase<TooltipManager>.Instance.CloseItemTooltip();
	}

	/// <summary>
	/// Sorts codes ascending by the "order" column read from the data table for each compared pair;
	/// equal orders compare as 0.
	/// </summary>
	public class ItemOrderSort : IComparer<int>
	{
		public ItemOrderSort() { }

		public int Compare(int x, int y)
		{
			int xOrder = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(x, "order");
			int yOrder = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(y, "order");

			if (xOrder == yOrder)
			{
				return -xOrder.CompareTo(yOrder);
			}

			return xOrder.CompareTo(yOrder);
		}
	}
}
