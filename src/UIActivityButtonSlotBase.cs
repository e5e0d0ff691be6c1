/*
 * Binds one tab entry of the activity screen to a pooled button prefab: the slot takes a prefab
 * from PrefabPoolManager, finds its button, name text and two sprites, and fills them from data.
 * Selection is kept in _isSelected, so it lasts while no prefab is attached and is applied again
 * whenever SetChildObject runs. On detach the component goes back to the pool under its type name.
 */
using UnityEngine;

/// <summary>
/// One pooled tab button of the activity screen: the tab's name, a selected look and a red dot while
/// a reward of the tab is ready. A tap opens the tab (UIActivity.ActivitedPanelByCode).
/// </summary>
public class UIActivityButtonSlotBase : UILItemChildContainerBase
{
	public ActivityButtonInfo data;
	public UIActivity parentUI;

	protected UIActivityButtonSlot _uiRoot;
	protected BTButton _btnTab;
	protected UIText _txtName;
	protected SimpleSprite _imgSelect;
	protected SimpleSprite _imgRedDot;
	protected bool _isSelected;

	public UIActivityButtonSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
		: base(name, itemRoot, position)
	{
	}

	protected override int GetChildObjectPathKey()
	{
		return UIActivityButtonSlot.GetPrefabPathKey();
	}

	protected override GameObject GetChildResource()
	{
		// Uses the same pool key as DetachChildObject, so a button returned there can be handed
		// out again here.
		UIActivityButtonSlot ui = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIActivityButtonSlot).ToString()) as UIActivityButtonSlot;
		return ui == null ? null : ui.gameObject;
	}

	protected override void DetachChildObject()
	{
		if (_uiRoot == null)
		{
			_uiRoot = _child.GetComponent<UIActivityButtonSlot>();
		}
		if (_uiRoot != null)
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIActivityButtonSlot).ToString(), _uiRoot);
			_uiRoot.TryUnloadPathKey();
		}
	}

	protected override void SetChildObject()
	{
		// Without data there is nothing to show, so the child parts stay unbound and Selected and
		// RefreshRedDot change nothing until a later bind.
		if (_child == null || data == null)
		{
			return;
		}

		_uiRoot = _child.GetComponent<UIActivityButtonSlot>();
		_btnTab = UIContainerRoot.FindChildComponent<BTButton>(_child.transform, "_btnTab");
		_btnTab.SetInputDelegate(OnClickTab);
		_txtName = UIContainerRoot.FindChildComponent<UIText>(_btnTab.transform, "_txtName");
		_imgSelect = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnTab.transform, "_imgSelect");
		_imgRedDot = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnTab.transform, "_imgRedDot");

		_txtName.Text = LocalizationUtil.GetName(data.code);
		Selected(_isSelected);
		RefreshRedDot();
	}

	protected override void Initialize()
	{
	}

	public void Selected(bool isSelected)
	{
		// Stored even when no sprite is bound, so SetChildObject can apply it later.
		_isSelected = isSelected;
		if (_imgSelect != null)
		{
			_imgSelect.gameObject.SetActive(isSelected);
		}
	}

	public void RefreshRedDot()
	{
		if (_imgRedDot != null && data != null)
		{
			// Only state 1 shows the dot; every other value hides it.
			_imgRedDot.gameObject.SetActive(data.tabCompleteState == 1);
		}
	}

	private void OnClickTab(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP || parentUI == null || data == null)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		parentUI.ActivitedPanelByCode(data.code);
	}
}
