/*
 * Runs the equipment enchant screen. The player picks a piece of equipment from an embedded bag,
 * sees it beside its enchanted outcome, optionally ticks helper materials or a full mileage bar,
 * and sends an enchant request. The target and outcome are held by ItemManager's reinforce
 * controller. Setup and CmdSelectedItem write them there, and SetEnchantData reads them back to
 * rebuild every panel, material slot, the gold cost and the mileage bar. A toggle counts as ticked
 * only while it is visible and in state 0, so disabling a slot also removes it from the request
 * that SendItemEnchant builds.
 */
using UnityEngine;

public class UIEquipEnchant : UIContainerBase
{
  private UICommonBase _commonTitle;
  private UIBag _uiInven;
  /// <summary>
  /// Indexed by eMATERIAL_SLOT. Slot 0 holds the enchant stone and has no toggle buttons; slots 1
  /// and 2 hold optional helper materials.
  /// </summary>
  private UIEquipEnchant.MaterialSlot[] _material;
  /// <summary>
  /// Index 0 shows the target equipment and index 1 its enchanted outcome, following the group name
  /// order in SetChild.
  /// </summary>
  private UIEquipEnchant.EnchantItem[] _enchantItem;
  private UIEquipEnchant.Mileage _mileage;
  private UIButton _btnEnchant;
  private UIText _txtEnchant;
  private PackedSprite _imgGold;
  private UIText _txtGold;
  private UIParticleController _particle;
  private UIText _txtDesc;
  /// <summary>
  /// Item table indices of the helper materials. Entry i belongs to material slot i + 1, so the
  /// first is ASSIST and the second PROTECTED.
  /// </summary>
  private readonly int[] MATERIAL_INDEX = new int[2]{ 100220002, 100220001 };
  private readonly int ENCHANT_ITEM_START_INDEX = 100220003;
  /// <summary>
  /// Written by SetEnchantData from the data table and compared with the hero's gold in
  /// OnItemEnchant. It stays 0 when there is no target or no enchant code.
  /// </summary>
  private int _needGold;

  private enum eENCHANT_GROUP
  {
    TARGET,
    RESULT,
    MAX,
  }

  /// <summary>
  /// Values index _material directly, and MAX equals its length of three.
  /// </summary>
  public enum eMATERIAL_SLOT
  {
    ENCHANT,
    ASSIST,
    PROTECTED,
    MAX,
  }

  /// <summary>
  /// Because this is a struct held in an array, code changes it in place through
  /// _enchantItem[index]. Changing a copy in a local variable would not update the stored panel.
  /// </summary>
  private struct EnchantItem
  {
    public Transform _group;
    public UIText _txtName;
    public UIText _txtMent;
    public UIText _txtValue;
    public UIItem _uiItem;

    public void SetActive(bool isActive)
    {
      if (_group == null)
        return;
      _group.gameObject.SetActive(isActive);
    }

    public void Reset()
    {
      // If any of the three texts is missing, nothing is cleared. The icon is cleared only when
      // all three texts exist.
      if (_txtName == null || _txtMent == null || _txtValue == null)
        return;
      _txtName.Text = string.Empty;
      _txtMent.Text = string.Empty;
      _txtValue.Text = string.Empty;
      if (_uiItem == null)
        return;
      _uiItem.Clear();
    }
  }

  private struct MaterialSlot
  {
    public UIItem _uiItem;
    public UIText _txtName;
    public UIText _txtCount;
    public UIStateToggleBtn _btnUsed;
    public UIStateToggleBtn _btnCheck;

    /// <summary>
    /// Slot 0 has no _btnUsed, so this does nothing there. When disabled, the check is forced to
    /// state 1 and hidden, which makes IsCheck read false. When enabled, the current StateNum is
    /// reapplied, so the player's earlier choice is kept.
    /// </summary>
    public void UpdateBtnState(bool disable)
    {
      if (_btnUsed == null)
        return;
      _btnUsed.controlIsEnabled = !disable;
      _btnUsed.SetState(disable ? 1 : 0);
      if (_btnCheck != null)
      {
        if (disable)
          _btnCheck.SetState(1);
        else
          _btnCheck.SetState(_btnCheck.StateNum);
        _btnCheck.gameObject.SetActive(!disable);
      }
    }
  }

