/*
 * Runs one difficulty button on the daily dungeon screen. InsertItem stores the owning screen and
 * the difficulty index, then enables the pooled child. SetChildObject caches the button, icon,
 * select, lock and text parts, applies any stored selection and runs Initialize. Initialize locks
 * the slot when the current dungeon's cleared rank is below its index. A tap on a locked slot
 * shows a requirement popup chosen by dungeon type, and a tap on an unlocked slot reports the
 * index to the owner.
 */
using UnityEngine;
using OBTARIX;
using Holoville.HOTween.Core;

public class UIDailyDungeonDifficultySlotBase : UILItemChildContainerBase
{
	private UIDailyDungeon _container;

	private UIDailyDungeonDifficultySlot _uiRoot;

	private UIButton _btn;
	private	PackedSprite _imgDiffIcon;
	private	PackedSprite _imgSelect;
	private	PackedSprite _imgLock;
	private UIText	_txtDifficult;
	/// <summary>
	/// The same value serves as the unlock threshold, the icon frame and the DungeonDifficultyType.
	/// </summary>
	private int _index;

	private bool _isLock;
	/// <summary>
	/// Kept so that a selection made before the prefab is attached can be applied in
	/// SetChildObject.
	/// </summary>
	private bool _isSelectItem;

	public UIDailyDungeonDifficultySlotBase(string name, UILItemRoot itemRoot, Vector3 position)
		: base(name, itemRoot, position)
	{
	}

	protected override void DetachChildObject()
	{
		if (_uiRoot == null)
		{
			_uiRoot = _child.GetComponent<UIDailyDungeonDifficultySlot>();
		}


		if (_uiRoot != null) {
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof (UIDailyDungeonDifficultySlot).ToString(), _uiRoot);
			_uiRoot.TryUnloadPathKey ();
		}
	}

	protected override int GetChildObjectPathKey()
	{
		return UIDailyDungeonDifficultySlot.GetPrefabPathKey();
	}

	protected override GameObject GetChildResource()
	{
		UIDailyDungeonDifficultySlot uiRoot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof (UIDailyDungeonDifficultySlot).ToString()) as UIDailyDungeonDifficultySlot;
		
		if (uiRoot == null) {
			return null;
		}
		
		return (uiRoot.gameObject) as GameObject;
	}

	protected override void SetChildObject()
	{
		if (_child != null)
		{
			_uiRoot = _child.GetComponent<UIDailyDungeonDifficultySlot>();

			UIContainerRoot.SetChildComponent<UIButton>(_uiRoot.transform, ref _btn, "_btn");
			UIContainerRoot.SetChildComponent<PackedSprite>(_btn.transform, ref _imgDiffIcon, "_imgBgIcon");
			UIContainerRoot.SetChildComponent<PackedSprite>(_imgDiffIcon.transform, ref _imgSelect, "_imgSelect");
			UIContainerRoot.SetChildComponent<PackedSprite>(_imgDiffIcon.transform, ref _imgLock, "_imgLock");
			UIContainerRoot.SetChildComponent<UIText>(_imgDiffIcon.transform, ref _txtDifficult, "_txtDifficult");

			_btn.SetInputDelegate(OnClickSlot);
			SetSelect(_isSelectItem);

			Initialize();
		}
	}

	protected override void Initialize()
	{
		// For example, a cleared rank of 2 unlocks indices up to 2 and locks every higher index.
		bool isUnlocked = SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.GetCurrentDungeonClearedRank() >= _index;

		SetLock(!isUnlocked);
		_imgDiffIcon.SetFrame(_index);

		SetDiffcultText();
	}

	public void InsertItem(UIDailyDungeon container, int index)
	{
		_container = container;
		_index = index;

		_isInit = true;
		EnableChildObject();
		_uiLitemRoot.RefreshClipedRect();
	}
 
	public void SetSelect(bool isActive)
	{
		// The flag is stored even when _imgSelect is not yet found, so a later attach still shows
		// the selection.
		_isSelectItem = isActive;

		if (_imgSelect != null)	{
			_imgSelect.gameObject.SetActive(isActive);	
		}
	}

	public void SetLock(bool isActive)
	{
		_isLock = isActive;

		_imgLock.gameObject.SetActive(isActive);
	}

	public void SetDiffcultText()
	{
		if(_txtDifficult == null)	return;

		// An index that matches none of the listed types leaves the code at 0.
		int diffcultCode = 0;
		
		switch ( (ModeDailyDungeonConstants.DungeonDifficultyType) _index )
		{
			case ModeDailyDungeonConstants.DungeonDifficultyType.C :
				diffcultCode = 920105102;
				break;
			case ModeDailyDungeonConstants.DungeonDifficultyType.B :
				diffcultCode = 920105103;
				break;
			case ModeDailyDungeonConstants.DungeonDifficultyType.A :
				diffcultCode = 920105104;
				break;
			case ModeDailyDungeonConstants.DungeonDifficultyType.S :
				diffcultCode = 920105105;
				break;
			case ModeDailyDungeonConstants.DungeonDifficultyType.SS :
				diffcultCode = 920105106;
				break;
			case ModeDailyDungeonConstants.DungeonDifficultyType.SSS :
				diffcultCode = 920105107;
				break;
		}
		
		_txtDifficult.SetText(diffcultCode);
	}
	
	private void OnClickSlot(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) {
			return;
		}

		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, (TweenDelegate.TweenCallback) null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);

		// A locked slot never reaches the owner's selection callback. Dungeon types other than the
		// four listed show no popup.
		if (_isLock) {
			switch (SingletonGameObjectBase<ModeDailyDungeonManager>.Instance._dungeonType) {
			case ModeDailyDungeonConstants.DungeonType.Gold:
			case ModeDailyDungeonConstants.DungeonType.Powder:
			{
				// The score requirement is read from the dungeon code one below this difficulty's
				// code. For example, code 5003 reads need_clear_score from 5002.
				int prevDefensCode = SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.GetDungeonCode((int) SingletonGameObjectBase<ModeDailyDungeonManager>.Instance._dungeonType, _index) - 1;

				UISystemFadeOutPopUp.Confirm(920837008, null, ((int) SingletonGameObjectBase<DataTable>.Instance.GetData(prevDefensCode, "need_clear_score")).ToString());
				break;
			}
			case ModeDailyDungeonConstants.DungeonType.Material_1:
			case ModeDailyDungeonConstants.DungeonType.Material_2:
			{
				UISystemFadeOutPopUp.Confirm(920837009);
				break;
			}
			default:
			{
				break;
			}
			}

			return;
		}
	
		_container.CallBackSlotItemSelect(_index);			
	}
}
