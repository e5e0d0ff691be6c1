/*
 * Drives one slot of the character create or select list on a pooled prefab. A caller fills the
 * slot's state through one of the SlotSetup overloads, which goes through InsertItem to attach the
 * prefab. SetChildObject then binds the button, texts and sprites, and Initialize writes them from
 * _slotType, _slotCode and _charInfo. Selection is held in _isSelected and shown by the select
 * sprite, and a tap reports _index to the character select screen.
 */
using UnityEngine;

/// <summary>
/// One pooled character slot. In the create list it shows a class (its name, _slotCode is the class
/// code); in the select list a hero of the account (name, class, level) or an empty slot. A tap
/// selects the slot in the character select screen.
/// </summary>
public class UICharacterSlotBase : UILItemChildContainerBase
{
	public enum SlotType
	{
		Create,
		Select,
	}

	protected UICharacterSlot _uiRoot;
	protected BTButton _btnSlot;
	protected SimpleSprite _imgSelect;
	protected SpriteText _txtName;
	protected SpriteText _txtClass;
	protected SpriteText _txtLevel;
	protected SimpleSprite _imgEmpty;

	public SlotType _slotType;
	public int _index;
	public int _slotCode;
	public Constants.LobbyCharacterInfo _charInfo = new Constants.LobbyCharacterInfo();
	protected bool _isSelected;

	public UICharacterSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
	{
	}

	protected override void DetachChildObject()
	{
		if (this._uiRoot == null)
		{
			this._uiRoot = this._child.GetComponent<UICharacterSlot>();
		}
		if (this._uiRoot != null)
		{
			// Returns the component to the pool under its type name, the key that GetChildResource
			// reads.
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UICharacterSlot).ToString(), this._uiRoot);
			this._uiRoot.TryUnloadPathKey();
		}
	}

	protected override int GetChildObjectPathKey()
	{
		return UICharacterSlot.GetPrefabPathKey();
	}

	protected override GameObject GetChildResource()
	{
		UICharacterSlot slot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UICharacterSlot).ToString()) as UICharacterSlot;
		if (slot == null)
		{
			return null;
		}
		return slot.gameObject;
	}

	protected override void SetChildObject()
	{
		if (this._child == null)
		{
			return;
		}
		this._uiRoot = this._child.GetComponent<UICharacterSlot>();
		// A prefab without the component gets one added, so _uiRoot is always set once a child is
		// bound.
		if (this._uiRoot == null)
		{
			this._uiRoot = this._child.AddComponent<UICharacterSlot>();
		}
		this._btnSlot = UIContainerRoot.FindChildComponent<BTButton>(this._child.transform, "_btnSlot");
		this._btnSlot.SetInputDelegate(new EZInputDelegate(this.OnClickSlot));
		this._imgSelect = UIContainerRoot.FindChildComponent<SimpleSprite>(this._btnSlot.transform, "_imgSelect");
		this._txtName = UIContainerRoot.FindChildComponent<SpriteText>(this._btnSlot.transform, "_txtName");
		this._txtClass = UIContainerRoot.FindChildComponent<SpriteText>(this._btnSlot.transform, "_txtClass");
		this._txtLevel = UIContainerRoot.FindChildComponent<SpriteText>(this._btnSlot.transform, "_txtLevel");
		this._imgEmpty = UIContainerRoot.FindChildComponent<SimpleSprite>(this._btnSlot.transform, "_imgEmpty");
	}

	protected override void Initialize()
	{
		// The slot counts as empty only when it has neither a class code nor a hero sequence, so a
		// select slot filled with code 0 shows the empty image.
		bool isEmpty = this._slotCode <= 0 && this._charInfo._Sequence <= 0;
		this._imgEmpty.gameObject.SetActive(isEmpty);

		switch (this._slotType)
		{
			case SlotType.Create:
				this._txtName.Text = string.Empty;
				// A code of 0 or less leaves the class text blank instead of looking it up.
				this._txtClass.Text = this._slotCode > 0 ? LocalizationUtil.FindName(this._slotCode) : string.Empty;
				this._txtLevel.Text = string.Empty;
				break;
			case SlotType.Select:
				bool hasHero = this._charInfo._Sequence > 0;
				this._txtName.Text = hasHero ? this._charInfo._Name : string.Empty;
				this._txtClass.Text = hasHero ? LocalizationUtil.FindName(this._charInfo._HeroClassCode) : string.Empty;
				// The level is the first entry of _Levels; a missing or empty array leaves the
				// text blank.
				this._txtLevel.Text = (hasHero && this._charInfo._Levels != null && this._charInfo._Levels.Length > 0)
					? this._charInfo._Levels[0].ToString() : string.Empty;
				break;
		}
		this._imgSelect.gameObject.SetActive(this._isSelected);
	}

	/// <summary>
	/// Takes the slot into the list; SlotSetup fills it.
	/// </summary>
	public void InsertItem()
	{
		// Flags the slot as filled before EnableChildObject attaches the prefab, then asks the row
		// to refresh its clipping.
		this._isInit = true;
		this.EnableChildObject();
		if (this._uiLitemRoot != null)
		{
			this._uiLitemRoot.RefreshClipedRect();
		}
	}

	/// <summary>
	/// A class to create (create list), or no hero with code 0 (select list).
	/// </summary>
	public void SlotSetup(SlotType slotType, int index, int slotCode)
	{
		this._slotType = slotType;
		this._index = index;
		this._slotCode = slotCode;
		// A fresh info drops any hero left from a previous fill, so Initialize's hero checks see
		// only this slot's values.
		this._charInfo = new Constants.LobbyCharacterInfo();
		this.InsertItem();
	}

	/// <summary>
	/// A hero of the account (select list).
	/// </summary>
	public void SlotSetup(SlotType slotType, int index, Constants.LobbyCharacterInfo charInfo)
	{
		this._slotType = slotType;
		this._index = index;
		this._charInfo = charInfo;
		// The class code is copied into _slotCode, so it also counts against the empty test.
		this._slotCode = this._charInfo._HeroClassCode;
		this.InsertItem();
	}

	public void SetSelect(bool isSelected)
	{
		// Stored even before a prefab is bound; Initialize applies it when the slot is drawn.
		this._isSelected = isSelected;
		if (this._imgSelect != null)
		{
			this._imgSelect.gameObject.SetActive(isSelected);
		}
	}

	protected void OnClickSlot(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		// The screen is looked up by its default name on each tap; if it is not found, the tap
		// only plays the sound.
		UICharacterSelect select = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICharacterSelect.GetDefaultName()) as UICharacterSelect;
		if (select != null)
		{
			select.SetSelectSlot(this._index);
		}
	}
}