  private struct Mileage
  {
    public UIProgressBar _pb;
    /// <summary>
    /// SetChild makes this button non-clickable, so only _btnCheck takes input.
    /// </summary>
    public UIStateToggleBtn _btnUsed;
    public UIStateToggleBtn _btnCheck;
  }

  public static string GetDefaultName()
  {
    return "UIEquipEnchant";
  }

  /// <summary>
  /// Builds the container and then runs Setup. Passing isBlackSmith as true opens the screen with
  /// no target even when a serial is given.
  /// </summary>
  public static UIEquipEnchant Create(string serial, bool isBlackSmith = false)
  {
    UIEquipEnchant ui = UIContainerBase.Create<UIEquipEnchant>(UIEquipEnchant.GetDefaultName(), 568307, false, (string) null);
    ui.Setup(serial, isBlackSmith);
    return ui;
  }

  protected override void SetActivatedInputBack()
  {
    this._IsActivatedInputBack = true;
  }

  public override void OnInputBack()
  {
    this.Close();
  }

  protected override void _Awake()
  {
    this.BackStepUI();
  }

  public override void Refresh()
  {
    // Skipped while hidden, because SetEnchantData also touches the bag and the mileage widgets.
    if (!this.gameObject.activeInHierarchy)
      return;
    this.SetEnchantData();
  }

  /// <summary>
  /// Closes the title bar that Setup created, destroys this container by its name, then refreshes
  /// the character state screen.
  /// </summary>
  protected override void CloseProccess()
  {
    base.CloseProccess();
    if ((Object) this._commonTitle != (Object) null)
      this._commonTitle.Close();
    SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(this._name, null);
    SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
  }

