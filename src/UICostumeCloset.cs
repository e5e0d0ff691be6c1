/*
 * Lists the costumes the hero owns, grouped by equipment part, in a scroll list, and opens a
 * tooltip for a chosen costume. Create loads the prefab, adds this component and places it under
 * the parent. Initialize must then be called to find the widgets, create the tooltip and fill the
 * list through SetCloset.
 */
using UnityEngine;

using System.Collections.Generic;

//==============================================
// 1. 헤어/무기/방어구/ 날개 코스튬이 존재하는 구조로 변경됨.
//==============================================
public class UICostumeCloset : UIContainerRoot
{
    //1. Resources ==============================================================================================================
    private UIScrollListEx _scr;
    private Transform[] _slot;

    //1. Resources -------------------------------------------------
    private UICostumeTooltip _uiTooltip;
        

    //======================================================================================================================
    public static string GetDefaultName() { return "UICostumeCloset"; }
    /// <summary>
    /// Returns null when the prefab does not load; otherwise the window is placed at the parent's
    /// origin, 10 units toward negative z.
    /// </summary>
    public static UICostumeCloset Create(Transform parent)
    {
        GameObject _goTarget = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(568334, null, true) as GameObject;
        if (_goTarget == null) return null;

        UICostumeCloset createdObj = _goTarget.AddComponent<UICostumeCloset>();
        createdObj.transform.parent = parent;
        createdObj.transform.localPosition = new Vector3(0f, 0f, -10f);
        createdObj.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
        createdObj.transform.localScale = new Vector3(1f, 1f, 1f);

        return createdObj;
    }

    public void Initialize()
    {
        _slot = new Transform[4];

        _scr = UIContainerRoot.FindChildComponent<UIScrollListEx>(transform, "_scr");          

        Transform _tr = null;
        // The order of the slot names is weapon, head, armor, wing.
        string[] name = new string[] { "_imgBG_weapon", "_imgBG_head", "_imgBG_armor", "_imgBG_wing" };
        for(int i = 0; i < _slot.Length; i++)
        {
            _tr = UIContainerRoot.FindChildComponent<BTButton>(transform, name[i]).transform;
            _slot[i] = UIContainerRoot.FindChildComponent<Transform>(_tr, "_slotPos");
        }

        _uiTooltip = UICostumeTooltip.Create(transform, new Vector2(-30.0f, 0.0f));
        SetCloset();           
    }
    //======================================================================================================================
    public void SetCloset()
    {
        int heroSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
        InventoryCostume inv = SingletonBase<CostumeManager>.Instance.GetInventory(heroSeq);
        if (inv == null)
        {
            return;
        }

        Dictionary<Constants.EquipmentParts, List<EquipmentItem>> _dic = inv.GetItemListByParts();

        UICostumeClosetSlot comp = null;
        int count = 0;
        // The row index restarts at 0 for each part, so scroll rows are shared across parts. For
        // {Weapon: [a, b], Armor: [c]}, row 0 receives a and c, and row 1 receives b; the list
        // grows to the size of the longest part list.
        foreach (KeyValuePair<Constants.EquipmentParts, List<EquipmentItem>> kvp in _dic)
        {
            count = kvp.Value.Count;
            for (int i = 0; i < count; i++)
            {
                // A new row is added and linked back to this closet only when index i is past the
                // current row count; existing rows are reused.
                if (i >= _scr.Count)
                {
                    comp = _scr.AddItem<UICostumeClosetSlot>();
                    comp.Init(this);
                }

                comp = _scr.GetChild<UICostumeClosetSlot>(i);
                if(comp == null)
                {
                    continue;
                }

                comp.SetCostume(kvp.Value[i]);
            }
        }
    }

    // ----------------------------------------------------
    // Script
    // ---------------------------------------------------- 
    public void OpenPopup(EquipmentItem item)
    {
        _uiTooltip.SetData(item);
    }
}
