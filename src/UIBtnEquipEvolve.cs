/*
 * Shows one material slot for equipment evolution: the item icon, an owned/needed count, lack,
 * lock and select markers, and a plus button that forwards taps to the slot's item. Create loads
 * the slot and calls Setup, which reparents it, resets it with ClearSlot and then creates the
 * UIItem. SetSlot fills the slot from an item code, or locks it when the code is not positive.
 */
using UnityEngine;
using System.Text;

public class UIBtnEquipEvolve : UIContainerRoot
{
    #region Variables
    private SpriteText _txtAmount;
    private PackedSprite _imgLack;
    private PackedSprite _imgLock;
    private UIButton _btnPlus;
    /// <summary>
    /// Public, so callers can toggle the selection marker directly as well as through
    /// SetSpriteState.
    /// </summary>
    public PackedSprite _imgSelect;

    private Transform _slotItem;
    private UIItem _uiItem;

    /// <summary>
    /// Set by SetSlot when the hero owns fewer than the needed count, or none at all.
    /// </summary>
    public bool _isLack = false;
    public int _index;
    public int _itemCode;
    #endregion Variables

    #region Functrion
    public static string GetDefaultName()
    {
        return "UIBtnEquipEvolve";
    }

    public static UIBtnEquipEvolve Create(Transform parent, Vector3 vPos)
    {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351017, null, true) as GameObject;

        UIBtnEquipEvolve btn = prefab.GetComponent<UIBtnEquipEvolve>();
        btn.Setup(parent, vPos);

        return btn;
    }

    void Awake()
    {
        SetChild();
    }

    protected void SetChild()
    {
        _txtAmount = FindChildComponent<SpriteText>(transform, "_txtAmount");
        _imgLock = FindChildComponent<PackedSprite>(transform, "_imgLock");
        _imgLack = FindChildComponent<PackedSprite>(transform, "_imgLack");
        _imgSelect = FindChildComponent<PackedSprite>(transform, "_imgSelect"); 
        _btnPlus = SetInputDelegate<UIButton>(transform, "_btnPlus", OnClickLBtnDown);
        _slotItem = FindChildComponent<Transform>(transform, "_slotItem");
    }

    public void Setup(Transform parent, Vector3 vPos)
    {
        transform.parent = parent;
        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        transform.localPosition = vPos;
        // ClearSlot runs before the UIItem is created, so on the first Setup its null check skips
        // clearing the item.
        ClearSlot();
        _uiItem = UIItem.Create(_slotItem, Vector2.zero, 0.8f);
    }

    /// <summary>
    /// Stores the command on the slot's UIItem, and does nothing before Setup has created it.
    /// </summary>
    public void SetCmdLBtnDown(CommandPattern cmd)
    {
        if (_uiItem == null)
        {
            return;
        }
        _uiItem.SetCmdLBtnDown(cmd);
    }

    private void OnClickLBtnDown(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        if (_uiItem == null)
        {
            return;
        }
        // Only taps are forwarded, and only after Setup has created the UIItem.
        _uiItem.OnLBtnDown(ref ptr);
    }

    public ItemBase GetItem()
    {
        return _uiItem._item;
    }

    public void SetSpriteState(bool isLack, bool isLock, bool isSelect)
    {
        _imgLack.gameObject.SetActive(isLack);
        _imgLock.gameObject.SetActive(isLock);
        _imgSelect.gameObject.SetActive(isSelect);
    }

    public void ClearSlot()
    {
        _itemCode = 0;
        SetSpriteState(false, false, false);
        _txtAmount.Text = string.Empty;
        if (_uiItem != null)
        {
            _uiItem.Clear();
        }
    }

    public void LockSlot()
    {
        _itemCode = 0;
        SetSpriteState(false, true, false);
        _txtAmount.Text = string.Empty;
        // Locking hides the plus button. ClearSlot does not show it again; only a later SetSlot
        // with a positive code decides whether it is visible.
        _btnPlus.gameObject.SetActive(false);
    }

    public void SetSlot(int itemCode, int needCount)
    {
        _isLack = false;
        _itemCode = itemCode;
        if (itemCode > 0)
        {
            StringBuilder sb = new StringBuilder();
            _uiItem.SetData(itemCode, 0);

            ItemBase itemInfo = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemCode);
            // Lack is flagged when the hero owns none of the item or fewer than needed. For
            // example, owning 3 of 5 shows "3 / 5" in red.
            if (itemInfo != null && itemInfo._Amount >= needCount)
            {
                _imgLack.gameObject.SetActive(false);
                _txtAmount.SetColor(Color.white);
            }
            else
            {
                _imgLack.gameObject.SetActive(true);
                _txtAmount.SetColor(Color.red);
                _isLack = true;
            }
            if (itemInfo == null)
            {
                sb.Append("0 / ");
            }
            else
            {
                sb.Append((itemInfo._Amount));
                sb.Append(" / ");
            }
            sb.Append(needCount);
            _txtAmount.Text = sb.ToString();
            sb.Length = 0;

            _imgLock.gameObject.SetActive(false);

            // The plus button appears only for items whose table entry lists craft materials.
            if (ItemTableInfo.GetItemInfo(itemCode).CraftMaterialItemCount > 0)
                _btnPlus.gameObject.SetActive(true);
            else
                _btnPlus.gameObject.SetActive(false);

        }
        else
        {
            // A non-positive code locks the slot and empties the icon.
            LockSlot();
            _uiItem.Clear();
        }
    }
    #endregion Functrion
}  
