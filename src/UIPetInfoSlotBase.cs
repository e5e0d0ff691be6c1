/*
 * Drives one pet row in the pet list: it binds a pooled UIPetInfoSlot prefab and sets the summon
 * or reinforce button, the type icon, the name, the pet icon and the piece progress from
 * PetManager and data-table values. InsertItem stores the pet fields and a snapshot of the piece
 * count. SetBtnState turns grade and pieces into a UIPetInfo.enumPetState, and SetButtonFromState
 * applies it and refreshes the other widgets. Equip and cancel share one spot: _clickEquip records
 * a pending equip from this row, and SetEquipBtnEnable shows exactly one of the two buttons.
 * Clicks pass the pet to UIPetInfo through CallSetSelectedPet before any summon or reinforce
 * request.
 */
using OBTARIX;
using System.Text;
using UnityEngine;
using ExtensionMethod;

public class UIPetInfoSlotBase : UILItemChildContainerBase
{
    #region variable

    /// <summary>
    /// Grades at or above this count as fully reinforced: the reinforce button is disabled and the
    /// progress bar shows full.
    /// </summary>
    private static readonly int MAX_PET_GRADE = 5;              //펫 등급(최대)

    private UIPetInfoSlot _uiRoot;

    #region ui element

    private UIButton _btnBg;
    private PackedSprite _imgSlotBg;
    private PackedSprite _imgPetTypeIcon;
    private UIProgressBar _imgPetPieceProgress;
    private UIButton _btnGetPiece;
    private UIButton _btnSummon;
    private UIButton _btnReinforce;
    private SpriteText _txtName;
    private PackedSprite _imgSelectSlot;

    #endregion

    public int _petSeq;
    public int _petCode;
    public int _petLv = 1;
    /// <summary>
    /// Copied from PetManager in InsertItem and compared against the required count in SetBtnState;
    /// Refresh does not reload it.
    /// </summary>
    public int _petPieceCount;
    public enumPetType _petType;
    /// <summary>
    /// Last state applied by SetButtonFromState; the click handlers pass it to UIPetInfo.
    /// </summary>
    public UIPetInfo.enumPetState _curPetState;
    public bool _isSelected;

    private UIPetIcon _uiPetIcon;

    private UIButton _btnEquip;
    private UIButton _btnCancel;    //장착 취소 
    /// <summary>
    /// True between an equip click and a cancel; while the pet is not equipped, it keeps the cancel
    /// button showing instead of equip.
    /// </summary>
    private bool _clickEquip;   //ui 상에서 장착 버튼 클릭 

    #endregion

    #region

    public UIPetInfoSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    {
    }

    #endregion

