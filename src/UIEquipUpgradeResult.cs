/*
 * Shows the result popup after an equipment operation: compose, reinforce success or failure,
 * alchemy, craft or awaken. One of the static Create overloads builds the container and passes its
 * data to the matching Setup overload. Setup stores the target item, the previous item or the
 * enchant data, then calls SetResultType, which switches on the result type to show or hide
 * widgets, set texts, and play sounds and particles. For Compose, a HOTween tween moves
 * _currentValue from the previous item's level-plus-fraction to the target's. Each update redraws
 * the progress bar and item level, and on completion CheckMaxCompose reveals the Done button; a
 * tap on the outside area can jump straight to the end. The Done, Ok and Cancel buttons all end by
 * closing the container, and Close destroys it through CloseProccess.
 */
using System.Text;
using UnityEngine;
using Constants;
using OBTARIX;
using Holoville.HOTween;

public class UIEquipUpgradeResult : UIContainerBase
{
    /// <summary>
    /// The values follow the index order of the two-element _txtComposeValue and _txtComposeLevel
    /// arrays: 0 for the "_prev" group and 1 for the "_result" group, with Max equal to that count.
    /// </summary>
    public enum ComposeValue	{ Prev = 0, Result, Max, };
    /// <summary>
    /// Chooses the branch taken in SetResultType, SetItemInfo and the three button handlers;
    /// Evolution has no branch that changes any widget.
    /// </summary>
    public enum ResultType      { None = 0, Compose, Evolution, ReinforceSuccess, ReinforceFail, Alchemy, Craft, Awaken, Count, }
    /// <summary>
    /// Sizes _imgEvolveGrade in CreateImgEvolve, which looks up children named "_imgEvolveGrade1"
    /// up to "_imgEvolveGrade" plus this count.
    /// </summary>
    protected int       _evolveCount = 3;

    /// <summary>
    /// Both arrays are created with length 2 in SetChild, but only when _imgComposeBg exists in the
    /// prefab.
    /// </summary>
    private SpriteText[]        _txtComposeLevel;
    private SpriteText[]        _txtComposeValue;
    protected UIButton          _btnOutRange;
    protected BTButton          _btnBg;
    protected UIButton          _btnDone;
    protected SpriteText        _txtDone;
    protected PackedSprite      _imgTitleBg;
    protected PackedSprite      _imgTitle;
    protected PackedSprite      _imgStamp;
    protected SpriteText        _txtItemName;
    protected PackedSprite      _imgItemSlotBg;
    /// <summary>
    /// Created in SetChild under the "_itemSlot" transform; it shows the target's icon plus the
    /// compose or reinforce level that the animation updates.
    /// </summary>
    private UIItem              _uiItem;
    protected PackedSprite      _imgFailCover;
    protected PackedSprite      _imgGrade;
    protected PackedSprite      _imgEvolveBg;
    protected PackedSprite[]    _imgEvolveGrade;
    protected UIProgressBar     _barCompose;
    protected SpriteText        _txtResult;
    protected PackedSprite      _imgComposeBg;
    protected UIProgressBar		_barCurCompose;
    protected UIProgressBar     _barPrevCompose;
    protected PackedSprite      _imgKnob;
    protected SpriteText		_txtCurComposeValue;
    protected PackedSprite		_imgMaxCompose;
    protected PackedSprite      _imgBonusBubble;
    protected SpriteText 		_txtBonus;
    protected SpriteText 		_txtBonusRate;
    protected UIButton          _btnCancel;
    protected SpriteText        _txtCancel;
    protected UIButton          _btnOk;
    protected SpriteText        _txtOk;
    protected PackedSprite      _imgChangeBg;
    protected PackedSprite      _imgResultOptionBg;
    protected SpriteText        _txtResultOption;
    protected PackedSprite      _imgTargetOptionBg;
    protected SpriteText        _txtTargetOption;
    protected SpriteText        _txtChangeTip;
    protected PackedSprite 		_imgNameBg;
    protected SpriteText 		_txtName;

    /// <summary>
    /// The fields below are written by the Setup overloads and read by SetResultType, SetItemInfo
    /// and the text setters.
    /// </summary>
    private ResultType          _resultType;
    private string              targetSerial;
    private EquipmentItem        _target;
    private EquipmentItem        _prevItem;
    /// <summary>
    /// Inserted into the reinforce success message; a negative value selects a different failure
    /// message in SetReinforceFailText.
    /// </summary>
    private int                 _reinforceValue;
    private bool                _isBroked;
    private bool                _isProtect;

    /// <summary>
    /// These three values are in "level plus fraction of the current level's exp" units, so level 5
    /// at 40% is 5.4, each clamped to the item's MaxLevel.
    /// </summary>
    protected float             _targetValue = 0.0f;
    protected float             _originalValue = 0.0f;
    /// <summary>
    /// HOTween animates this field by the name string "_currentValue" in SetComposeText, so
    /// renaming it breaks the tween.
    /// </summary>
    public float                _currentValue = 0.0f;
    /// <summary>
    /// Holds the integer level last pushed to _uiItem; UpdateComposeLevel compares it with
    /// (int)_currentValue to detect when the animation crosses a level.
    /// </summary>
    private int                 _currentComposingLevel;

