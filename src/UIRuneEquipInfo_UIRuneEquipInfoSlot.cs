/*
 * Shows one option name and its value as a row in a pooled scroll list item. InsertSlot stores the
 * two strings, marks the slot taken and enables its child object. SetChildObject binds the two
 * labels under _imgBg, and Initialize then writes the stored strings into them. DetachChildObject
 * returns the prefab to the pool under the slot type's name, the same key GetChildResource takes
 * it from.
 */
using UnityEngine;
using static UIContainerRoot;

public class UIRuneEquipInfoSlot : UIContainerRoot
{
    public static int GetPrefabPathKey()
    {
        return 351273;
    }

    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
}

public class UIRuneEquipInfoSlotBase : UILItemChildContainerBase
{
    protected UIRuneEquipInfoSlot _uiRoot;
    protected PackedSprite _imgBg;
    protected SpriteText _txtValueName;
    protected SpriteText _txtValue;

    private string _option;
    private string _value;
    private string _bonusValue;

    public UIRuneEquipInfoSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    {
    }

    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
            _uiRoot = _child.GetComponent<UIRuneEquipInfoSlot>();

        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIRuneEquipInfoSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UIRuneEquipInfoSlot.GetPrefabPathKey();
    }

    protected override GameObject GetChildResource()
    {
        UIRuneEquipInfoSlot newSlot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIRuneEquipInfoSlot).ToString()) as UIRuneEquipInfoSlot;
        if (newSlot == null)
            return null;

        return newSlot.gameObject;

    }

    protected override void SetChildObject()
    {
        if (_child != null)
        {
            _uiRoot = _child.GetComponent<UIRuneEquipInfoSlot>();
            // Both labels are looked up under _imgBg, so _imgBg has to be found first.
            _imgBg = FindChildComponent<PackedSprite>(_child.transform, "_imgBg");
            _txtValueName = FindChildComponent<SpriteText>(_imgBg.transform, "_txtValueName");
            _txtValue = FindChildComponent<SpriteText>(_imgBg.transform, "_txtValue");
        }
    }

    protected override void Initialize()
    {
        _txtValueName.Text = _option;
        _txtValue.Text = _value;
    }

    /// <summary>
    /// The strings are kept on this object rather than on the prefab, so Initialize can write them
    /// again each time a pooled prefab is bound. _isInit marks the slot taken.
    /// </summary>
    public void InsertSlot(string option, string value)
    {
        _option = option;
        _value = value;

        _isInit = true;
        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }
}
