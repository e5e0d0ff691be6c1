/*
 * Shows one skill in a skill list row: icon, grade frame, name, description, lock state, an alarm
 * marker, and equip, level-up or learn, and evolve buttons. The parent UISkillInfo fills a slot
 * with InsertItem, whose stored code, slot index and learned flag are read by Initialize,
 * SetSkillSlot and ActionButtonSetUp. ChangeButtonState runs the equip button as a small state
 * machine: entering Cancel puts the parent into a selection mode with a callback that equips the
 * skill, and any other state ends that mode. Level-up, learn and evolve taps open the parent's
 * skill popup in the matching mode.
 */
using UnityEngine;
using static UIContainerRoot;
using ProtocolEnum;
using static Constants.Networks.Protocols;
using Constants;
using System;

public class UISkillInfoSlotBase : UILItemChildContainerBase 
{
    protected UISkillInfoSlot _uiRoot;

    protected BTButton _imgInvenSkillSlotBg;
    protected SimpleSprite _imgSkill;
    protected PackedSprite _imgSkillGradeBg;

    protected PackedSprite _imgSkillLockBg;
    protected SpriteText _txtUnLockLevel;

    protected SpriteText _txtSkillDesc;
    protected SpriteText _txtSkillName;

    protected UIButton _uiBtnEquipSkill;
    protected PackedSprite _imgBtnState;
    protected SpriteText _txtEquipText;

    protected UIButton _uiBtnSkillLevelUp;
    protected SpriteText _txtSkillLevelUp;

    protected UIButton _uiBtnSkillEvolution;
    protected SpriteText _txtSkillEvolution;

    protected PackedSprite _imgAlaram;

    /// <summary>
    /// These values are set by InsertItem and read when the row is built and when its buttons are
    /// tapped.
    /// </summary>
    protected int _curSkillCode;
    protected int _curSkillSequence;
    protected bool _isLearned;

    /// <summary>
    /// The numeric values double as animation frame indices, since ChangeButtonState plays
    /// (int)_state on the button state image.
    /// </summary>
    public enum EquipButtonState
    { 
        Equipable = 0,
        Cancel = 1,
        Disable = 2,
    }
    private EquipButtonState _state;
    private UISkillInfo _parentUI;
    /// <summary>
    /// Index passed back to the parent through ChangeSkillSlotState whenever the equip button
    /// toggles.
    /// </summary>
    private int _slotIdx;

    public UISkillInfoSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    {

    }

