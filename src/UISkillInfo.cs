/*
 * Drives the skill screen's equip bar and its scrolling list of the hero's class skills. SkillSlot
 * wraps one of five equip slots and turns taps into an unequip confirmation or a call to a pending
 * equip action. The outer class builds the slots and the list from the hero's skill controller and
 * rebuilds both on Refresh. The list is switched between free browsing and a locked single-row
 * selection. ChangeMode puts a pending equip action on the outer class, and the next Equipable or
 * Lock slot tap runs it once and clears it.
 */
using OBTARIX;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

public class UISkillInfo : UIContainerBase
{
    /// <summary>
    /// One equip slot. Its state only toggles the lock and equipable overlays, and the same state
    /// picks what a tap does.
    /// </summary>
    public class SkillSlot
    {
        public enum SlotState
        {
            Normal,
            Equipable,
            Lock
        }

        /// <summary>
        /// Set by the constructor. Used for sprite changes and particle registration, while
        /// _skillInfo, set by Setup, is used for Refresh and the pending equip action; SetChild and
        /// SetSkill pass the same outer instance to both.
        /// </summary>
        protected UISkillInfo _uiParent;

        public Transform _container;
        protected UIButton _btnSlotBg;
        protected SimpleSprite _imgSlotIcon;
        protected PackedSprite _imgSlotCover;
        protected PackedSprite _imgSlotLock;
        protected PackedSprite _imgEquipable;
        protected PackedSprite _imgSlotGrade;

        protected UIParticleController _particleIn;
        protected UIParticleController _particleOut;

        protected UISkillInfo _skillInfo;

        public SlotState _slotState;

        /// <summary>
        /// Slot number counted from 1 (array index + 1). Slot 1 ignores taps in OnClickSlot.
        /// </summary>
        public int _equipIndex { get; protected set; }
        public int _skillCode { get; protected set; }

        public SkillSlot() {}

        public SkillSlot(UISkillInfo uiParent, Transform parent, string name)
        {
            _uiParent = uiParent;
            SetChild(parent, name);
        }

        /// <summary>
        /// Every lookup needs the named container. A missing container leaves all controls null,
        /// and later Setup or SetState calls would then fail.
        /// </summary>
        public void SetChild(Transform parent, string name)
        {
            _container = parent.FindChild(name);
            if (_container != null)
            {
                _btnSlotBg = UIContainerRoot.AddInputDelegate<UIButton>(_container, "_btnSlotBg", OnClickSlot);
                _imgSlotIcon = UIContainerRoot.FindChildComponent<SimpleSprite>(_container, "_imgSlotIcon");
                _imgSlotCover = UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgSlotCover");
                _imgSlotLock = UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgSlotLock");
                _imgEquipable = UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgEquipable");
                _imgSlotGrade = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgSlotGrade");
            }
        }
        /// <summary>
        /// Fills the icon and grade frame for a skill code; a code below 1 or an unequipped skill
        /// shows an empty slot.
        /// </summary>
        public void Setup(UISkillInfo skillInfo, int equipIndex, int skillCode, bool isEquip)
        {
            _skillInfo = skillInfo;

            _equipIndex = equipIndex;
            _skillCode = skillCode;
            if (_skillCode < 1 || !isEquip)
            {
                _imgSlotIcon.gameObject.SetActive(false);
                
                _imgSlotGrade.PlayAnim(0);
            }
            else
            {
                _imgSlotIcon.gameObject.SetActive(true);

                int effectLevel = 0;
                // The grade animation frame is effect_level minus one, so level 3 plays frame 2; a
                // level of 0 or less falls back to frame 0.
                effectLevel = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.effect_level);
                if (effectLevel > 0)
                    _imgSlotGrade.PlayAnim(effectLevel - 1);
                else
                    _imgSlotGrade.PlayAnim(0);

                int skillLearned = 0;
                skillLearned = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_skillCode, Constants.SkillColum.skill_number);
                // A skill with no positive skill_number returns here with the icon shown but its
                // sprite left unchanged.
                if (skillLearned <= 0)
                    return;