  protected override void SetChild()
  {
    base.SetChild();
    BTButton imgBg = UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_imgBG");
    this._txtDesc = UIContainerRoot.FindChildComponent<UIText>(imgBg.transform, "_txtDesc");
    string[] groupNames = new string[2]{ "_groupTargetItem", "_groupResultItem" };
    this._enchantItem = new UIEquipEnchant.EnchantItem[2];
    // Both panels share the same child layout, so one loop fills the target and the outcome alike.
    for (int index = 0; index < this._enchantItem.Length; ++index)
    {
      this._enchantItem[index]._group = UIContainerRoot.FindChildComponent<Transform>(imgBg.transform, groupNames[index]);
      BTButton itemBg = UIContainerRoot.FindChildComponent<BTButton>(this._enchantItem[index]._group.transform, "_imgBG");
      BTButton nameBg = UIContainerRoot.FindChildComponent<BTButton>(itemBg.transform, "_btNameBG");
      this._enchantItem[index]._txtName = UIContainerRoot.FindChildComponent<UIText>(nameBg.transform, "_txtName");
      BTButton subBg = UIContainerRoot.FindChildComponent<BTButton>(itemBg.transform, "_imgSubBG");
      this._enchantItem[index]._txtMent = UIContainerRoot.FindChildComponent<UIText>(subBg.transform, "_txtMent");
      this._enchantItem[index]._txtValue = UIContainerRoot.FindChildComponent<UIText>(subBg.transform, "_txtValue");
      Transform slotItem = UIContainerRoot.FindChildComponent<Transform>(subBg.transform, "_slotItem");
      this._enchantItem[index]._uiItem = UIItem.Create(slotItem, Vector2.zero, 1.1f);
    }
    // The outcome panel starts hidden; SetEnchantData shows it once a target below its max enchant
    // is set.
    this._enchantItem[1]._group.gameObject.SetActive(false);
    Transform materialGroup = UIContainerRoot.FindChildComponent<Transform>(imgBg.transform, "_groupMaterial");
    this._material = new UIEquipEnchant.MaterialSlot[3];
    for (int index = 0; index < this._material.Length; ++index)
    {
      // Slot objects are named _groupMaterialSlot0 to _groupMaterialSlot2, matching the
      // eMATERIAL_SLOT values.
      Transform materialSlot = UIContainerRoot.FindChildComponent<Transform>(materialGroup, "_groupMaterialSlot" + (object) index);
      Transform slotItem = UIContainerRoot.FindChildComponent<Transform>(materialSlot, "_slotItem");
      this._material[index]._uiItem = UIItem.Create(slotItem, Vector2.zero, 0.8f);
      this._material[index]._uiItem.SetSlot(true);
      Transform trans;
      // The enchant stone slot has only a background, so its texts sit under it. Helper slots keep
      // their texts under the used button, with the check nested inside it.
      if (index == 0)
      {
        PackedSprite slotBg = UIContainerRoot.FindChildComponent<PackedSprite>(materialSlot, "_imgBG");
        trans = slotBg.transform;
      }
      else
      {
        this._material[index]._btnUsed = UIContainerRoot.FindChildComponent<UIStateToggleBtn>(materialSlot, "_btnItemUsed");
        trans = this._material[index]._btnUsed.transform;
        this._material[index]._btnCheck = UIContainerRoot.FindChildComponent<UIStateToggleBtn>(trans, "_btnCheck");
      }
      this._material[index]._txtName = UIContainerRoot.FindChildComponent<UIText>(trans, "_txtItemName");
      this._material[index]._txtCount = UIContainerRoot.FindChildComponent<UIText>(trans, "_txtItemCount");
    }
    Transform mileageGroup = UIContainerRoot.FindChildComponent<Transform>(imgBg.transform, "_groupMileage");
    BTButton mileageBg = UIContainerRoot.FindChildComponent<BTButton>(mileageGroup, "_imgBG");
    this._mileage._pb = UIContainerRoot.FindChildComponent<UIProgressBar>(mileageBg.transform, "_pbMileage");
    this._mileage._btnUsed = UIContainerRoot.FindChildComponent<UIStateToggleBtn>(mileageBg.transform, "_btnItemUsed");
    this._mileage._btnUsed.controlIsEnabled = false;
    this._mileage._btnCheck = UIContainerRoot.FindChildComponent<UIStateToggleBtn>(this._mileage._btnUsed.transform, "_btnCheck");
    // Every tick or untick of the mileage check re-evaluates the helper slots.
    this._mileage._btnCheck.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnMileageChange));
    this._btnEnchant = UIContainerRoot.AddInputDelegate<UIButton>(imgBg.transform, "_btnEnchant", new EZInputDelegate(this.OnItemEnchant));
    this._txtEnchant = UIContainerRoot.FindChildComponent<UIText>(this._btnEnchant.transform, "_txtEnchant");
    this._imgGold = UIContainerRoot.FindChildComponent<PackedSprite>(this._btnEnchant.transform, "_imgGold");
    this._txtGold = UIContainerRoot.FindChildComponent<UIText>(this._btnEnchant.transform, "_txtGold");
  }

  /// <summary>
  /// Order matters. Material slots are cleared before the controller's target is set, and
  /// SetEnchantData then rebuilds them from that target. Bag selection is routed to CmdSelectedItem
  /// only afterwards.
  /// </summary>
  public void Setup(string serial, bool isBlackSmith = true)
  {
    this.Open();
    if ((Object) this._commonTitle == (Object) null)
      this._commonTitle = UICommonBase.Create(UIConstants.TitleUI.UIEquipEnchant, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.None, UIConstants.Property.None, (System.Action) null);
    this._uiInven = UIBag.Create(this.transform, UIBag.BagState.UIEquipEnchant, InventoryCategory.Equip);
    this._uiInven.ChangeTab(InventoryCategory.Equip, false);
    this._enchantItem[0]._uiItem.SetSlot(true);
    for (int index = 0; index < 3; ++index)
      this.ResetMaterialData((UIEquipEnchant.eMATERIAL_SLOT) index);
    // A blacksmith entry or an empty serial releases the controller's target. Any other serial
    // becomes the target.
    if (isBlackSmith || serial.Length <= 0)
      SingletonBase<ItemManager>.Instance._ReinforceEquipController.ReleaseTargetEquip();
    else
      SingletonBase<ItemManager>.Instance._ReinforceEquipController.SetTargetEquip(serial);
    this.SetEnchantData();
    this._uiInven.SetCmdSelectedItem(new UIBag.CmdSelectedItem(this.CmdSelectedItem));
    // The bag highlights the serial whenever it is non-empty, even in blacksmith mode where it was
    // not made the target.
    if (serial.Length <= 0)
      return;
    this._uiInven.SetCurItem(serial);
  }

  /// <summary>
  /// Rebuilds the whole screen from the controller's target and outcome. This covers the panels,
  /// the stone slot, the helper slots, the gold cost, the enchant button, the mileage bar and the
  /// bag slot.
  /// </summary>
  public void SetEnchantData()
  {
    EquipmentItem[] equipmentItemArray = new EquipmentItem[2]{ SingletonBase<ItemManager>.Instance._ReinforceEquipController._TargetEquip, SingletonBase<ItemManager>.Instance._ReinforceEquipController._OutcomeEquip };
    this._needGold = 0;
    bool disable = true;
    if (equipmentItemArray[0] != null)
    {
      // Equipment with the Weapon_AtkBasic status code shows an offense range under the first text
      // code. Everything else shows defense under the second.
      bool isWarrior = equipmentItemArray[0]._ItemTableInfo.StatusCode == ObjectStatusType.Weapon_AtkBasic;
      int maxEnchant = equipmentItemArray[0]._ItemTableInfo.MaxEnchant();
      int enchantLevel = equipmentItemArray[0]._EnchantLevel;
      // At or above max enchant, the panels and stone slot are left as they were, but the gold
      // cost below is still read.
      if (enchantLevel < maxEnchant)
      {
        for (int index = 0; index < this._enchantItem.Length; ++index)
        {
          this._enchantItem[index].SetActive(true);
          this._enchantItem[index]._uiItem.SetData((ItemBase) equipmentItemArray[index]);
          // The name is built as name code, "+", level. For example, level 7 ends in "+7". The
          // outcome panel shows its own, higher level.
          this._enchantItem[index]._txtName.Append(equipmentItemArray[index]._ItemTableInfo.ItemNameCode);
          this._enchantItem[index]._txtName.Append("+");
          this._enchantItem[index]._txtName.Append(equipmentItemArray[index]._EnchantLevel.ToString());
          this._enchantItem[index]._txtName.Apply();
          this._enchantItem[index]._txtMent.SetText(!isWarrior ? 920204103 : 920204101);
          if (!isWarrior)
            this._enchantItem[index]._txtValue.Text = equipmentItemArray[index]._Defense.ToString();
          else
            this._enchantItem[index]._txtValue.Text = equipmentItemArray[index]._OffenseMin.ToString() + " ~ " + (object) equipmentItemArray[index]._OffenseMax;
        }
        if ((Object) this._txtDesc != (Object) null)
          ((Component) this._txtDesc).gameObject.SetActive(false);
        // disable stays true unless the stone for the current level is owned, the enchant code is
        // positive, and the amount reaches "material_item_count". For example, needing 3 and
        // owning 5 enables it, while owning 2 does not.
        int stoneIndex = equipmentItemArray[0]._ItemTableInfo.UpgradeStoneIndex(equipmentItemArray[0]._EnchantLevel);
        ItemBase stone = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, stoneIndex);
        if (stone != null && equipmentItemArray[0]._EnchantCode > 0)
          disable = stone._Amount < (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipmentItemArray[0]._EnchantCode, "material_item_count");
        // Slot 0 has no toggle buttons, so this call only fills its icon, name and count.
        this.SetMaterialData(UIEquipEnchant.eMATERIAL_SLOT.ENCHANT, stoneIndex, disable);
      }
      if (equipmentItemArray[0]._EnchantCode > 0)
        this._needGold = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipmentItemArray[0]._EnchantCode, "price_gold");
    }
    else
    {
      // With no target, both panels are cleared, the target keeps an empty slot frame, the outcome
      // is hidden and the stone slot is emptied.
      for (int index = 0; index < this._enchantItem.Length; ++index)
        this._enchantItem[index].Reset();
      this._enchantItem[0]._uiItem.SetSlot(true);
      this._enchantItem[1].SetActive(false);
      this.ResetMaterialData(UIEquipEnchant.eMATERIAL_SLOT.ENCHANT);
    }
    // This recomputes disable from the enchant stone slot, overriding the stone-count result
    // above. That value then feeds the helper slots, and a helper slot that lacks stock is
    // disabled on its own.
    ItemBase slotStone = this._material[0]._uiItem._item;
    if (slotStone != null)
      disable = slotStone._Amount <= 0;
    // Helper slot i + 1 is disabled when the stone slot disabled it, or when the helper is not
    // owned or has zero count. SetMaterialData then adds its level gates.
    for (int index = 0; index < 2; ++index)
    {
      ItemBase materialItem = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, this.MATERIAL_INDEX[index]);
      this.SetMaterialData((UIEquipEnchant.eMATERIAL_SLOT) (index + 1), this.MATERIAL_INDEX[index], disable || materialItem == null || materialItem._Amount <= 0);
    }
    // Any target enables the button. Gold and stone stock are checked only on press.
    if (equipmentItemArray[0] == null)
      this._btnEnchant.controlIsEnabled = false;
    else
      this._btnEnchant.controlIsEnabled = true;
    this.SetGold(this._needGold);
    this.SetMileage(SingletonBase<ItemManager>.Instance._ReinforceEquipController._mileage);
    ((Component) this._txtDesc).gameObject.SetActive(!((Component) this._enchantItem[1]._group).gameObject.activeInHierarchy);
    this._uiInven.RefreshSlot(SingletonBase<ItemManager>.Instance._ReinforceEquipController._targetSerial);
  }

  /// <summary>
  /// Fills one material slot from the hero's stock and applies the toggle state. For helper slots,
  /// the target's enchant level can force disable to true but never clear it.
  /// </summary>
  public void SetMaterialData(UIEquipEnchant.eMATERIAL_SLOT type, int itemIndex, bool disable = true)
  {
    // Returns until SetChild has built the widget references.
    if (this._enchantItem == null)
      return;
    int index = (int) type;
    ItemBase ownedItem = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemIndex);
    ((Component) this._material[index]._txtName).gameObject.SetActive(true);
    ((Component) this._material[index]._txtCount).gameObject.SetActive(true);
    // An item that is not owned shows its table icon and a red count of 0. An owned item shows its
    // own amount in green.
    if (ownedItem == null)
    {
      ItemTableInfo itemTableInfo = new ItemTableInfo(itemIndex);
      this._material[index]._uiItem.SetData(itemTableInfo.IconPathKey, 0, itemTableInfo.GradeInt, (System.Action<bool>) null);
      this._material[index]._txtName.SetText(itemTableInfo.ItemNameCode);
      this._material[index]._txtCount.SetFontColor(byte.MaxValue, (byte) 49, (byte) 49, byte.MaxValue);
      this._material[index]._txtCount.Text = GameUtil.InsertName(LocalizationUtil.GetMent(920244307), new string[1]{ "0" });
    }
    else
    {
      this._material[index]._uiItem.SetData(ownedItem);
      this._material[index]._uiItem.SetItemCount(0);
      this._material[index]._txtName.SetText(ownedItem._ItemTableInfo.ItemNameCode);
      this._material[index]._txtCount.SetFontColor((byte) 6, byte.MaxValue, (byte) 0, byte.MaxValue);
      this._material[index]._txtCount.Text = GameUtil.InsertName(LocalizationUtil.GetMent(920244307), new string[1]{ ownedItem._Amount.ToString() });
    }
    // Reads the level from the target panel, which SetEnchantData fills before calling here.
    // ASSIST needs +6 and PROTECTED +11. For example, at +8 ASSIST follows stock while PROTECTED
    // is disabled.
    EquipmentItem equipmentItem = this._enchantItem[0]._uiItem._item as EquipmentItem;
    if (type == UIEquipEnchant.eMATERIAL_SLOT.ASSIST && equipmentItem != null && equipmentItem._EnchantLevel < 6)
      disable = true;
    if (type == UIEquipEnchant.eMATERIAL_SLOT.PROTECTED && equipmentItem != null && equipmentItem._EnchantLevel < 11)
      disable = true;
    this._material[index].UpdateBtnState(disable);
  }

  private void SetMileage(int mileage)
  {
    int maxMileage = SingletonBase<ItemManager>.Instance._ReinforceEquipController._useMileage;
    // Guards against dividing by zero. For example, 30 of 120 gives a bar at 0.25.
    if (maxMileage > 0)
      this._mileage._pb.Value = (float) mileage / (float) maxMileage;
    else
      this._mileage._pb.Value = 0.0f;
    this._mileage._pb.Text = mileage + " / " + maxMileage;
    bool isFull = true;
    // Full means mileage is at least the maximum. With a maximum of 0, a mileage of 0 counts as
    // full.
    if (mileage < maxMileage)
      isFull = false;
    ((Component) this._mileage._btnCheck).gameObject.SetActive(isFull);
    this._mileage._btnUsed.SetState(!isFull ? 1 : 0);
    // Reapplies the helper slot states, since the check's visibility may just have changed.
    this.OnMileageChange((IUIObject) null);
    this.CreateEffect((float) mileage, (float) maxMileage);
  }

  private void CreateEffect(float _mileageValue, float _mileageMax)
  {
    // Plays only at a ratio of 1 or more. With a maximum of 0 the ratio is NaN or infinity,
    // neither is below 1, so the effect plays, in line with isFull.
    if ((double) _mileageValue / (double) _mileageMax < 1.0)
      return;
    // The glow is created once under the mileage check and reused on later calls.
    if ((Object) this._particle == (Object) null)
      this._particle = UIContainerRoot.CreateChild<UIParticleController>(((Component) this._mileage._btnCheck).transform, 890009, "UIEquip_Glow", new Vector3(130f, 0.0f, -10f));
    ((Component) this._particle).gameObject.SetActive(true);
    this._particle.Play();
  }

  private void SetGold(int gold)
  {
    // N0 adds group separators, so 12500 becomes "12,500" in comma-grouping cultures. Zero or
    // negative amounts show "0".
    if (gold > 0)
      this._txtGold.Text = gold.ToString("N0");
    else
      this._txtGold.Text = "0";
    Vector3 localPosition = ((Component) this._imgGold).transform.localPosition;
    // Lays the button out right to left. For example, gold text at x 100 with width 60 puts the
    // icon at 100 - 60 - 20 = 20, and an icon width of 30 puts the label at -10.
    localPosition.x = ((Component) this._txtGold).transform.localPosition.x - (float) (int) this._txtGold.TotalWidth - 20f;
    ((Component) this._imgGold).transform.localPosition = localPosition;
    Vector3 enchantPosition = ((Component) this._txtEnchant).transform.localPosition;
    enchantPosition.x = ((Component) this._imgGold).transform.localPosition.x - this._imgGold.width;
    ((Component) this._txtEnchant).transform.localPosition = enchantPosition;
  }

  /// <summary>
  /// Clears the icon to an empty slot frame and hides both texts. Toggle buttons are left
  /// unchanged.
  /// </summary>
  private void ResetMaterialData(UIEquipEnchant.eMATERIAL_SLOT type)
  {
    int index = (int) type;
    this._material[index]._uiItem.Clear();
    this._material[index]._uiItem.SetSlot(true);
    ((Component) this._material[index]._txtCount).gameObject.SetActive(false);
    ((Component) this._material[index]._txtName).gameObject.SetActive(false);
  }

  private void OnItemEnchant(ref POINTER_INFO ptr)
  {
    // Only a press acts, so a release or drag on the same button does nothing.
    if (ptr.evt != POINTER_INFO.INPUT_EVENT.PRESS)
      return;
    SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
    UIContainerRoot.PlayClickAction(ptr.targetObj.transform, (Holoville.HOTween.Core.TweenDelegate.TweenCallback) null);
    UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
    // Gold is checked first. Confirming the shortage popup opens the gold shop.
    if (this._needGold > SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value)
    {
      UISystemPopUp.ShowNotEnoughGold((System.Action) (() => SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GoldShop, null, null)));
    }
    else
    {
      // The stone check uses the item held by the slot 0 icon, which SetMaterialData sets only
      // when the stone is owned. Confirming this popup opens the BossRelay content.
      if ((Object) this._material[0]._uiItem == (Object) null || this._material[0]._uiItem._item == null || this._material[0]._uiItem._item._Amount <= 0)
      {
        UISystemPopUp.Show(new SystemPopupInfo(920844009, (System.Action) (() => SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.BossRelay, null, null)), (System.Action) null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, (string[]) null, (string[]) null), false);
      }
      else
      {
        EquipmentItem equipmentItem = this._enchantItem[0]._uiItem._item as EquipmentItem;
        // A ticked protection or mileage check sends at once, with no risk confirmation.
        if (this.IsCheck(this._material[2]._btnCheck) || this.IsCheck(this._mileage._btnCheck))
        {
          this.SendItemEnchant();
        }
        else
        {
          // Without protection, +16 and above get one confirmation and +11 to +15 another. At +10
          // or below the request is sent directly.
          if (equipmentItem._EnchantLevel > 15)
            UISystemPopUp.Show(new SystemPopupInfo(920855009, (System.Action) (() => this.SendItemEnchant()), (System.Action) null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, (string[]) null, (string[]) null), false);
          else if (equipmentItem._EnchantLevel > 10)
            UISystemPopUp.Show(new SystemPopupInfo(920855007, (System.Action) (() => this.SendItemEnchant()), (System.Action) null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, (string[]) null, (string[]) null), false);
          else
            this.SendItemEnchant();
        }
      }
    }
  }

  private void SendItemEnchant()
  {
    bool[] isChecked = new bool[3]{ this.IsCheck(this._material[1]._btnCheck), this.IsCheck(this._material[2]._btnCheck), this.IsCheck(this._mileage._btnCheck) };
    // The controller's _IsProtectItem flag is set from the mileage check, not from the PROTECTED
    // slot.
    SingletonBase<ItemManager>.Instance._ReinforceEquipController._IsProtectItem = isChecked[2];
    // Sends the target's item index with the assist, protection and mileage flags. The callback
    // ignores res and only refreshes the hero's GS when a hero exists.
    ProtocolManager.Instance.itemProtocol.RequestItemEnchant(this._enchantItem[0]._uiItem._item._ItemIdx, isChecked[0], isChecked[1], isChecked[2], (System.Action<bool>) (res =>
    {
      if (SingletonGameObjectBase<CharacterManager>.Instance._Hero == null)
        return;
      SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();
    }));
  }

  private bool IsCheck(UIStateToggleBtn btn)
  {
    // A hidden or missing toggle never counts as ticked, whatever its StateNum is.
    if ((Object) btn == (Object) null || !((Component) btn).gameObject.activeInHierarchy)
      return false;
    return btn.StateNum == 0;
  }

  private void CmdSelectedItem(ItemBase item)
  {
    // Selections are ignored when null, when the screen is hidden, when SortType is not 1, or when
    // the item cannot be enchanted.
    if (item == null || !((Component) this).gameObject.activeInHierarchy || item._ItemTableInfo.SortType != 1 || !item._ItemTableInfo.EnchantAble)
      return;
    EquipmentItem equipmentItem = item as EquipmentItem;
    if (equipmentItem == null)
      return;
    // An item already at max enchant only raises a fading warning and leaves the current target in
    // place.
    if ((double) item._ItemTableInfo.MaxEnchant() <= (double) equipmentItem._EnchantLevel)
    {
      UISystemFadeOutPopUp.Warning(920848006, (System.Action) null, new string[0]);
    }
    else
    {
      SingletonBase<ItemManager>.Instance._ReinforceEquipController.SetTargetEquip(item._ItemSerialCode);
      this.SetEnchantData();
    }
  }

  /// <summary>
  /// A checked mileage disables both helper slots. Unchecked, each slot is rebuilt from stock, and
  /// a missing item disables that slot.
  /// </summary>
  protected void OnMileageChange(IUIObject obj)
  {
    // obj is not read, so SetMileage calls this with null. On the unchecked path only stock and
    // SetMaterialData's level gates decide each helper slot.
    bool isMileageChecked = this.IsCheck(this._mileage._btnCheck);
    if (isMileageChecked)
    {
      this._material[1].UpdateBtnState(isMileageChecked);
      this._material[2].UpdateBtnState(isMileageChecked);
    }
    else
    {
      for (int index = 0; index < 2; ++index)
      {
        ItemBase materialItem = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, this.MATERIAL_INDEX[index]);
        bool disable = materialItem == null || materialItem._Amount <= 0;
        this.SetMaterialData((UIEquipEnchant.eMATERIAL_SLOT) (index + 1), this.MATERIAL_INDEX[index], disable);
      }
    }
  }
}
