using UnityEngine;
using RuneConstant;

/// <summary>
/// The picture of one rune: one cell per grid index of its shape, placed like the rune page's
/// slots. It can be dragged onto a page (the screen that owns it does the drop), knows the page
/// slot under each of its cells and can show itself selected.
/// </summary>
public class UIRune : UIContainerBase
{
	const int PathKey = 351170;
	static int _createCount;

	public Transform _runeContainer;

	Rune _rune;
	int[] _shapeIndexs = new int[0];
	int[] _equippedPos = new int[0];
	Transform[] _cells = new Transform[0];
	BoxCollider _boxCollider;
	Transform _imgSelect;
	Transform _optionRoot;

	public static string GetDefaultName()
	{
		return "UIRune";
	}

	public static UIRune Create()
	{
		return Create(null, Vector2.zero, 1f);
	}

	/// <summary>
	/// A new rune picture (each gets its own container name) under parent at pos; depth is its
	/// local z.
	/// </summary>
	public static UIRune Create(Transform parent, Vector2 pos, float depth = 1f)
	{
		++_createCount;
		UIRune ui = Create<UIRune>(GetDefaultName() + _createCount, PathKey, true);
		if (ui == null)
			return null;

		ui.transform.parent = parent;
		ui.transform.localPosition = new Vector3(pos.x, pos.y, depth);
		ui.transform.localScale = Vector3.one;
		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		_runeContainer = transform.FindChild("_runeContainer");
		_boxCollider = _runeContainer.GetComponent<BoxCollider>();
		_imgSelect = _runeContainer.FindChild("_imgSelect");
		_optionRoot = _runeContainer.FindChild("_imgOption");
	}

	public Rune GetRune()
	{
		return _rune;
	}

	public void Setup(Rune rune)
	{
		Setup(rune, Vector2.one, false, false);
	}

	/// <summary>
	/// Shows a rune: one cell per index of its shape at that slot's place, scaled; a snapped rune
	/// (isSnap) takes its cells' page slots from where it is equipped.
	/// </summary>
	public void Setup(Rune rune, Vector2 scale, bool isSnap, bool isActiveCollider)
	{
		_rune = rune;
		if (_runeContainer == null)
			SetChild();

		int[] indexs = rune == null ? null : SingletonBase<RuneManager>.Instance.GetRuneShapeIndexs(rune.GetTableInfo().GetShapeType());
		_shapeIndexs = indexs ?? new int[] { 0 };
		_equippedPos = new int[_shapeIndexs.Length];
		_cells = new Transform[_shapeIndexs.Length];

		int anchor = (isSnap && rune != null && rune.GetEquippedPos() >= 0) ? rune.GetEquippedPos() % RuneCommonInfo._RuneMaxSlotCount : -1;
		for (int i = 0; i < _shapeIndexs.Length; ++i) {
			_cells[i] = _runeContainer.FindChild("_imgRune" + i);
			_cells[i].localPosition = SlotPos(_shapeIndexs[i]) - SlotPos(_shapeIndexs[0]);
			_cells[i].gameObject.SetActive(true);
			_equippedPos[i] = anchor < 0 ? -1 : SlotOf(anchor + _shapeIndexs[i] - _shapeIndexs[0]);
		}

		_runeContainer.localScale = new Vector3(scale.x, scale.y, 1f);
		SetBoxCollider(isActiveCollider);
		SetActiveSelect(false);
	}

	static Vector3 SlotPos(int index)
	{
		Vector2[] slots = RuneConstantValue._SlotLocalPosArray;
		Vector2 pos = slots[Mathf.Clamp(index, 0, slots.Length - 1)];
		return new Vector3(pos.x, pos.y, 0f);
	}

	static int SlotOf(int index)
	{
		return (index >= 0 && index < RuneCommonInfo._RuneMaxSlotCount) ? index : -1;
	}

	/// <summary>
	/// Moves the container so that the middle of the shape sits on the rune's origin.
	/// </summary>
	public void SetRuneShapeCenterPosition()
	{
		if (_cells.Length == 0)
			return;

		Vector3 sum = Vector3.zero;
		for (int i = 0; i < _cells.Length; ++i)
			sum += _cells[i].localPosition;
		Vector3 center = sum / _cells.Length;
		_runeContainer.localPosition = new Vector3(-center.x, -center.y, _runeContainer.localPosition.z);
	}

	public int GetHierachyRuneActiveCount()
	{
		int count = 0;
		for (int i = 0; i < _cells.Length; ++i) {
			if (_cells[i] != null && _cells[i].gameObject.activeSelf)
				++count;
		}
		return count;
	}

	/// <summary>
	/// The page slot under a cell: where it is equipped, else the slot nearest the cell's place on
	/// the page the rune is over (-1: off the grid).
	/// </summary>
	public int GetRuneSlotIndex(int cell)
	{
		if (cell < 0 || cell >= _cells.Length)
			return -1;
		if (_equippedPos[cell] >= 0)
			return _equippedPos[cell];

		Transform page = transform.parent;
		if (page == null)
			return -1;

		Vector3 local = page.InverseTransformPoint(_cells[cell].position);
		Vector2[] slots = RuneConstantValue._SlotLocalPosArray;
		for (int i = 0; i < slots.Length && i < RuneCommonInfo._RuneMaxSlotCount; ++i) {
			if (Vector2.Distance(new Vector2(local.x, local.y), slots[i]) <= RuneConstantValue.UIRuneCollisionRadius)
				return i;
		}
		return -1;
	}

	public void SetEquippedPos(int cell, int slotIndex)
	{
		if (cell >= 0 && cell < _equippedPos.Length)
			_equippedPos[cell] = slotIndex;
	}

	public int GetEquippedPos(int cell)
	{
		return (cell >= 0 && cell < _equippedPos.Length) ? _equippedPos[cell] : -1;
	}

	/// <summary>
	/// Lifts the rune over the page while dragged (true), or lays it in its slot.
	/// </summary>
	public void SetDepth(bool isFront)
	{
		Vector3 pos = transform.localPosition;
		pos.z = isFront ? (float)RuneDepth.AnchorDepth : (float)RuneDepth.EquipInfoSlotDepth;
		transform.localPosition = pos;
	}

	public void SetBoxCollider(bool isActive)
	{
		if (_boxCollider != null)
			_boxCollider.enabled = isActive;
	}

	public void SetActiveSelect(bool isActive)
	{
		if (_imgSelect != null)
			_imgSelect.gameObject.SetActive(isActive);
	}

	public void SetActiveOption(bool isActive)
	{
		if (_optionRoot != null)
			_optionRoot.gameObject.SetActive(isActive);
	}
}