                int iconImgKey = 0;
                iconImgKey = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_skillCode, Constants.SkillColum.icon_img_key);
                // The icon is drawn at 92 by 92 from the table's image key; a key of 0 or less
                // clears the sprite.
                if (iconImgKey > 0)
                    _uiParent.ChangeSimpleSprite(_imgSlotIcon, iconImgKey, 92, 92);
                else
                    _uiParent.ClearSimpleSprite(_imgSlotIcon);
            }
        }
        public void SetState(SlotState slotState)
        {
            _slotState = slotState;

            switch (_slotState)
            {
            case SlotState.Normal :
                _imgSlotLock.gameObject.SetActive(false);
                _imgEquipable.gameObject.SetActive(false);
                break;
            case SlotState.Equipable :
                _imgSlotLock.gameObject.SetActive(false);
                _imgEquipable.gameObject.SetActive(true);
                break;
            case SlotState.Lock :
                _imgSlotLock.gameObject.SetActive(true);
                _imgEquipable.gameObject.SetActive(false);
                break;
            }
        }

        /// <summary>
        /// Built on the first tap that needs it and then reused. It is registered in the parent's
        /// _UnloadPathKeyParticle under the same resource key used to create it.
        /// </summary>
        private void CreateInEffect()
        {
            _particleIn = UIContainerRoot.CreateChild<UIParticleController>(_container, 567710, "UISkillInfoSkillIn", new Vector3(0f, 0f, 0f));
            _uiParent._UnloadPathKeyParticle.Add(_particleIn, 567710);
        }

        private void CreateOutEffect()
        {
            _particleOut = UIContainerRoot.CreateChild<UIParticleController>(_container, 567711, "UISkillInfoSkillOut", new Vector3(0f, 0f, 0f));
            _uiParent._UnloadPathKeyParticle.Add(_particleOut, 567711);
        }

        /// <summary>
        /// Acts only on PRESS events, and after detargeting every other control.
        /// </summary>
        protected void OnClickSlot(ref POINTER_INFO ptr)
        {
            if (ptr.evt != POINTER_INFO.INPUT_EVENT.PRESS)
                return;
            
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            // Slot index 0 has _equipIndex 1, so it never unequips or takes an equip. ChangeMode
            // also leaves this slot's state alone.
            if (_equipIndex <= 1)
            {
                return;
            }
            
            switch (_slotState)
            {
                case SlotState.Normal :
                    if (_skillCode < 1) {
                        break;
                    }
                    UIContainerRoot.PlayClickAction(_container, null);
                    UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
                    if (_particleOut == null)
                    {
                        CreateOutEffect();
                    }

                    // Runs only when the confirm popup's OK is pressed. Refresh rebuilds all slots
                    // through SetSkill before the out particle plays.
                    System.Action clickOkAction = delegate
                    {
                        SingletonBase<CharacterSkillManager>.Instance.UnequipSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _equipIndex);

                        UISystemFadeOutPopUp.Confirm(920850003);

                        _skillInfo.Refresh();
                        
                        // 해당 슬롯 스킬 빼기 연출
                        _particleOut.gameObject.SetActive(true);
                        _particleOut.Play();
                    };

                    string skillName = LocalizationUtil.FindName(_skillCode);

                    string equipIndex = LocalizationUtil.GetMent(920250011);
                    // The label joins the skill name, a localized text and the last decimal digit
                    // of the skill code, so a code ending in 7 appends "7".
                    string slot = skillName + "  " + equipIndex + (_skillCode % 10).ToString();

                    SystemPopupInfo popupUnEquipSkill = new SystemPopupInfo(920850002, clickOkAction, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, new string[]{ slot });
                    UISystemPopUp.Show(popupUnEquipSkill);
                    break;
                // The in particle plays even when no equip action is pending; only a pending
                // action produces the equip call and the confirmation toast.
                case SlotState.Equipable :
                    UIContainerRoot.PlayClickAction(_container, null);
                    UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
                    if (_particleIn == null)
                    {
                        CreateInEffect();
                    }
                    // 해당 슬롯 스킬 넣기 연출
                    _particleIn.gameObject.SetActive(true);
                    _particleIn.Play();
                    
                    if (_skillInfo._clickEquipSkillAction != null)
                    {
                        _skillInfo._clickEquipSkillAction(true, _equipIndex);
                        // Cleared right after the call, so one ChangeMode arms exactly one equip
                        // or cancel.
                        _skillInfo._clickEquipSkillAction = null;
                        
                        UISystemFadeOutPopUp.Confirm(920850001);
                    }
                    break;
                case SlotState.Lock :
                    // A locked slot reports false with its index to the pending action, so the
                    // caller learns the chosen slot cannot take the skill.
                    if (_skillInfo._clickEquipSkillAction != null)
                    {
                        _skillInfo._clickEquipSkillAction(false, _equipIndex);
                        _skillInfo._clickEquipSkillAction = null;
                    }
                    break;
            }
        }
    }

    protected BTButton _imgSkillTableBg;
    protected PackedSprite _imgSkillBg;
    protected SpriteText _txtSkillTip;
    protected BTButton _imgSkillInfoPopupBg;
    protected UIButton _btnClose;
    protected UIButton _btnInputBlockBg;
    protected BTButton _imgSkillInfoBg;

    /// <summary>
    /// Always five slots, named Slot_0 to Slot_4 in SetChild.
    /// </summary>
    protected SkillSlot[] _skills;
    protected SkillInfoModeController _skillInfoModeController = new SkillInfoModeController();

    protected SimpleSprite _imgAttackIcon;

    /// <summary>
    /// One row of the skill list. CreateSkillSlot stores the skill's level in _NeedLevel, or 1 for
    /// a skill the controller does not hold.
    /// </summary>
    public struct SkillInfo
    {
        public int _NeedLevel;
        public int _SkillCode;
        public int _SkillSequence;
        public bool _IsLearned;
        
        public SkillInfo(int skillSequence, int skillCode, int needLevel, bool isLearned)
        {
            _SkillSequence = skillSequence;
            _SkillCode = skillCode;
            _NeedLevel = needLevel;
            _IsLearned = isLearned;
        }
    }

    protected UIScrollList _scrListActive;

    Dictionary<int, int> _equipedSkillList;

    // 장착 모드일 때 사용할 delegate
    private Action<bool, int> _clickEquipSkillAction;
    
    // 연출
    public UIParticleController _particle;
    
    public UISkillInfo() {}

    public static string GetDefaultName()
    {
        return "UISkillInfo";
    }

    /// <summary>
    /// Creates the container and then runs Setup, which needs SetChild to have found the slots, the
    /// tip text and the scroll list.
    /// </summary>
    public static UISkillInfo Create(Transform parent)
    {
        UISkillInfo container = Create<UISkillInfo>(GetDefaultName(), 351178, false);
        container.Setup(parent);
        
        return container;
    }
    
    /// <summary>
    /// Back input stays off here; in the shown code UISkillMain.OnInputBack routes back presses to
    /// this panel.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._StatusRenewal.Refresh();
    }

    /// <summary>
    /// Finds the panel's nodes, wires the close and input-block buttons, hands the three popup
    /// roots to the mode controller and builds the five slots. The info popup starts hidden.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();
        _imgSkillTableBg = FindChildComponent<BTButton>(transform, "_imgSkillTableBg");
        _imgSkillBg = FindChildComponent<PackedSprite>(_imgSkillTableBg.transform, "_imgSkillBg");
        
        _imgSkillInfoPopupBg = FindChildComponent<BTButton>(transform, "_imgSkillInfoPopupBg");
        _btnClose = AddInputDelegate<UIButton>(_imgSkillInfoPopupBg.transform, "_btnClose", OnClickClose);
        _btnInputBlockBg = AddInputDelegate<UIButton>(_imgSkillInfoPopupBg.transform, "_btnInputBlockBg", OnClickInputBlock);
        BTButton _imgAllSkillPracticeBg = FindChildComponent<BTButton>(transform, "_imgAllSkillPracticeBg");
        BTButton _imgComposeResultBg = FindChildComponent<BTButton>(transform, "_imgComposeResultBg");
        _skillInfoModeController.Setup(_imgSkillInfoPopupBg.transform, _imgAllSkillPracticeBg.transform, _imgComposeResultBg.transform);
        // The practice popup is hidden only after the mode controller has received its transform.
        _imgAllSkillPracticeBg.gameObject.SetActive(false); // 누적 스킬 강화 팝업 끔.

        Transform slotTable = _imgSkillBg.transform;
        
        StringBuilder slotName = new StringBuilder();

        int maxCount = 5;
        _skills = new SkillSlot[maxCount];
        for (int i = 0; i < _skills.Length; ++i)
        {
            // Resetting Length reuses the builder for each slot name.
            slotName.Length = 0;
            slotName.AppendFormat("Slot_{0}", i);
            _skills[i] = new SkillSlot(this, slotTable, slotName.ToString());
        }
        
        _txtSkillTip = FindChildComponent<SpriteText>(slotTable, "_txtSkillTip");

        _imgSkillInfoBg = FindChildComponent<BTButton>(_imgSkillTableBg.transform, "_imgSkillInfoBg");
        _scrListActive = FindChildComponent<UIScrollList>(_imgSkillInfoBg.transform, "_scrListActive");

        if (_imgSkillInfoPopupBg != null) {
            _imgSkillInfoPopupBg.gameObject.SetActive (false);
        }
        
        if (_imgAttackIcon == null) {
            // Looked up by path once; later calls keep the cached sprite.
            _imgAttackIcon = _imgSkillBg.transform.FindChild("Slot_Attack/_imgAttackIcon").GetComponent<SimpleSprite>();
        }
    }

    /// <summary>
    /// Moves the panel under the parent at z -100, then fills the equip bar, the attack icon and
    /// the list before opening.
    /// </summary>
    public void Setup(Transform parent)
    {
        transform.parent = parent;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -100f);

        _equipedSkillList = new Dictionary<int, int>();

        SetSkill();
        SetAttackIcon();

        CreateSkillSlot();

        _txtSkillTip.Text = LocalizationUtil.GetMent(920250005);
        Open();
    }

    /// <summary>
    /// Rebuilds the equip bar from scratch, so repeated calls (as Refresh does) give the same
    /// result.
    /// </summary>
    private void SetSkill()
    {
        if (_equipedSkillList.Count > 0)
            _equipedSkillList.Clear();

        // First every slot is emptied and locked; only slots with an equipped skill are then
        // unlocked.
        for (int i = 0; i < _skills.Length; ++i)
        {
            _skills[i].Setup(this, i + 1, 0, false);            // 스킬
            _skills[i].SetState(SkillSlot.SlotState.Lock);

        }

        List<CharacterSkill> playerHadSkillList = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.GetSkillList();
        
        for (int i = 0; i < playerHadSkillList.Count; ++i)
        {
            // _EquipIndex counts from 1, so EquipIndex 3 fills _skills[2]. An index of 0 or less,
            // an index above 5 or an unequipped skill is skipped.
            int equipIndex = playerHadSkillList[i]._EquipIndex - 1;
            if (equipIndex > -1 && equipIndex < _skills.Length && playerHadSkillList[i]._IsEquip)
            {
                _skills[equipIndex].Setup(this, playerHadSkillList[i]._EquipIndex, playerHadSkillList[i]._Code, playerHadSkillList[i]._IsEquip);// 스킬
                _skills[equipIndex].SetState(SkillSlot.SlotState.Equipable);
            }
        }
    }

    /// <summary>
    /// Chooses the attack icon texture by the hero's class code; any other class code leaves the
    /// icon as it was.
    /// </summary>
    private void SetAttackIcon()
    {
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode == 300000001)
        {
            UIContainerRoot.SetSpriteTexture(_imgAttackIcon, 890010, 108, 108);
        }
        else if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode == 300000002)
        {
            UIContainerRoot.SetSpriteTexture(_imgAttackIcon, 890011, 108, 108);
        }
        else if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode == 300000003)
        {
            UIContainerRoot.SetSpriteTexture(_imgAttackIcon, 890012, 108, 108);
        }
        else if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode == 300000004)
        {
            UIContainerRoot.SetSpriteTexture(_imgAttackIcon, 890013, 108, 108);
        }
        else if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode == 300000005)
        {
            UIContainerRoot.SetSpriteTexture(_imgAttackIcon, 101163, 108, 108);
        }
    }
    
    /// <summary>
    /// Appends one list row per basic skill of the hero's class, in table order; a row that is
    /// already learned shows the learned code instead of the base code.
    /// </summary>
    public void CreateSkillSlot()
    {
        List<CharacterSkill> playerHadSkillList = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.GetSkillList();
        List<SkillInfo> skillInfo = new List<SkillInfo>();

        int playerClass = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
        List<int> skillSequenceList = GameUtil.GetClassBasicSkills (playerClass);
        for (int i = 0; i < skillSequenceList.Count; i++) {
            int skillCode = Convert.ToInt32 (skillSequenceList[i]);
            // A result above 0 means some form of this skill is learned, and that code is shown;
            // otherwise the base code is shown as unlearned.
            int playerAlreadyLearnedSkillCode = GameUtil.GetPlayerAlreadyLearnedSkillCode (playerHadSkillList, skillCode);

            var delCode = 0;
            bool isLearned = false;
            if (playerAlreadyLearnedSkillCode <= 0) {
                // 한 번도 배우지 않은 스킬들
                delCode = skillCode;
                isLearned = false;
            } else
            {
                // 캐릭터가 배운 스킬들
                delCode = playerAlreadyLearnedSkillCode;
                isLearned = true;
            }
            
            CharacterSkill learnedSkill = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.FindSkill(delCode);
            
            // Rewrites the skill's equip flag so it stays true only when the skill also holds an
            // equip index above 0.
            if (learnedSkill != null) {
                if (learnedSkill._EquipIndex > 0 && learnedSkill._IsEquip) {
                    learnedSkill.SetEquip (true);
                } else {
                    learnedSkill.SetEquip (false);
                }
                
                skillInfo.Add (new SkillInfo (learnedSkill._Sequence, learnedSkill._Code, learnedSkill._Level, isLearned));
            } else {
                // A skill the controller does not hold gets sequence 0 and level 1.
                skillInfo.Add (new SkillInfo (0, delCode, 1, isLearned));
            } 
        }

        int slotCount = 0;
        for (int i = 0; i < skillInfo.Count; i++) {
            UISkillInfoSlotRoot slotRoot = UISkillInfoSlotRoot.Create(_scrListActive, i);
            UISkillInfoSlotBase slot = slotRoot.GetEmptySlot();
            
            // If the new row has no free slot, a second row is created at the same index and its
            // free slot is used.
            if (slot == null) {
                slotRoot = UISkillInfoSlotRoot.Create(_scrListActive, i);
                slot = slotRoot.GetEmptySlot();
            }
            slot.InsertItem(skillInfo[i]._SkillCode, skillInfo[i]._SkillSequence, slotCount++, skillInfo[i]._IsLearned, this);

        }
        
    }

    /// <summary>
    /// Sets slots 2 to 5 to Equipable or Normal and stores afterEvent for the next Equipable or
    /// Lock tap. Slot 1 keeps its state.
    /// </summary>
    public void ChangeMode(bool isEquipable, Action<bool, int> afterEvent)
    {
        for (int i = 1; i < _skills.Length; ++i)
        {
            if (_skills[i] != null)
            {
                if (isEquipable)
                    _skills[i].SetState(SkillSlot.SlotState.Equipable);
                else
                    _skills[i].SetState(SkillSlot.SlotState.Normal);
            }
        }
            
        _clickEquipSkillAction = afterEvent;
    }
    
    /// <summary>
    /// With bInit true, enables scrolling and the first button of every row. With bInit false,
    /// disables scrolling and the buttons of every row except idx, which leaves one row selectable.
    /// </summary>
    public void ChangeSkillSlotState(int idx, bool bInit = false)
    {
        _scrListActive.controlIsEnabled = bInit;
        
        for (int i = 0, count = _scrListActive.Count; i < count; i++)
        {
            if (bInit)
            {
                UISkillInfoSlotRoot slotRoot = _scrListActive.GetItem(i).gameObject.GetComponent<UISkillInfoSlotRoot>();
                if (slotRoot != null)
                {
                    slotRoot._itemSlots[0].SetButtonState(true);
                }
            }
            else
            {
                if (i != idx)
                {
                    UISkillInfoSlotRoot slotRoot = _scrListActive.GetItem(i).gameObject.GetComponent<UISkillInfoSlotRoot>();
                    if (slotRoot != null)
                    {
                        slotRoot._itemSlots[0].SetButtonState(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scrolling is re-enabled before the list is cleared and rebuilt, which undoes a locked
    /// selection from ChangeSkillSlotState.
    /// </summary>
    public override void Refresh()
    {
        SetSkill();

        _scrListActive.controlIsEnabled = true;
        _scrListActive.ClearList(true);
        CreateSkillSlot();

        _skillInfoModeController.Refresh();
    }

    /// <summary>
    /// The particle sits at z -568 and is turned -90 degrees on Y. Its flash child's material gets
    /// render queue 25000, so it is drawn after materials with lower queues.
    /// </summary>
    public void CreateEffect() 
    {
        _particle = UIContainerRoot.CreateChild<UIParticleController>(transform, 567734, "UIRuneComposeResultEffect", new Vector3(0f, 0f, -568f));
        _UnloadPathKeyParticle.Add(_particle, 567734);
        _particle.transform.localScale = new Vector3(1f, 1f, 1f);
        _particle.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
        _particle.transform.FindChild ("particle_flash_combine").renderer.material.renderQueue = 25000;
    }
    
    /// <summary>
    /// Sets the selected skill code before switching tab, so the new tab is built for that code.
    /// </summary>
    public void ShowSkillInfoPopup(int code, SkillInfoModeController.Mode tabType)
    {
        _imgSkillInfoPopupBg.gameObject.SetActive(true);
        UIContainerRoot.TransformEffect(_imgSkillInfoPopupBg.transform);

        SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.SendEquipChangedSkillProtocol();
        
        _skillInfoModeController._selectSkillCode = code;
        _skillInfoModeController.ChangeTab(tabType);

        if (_scrListActive == null)
            return;
        
        // A disabled scroll list means a row selection is locked; Refresh rebuilds the list and
        // releases the lock.
        if (!_scrListActive.controlIsEnabled)
            Refresh();
    }

    /// <summary>
    /// Only TAP closes the info popup; PRESS and other events are ignored.
    /// </summary>
    private void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

        UIContainerRoot.PlayUISound(UIConstants.UISound.button_return);
        _imgSkillInfoPopupBg.gameObject.SetActive(false);
    }

    /// <summary>
    /// Taps on the blocking background only detarget other controls.
    /// </summary>
    private void OnClickInputBlock(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;
        
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
    }

    /// <summary>
    /// Finds the first row whose first item slot holds skillCode, scrolls to it and opens the Info
    /// tab. An unknown code does nothing.
    /// </summary>
    public void SelectSkill(int skillCode)
    {
        int idx = -1;
        for (int i = 0; i < _scrListActive.Count; ++i)
        {
            UISkillInfoSlotRoot item = _scrListActive.GetItem(i).gameObject.GetComponent<UISkillInfoSlotRoot>();

            if (item._itemSlots[0].CurSkillCode == skillCode)
            {
                idx = i;
                break;
            }
        }

        if (idx == -1)
            return;
        
        _scrListActive.ScrollList_ScrollYAxis(idx);
        ShowSkillInfoPopup(skillCode, SkillInfoModeController.Mode.Info);
    }

    /// <summary>
    /// True while the mode controller's sub popup or the info popup is shown.
    /// </summary>
    public bool IsOpenSubPopup()
    {
        if (_skillInfoModeController.IsShowSubPopup())
            return true;
        
        if (_imgSkillInfoPopupBg != null && _imgSkillInfoPopupBg.gameObject.activeInHierarchy)
            return true;
        
        return false;
    }

    /// <summary>
    /// Closes one layer per call, the sub popup before the info popup, so repeated back presses
    /// peel them off in order.
    /// </summary>
    public void CloseMostPopup()
    {
        if (_skillInfoModeController.IsShowSubPopup())
        {
            _skillInfoModeController.CloseSubPopup();
            return;
        }
        
        if (_imgSkillInfoPopupBg != null && _imgSkillInfoPopupBg.gameObject.activeInHierarchy)
        {
            _imgSkillInfoPopupBg.gameObject.SetActive(false);
            return;
        }
    }
}
