/*
 * Shows one craftable equipment entry: the result item, a craft label and one resource widget per
 * required material. Setup places the entry by index and calls SetCraftInfo. SetCraftInfo first
 * resizes the resource list through BalanceBtnEquipCraft, then gives each widget its material
 * code, amount and slot position. Any tap on the entry or its buttons asks the parent screen for
 * this recipe's tooltip, and Refresh re-checks every resource widget.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBtnEquipCraft : UIContainerRoot
{
	#region Variables
	protected UIButton			_btn;
	protected UIButton			_btnDetail;
	protected UIButton			_btnCraft;
	protected SpriteText		_txtCraft;
	protected SpriteText		_txtNeedLevel;
	protected SpriteText		_txtName;
	protected PackedSprite		_imgBg;
	protected Transform			_slotItem;
	private UIItem				_uiItem;

	protected	EquipCraftInfo	_curCraftInfo;

	protected List<UIBtnEquipCraftResource>	_btnList;

	protected UIEquipCraft 				_uiParent;
	#endregion Variables

	#region Functrion
	public static string GetDefaultName()
	{
		return "UIBtnEquipCraft";	
	}
		
	public static UIBtnEquipCraft Create(Transform parent)
    {
		// Created as a child of the given parent, placed slightly in front of it on z.
		return CreateChild<UIBtnEquipCraft>(parent, 4320, GetDefaultName(), new Vector3(0f, 0f, -10f));
    }
    
    protected void Awake()
    {
		SetChild();
	}
    
	protected void SetChild()
	{
		// The entry, its detail button and its craft button all share one tap handler.
		_btn			= AddInputDelegate<UIButton>(transform, "_btn", OnClickCraft);
		_btnDetail		= AddInputDelegate<UIButton>(_btn.transform, "_btnDetail", OnClickCraft);
		_btnCraft		= AddInputDelegate<UIButton>(_btn.transform, "_btnCraft", OnClickCraft);
		
		_txtCraft		= FindChildComponent<SpriteText>(_btnCraft.transform, "_txtCraft");
		_txtNeedLevel	= FindChildComponent<SpriteText>(_btn.transform, "_txtNeedLevel");
		_txtName		= FindChildComponent<SpriteText>(_btn.transform, "_txtName");
		_imgBg			= FindChildComponent<PackedSprite>(_btn.transform, "_imgBg");

		_slotItem		= FindChildComponent<Transform>(_imgBg.transform, "_slotItem");
		_uiItem			= UIItem.Create( _slotItem, Vector2.zero, 1f);
	}
	
	public void Setup(UIEquipCraft uiParent, int index, EquipCraftInfo curEquipCraftInfo)
	{
		_uiParent = uiParent;
		_txtCraft.Text = LocalizationUtil.GetMent(920278705);

		SetPosition(index);
		_curCraftInfo = curEquipCraftInfo;
		SetCraftInfo();
	}

	protected float				_StartX = -305f;
	protected float				_deltaX = 305f;
	protected void SetPosition(int index)
	{
		// Entries are laid out horizontally: index 0 sits at x -305, index 1 at 0 and index 2 at
		// 305.
		transform.localPosition = new Vector3(_StartX+index*_deltaX, 0f, -10f);
	}
	
	protected void SetCraftInfo()
	{
		// Balancing runs before the null checks so that a missing or empty recipe still removes
		// leftover resource widgets.
		BalanceBtnEquipCraft();

		if(_curCraftInfo != null && _curCraftInfo._NeedItems != null && _curCraftInfo._NeedItems.Length > 0)
		{
			SetCraftResultInfo();

			int total = _curCraftInfo._NeedItems.Length;
			for(int i = 0; i < total; i++)
			{
				// Both the index and the total are passed so each widget can choose its place in
				// the layout for that number of materials.
				_btnList[i].SetResource(i, total, _curCraftInfo._NeedItems[i]._NeedItemCode, _curCraftInfo._NeedItems[i]._NeedAmount);
			}
		}
	}

	protected void SetCraftResultInfo()
	{
		_uiItem.SetData(_curCraftInfo._EquipCode,0);
	}
	
	protected void OnClickCraft( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			PlayUISound(UIConstants.UISound.button_basic);

			if(_uiParent != null)
			{
				_uiParent.SetToolTip(_curCraftInfo._CraftCode);
			}
		}
	}

	public void BalanceBtnEquipCraft()
	{
		if(_btnList == null)
		{
			_btnList = new List<UIBtnEquipCraftResource>();
		}

		if(_curCraftInfo != null && _curCraftInfo._NeedItems != null && _curCraftInfo._NeedItems.Length > 0)
		{
			int curListCount = _btnList.Count;
			int wantListCount = _curCraftInfo._NeedItems.Length;
			// Widgets are reused where possible. Surplus widgets are destroyed from the end and
			// missing ones are appended, so going from 4 materials to 2 destroys the last two.
			if(curListCount != wantListCount)
			{
				if(curListCount > wantListCount)
				{
					for(int i = 0; i < curListCount-wantListCount; i++)
					{
						if(_btnList.Count > 0)
						{
							GameObject.Destroy(_btnList[_btnList.Count-1].gameObject);
							_btnList.RemoveAt(_btnList.Count-1);
						}
					}
				}
				else if(curListCount < wantListCount)
				{
					for(int i = 0; i < wantListCount-curListCount; i++)
					{
						_btnList.Add(UIBtnEquipCraftResource.Create(_btn.transform));
					}
				}
			}
		}
		else
		{
			for(int i = 0; i < _btnList.Count; i++)
			{
				GameObject.Destroy(_btnList[i].gameObject);
			}
			_btnList.Clear();
		}
	}

	public override void Refresh()
	{
		if( _btnList != null && _btnList.Count > 0)
		{
			for(int i = 0, count = _btnList.Count; i < count; i++)
			{
				_btnList[i].Refresh();
			}
		}
	}
	#endregion Functrion
}