    /// <summary>
    /// These particles are created lazily by the Create*Effect methods and registered in
    /// _UnloadPathKeyParticle with their path keys.
    /// </summary>
    protected UIParticleController  _effect;    // 나오는 이펙트
    protected UIParticleController _combine;
    protected UIParticleController _up;
    protected UIParticleController _down;
    /// <summary>
    /// Non-null only while a compose sound is playing; ClearComposeSound stops it and resets it so
    /// StartComposeSound can begin a new one.
    /// </summary>
    protected OBTARIX.Audio _composeAudio;

    private int         _composeDeltaLevel;
    private SpriteText _txtCombineSuc;
    public static string GetDefaultName()
    {
        return "UIEquipUpgradeResult";
    }

    public static UIEquipUpgradeResult Create(ResultType resultType, EquipmentItem target, EquipmentItem prev)
    {
        // All three factories create the container under the same default name and then run Setup;
        // CloseProccess later destroys the container by _name.
        UIEquipUpgradeResult _uiEquipUpgradeResult = Create<UIEquipUpgradeResult>(GetDefaultName(), 351112);
        _uiEquipUpgradeResult.Setup(resultType, target, prev);
        return _uiEquipUpgradeResult;
    }

    public static UIEquipUpgradeResult Create(ResultType resultType, string targetSerial)
    {
        UIEquipUpgradeResult _uiEquipUpgradeResult = Create<UIEquipUpgradeResult>(GetDefaultName(), 351112);
        _uiEquipUpgradeResult.Setup(resultType, targetSerial);
        return _uiEquipUpgradeResult;
    }

    public static UIEquipUpgradeResult Create(ResultType resultType, EquipmentItem equip, int enchantVal = 0, bool isProtect = false)
    {
        UIEquipUpgradeResult _uiEquipUpgradeResult = Create<UIEquipUpgradeResult>(GetDefaultName(), 351112);
        _uiEquipUpgradeResult.Setup(resultType, equip, enchantVal, isProtect);
        return _uiEquipUpgradeResult;
    }

    #region OverridFunc

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    /// <summary>
    /// Mirrors the on-screen buttons by visibility: Done first, then Cancel, then Ok. During the
    /// compose animation all three are hidden, so back input does nothing until CheckMaxCompose
    /// shows Done.
    /// </summary>
    public override void OnInputBack()
    {
        if (_btnDone.gameObject.activeInHierarchy)
        {
            OnClickDone();
        }
        else
        {
            if (_btnCancel.gameObject.activeInHierarchy)
                OnClickCancel();
            else if (_btnOk.gameObject.activeInHierarchy)
                OnClickOk();
        }
    }

    protected override void _Awake()
    {
        Open();
    }

    protected override void CloseProccess()
    {
        base.CloseProccess();
        // The container is destroyed after the base close, so each popup is used once and a new
        // result needs a fresh Create.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }
    #endregion

    #region CreateComponent

    protected override void SetChild()
    {
        base.SetChild();
        _btnOutRange = UIContainerRoot.FindChildComponent<UIButton>(transform, "_btnOutRange");
        _btnBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnBg");

        // Every widget of the popup is found under _btnBg; the compose and change groups are
        // optional, and their fields stay null when the prefab lacks them.
        if (_btnBg != null)
        {
            _btnCancel = UIContainerRoot.AddInputDelegate<UIButton>(_btnBg.transform, "_btnCancel", OnClickCancel);
            _txtCancel = UIContainerRoot.FindChildComponent<SpriteText>(_btnCancel.transform, "_txtCancel");
            _btnDone = UIContainerRoot.AddInputDelegate<UIButton>(_btnBg.transform, "_btnDone", OnClickDone);
            _txtDone = UIContainerRoot.FindChildComponent<SpriteText>(_btnDone.transform, "_txtDone");
            _btnOk = UIContainerRoot.AddInputDelegate<UIButton>(_btnBg.transform, "_btnOk", OnClickOk);
            _txtOk = UIContainerRoot.FindChildComponent<SpriteText>(_btnOk.transform, "_txtOk");

            _imgTitleBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgTitleBg");
            _imgTitle = UIContainerRoot.FindChildComponent<PackedSprite>(_imgTitleBg.transform, "_imgTitle");
            _imgStamp = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgStamp");

            _txtItemName = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtItemName");
            _imgItemSlotBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgItemSlotBg");
            Transform slot = UIContainerRoot.FindChildComponent<Transform>(_imgItemSlotBg.transform, "_itemSlot");
            // The item view is placed at the slot's origin with scale 1.
            _uiItem = UIItem.Create(slot, Vector3.zero, 1f);
            _imgFailCover = UIContainerRoot.FindChildComponent<PackedSprite>(_imgItemSlotBg.transform, "_imgFailCover");

            _txtResult = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtResult");

            _imgComposeBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgComposeBg");
            if ( _imgComposeBg != null)
            {
                _barCurCompose = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgComposeBg.transform, "_barCurCompose");
                if (_barCurCompose != null)
                {
                	_barPrevCompose	= UIContainerRoot.FindChildComponent<UIProgressBar>(_barCurCompose.transform, "_barPrevCompose");
                	_imgKnob = UIContainerRoot.FindChildComponent<PackedSprite>(_barCurCompose.transform, "_imgKnob");
                                   	
                	_txtCurComposeValue = UIContainerRoot.FindChildComponent<SpriteText>(_barCurCompose.transform, "_txtCurComposeValue");
					_imgMaxCompose = UIContainerRoot.FindChildComponent<PackedSprite>(_barCurCompose.transform, "_imgMaxCompose");
                }
                
                _imgBonusBubble	= UIContainerRoot.FindChildComponent<PackedSprite>(_imgComposeBg.transform, "_imgBonusBubble");
                _txtBonus		= UIContainerRoot.FindChildComponent<SpriteText>(_imgBonusBubble.transform, "_txtBonus");
                _txtBonusRate	= UIContainerRoot.FindChildComponent<SpriteText>(_imgBonusBubble.transform, "_txtBonusRate");
                
                // Resolves the "_group_prev" and "_group_result" children; each holds a
                // "_txtValue" and a "_txtLevel" text.
                var groupNames = new [] { "_prev", "_result" };
                _txtComposeValue = new SpriteText[2];
                _txtComposeLevel = new SpriteText[2];

                for (int i = 0; i < groupNames.Length; i++)
                {
                    Transform group = UIContainerRoot.FindChildComponent<Transform>(_imgComposeBg.transform, "_group" + groupNames[i]);
                    _txtComposeValue[i] = UIContainerRoot.FindChildComponent<SpriteText>(group, "_txtValue");
                    _txtComposeLevel[i] = UIContainerRoot.FindChildComponent<SpriteText>(group, "_txtLevel");
                }
            }

            _imgChangeBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgChangeBg");
            if (_imgChangeBg != null)
            {
                _imgResultOptionBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgChangeBg.transform, "_imgResultOptionBg");
                _txtResultOption = UIContainerRoot.FindChildComponent<SpriteText>(_imgResultOptionBg.transform, "_txtResultOption");
                _imgTargetOptionBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgChangeBg.transform, "_imgTargetOptionBg");
                _txtTargetOption = UIContainerRoot.FindChildComponent<SpriteText>(_imgTargetOptionBg.transform, "_txtTargetOption");
                _txtChangeTip = UIContainerRoot.FindChildComponent<SpriteText>(_imgChangeBg.transform, "_txtChangeTip");
            }

