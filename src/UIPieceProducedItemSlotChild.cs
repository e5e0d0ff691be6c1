/*
 * Shows one craft entry: an item icon, a name, a material progress bar and two buttons, of which
 * only one is shown. Create loads the prefab by key, parents it and runs Initialize to find the
 * parts and wire the button handlers. SetData reads the item's table info and compares held
 * against needed material; it shows Create when enough is held and the dungeon button otherwise.
 * OnEnable replays SetData with the stored entry. Tapping Create with enough material sends a
 * craft request, and on success refreshes the crafting container and the character bag page. With
 * too little material, Create and the dungeon button both open the dungeon move for that material.
 */
using UnityEngine;

public class UIPieceProducedItemSlotChild : UIContainerRoot
{
	private Transform						_group = null;
	private UIItem							_uiItem = null;
	private UIText							_txtName = null;
	private UIProgressBar					_pb = null;
	private UIButton						_btnCreate = null;
	private UIButton						_btnMoveDungeon = null;

	private UIText							_txtCreate = null;
	private UIText							_txtMoveDungeon = null;

	private UIImgNewBadge					_newBadge = null;

	private ItemEquipCraft.CraftData		_data = null;

	//===============================================================
	static public string GetDefaultName()
	{
		return typeof(UIPieceProducedItemSlotChild).ToString();
	}
	//===============================================================
	static public UIPieceProducedItemSlotChild	Create(Transform parent, Vector3 pos)
	{
		// Returns null when the resource cannot be loaded; UIPieceProducedItemBase calls Create
		// for anchors that have no existing child.
		GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(568310) as GameObject;

		if ( null == prefab )
			return null;

		UIPieceProducedItemSlotChild root = prefab.GetComponent<UIPieceProducedItemSlotChild>();
		root.transform.parent = parent;
		root.transform.localPosition = pos;
		root.transform.localScale = new Vector3(1f, 1f, 1f);
		root.Initialize();

		return root;
	}
	//===============================================================
	private void	Initialize()
	{
		Transform	slot = null;

		slot = UIContainerRoot.FindChildComponent<Transform>(transform, "_slotItem");
		_uiItem = UIContainerRoot.FindChildComponent<UIItem>(slot, "UIItem");
		_uiItem = UIItem.Create(slot, Vector2.zero, 1f);

		_txtName = UIContainerRoot.FindChildComponent<UIText>(transform, "_txtName");

		_btnCreate = UIContainerRoot.SetInputDelegate<UIButton>(transform, "_btnCreate", OnClickCreate);
		_txtCreate = UIContainerRoot.FindChildComponent<UIText>(_btnCreate.transform, "_txt");
		_btnMoveDungeon = UIContainerRoot.SetInputDelegate<UIButton>(transform, "_btnMoveDungeon", OnMoveDungeon);
		_txtMoveDungeon = UIContainerRoot.FindChildComponent<UIText>(_btnMoveDungeon.transform, "_txt");
		
		PackedSprite imgPBBG = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgPBBG");
		_pb = UIContainerRoot.FindChildComponent<UIProgressBar>(imgPBBG.transform, "_progress");
	}
	//===============================================================
	public void		SetData(ItemEquipCraft.CraftData data)
	{
		_data = data;
		// A code of zero or below keeps the stored entry but leaves the display unchanged.
		if (_data._code <= 0)
			return;

		ItemTableInfo info = null;
		_uiItem.SetData(_data._code, 0);
		_uiItem.SetNewBadge( _data._newBadge );
		
		// The tooltip is attached only while the crafting container exists, and it is anchored to
		// that container's transform.
		if ( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIPieceProducedItem.GetDefaultName() ) ) {
			
			UIPieceProducedItem equipment = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIPieceProducedItem>( UIPieceProducedItem.GetDefaultName() );
			_uiItem.SetToolTip(true, eUI_TYPE.EQUIP_CRAFT, equipment.transform);
		}

		info = _uiItem._item._ItemTableInfo;

		_txtName.SetText(info.ItemNameCode);

		int code = 0;
		int hold = 0;
		int need = 0;
		// The argument 1 selects the same material that QuickMove and OnClickCreate read; code is
		// the material item and need is the required count.
		info.GetCraftMaterialItemCode(1, out code, out need);

		// hold stays 0 when the hero has none of that material.
		ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, code);
		if (null != item)
			hold = item._Amount;

		_pb.Text = hold + " / " + need;
		// Float division gives the fill ratio: 3 held of 10 needed shows "3 / 10" and a value of
		// 0.3.
		_pb.Value = (float)hold / (float)need;

		OnCreate(hold >= need);
	}
	//===============================================================
	void		OnCreate(bool isCreate)
	{
		_btnCreate.gameObject.SetActive(isCreate);
		_btnMoveDungeon.gameObject.SetActive(!isCreate);
	}
	/// <summary>
	/// Unity calls this on activation, so a slot that is shown again reads the current material
	/// count again.
	/// </summary>
	void		OnEnable()
	{
		if (null == _data)
			return;
		SetData(_data);
	}
	//===============================================================
	private void	QuickMove()
	{
		if (_uiItem == null || _uiItem._item == null)
			return;
		int code = 0;
		int need = 0;
		_uiItem._item._ItemTableInfo.GetCraftMaterialItemCode(1, out code, out need);
		UIMoveDungeon.Create(code, 920206001);
	}
	//===============================================================
	private void	OnClickCreate(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)        return;

		if (_uiItem == null || _uiItem._item == null)
			return;

		int code = 0;
		int need = 0;
		int hold = 0;
		_uiItem._item._ItemTableInfo.GetCraftMaterialItemCode(1, out code, out need);

		// The count is read again at tap time, so if it has dropped since SetData the tap still
		// leads to the dungeon move.
		ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, code);
		if (null != item)
			hold = item._Amount;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		if (hold < need)
		{
			QuickMove();
			return;
		}

		// The callback acts only on a true result; nothing is refreshed when the request fails.
		ProtocolManager.Instance.itemProtocol.RequestPieceProducedItem(_uiItem._item._ItemCode, (bool res) => {
			if (!res)
				return;
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIPieceProducedItem.GetDefaultName());

			UICharacterState containerBase = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICharacterState.GetDefaultName()) as UICharacterState;
			if (null == containerBase)
				return;

			containerBase._uiBag.SetPage(true);
		});
	}
	//===============================================================
	private void OnMoveDungeon(ref POINTER_INFO ptr)
	{
		// Only taps count; other pointer events are ignored.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)        return;

		if (_uiItem == null || _uiItem._item == null)
			return;
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		QuickMove();
	}
}