    /// <summary>
    /// Caches the component if needed, then returns it to the pool under the type-name key that
    /// GetChildResource reads.
    /// </summary>
    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
        {
            _uiRoot = _child.GetComponent<UIPetInfoSlot>();
        }

        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIPetInfoSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UIPetInfoSlot.GetPrefabPathKey();
    }

    protected override GameObject GetChildResource()
    {
        UIPetInfoSlot resource = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIPetInfoSlot).ToString()) as UIPetInfoSlot;
        if (resource == null)
        {
            return null;
        }

        return resource.gameObject;
    }

    protected override void SetChildObject()
    {
        if (_child == null)
        {
            return;
        }

        _uiRoot = _child.GetComponent<UIPetInfoSlot>();

        _btnBg = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btnBg");
        _btnBg.SetInputDelegate(OnClickBg);

        _imgSlotBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgSlotBg");
        _imgPetTypeIcon = UIContainerRoot.FindChildComponent<PackedSprite>(_imgSlotBg.transform, "_imgPetTypeIcon");
        _imgPetPieceProgress = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgSlotBg.transform, "_imgPetPieceProgress");
        _btnGetPiece = UIContainerRoot.FindChildComponent<UIButton>(_imgSlotBg.transform, "_btnGetPiece");
        _btnGetPiece.SetInputDelegate(OnClickGetPieces);
        _btnSummon = UIContainerRoot.FindChildComponent<UIButton>(_imgSlotBg.transform, "_btnSummon");
        _btnSummon.SetInputDelegate(OnClickSummon);
        _btnReinforce = UIContainerRoot.FindChildComponent<UIButton>(_imgSlotBg.transform, "_btnReinforce");
        _btnReinforce.SetInputDelegate(OnClickReinforce);
        _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_imgSlotBg.transform, "_txtName");
        _imgSelectSlot = UIContainerRoot.FindChildComponent<PackedSprite>(_imgSlotBg.transform, "_imgSelectSlot");

        // The icon is reused if the prefab already has one under _PetSlot; otherwise one is
        // created and registered with the item root.
        Transform ts = UIContainerRoot.FindChildComponent<Transform>(_imgSlotBg.transform, "_PetSlot");
        _uiPetIcon = UIContainerRoot.FindChildComponent<UIPetIcon>(ts, UIPetIcon.GetDefaultName());
        
        if(_uiPetIcon == null)
        {
            _uiPetIcon = UIPetIcon.Create(ts,new Vector2(0, 0), 1);
            _uiLitemRoot.AddChildren(_uiPetIcon.gameObject);
        }

        _btnEquip = UIContainerRoot.FindChildComponent<UIButton>(_imgSlotBg.transform, "_btnEquip");
        _btnEquip.SetInputDelegate(OnClickEquip);
        _btnCancel = UIContainerRoot.SetInputDelegate<UIButton>(_imgSlotBg.transform, "_btnCancel", OnClickCancel);

        // Cancel starts hidden; SetEquipBtnEnable later shows either equip or cancel.
        _btnCancel.gameObject.SetActive(false);
    }

    protected override void Initialize()
    {
        // Buttons are set only after a pet code was inserted.
        if (_petCode > 0)
        {
            SetBtnState();
        }
    }

    public override void Refresh()
    {
        SetBtnState();
    }
    
    public void InsertItem(int petCode, int petSeq, int petLv, enumPetType petType)
    {
        _petCode = petCode;
        _petSeq = petSeq;
        _petLv = petLv;
        _petType = petType;

        // No PetInfo for the sequence gives a piece count of 0.
        PetInfo info = SingletonGameObjectBase<PetManager>.Instance.GetPet(petSeq);
        _petPieceCount = info == null ? 0 : info._petPieceCount;

        // _isInit is set before EnableChildObject.
        _isInit = true;

        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }


    /// <summary>
    /// 펫 버튼 상태에 따른 버튼 셋팅
    /// </summary>
    private void SetBtnState()
    {
        // Needs the widgets bound by SetChildObject, so nothing happens while no child exists.
        if (_child == null)
        {
            return;
        }

        var petState = UIPetInfo.enumPetState.None;
        bool isEquip = false;
        StringBuilder sb = new StringBuilder();

        // With no pet code, the summon and reinforce widgets are left untouched; only the equip
        // state is updated.
        if (_petCode > 0)
        {
            if (_petSeq > 0)        // 펫을 한마리 이상 가지고 있음
            {
                int petGrade = SingletonGameObjectBase<PetManager>.Instance.GetPet(_petSeq)._petGrade;
                if (petGrade < MAX_PET_GRADE)            //펫 등급이 최대가 아님 (강화 가능)
                {
                    string gradeStr = string.Empty;
                    // Grade 0 means not yet summoned, so the requirement comes from the pet's
                    // start_grade column; otherwise it is for the next grade. The column key is
                    // formed from "need_piece", the grade and "_count", e.g. grade 2 gives
                    // need_piece3_count.
                    if (petGrade == 0)
                    {
                        int startPetGrade = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "start_grade");
                        gradeStr = sb.Concat("need_piece", startPetGrade, "_count");
                    }
                    else
                    {
                        gradeStr = sb.Concat("need_piece", petGrade + 1, "_count");
                    }
                    
                    int needPieceCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, gradeStr);
                    // Enough pieces enables the action: summon at grade 0, reinforce above it.
                    // Fewer pieces gives the matching disabled state; e.g. 8 pieces against a need
                    // of 10 at grade 2 gives ReinforceDisable.
                    if (_petPieceCount >= needPieceCount)     //강화 가능한 경우
                    {
                        if(petGrade == 0)   //미소환 
                        {
                            petState = UIPetInfo.enumPetState.SummonEnable;
                        }
                        else
                        {
                            petState = UIPetInfo.enumPetState.ReinforceEnable;
                        }
                    }
                    else
                    {
                        if (petGrade == 0)   //미소환 
                        {
                            petState = UIPetInfo.enumPetState.SummonDisable;
                        }
                        else
                        {
                            petState = UIPetInfo.enumPetState.ReinforceDisable;
                        }
                    }
                }
                else
                {
                    petState = UIPetInfo.enumPetState.MaxReinforce;
                }
            }
            else    //펫을 한마리도 가지고 있지 않음
            {
                // A row with no pet sequence is shown as a summon that cannot be done yet.
                petState = UIPetInfo.enumPetState.SummonDisable;
            }

            SetButtonFromState(petState, isEquip);
            // Reapplies the stored selection, since SetSeletedSlot may have been called while no
            // child was bound.
            SetSeletedSlot(_isSelected);
        }

        SetEquipBtnState();
    }

    /// <summary>
    /// Equip is clickable only when the pet exists, has a level above 0, is summoned and is not
    /// equipped. An equipped pet shows the equip button disabled; otherwise equip or cancel shows
    /// according to _clickEquip.
    /// </summary>
    private void SetEquipBtnState()
    {
        var info = SingletonGameObjectBase<PetManager>.Instance.GetPet(_petSeq);
        if (info == null)
        {
            _btnEquip.controlIsEnabled = false;
            return;
        }

        bool enable = true;

        if (info._petLevel <= 0)
        {
            enable = false;
        }

        if (!info.IsPetSummon)
        {
            enable = false;
        }

        if (info._bEquip)
        {
            enable = false;
            SetEquipBtnEnable(true);
        }
        else
        {
            SetEquipBtnEnable(!_clickEquip);
        }

        _btnEquip.controlIsEnabled = enable;
    }

    /// <summary>
    /// Does nothing until both buttons are bound; enable true shows equip and hides cancel, false
    /// does the reverse.
    /// </summary>
    private void SetEquipBtnEnable(bool enable = false)
    {
        if (_btnEquip == null || _btnCancel == null)
        {
            return;
        }

        _btnEquip.gameObject.SetActive(enable);
        _btnCancel.gameObject.SetActive(!enable);
    }

    /// <summary>
    /// Selects this pet in UIPetInfo with the extra true flag, turns on UIPetInfo's equip mode, and
    /// swaps this row to its cancel button.
    /// </summary>
    private void OnClickEquip(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE) { return; }

        UIPetInfo.CallSetSelectedPet(_petSeq, _petCode, _petLv, _curPetState, true);

        UIPetInfo ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPetInfo.GetDefaultName()) as UIPetInfo;

        ui.SetEquipBtn(true);
        _clickEquip = true;

        SetEquipBtnEnable(false);

    }

    /// <summary>
    /// Undoes OnClickEquip: turns UIPetInfo's equip mode off, clears the pending flag and shows
    /// equip again.
    /// </summary>
    private void OnClickCancel(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE) { return; }

        UIPetInfo ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPetInfo.GetDefaultName()) as UIPetInfo;

        ui.SetEquipBtn(false);
        _clickEquip = false;

        SetEquipBtnEnable(true);
    }

    /// <summary>
    /// Clears a pending equip without telling UIPetInfo; it does nothing unless this row started
    /// one.
    /// </summary>
    public void CancelEquip()
    {
        if (!_clickEquip)
        {
            return;
        }

        _clickEquip = false;
        SetEquipBtnEnable(true);
    }

    /// <summary>
    /// 펫 상태에 따른 정보 셋팅
    /// </summary>
    /// <param name="petState"></param>
    /// <param name="isEquip"></param>
    private void SetButtonFromState(UIPetInfo.enumPetState petState, bool isEquip = false)
    {
        // Records the state before the switch, because SetPetIcon below reads _curPetState to
        // decide the lock.
        _curPetState = petState;
        switch (_curPetState)
        {
            // 펫 소환 가능
            case UIPetInfo.enumPetState.SummonEnable:
                {
                    _btnReinforce.gameObject.SetActive(false);
                    _btnSummon.gameObject.SetActive(true);
                    _btnSummon.spriteText.Text = LocalizationUtil.GetMent(920222020);
                    _btnSummon.controlIsEnabled = true;
                }

                break;

            //펫 소환 불가
            case UIPetInfo.enumPetState.SummonDisable:
                {
                    _btnReinforce.gameObject.SetActive(false);
                    _btnSummon.gameObject.SetActive(true);
                    _btnSummon.spriteText.Text = LocalizationUtil.GetMent(920222020);
                    _btnSummon.controlIsEnabled = false;
                }
                break;

            //펫 강화 가능 
            case UIPetInfo.enumPetState.ReinforceEnable:
                {
                    _btnSummon.gameObject.SetActive(false);
                    _btnReinforce.gameObject.SetActive(true);
                    _btnReinforce.spriteText.Text = LocalizationUtil.GetMent(920222019);
                    _btnReinforce.controlIsEnabled = true;
                }
                break;
            //펫 강화 불가
            case UIPetInfo.enumPetState.ReinforceDisable:
                {
                    _btnSummon.gameObject.SetActive(false);
                    _btnReinforce.gameObject.SetActive(true);
                    _btnReinforce.spriteText.Text = LocalizationUtil.GetMent(920222019);
                    _btnReinforce.controlIsEnabled = false;
                }
                break;

            //펫 최대 강화 
            case UIPetInfo.enumPetState.MaxReinforce:
                {
                    _btnSummon.gameObject.SetActive(false);
                    _btnReinforce.gameObject.SetActive(true);
                    _btnReinforce.spriteText.Text = LocalizationUtil.GetMent(920222019);
                    _btnReinforce.controlIsEnabled = false;

                }

                break;

            //펫 없음
            default:
                {
                    _btnSummon.gameObject.SetActive(false);
                    _btnReinforce.gameObject.SetActive(false);
                }
                break;
        }

        // Type, name, icon and progress are refreshed after the buttons on every state change.
        SetPetType();
        SetPetText();
        SetPetIcon();
        SetPetPieceProgress();
    }


    public void SetPetType()
    {
        // A type that is not positive is loaded from the pet_type column. The sprite frame is the
        // type minus one, so type 1 uses frame 0.
        if ((int)_petType <= 0)
        {
            _petType = (enumPetType)(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_type");
        }
        _imgPetTypeIcon.SetFrame((int)_petType - 1);
    }

    private void SetPetText()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(LocalizationUtil.FindName(_petCode));
        _txtName.Text = sb.ToString();

        sb.Length = 0;
    }

    private void SetPetIcon()
    {
        bool isEquiped = SingletonGameObjectBase<PetManager>.Instance.IsEquipedPet(_petSeq);
        // Pets that are still at a summon stage are drawn locked.
        bool isLock = _curPetState == UIPetInfo.enumPetState.SummonDisable
            || _curPetState == UIPetInfo.enumPetState.SummonEnable;
        
        _uiPetIcon.SetData(_petSeq, _petCode, isEquiped, isLock, false, 0);
    }

    /// <summary>
    /// 펫 강화, 시너지 프로그레스 바 셋팅(info 에 값이 없으면 0으로 표시한다)
    /// </summary>
    private void SetPetPieceProgress()
    {
        // Looks up the pet by code, not by sequence as SetBtnState does; no match counts as grade
        // 0 with 0 pieces.
        PetInfo info = SingletonGameObjectBase<PetManager>.Instance.FindPet(_petCode);

        int petGrade = info == null ? 0 : info._petGrade;

        StringBuilder sb = new StringBuilder();

        // Uses the same requirement rule as SetBtnState: start_grade at grade 0, otherwise the
        // next grade.
        int useGrade = petGrade == 0 ? (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "start_grade") : petGrade + 1;

        string gradeStr = sb.Concat("need_piece", useGrade, "_count");
        int needPieceCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, gradeStr);
        int haveCount = info == null ? 0 : info._petPieceCount;

        if (petGrade < MAX_PET_GRADE)
        {
            // The ratio is clamped to 0..1, e.g. 3 of 10 gives 0.3 and 12 of 10 gives 1 while the
            // label still reads "12/10".
            float progress = (float)haveCount / (float)needPieceCount;
            progress = (progress < 0) ? 0 : (progress > 1 ? 1 : progress);
            _imgPetPieceProgress.Value = progress;
            _imgPetPieceProgress.spriteText.Text = sb.Concat(haveCount, "/", needPieceCount);
        }
        else
        {
            // At maximum grade the bar is full and the label shows only the owned count.
            _imgPetPieceProgress.Value = 1;
            _imgPetPieceProgress.spriteText.Text = sb.Concat(haveCount, "/***");
        }
    }


    private void SetPetLockText()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("[#FF4646]");
        sb.Append("?????");
        _txtName.Text = sb.ToString();

        sb.Length = 0;
        sb.Append("[#FF8989]");
        int descID = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "description_code");
        sb.Append(LocalizationUtil.GetMent(descID));
        
        sb.Length = 0;
    }

    /// <summary>
    /// UIPetInfoSlotBase 클릭
    /// </summary>
    /// <param name="ptr"></param>
    protected void OnClickBg(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            return;
        }

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        // Plays the click animation on the pressed object before the sound and the selection.
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);        //클릭 애니메이션
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        // Passes this row's pet and current state to UIPetInfo as the selection.
        UIPetInfo.CallSetSelectedPet(_petSeq, _petCode, _petLv, _curPetState);
    }


    /// <summary>
    /// The flag is stored even when unbound, and the highlight is shown only when the child and its
    /// image exist.
    /// </summary>
    public void SetSeletedSlot(bool isSelected)
    {
        _isSelected = isSelected;
        if (_child != null && _imgSelectSlot != null)
        {
            _imgSelectSlot.gameObject.SetActive(_isSelected);
        }
    }

    protected void OnClickGetPieces(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            return;
        }

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);        //클릭 애니메이션
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        // Asks ContentsExcuteManager to open the summon shop content.
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.SummonShop);
    }

    protected void OnClickSummon(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            return;
        }

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);        //클릭 애니메이션
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        // Selects the pet first so UIPetInfo reflects it, then sends the summon request by pet
        // code.
        UIPetInfo.CallSetSelectedPet(_petSeq, _petCode, _petLv, _curPetState);

        SingletonGameObjectBase<PetManager>.Instance.RequestPetSummon(_petCode);
    }

    protected void OnClickReinforce(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            return;
        }

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);        //클릭 애니메이션
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        // Selects the pet, then requests reinforcement by pet code with no callback.
        UIPetInfo.CallSetSelectedPet(_petSeq, _petCode, _petLv, _curPetState);
        SingletonGameObjectBase<PetManager>.Instance.RequestPetReinforce(_petCode, null);
    }
}