    /// <summary>
    /// Returns the prefab instance to the pool under this type's name, looking up _uiRoot first if
    /// it was never set.
    /// </summary>
    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
        {
            _uiRoot = _child.GetComponent<UISkillInfoSlot>();
        }

        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UISkillInfoSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UISkillInfoSlot.GetPrefabPathKey();
    }

    protected override GameObject GetChildResource()
    {
        UISkillInfoSlot Obj = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UISkillInfoSlot).ToString()) as UISkillInfoSlot;
        if (Obj == null)
        {
            return null;
        }

        return Obj.gameObject;
    }

    public int CurSkillCode
    {
        get { return _curSkillCode; }
    }

    /// <summary>
    /// The lock background and alarm image are checked before use, and the alarm starts hidden
    /// until SetSkillSlot or SetAlaram turns it on.
    /// </summary>
    protected override void SetChildObject()
    {
        if ( _child == null )
        {
            return;
        }
          
        _uiRoot = _child.GetComponent<UISkillInfoSlot>();
        _imgInvenSkillSlotBg = _child.transform.FindChildComponent<BTButton>("_btnInvenSkillSlotBg");
        _imgSkill = _imgInvenSkillSlotBg.transform.FindChildComponent<SimpleSprite>("_imgSkill");
        _imgSkillGradeBg = _imgSkill.transform.FindChildComponent<PackedSprite>("_imgSkillBg2");

        _imgSkillLockBg = _imgSkill.transform.FindChildComponent<PackedSprite>("_imgSkillLockBg");
        if (_imgSkillLockBg)
        {
            _txtUnLockLevel = _imgSkillLockBg.transform.FindChildComponent<SpriteText>("_txtUnLockLevel");
        }

        _txtSkillDesc = _imgInvenSkillSlotBg.transform.FindChildComponent<SpriteText>("_txtSkillDesc");
        _txtSkillName = _imgInvenSkillSlotBg.transform.FindChildComponent<SpriteText>("_txtSkillName");

        _uiBtnEquipSkill = _imgInvenSkillSlotBg.transform.FindChildComponent<UIButton>("_uiBtnEquipSkill");
	    _imgBtnState = _uiBtnEquipSkill.transform.FindChildComponent<PackedSprite>("_imgBtnState");
        _txtEquipText = _uiBtnEquipSkill.transform.FindChildComponent<SpriteText>("_txtText");
        _uiBtnEquipSkill.SetInputDelegate(OnEquipSkill);

        _uiBtnSkillLevelUp = _imgInvenSkillSlotBg.transform.FindChildComponent<UIButton>("_uiBtnLevelUp");
        _txtSkillLevelUp = _uiBtnSkillLevelUp.transform.FindChildComponent<SpriteText>("_txtText");

        _uiBtnSkillEvolution = _imgInvenSkillSlotBg.transform.FindChildComponent<UIButton>("_uiBtnEvolution");
        _txtSkillEvolution = _uiBtnSkillEvolution.transform.FindChildComponent<SpriteText>("_txtText");

        _imgAlaram = _imgInvenSkillSlotBg.transform.FindChildComponent<PackedSprite>("_imgAlaram");
        if(_imgAlaram != null)
        {
            _imgAlaram.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Goes through ChangeButtonState, so when a parent is set each initialized slot also calls
    /// _parentUI.ChangeMode(false, null).
    /// </summary>
    protected override void Initialize()
    {
        SetSkillSlot();
        ActionButtonSetUp();

        if (_isLearned)
        {
            // 장착 버튼 On
            ChangeButtonState(EquipButtonState.Equipable);
            _imgBtnState.PlayAnim(0);
        }
        else
        {
            ChangeButtonState(EquipButtonState.Disable);
            _imgBtnState.PlayAnim(2);
        }
    }

    public void SetParent(UISkillInfo parentUI)
    {
        _parentUI = parentUI;
    }

    /// <summary>
    /// Stores the data the row is drawn from and the parent that the equip button reports to, marks
    /// the slot as used, then enables the child object and refreshes the clip rect.
    /// </summary>
    public void InsertItem(int skillCode, int skillSequence, int idx, bool isLearned, UISkillInfo parentUI) // !IMPORT
    {
        _slotIdx = idx;
        _parentUI = parentUI;
        _curSkillCode = skillCode;
        _curSkillSequence = skillSequence;
        _isLearned = isLearned;
        _isInit = true;

        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }

    public void SetAlaram(bool enable)
    {
        if(_imgAlaram != null)
        {
            _imgAlaram.gameObject.SetActive(enable);
        }
    }

    /// <summary>
    /// The equip button is enabled only when both enable and _isLearned are true; for example a
    /// learned skill with enable false plays frame 2 and ignores input.
    /// </summary>
    public void SetButtonState(bool enable)
    {
        if (_uiBtnEquipSkill != null)
        {
            _uiBtnEquipSkill.controlIsEnabled = (enable && _isLearned) ? true : false;

            if (enable && _isLearned)
            {
                // 장착 버튼 Active On
                _imgBtnState.PlayAnim(0);
            }
            else
            {
                _imgBtnState.PlayAnim(2);
            }
        }
    }

    /// <summary>
    /// Entering Cancel hands the parent a callback and switches it into selection mode; every other
    /// state switches that mode off. The label, state frame and enabled flag are then updated to
    /// match the new state.
    /// </summary>
    public void ChangeButtonState(EquipButtonState nextState)
    {
        _state = nextState;

        if (_parentUI != null)
        {
            if (_state == EquipButtonState.Cancel)
            {
                // The parent calls this with whether a target was chosen and the slot index to
                // equip into.
                Action<bool, int> action = delegate(bool res, int slotIdx)
                {
                    if (res)
                    {
                        // The hero's own skill code is looked up from the base code, and the equip
                        // flag is true only when that lookup is not 0.
                        int actualSkillCode = SingletonBase<CharacterSkillManager>.Instance.GetSkillCode(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _curSkillCode);
                        SingletonBase<CharacterSkillManager>.Instance.EquipSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, actualSkillCode, actualSkillCode != 0 ? true : false, slotIdx);

                        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISkillInfo.GetDefaultName()))
                        {
                            UISkillInfo uiContainerBase = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISkillInfo.GetDefaultName()) as UISkillInfo;
                            uiContainerBase.Refresh();
                        }

                        // Going back to Equipable also calls ChangeMode(false, null), which ends
                        // the selection mode after a successful equip.
                        ChangeButtonState(EquipButtonState.Equipable);
                    }
                    else
                    {
                        _parentUI.ChangeMode(false, null);
                    }

                    // This slot's state is reset to true whether or not equipping went ahead.
                    _parentUI.ChangeSkillSlotState(_slotIdx, true);
                };
                _parentUI.ChangeMode(true, action);
            }
            else
            {
                _parentUI.ChangeMode(false, null);
            }
        }

        // Cancel shows one text entry and both Equipable and Disable show the other.
        _txtEquipText.Text = LocalizationUtil.GetMent((_state == EquipButtonState.Cancel) ? 920250010 : 920250009);
        _imgBtnState.PlayAnim((int)_state);

        // Only Disable turns the button's input off.
        _uiBtnEquipSkill.controlIsEnabled = _state == EquipButtonState.Disable ? false : true;
    }

    /// <summary>
    /// Click feedback and sound play before the Disable check, so a tap on a disabled button still
    /// gives feedback. Equipable moves to Cancel and reports the slot as false; Cancel moves back
    /// to Equipable and reports it as true.
    /// </summary>
    public void OnEquipSkill(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        PlayClickAction(ptr.targetObj.transform);
        PlayUISound(UIConstants.UISound.button_basic);

        if (_state == EquipButtonState.Disable)
            return;

        if (_state == EquipButtonState.Equipable)
        {
            ChangeButtonState(EquipButtonState.Cancel);
            _parentUI.ChangeSkillSlotState(_slotIdx, false);
        }
        else // State == EquipButtonState.Cancel
        {
            ChangeButtonState(EquipButtonState.Equipable);
            _parentUI.ChangeSkillSlotState(_slotIdx, true);
        }
    }

    /// <summary>
    /// Bound to the level-up button by ActionButtonSetUp when the skill is not learned yet, and
    /// opens the popup in Info mode.
    /// </summary>
    public void OnSkillLearn(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        PlayClickAction(ptr.targetObj.transform);
        PlayUISound(UIConstants.UISound.button_basic);

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISkillInfo.GetDefaultName()))
        {
            UISkillInfo uiContainerBase = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISkillInfo.GetDefaultName()) as UISkillInfo;
            if (uiContainerBase)
            {
                uiContainerBase.ShowSkillInfoPopup(_curSkillCode, SkillInfoModeController.Mode.Info);
            }
        }
    }	

    /// <summary>
    /// Bound to the level-up button for learned skills, and opens the popup in Practice mode.
    /// </summary>
    public void OnSkillLevelup(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        PlayClickAction(ptr.targetObj.transform);
        PlayUISound(UIConstants.UISound.button_basic);

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISkillInfo.GetDefaultName()))
        {
            UISkillInfo uiContainerBase = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISkillInfo.GetDefaultName()) as UISkillInfo;
            if (uiContainerBase)
            {
                uiContainerBase.ShowSkillInfoPopup(_curSkillCode, SkillInfoModeController.Mode.Practice);
            }
        }
    }

    /// <summary>
    /// Opens the parent's skill popup in Evolve mode, and only if a UISkillInfo container is found.
    /// </summary>
    public void OnSkillEvolution(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        PlayClickAction(ptr.targetObj.transform);
        PlayUISound(UIConstants.UISound.button_basic);

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISkillInfo.GetDefaultName()))
        {
            UISkillInfo uiContainerBase = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISkillInfo.GetDefaultName()) as UISkillInfo;
            if (uiContainerBase)
            {
                uiContainerBase.ShowSkillInfoPopup(_curSkillCode, SkillInfoModeController.Mode.Evolve);
            }
        }
    }

    /// <summary>
    /// The level-up button serves as a learn button for unlearned skills: its text and its handler
    /// both depend on _isLearned.
    /// </summary>
    protected void ActionButtonSetUp()
    {
        if (_txtSkillLevelUp != null)
        {
            _txtSkillLevelUp.Text = LocalizationUtil.GetMent(_isLearned ? 920250102 : 920251102);
        }

        if (_uiBtnSkillLevelUp != null)
        {
            if (_isLearned)
            {
                _uiBtnSkillLevelUp.SetInputDelegate(OnSkillLevelup);
            }
            else
            {
                _uiBtnSkillLevelUp.SetInputDelegate(OnSkillLearn);
            }
        }

        if (_txtSkillEvolution != null)
        {
            _txtSkillEvolution.Text = LocalizationUtil.GetMent(920250103);
        }
        if (_uiBtnSkillEvolution != null)
        {
            _uiBtnSkillEvolution.SetInputDelegate(OnSkillEvolution);
        }
    }

    /// <summary>
    /// Builds the display from a SkillDetailInfo loaded by the current skill code, so InsertItem
    /// must have set that code first.
    /// </summary>
    public void SetSkillSlot()
    {
        SkillDetailInfo skillDetailInfo = new SkillDetailInfo();
        skillDetailInfo.SetInfo(_curSkillCode);

        _txtSkillDesc.Text = skillDetailInfo.GetStringValue(SkillDetailInfo.InfoType.SkillDesc, true);
        _txtSkillName.Text = skillDetailInfo.GetStringValue(SkillDetailInfo.InfoType.SkillName, _isLearned);

        int iSkillGrade = Constants.GenericTable<SkillColum>.GetTable<int>(_curSkillCode, SkillColum.effect_level);
        // Table grades count from 1 and the grade sprite's frames from 0, so for example grade 3
        // plays frame 2.
        _imgSkillGradeBg.PlayAnim(iSkillGrade - 1);

        // The hero's level is taken from the first entry of its level list and is used only for
        // unlearned skills.
        int charLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
        if(_isLearned)
        {
            _imgSkillLockBg.gameObject.SetActive(false);
            // A learned skill shows the alarm when it can be practiced, or when it has an evolve
            // material item and is at an evolve level.
            if (GameUtil.IsPracticeSkill(_curSkillCode) || (GameUtil.IsEvolveSkillMaterialItem(_curSkillCode) && SkillInfoModeController.IsEvolveSkillLevel(_curSkillCode)))
            {
                SetAlaram(true);
            }
            else
            {
                SetAlaram(false);
            }
        }
        else
        {
            _imgSkillLockBg.gameObject.SetActive(true);
            // An unlearned skill whose level requirement is met shows the alarm, for example level
            // 30 against a need of 25; otherwise the unlock level text is shown with no alarm.
            if (charLevel >= skillDetailInfo.NeedCharLevel())
            {
                _txtUnLockLevel.Text = LocalizationUtil.GetMent(920251009);
                SetAlaram(true);
            }
            else
            {
                _txtUnLockLevel.Text = skillDetailInfo.GetStringValue(SkillDetailInfo.InfoType.UnLockLevel, true);
                SetAlaram(false);
            }
        }

        // A missing icon sprite is only logged, and the code carries on to the icon load below.
        if (_imgSkill == null)
        {
            Debug.LogError("Simple Sprite Null");
        }

        int pathKey = 0;
        pathKey = Constants.GenericTable<SkillColum>.GetTable<int>(_curSkillCode, SkillColum.icon_img_key);
        // Only a positive icon key loads a 92 by 92 sprite, and a null reference during that load
        // is logged; a key of 0 or less clears the icon.
        if (pathKey > 0)
        {
            try
            {
                _uiRoot.ChangeSimpleSprite(_imgSkill, pathKey, 92, 92, false, (bool isSuccess) => { if (isSuccess) { _uiLitemRoot.RefreshClipedRect(); } });
            }
            catch (NullReferenceException e)
            {
                Debug.LogException(e);
            }
        }
        else
        {
            _uiRoot.ClearSimpleSprite(_imgSkill);
        }
    }

    /// <summary>
    /// Does nothing before the child prefab is attached; clears only the icon and the two texts,
    /// leaving buttons, lock state and alarm as they were.
    /// </summary>
    public void ResetState()
    {
        if (_child == null)
        {
            return;
        }
        _uiRoot.ClearSimpleSprite(_imgSkill);
		_txtSkillDesc.Text = string.Empty;
		_txtSkillName.Text = string.Empty;
    }
}