			_imgNameBg	= UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgNameBg");
			_txtName		= UIContainerRoot.FindChildComponent<SpriteText>(_imgNameBg.transform, "_txtName");
			
            _txtCombineSuc = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtCombineSuc");
        }
    }

    #endregion
    #region SetData

    public void Setup(ResultType resultType, EquipmentItem target, EquipmentItem prev)
    {
        // Compose needs both items, since SetComposeText subtracts the previous level from the
        // target level; if either is null nothing is stored and SetResultType is not called.
        if (target == null || prev == null)
        {
            return;
        }

        _resultType = resultType;
        _target = target;
        _prevItem = prev;

        // This overload carries no reinforce data, so the reinforce fields are reset to neutral
        // values before the branch runs.
        _reinforceValue = 0;
        _isBroked = false;
        _isProtect = false;

        SetResultType();
        UIContainerRoot.TransformEffect(transform, null);
    }

    public void Setup(ResultType resultType, string itemSerial)
    {
        _resultType = resultType;

        targetSerial = itemSerial;

        _reinforceValue = 0;
        _isBroked = false;
        _isProtect = false;

        // An empty serial leaves _target null; SetItemInfo then hides the item view and the item
        // name.
        if (targetSerial != string.Empty)
            _target = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, targetSerial) as EquipmentItem;
        else
            _target = null;

        SetResultType();
        UIContainerRoot.TransformEffect(transform, null);
    }

    public void Setup(ResultType resultType, EquipmentItem equip, int enchantVal, bool isProtect)
    {
        _resultType = resultType;

        // The passed item supplies only its serial; _target is looked up again in ItemManager for
        // the current hero, and a null or non-equipment result leaves _target null.
        targetSerial = equip._ItemSerialCode;

        _isProtect = isProtect;

        _reinforceValue = enchantVal;

        if (targetSerial != string.Empty)
            _target = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, targetSerial) as EquipmentItem;
        else
            _target = null;

        SetResultType();
        UIContainerRoot.TransformEffect(transform, null);
    }

    #endregion

    /// <summary>
    /// Stopping the sound and clearing the reference lets StartComposeSound play it again;
    /// UpdateComposeLevel calls the two in that order on every level crossed.
    /// </summary>
    private void ClearComposeSound()
    {
        if (_composeAudio != null)
        {
            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_composeAudio);
            _composeAudio = null;
        }
    }

    private void StartComposeSound()
    {
        if (_composeAudio == null)
            _composeAudio = PlayUISound(UIConstants.UISound.effect_compose);
    }

    #region Button Down

    /// <summary>
    /// Only a tap acts; the other pointer targets are released first, then the same logic runs as
    /// for the back key.
    /// </summary>
    private void OnClickDone(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickDone();
        }
    }

    /// <summary>
    /// 확인버튼 : 닫기
    /// </summary>
    private void OnClickDone()
    {
        UIContainerRoot.PlayClickAction(_btnDone.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
        // Only Compose, Alchemy, Craft and Awaken have a close step here; every result type then
        // closes the popup.
        switch (_resultType)
        {
            case ResultType.Compose:
                CloseCompose();
                break;
            case ResultType.Evolution:
                break;
            case ResultType.ReinforceSuccess:
                break;
            case ResultType.Alchemy:
                CloseAlchemy();
                break;
            case ResultType.Craft:
                CloseCraft();
                break;
            case ResultType.Awaken:
                CloseAwaken();
                break;
        }
        Close();
    }

    private void OnClickOk(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickOk();
        }
    }

    private void OnClickOk()
    {
        UIContainerRoot.PlayClickAction(_btnOk.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
        switch (_resultType)
        {
            case ResultType.Alchemy:
                CloseAlchemy();
                break;
            case ResultType.Craft:
                CloseCraft();
                break;
            case ResultType.Awaken:
                CloseAwaken();
                break;
        }
        Close();
    }

    private void OnClickCancel(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickCancel();
        }
    }

    private void OnClickCancel()
    {
        UIContainerRoot.PlayClickAction(_btnCancel.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
        // Only Alchemy, Craft and Awaken react: they open the character state view for
        // targetSerial and close this popup. For the other types only the click feedback plays,
        // and their Cancel button is hidden.
        switch (_resultType)
        {
            case ResultType.Alchemy:
            case ResultType.Craft:
            case ResultType.Awaken:
                {
                    UICharacterState.Create(targetSerial);
                    Close();
                }
                break;
        }
    }

    #endregion

    #region SetContents

    private void SetResultType()
    {
        switch (_resultType)
        {
            // For Compose the title animation name is the lowercased enum name, "compose".
            // _btnDone is not touched here, because SetComposeText hides it until the tween
            // completes.
            case ResultType.Compose:
                _txtCombineSuc.Text = LocalizationUtil.GetMent(920105005);
                ClearComposeSound();
                SetItemInfo();
                _imgTitle.PlayAnim(_resultType.ToString().ToLower());
                _imgChangeBg.gameObject.SetActive(false);
                _btnOk.gameObject.SetActive(false);
                _btnCancel.gameObject.SetActive(false);
                _imgStamp.gameObject.SetActive(false);
				_txtResult.gameObject.SetActive(false);
				_imgNameBg.gameObject.SetActive(false);
                // Only Compose routes taps on the outside area to OnClickUI, which can skip the
                // animation.
                _btnOutRange.SetInputDelegate(OnClickUI);
                // The compose text and effect wait until asset bundle 454550 is present; if it is
                // not yet loaded, they run in the load callback, otherwise immediately.
                if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.HasAssetBundle(454550))
                {
                    SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(454550, () =>
                    {
                        SetComposeText();
                        DisplayEffect(true, false, false, false);
                    });
                }
                else
                {
                    SetComposeText();
                    DisplayEffect(true, false, false, false);
                }
                break;
            case ResultType.Evolution:
                break;
            case ResultType.ReinforceSuccess:
                _txtCombineSuc.Text = LocalizationUtil.GetMent(920105009);
                SetItemInfo();
                // The "reinforce" animation is started, stopped and pinned to a frame, so it
                // serves as a still image: frame 0 for success and frame 1 for failure.
                _imgTitle.PlayAnim("reinforce");
                _imgTitle.StopAnim();
                _imgTitle.SetCurFrame(0);
                _imgStamp.gameObject.SetActive(false);
                _imgComposeBg.gameObject.SetActive(false);
                _imgChangeBg.gameObject.SetActive(false);
                _btnOk.gameObject.SetActive(false);
                _btnCancel.gameObject.SetActive(false);
                _imgNameBg.gameObject.SetActive(false);
                
                // At enchant level 18 or higher the result is also sent through
                // ChatManager.SendIntensify.
                if(_target != null && _target._EnchantLevel >= 18)
                {
					SingletonGameObjectBase<ChatManager>.Instance.SendIntensify(_target._EnchantLevel, _target);                	
                }
                
                PlayUISound(UIConstants.UISound.effect_success);
                SetReinforceSuccessText();
                // DisplayEffect is called with combineEffect false, which hides _combine, so the
                // combine particle must be created and played after this call; in the reverse
                // order it would end up hidden.
                DisplayEffect(true, false, true, false);
				CreateCombineEffect();
				if(_combine != null)
				{
					_combine.gameObject.SetActive(true);
					_combine.Play();
				}
				
                break;
            case ResultType.ReinforceFail:
                _txtCombineSuc.Text = LocalizationUtil.GetMent(920105008);
                SetItemInfo();
                _imgTitle.PlayAnim("reinforce");
                _imgTitle.StopAnim();
                _imgTitle.SetCurFrame(1);
                _imgStamp.gameObject.SetActive(false);
                _imgComposeBg.gameObject.SetActive(false);
                _imgChangeBg.gameObject.SetActive(false);
                _btnOk.gameObject.SetActive(false);
                _btnCancel.gameObject.SetActive(false);
                _imgNameBg.gameObject.SetActive(false);
                PlayUISound(UIConstants.UISound.effect_fail);
                SetReinforceFailText();
                DisplayEffect(false, false, false, true);
                break;
            case ResultType.Alchemy:
                _txtCombineSuc.Text = LocalizationUtil.GetMent(920105003);
                SetItemInfo();
                _imgTitle.PlayAnim("alchemy");
                _imgStamp.gameObject.SetActive(false);
                _imgComposeBg.gameObject.SetActive(false);
                _imgItemSlotBg.gameObject.SetActive(true);
                _imgChangeBg.gameObject.SetActive(false);
                _btnOk.gameObject.SetActive(true);
                _btnCancel.gameObject.SetActive(true);
                _btnDone.gameObject.SetActive(false);
                _imgNameBg.gameObject.SetActive(true);
                // Grades above 3 play the legend sound and others the normal one; with no target
                // no sound plays.
                if (_target != null)
                {
                    if (_target._ItemTableInfo.GradeInt > 3)
                    {
                        PlayUISound(UIConstants.UISound.effect_legend);
                    }
                    else
                    {
                        PlayUISound(UIConstants.UISound.effect_normal);
                    }
                }
                SetAlchemyText();
                DisplayEffect(true, false, false, false);
                break;
            case ResultType.Craft:
            	_txtCombineSuc.Text = LocalizationUtil.GetMent(920105006);
                SetItemInfo();
                _imgTitle.PlayAnim("craft");
                _imgStamp.gameObject.SetActive(false);
                _imgComposeBg.gameObject.SetActive(false);
                _imgItemSlotBg.gameObject.SetActive(true);
                _imgChangeBg.gameObject.SetActive(false);
                _btnDone.gameObject.SetActive(false);
                _btnCancel.gameObject.SetActive(true);
                _btnOk.gameObject.SetActive(true);
                _imgNameBg.gameObject.SetActive(true);
                if (_target != null)
                {
                    if (_target._ItemTableInfo.GradeInt > 3)
                    {
                        PlayUISound(UIConstants.UISound.effect_legend);
                    }
                    else
                    {
                        PlayUISound(UIConstants.UISound.effect_normal);
                    }
                }
                SetCraftText();
                DisplayEffect(true, false, false, false);
                break;
            case ResultType.Awaken:
            	// Awaken is the only branch that leaves the combine-success text empty.
            	_txtCombineSuc.Text = string.Empty;
                SetItemInfo();
                _imgTitle.PlayAnim("awaken");
                _imgStamp.gameObject.SetActive(false);
                _imgComposeBg.gameObject.SetActive(false);
                _imgItemSlotBg.gameObject.SetActive(true);
                _imgChangeBg.gameObject.SetActive(false);
                _btnOk.gameObject.SetActive(true);
                _btnCancel.gameObject.SetActive(true);
                _btnDone.gameObject.SetActive(false);
                _imgNameBg.gameObject.SetActive(true);
                if (_target != null)
                {
                    if (_target._ItemTableInfo.GradeInt > 3)
                    {
                        PlayUISound(UIConstants.UISound.effect_legend);
                    }
                    else
                    {
                        PlayUISound(UIConstants.UISound.effect_normal);
                    }
                }
                SetAwakenText();
                DisplayEffect(true, false, false, false);
                break;
        }
    }

    /// <summary>
    /// Fills the item slot and the name line for the current result type. With no target, it clears
    /// targetSerial and hides the item view.
    /// </summary>
    private void SetItemInfo()
    {
        if (_target != null)
        {
            _uiItem.gameObject.SetActive(true);
            _imgFailCover.gameObject.SetActive(_isBroked);
            // Item data is set unless the result is a failed reinforce on a broken item, in which
            // case only the fail cover is shown.
            if (!(_resultType == ResultType.ReinforceFail) || !_isBroked)
            {
                _uiItem.SetData(_target);
                // Compose shows the previous item's level, so the animation counts up from it;
                // reinforce shows the previous enchant level.
                if (_resultType == ResultType.Compose)
                {
                    if (_prevItem != null)
                        _uiItem.SetComposeLevel(_prevItem._Level);
                }
                if (_resultType == ResultType.ReinforceSuccess || _resultType == ResultType.ReinforceFail)
                {
                    if (_prevItem != null)
                        _uiItem.SetReinforceLevel(_prevItem._EnchantLevel);
                }
            }
            // Alchemy and Craft show a grade label only for certain grades (3 or 4 for alchemy, 3
            // or 6 for craft), in a fixed color; any other grade gets an empty line.
            switch (_resultType)
            {
                case ResultType.Alchemy:
                    switch (_target._ItemTableInfo.GradeInt)
                    {
                        case 3:
                            _txtItemName.Text = LocalizationUtil.GetMent(920209203);
                            break;
                        case 4:
                            _txtItemName.Text = LocalizationUtil.GetMent(920209201);
                            break;
                        default:
                            _txtItemName.Text = string.Empty;
                            break;
                    }
                    _txtItemName.SetColor(new Color(1f, 0.8588f, 0.1843f));
                    break;
                case ResultType.Craft:
                    switch (_target._ItemTableInfo.GradeInt)
                    {
                        case 3:
                            _txtItemName.Text = LocalizationUtil.GetMent(920278706);
                            break;
                        case 6:
                            _txtItemName.Text = LocalizationUtil.GetMent(920278707);
                            break;
                        default:
                            _txtItemName.Text = string.Empty;
                            break;
                    }
                    _txtItemName.SetColor(new Color(1f, 0.8588f, 0.1843f));
                    break;
                case ResultType.Awaken:
                    _txtItemName.Text = string.Empty;
                    break;
                default:
                    if (_resultType == ResultType.ReinforceSuccess || _resultType == ResultType.ReinforceFail)
                    {
                        if (_isBroked)
                        {
                            _txtItemName.Text = string.Empty;
                        }
                        else
                        {
                            // A successful or failed reinforce on an unbroken item shows the name
                            // followed by " +" and the enchant level, for example "ItemName +7".
                            _txtItemName.Text = _target._ItemTableInfo.ItemName + " +" + _target._EnchantLevel.ToString();
                        }
                    }
                    else
                    {
                        _txtItemName.Text = _target._ItemTableInfo.ItemName;
                    }
                    _txtItemName.SetColor(_target._ItemTableInfo.GradeColor(true));
                    break;
            }
        }
        else
        {
            targetSerial = string.Empty;

            // CreateImgEvolve runs only on first use; the evolve strip is then hidden.
            if (_imgEvolveBg == null)
                CreateImgEvolve();
            _imgEvolveBg.gameObject.SetActive(false);
            _uiItem.gameObject.SetActive(false);
            _imgFailCover.gameObject.SetActive(_isBroked);
            _txtItemName.Text = string.Empty;
        }
    }

    /// <summary>
    /// A non-positive key leaves the sprite unchanged; otherwise the sprite is set at 95 by 95.
    /// </summary>
    private void SetItemImage(int iconPathKey, SimpleSprite target)
    {
        if (iconPathKey > 0)
        {
            ChangeSimpleSprite(target, iconPathKey, 95, 95, false);
        }
    }

    /// <summary>
    /// Sets up the compose animation: both labels, the starting bar state and the tween that plays
    /// it.
    /// </summary>
    private void SetComposeText()
    {
    	_txtDone.Text = LocalizationUtil.GetMent(920800001);
    	
        _imgBonusBubble.gameObject.SetActive(false);
        _imgMaxCompose.gameObject.SetActive(false);
		// Done stays hidden while the tween runs; CheckMaxCompose shows it on completion or when
		// skipped.
		_btnDone.gameObject.SetActive(false);


        _composeDeltaLevel = _target._Level - _prevItem._Level;

        // For example, a previous item at level 3 with ratio 0.5 gives 3.5, and a target at level
        // 5 with ratio 0.2 gives 5.2. _originalValue and _currentValue start equal.
        _targetValue = Mathf.Clamp(_target._Level + _target._CurrentLevelNeedExpRatio, 0, _target._ItemTableInfo.MaxLevel);
        _originalValue = Mathf.Clamp(_prevItem._Level + _prevItem._CurrentLevelNeedExpRatio, 0, _prevItem._ItemTableInfo.MaxLevel);
        _currentValue = Mathf.Clamp(_prevItem._Level + _prevItem._CurrentLevelNeedExpRatio, 0, _prevItem._ItemTableInfo.MaxLevel);

		// Both bars start at the previous item's fraction, 0.5 in the example, so the previous bar
		// stays visible under the moving one.
		_barPrevCompose.Value = _prevItem._CurrentLevelNeedExpRatio;
		_barCurCompose.Value = _prevItem._CurrentLevelNeedExpRatio;
		
		// Must follow the bar value assignment, because CalculateProgressbarPosition reads
		// _barCurCompose.Value to place the knob at the end of the fill.
		_imgKnob.transform.position = CalculateProgressbarPosition(_imgKnob.transform.position.z);

        // Starts at the previous integer level, 3 in the example, so the first crossing to 4
        // triggers UpdateComposeLevel.
        _currentComposingLevel = (int)_currentValue;

		EquipmentItem[] items = {_prevItem, _target};
		
		for(int i = 0; i < 2; i++)
		{
            // Each label reads the localized caption followed by "level/max", for example "...
            // 3/20".
            _txtComposeLevel[i].Text = string.Format("{0} {1}/{2}", LocalizationUtil.GetMent(920252202), items[i]._Level, items[i]._ItemTableInfo.MaxLevel);

            // The choice between attack range and defense follows the target's status code and
            // applies to both columns.
            if (_target._ItemTableInfo.StatusCode == ObjectStatusType.Weapon_AtkBasic)
            {
                _txtComposeValue[i].Text = LocalizationUtil.GetMent(920248207) + " " + items[i]._OffenseMin + "~" + items[i]._OffenseMax;
            }
            else
            {
                _txtComposeValue[i].Text = LocalizationUtil.GetMent(920248208) + " " + items[i]._Defense;
            }
		}

        // Duration is 0.75 seconds per level gained: 5.2 - 3.5 = 1.7 gives 1.275 seconds, starting
        // after the 0.3 second delay.
        float animTime = (_targetValue - _originalValue) * 0.75f;

        Tweener t = HOTween.To(this, animTime, new TweenParms().Prop("_currentValue", _targetValue)
                                                    .Delay(0.3f)
                                                    .OnUpdate(UpdateProgressbar)
                                                    .OnComplete(CheckMaxCompose)
                                                    .Ease(EaseType.EaseInSine));

        // The tween is kept in the container's _hotweenList.
        _hotweenList.Add(t);
    }

    private void UpdateProgressbar()
    {
        // The previous bar shows only while the animation is still inside the original level: with
        // an original value of 3.5, a current value of 3.9 gives 3 - 3 = 0 and it shows, while 4.1
        // gives 4 - 3 = 1 and it hides.
        _barPrevCompose.gameObject.SetActive(Mathf.FloorToInt(_currentValue) - Mathf.FloorToInt(_originalValue) < 1);
        // Shows only the fractional part, so 4.1 fills the bar to about 0.1 after passing level 4.
        _barCurCompose.Value = _currentValue - Mathf.Floor(_currentValue);
		_imgKnob.transform.position = CalculateProgressbarPosition(_imgKnob.transform.position.z);
        UpdateComposeLevel();
    }

    private void UpdateComposeLevel()
    {
        // Runs only when the integer level changes. If one frame jumps several levels, a single
        // update fires with the final level.
        if (_currentComposingLevel == (int)_currentValue)
        {
            return;
        }

        _currentComposingLevel = (int)_currentValue;

        // Each crossing updates the item's level, replays the combine particle and restarts the
        // compose sound.
        _uiItem.SetComposeLevel(_currentComposingLevel);

        DisplayCombineEffect(true);
        ClearComposeSound();
        StartComposeSound();
    }

    public Vector3 CalculateProgressbarPosition(float positionZ)
    {
        // Half the bar's width in world units: width 200 at a lossy x scale of 0.01 gives 1.
        float HalfWidth = _barCurCompose.width*0.5f * _barCurCompose.transform.lossyScale.x;
        Vector3 position = _barCurCompose.transform.position;
        // Value 0 gives the left edge and 1 the right edge; with the bar centred at x 0, a value
        // of 0.25 gives -0.5.
        position.x = Mathf.Lerp(position.x - HalfWidth, position.x + HalfWidth, _barCurCompose.Value);
        position.z = positionZ;

        return position;
    }

    private void SetReinforceSuccessText()
    {
        _txtDone.Text = LocalizationUtil.GetMent(920800001);
        var str = LocalizationUtil.GetMent(920244201);
        // StringReplace inserts _reinforceValue into the localized template, and the result is
        // shown in green.
        Constants.StringReplace strRep = new StringReplace(str, _reinforceValue.ToString());
        _txtResult.Text = strRep._NewText;
        _txtResult.SetColor(new Color(0.470f, 0.800f, 0f, 1f));
    }

    private void SetReinforceFailText()
    {
        _txtDone.Text = LocalizationUtil.GetMent(920800001);
        // Messages are chosen in priority order: protection first, then enchant level 16, then a
        // negative _reinforceValue, else the default. For example, no protection, level 10 and
        // value -1 select 920244203.
        string msg;
        if (_isProtect)	// 보호권 지냄
        {
			msg = LocalizationUtil.GetMent(920244305);
        }
        else if(_target != null && _target._EnchantLevel == 16)		// 파괴됨
        {
        	msg = LocalizationUtil.GetMent(920244311);
        }
        else if (_reinforceValue < 0)
        {
            msg = LocalizationUtil.GetMent(920244203);
        }
        else
        {
            msg = LocalizationUtil.GetMent(920244202);
        }

        _txtResult.Text = msg.Trim();
		_txtResult.SetColor(new Color(1f, 0.2f, 0.2f, 1f));
    }

    private void SetAlchemyText()
    {
        // Alchemy and Craft use the same Ok and Cancel captions; Awaken uses its own pair.
        _txtOk.Text = LocalizationUtil.GetMent(920800001);
        _txtCancel.Text = LocalizationUtil.GetMent(920209202);
        if (_target != null)
        {
            _txtName.Text = _target._ItemTableInfo.ItemName;
            _txtName.SetColor(_target._ItemTableInfo.GradeColor(true));
        }
    }

    private void SetCraftText()
    {
        _txtOk.Text = LocalizationUtil.GetMent(920800001);
        _txtCancel.Text = LocalizationUtil.GetMent(920209202);
        if (_target != null)
        {
            _txtName.Text = _target._ItemTableInfo.ItemName;
            _txtName.SetColor(_target._ItemTableInfo.GradeColor(true));
        }
    }

    private void SetAwakenText()
    {
        _txtOk.Text = LocalizationUtil.GetMent(920283010);
        _txtCancel.Text = LocalizationUtil.GetMent(920283009);
        if (_target != null)
        {
            _txtName.Text = _target._ItemTableInfo.ItemName;
            _txtName.SetColor(_target._ItemTableInfo.GradeColor(true));
        }
    }

    /// <summary>
    /// Runs as the tween's completion callback and from the OnClickUI skip. Showing Done here is
    /// what lets the back key close the Compose popup.
    /// </summary>
    protected void CheckMaxCompose()
    {
		_btnDone.gameObject.SetActive(true);        
        // An item at MaxLevel shows the max marker and message and hides the knob; otherwise the
        // target's fraction is shown as a percent.
        if (_target._Level == _target._ItemTableInfo.MaxLevel)
        {
			_imgMaxCompose.gameObject.SetActive(true);
			_txtCurComposeValue.gameObject.SetActive(true);
			_txtCurComposeValue.Text = LocalizationUtil.GetMent(920201002);	// 최고 강화입니다
			_imgKnob.gameObject.SetActive(false);
        }
        else
        {
        	_imgMaxCompose.gameObject.SetActive(false);
			_txtCurComposeValue.gameObject.SetActive(true);
        	// A target value of 5.2 gives 0.2 * 100, formatted as "20.0%" with the current
        	// culture's decimal separator.
        	_txtCurComposeValue.Text = ((_targetValue - Mathf.Floor(_targetValue)) * 100.0f).ToString("0.0") + "%";
        }
    }

    private void CloseEvolve()
    {
        UIEquipEvolve uiEquipEvolve = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIEquipEvolve.GetDefaultName()) as UIEquipEvolve;
        if (uiEquipEvolve == null)
        {
            return;
        }
        if(_target == null)
        {
            uiEquipEvolve.Close();
            return;
        }
        if (_target == null || _target._ItemTableInfo.GetEvolveItemCode <= 0)
        {
            uiEquipEvolve.Close();
            return;
        }
        uiEquipEvolve.SetStep(UIEquipEvolve.EvolveStep.TargetSet);
    }

    private void CloseCompose()
    {
    }

    private void CloseAlchemy()
    {
    }

    private void CloseCraft()
    {
    }

    private void CloseAwaken()
    {
    }

    public void DisplayEffect(bool defaultEffect, bool combineEffect, bool upEffect, bool downEffect)
    {
		DisplayCombineEffect(combineEffect);
    }
    public void DisplayDefaultEffect(bool isShow)
    {
        if (isShow)
        {
            
            // The particle is created on first display, then faced with a -90 degree Y rotation
            // and played.
            if (_effect == null)
                CreateDefaultEffect();

            _effect.transform.localEulerAngles = new Vector3(0,-90, 0);
            _effect.gameObject.SetActive(true);
            _effect.Play();
        }
        else
        {
            if (_effect != null)
                _effect.gameObject.SetActive(false);
        }
    }

    public void CreateDefaultEffect()
    {
        // Records the particle with its path key in _UnloadPathKeyParticle, as each Create*Effect
        // method does.
        if (_effect == null)
            _effect = UIContainerRoot.CreateChild<UIParticleController>(_btnBg.transform, 567712, "UIEquipUpgradeResultEffect", new Vector3(0, 50, -10));
        if (_effect != null)
            _UnloadPathKeyParticle.Add(_effect, 567712);
    }

    public void DisplayCombineEffect(bool isShow)
    {
        if (isShow)
        {
            if (_combine == null)
                CreateCombineEffect();
            // Deactivating and reactivating before Play restarts the particle from the beginning
            // even when it is already showing, which UpdateComposeLevel needs on every level
            // crossed.
            _combine.transform.localEulerAngles = new Vector3(0, -90, 0);
            _combine.gameObject.SetActive(false);
            _combine.gameObject.SetActive(true);
            _combine.Play();
        }
        else
        {
            if (_combine != null)
                _combine.gameObject.SetActive(false);
        }
    }

    public void CreateCombineEffect()
    {
        // Registration in _UnloadPathKeyParticle happens only when the particle is created here,
        // inside the null check.
        if (_combine == null)
        {
			_combine = UIContainerRoot.CreateChild<UIParticleController>(_btnBg.transform, 567734, "UIRuneComposeResultEffect", new Vector3(0, 97, -40));
			_UnloadPathKeyParticle.Add(_combine, 567734);
        }
    }

    public void DisplayUpEffect(bool isShow)
    {
        if (isShow)
        {
            if (_up == null)
                CreateUpEffect();
            _up.transform.localEulerAngles = new Vector3(0, -90, 0);
            _up.gameObject.SetActive(true);
            _up.Play();
        }
        else
        {
            if (_up != null)
                _up.gameObject.SetActive(false);
        }
    }

    public void CreateUpEffect()
    {
        if (_up == null)
            _up = UIContainerRoot.CreateChild<UIParticleController>(_btnBg.transform, 567715, "UIEquipUpgradeResultEffectUp", new Vector3(0, 50, -10));

        if (_up != null)
            _UnloadPathKeyParticle.Add(_up, 567715);
    }

    public void DisplayDownEffect(bool isShow)
    {
        if (isShow)
        {
            if (_down == null)
                CreateDownEffect();
            _down.transform.localEulerAngles = new Vector3(0, -90, 0);
            _down.gameObject.SetActive(true);
            _down.Play();
        }
        else
        {
            if (_down != null)
                _down.gameObject.SetActive(false);
        }
    }

    public void CreateDownEffect()
    {
        if (_down == null)
            _down = UIContainerRoot.CreateChild<UIParticleController>(_btnBg.transform, 567714, "UIEquipUpgradeResultEffectDown", new Vector3(0, 50, -130));
        if (_down != null)
            _UnloadPathKeyParticle.Add(_down, 567714);
    }

    public void CreateImgEvolve()
    {
        if (_imgEvolveBg == null)
        {
            // Built under the item slot at a fixed offset and size; the grade sprites and
            // _barCompose are children of this prefab instance.
            _imgEvolveBg = UIContainerRoot.CreateChild<PackedSprite>(_imgItemSlotBg.transform, 351007, "UIBtnBagImgEvolveBg", new Vector3(0, -45, -60));
            _imgEvolveBg.SetSize(108f, 15f);
            StringBuilder sb = new StringBuilder();
            _imgEvolveGrade = new PackedSprite[_evolveCount];
            for (int i = 0; i < _evolveCount; i++)
            {
                sb.Append("_imgEvolveGrade");
                sb.Append(i + 1);
                _imgEvolveGrade[i] = UIContainerRoot.FindChildComponent<PackedSprite>(_imgEvolveBg.transform, sb.ToString());
                // Resetting the length reuses the builder for the next child name.
                sb.Length = 0;
                _imgEvolveGrade[i].SetSize(25, 24);
            }
            _barCompose = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgEvolveBg.transform, "_barCompose");
            _barCompose.SetSize(80f, 6f);
        }
    }

    public void CreateImgGrade()
    {
        if (_imgGrade == null)
        {
            _imgGrade = UIContainerRoot.CreateChild<PackedSprite>(_imgItemSlotBg.transform, 351008, "UIBtnBagImgGrade", new Vector3(0, 0, -10));
            _imgGrade.SetSize(116, 116);
        }
    }

    #endregion//SetContents

    /// <summary>
    /// Lets a tap outside the popup skip the Compose animation, but only when it spans two or more
    /// levels: previous 3 to target 4 gives 1 and is ignored, while 3 to 6 gives 3 and skips.
    /// </summary>
    private void OnClickUI(ref POINTER_INFO ptr)
    {
        if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if(_resultType != ResultType.Compose)
			return;
		
		if(_target == null || _prevItem == null)
			return;
		
		int deltaLevel = _target._Level - _prevItem._Level;
		
		if(deltaLevel < 2)
			return;
		
		// The value is set to the end point, the tweens are stopped so they no longer move it, and
		// then the bar, the level and the final state are drawn from it.
		_currentValue = _targetValue;
		KillHotwen();
		UpdateProgressbar();
		UpdateComposeLevel();
		CheckMaxCompose();
	}	
}
