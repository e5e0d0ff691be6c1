/*
 * One row of the closet scroll list, holding four part groups: weapon, helmet, armor and wing.
 * Each SetCostume call maps the item's equipment part to a group index and enables that group, so
 * a single row can show one costume of each part. SetChildObject builds the groups once and hides
 * them all. Initialize shows the group for the latest costume and binds a CmdSelectCostume, which
 * on a tap calls SelectedItem and then the closet's OpenPopup.
 */
using UnityEngine;



//1. 무기/ 머리/상의/ 날개 정보를 표시하기위한 슬롯.
//C_CostumeCloset Prefab의 Scrollarea에 추가되는 Slot입니다.
//슬롯을 누르면 UICostumeTooltip이 열립니다.
public class UICostumeClosetSlot : UILItemChildContainerBaseEx
{
    //SlotOder.붙어있는 아이템 슬롯이 이 순서대로 출력됨.
    //Weapon -> Helmet -> Armor -> Wing
    public class CmdSelectCostume : CommandPattern
    {
        /// <summary>
        /// The command keeps the slot and the group index, so execute can call back into the right
        /// group.
        /// </summary>
        private UICostumeClosetSlot _wnd;
        private int _idx;

        public CmdSelectCostume(UICostumeClosetSlot wnd, int idx)
        {
            _wnd = wnd;
            _idx = idx;
        }

        public override void execute()
        {
            _wnd.SelectedItem(_idx);
        }
    }

    public class GroupClosetSlot
    {
        public Transform _parent;
        public PackedSprite _imgBG;
        public Transform _slotPos;
        public UIText _txtName;
        public UIItem _uiItem;
        public PackedSprite _imgEquip;
    }


    //1. Resources ==============================================================================================================
    private UICostumeCloset _parent;
    private int _idx;
    private EquipmentItem _costume;

    /// <summary>
    /// _groupSlot and _groupName share an index, and the eCOSTUME_PARTS value from SetCostume is
    /// used directly as that index.
    /// </summary>
    private GroupClosetSlot[] _groupSlot = new GroupClosetSlot[4];
    private string[] _groupName = new string[] { "_groupWeapon", "_groupHelmet", "_groupArmor", "_groupWing" };
    //1. Resources -------------------------------------------------

    // ----------------------------------------------------
    // Override
    // ----------------------------------------------------
    protected override void Initialize()
    {
        // Works only on the group picked by the latest SetCostumeInfo call, using its _idx and
        // _costume; the equip mark follows IsEquiped.
        GroupClosetSlot comp = _groupSlot[_idx];
        comp._parent.gameObject.SetActive(true);
        comp._uiItem.SetData(_costume);
        comp._imgEquip.gameObject.SetActive(_costume.IsEquiped);
        comp._txtName.Text = _costume._ItemTableInfo.ItemName;

        comp._uiItem.SetCmdLBtnDown(new CmdSelectCostume(this, _idx));
    }
    //======================================================================================================================
    protected override GameObject GetChildResource() { return null; }
    protected override int GetChildObjectPathKey() { return 568333; }
    protected override void SetChildObject()
    {
        if (_child == null)
        {
            return;
        }

        // The four groups are searched under the "_slot" child; any group that already exists is
        // kept as it is.
        Transform _tr = UIContainerRoot.FindChildComponent<Transform>(_child.transform, "_slot");
        for (int i = 0; i < _groupSlot.Length; i++)
        {
            //미리 생성된 슬롯이 있다면 탈출.. 무시해도 되는 요소임.
            if (_groupSlot[i] != null)
            {
                continue;
            }

            //코스튬 캐시 슬롯 미리 생성.
            _groupSlot[i] = new GroupClosetSlot();
            _groupSlot[i]._parent = UIContainerRoot.FindChildComponent<Transform>(_tr, _groupName[i]);
            _groupSlot[i]._imgBG = UIContainerRoot.FindChildComponent<PackedSprite>(_groupSlot[i]._parent, "_imgBG");
            _groupSlot[i]._slotPos = UIContainerRoot.FindChildComponent<Transform>(_groupSlot[i]._imgBG.transform, "_slotItem");
            _groupSlot[i]._txtName = UIContainerRoot.FindChildComponent<UIText>(_groupSlot[i]._imgBG.transform, "_txtName");
            _groupSlot[i]._imgEquip = UIContainerRoot.FindChildComponent<PackedSprite>(_groupSlot[i]._imgBG.transform, "_imgEquip");

            // An existing UIItem under the slot position is reused; otherwise one is created at
            // 0.9 scale and registered for clipping.
            _groupSlot[i]._uiItem = UIContainerRoot.FindChildComponent<UIItem>(_groupSlot[i]._slotPos, "UIItem");
            if (_groupSlot[i]._uiItem == null)
            {
                _groupSlot[i]._uiItem = UIItem.Create(_groupSlot[i]._slotPos, Vector2.zero, 0.9f);
                _uiLitemRoot.AddChildren(_groupSlot[i]._uiItem.transform.gameObject);
            }

            // Every group starts hidden, and Initialize shows a group only when a costume of its
            // part is set.
            _groupSlot[i]._parent.gameObject.SetActive(false);
        }
    }

    //======================================================================================================================
    public void Init(UICostumeCloset parent)
    {
        _parent = parent;
    }

    // ----------------------------------------------------
    // Script
    // ----------------------------------------------------
    public void SetCostume(EquipmentItem costume)
    {
        if (costume == null)
        {
            return;
        }

        eCOSTUME_PARTS parts = eCOSTUME_PARTS.NONE;
        // Parts other than these four leave parts as NONE, and the check below returns when its
        // value is negative.
        switch (costume._EquipedParts)
        {
            case Constants.EquipmentParts.Weapon: parts = eCOSTUME_PARTS.WEAPON; break;
            case Constants.EquipmentParts.Helmet: parts = eCOSTUME_PARTS.HELMET; break;
            case Constants.EquipmentParts.Armor: parts = eCOSTUME_PARTS.ARMOR; break;
            case Constants.EquipmentParts.Wing: parts = eCOSTUME_PARTS.WING; break;
        }

        //슬롯 그룹 초기화 부분.. _groupWeapon_idx = (0 = weapon, 1 = helmet)
        if ((int)parts <= -1)
        {
            return;
        }

        SetCostumeInfo((int)parts, costume);            
        _uiLitemRoot.RefreshClipedRect();
    }

    /// <summary>
    /// Stores the index and the costume before enabling the child object, since Initialize reads
    /// both.
    /// </summary>
    private void SetCostumeInfo(int idx, EquipmentItem costume)
    {
        _idx = idx;
        _costume = costume;
        _isInit = true;
        base.EnableChildObject();
    }

    /// <summary>
    /// Opens the popup with the item currently held in that group's widget, not with the latest
    /// _costume.
    /// </summary>
    public void SelectedItem(int idx)
    {
        _parent.OpenPopup(_groupSlot[idx]._uiItem._item as EquipmentItem);
    }   
}
