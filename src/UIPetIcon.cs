/*
 * Draws one pet icon: its picture, rank background, rank-phase badge, up to five grade marks,
 * level text, and equip, lock, piece and count marks. Each SetData overload fills the cached seq,
 * code, level, rank and grade, from a PetInfo, a bare table code, or a PetManager lookup with
 * explicit flags. Each then calls the Set* methods in a fixed order to apply those values to the
 * child sprites that Initialize cached in Awake. Rank comes from the data table as the pet code
 * minus its original_pet_code, and grade falls back to start_grade unless the pet is summoned.
 * SetToolTip can enable the slot button so that a release opens the pet tooltip through
 * TooltipManager.
 */
using TorratixDataTable;
using UnityEngine;
using ExtensionMethod;

public class UIPetIcon : UIContainerRoot
{
    #region UI 팝업 애니매이션 및 기능 업데이트

    // 캐릭터 아이콘 사이즈
    private const int PET_ICON_SIZE = 70;
    /// <summary>
    /// Number of grade sprites. The prefab nests each one under the previous one.
    /// </summary>
    private const int MAX_GRADE = 5;

    private Transform _imgPetIconBg; // 캐릭터 아이콘 배경
    private PackedSprite _imgPetRankBg;
    private SimpleSprite _imgPetIcon; // 캐릭터 아이콘
    private PackedSprite _imgPetRankPhase;
    private PackedSprite _imgPetLevelBg; // 캐릭터 레벨 배경
    private PackedSprite[] _imgPetGrade = new PackedSprite[MAX_GRADE];
    private SpriteText _txtPetLevel; // 캐릭터 레벨 Text
    private PackedSprite _imgPetPieceMark; // 캐릭터 조각 표시
    private PackedSprite _imgPetEquipMark; // 캐릭터 장착 표시
    private PackedSprite _imgPetLock;
    private UIText _txtCount;
    private UIButton _btnSlot;
    private int _petSeq;
    private int _petRank;
    private int _petGrade;
    /// <summary>
    /// Starts at 1, but every SetData overload overwrites it.
    /// </summary>
    private int _petLv = 1;
    public int _petCode;
    public int _count;

    // Tooltip
    private bool _bShowTooltip;
    private Transform _targetUI;
    private eUI_TYPE _eUitype;

    public static string GetDefaultName()
    {
        return "UIPetIcon";
    }

    /// <summary>
    /// Loads resource 568312 as a GameObject, takes its UIPetIcon, and parents it under parent at
    /// pos with z -10 and a uniform scale. Returns null when the resource is not a GameObject.
    /// </summary>
    public static UIPetIcon Create(Transform parent, Vector2 pos = default(Vector2), float scale = 1.0f)
    {
        GameObject prefab =
            SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(568312, null, true) as GameObject;
        if (prefab == null)
            return null;

        UIPetIcon ui = prefab.GetComponent<UIPetIcon>();
        ui.transform.parent = parent;
        ui.transform.localPosition = new Vector3(pos.x, pos.y, -10.0f);
        ui.transform.localRotation = new Quaternion(0, 0, 0, 0);
        ui.transform.localScale = new Vector3(scale, scale, scale);

        return ui;
    }

    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        _imgPetIconBg = FindChildComponent<Transform>(transform, "_imgPetIconBg");
        _btnSlot = FindChildComponent<UIButton>(_imgPetIconBg, "_btnSlot");
        _imgPetRankBg = FindChildComponent<PackedSprite>(_imgPetIconBg.transform, "_imgPetRankBg");
        _imgPetIcon = FindChildComponent<SimpleSprite>(_imgPetRankBg.transform, "_imgPetIcon");
        _imgPetRankPhase = FindChildComponent<PackedSprite>(_imgPetIcon.transform, "_imgPetRankPhase");
        // Index 0 is found under the icon, and each later index is found under the previous grade
        // sprite, so index i sits i+1 levels below the icon.
        for (int i = 0; i < MAX_GRADE; i++)
        {
            if (i == 0)
                _imgPetGrade[i] = FindChildComponent<PackedSprite>(_imgPetIcon.transform, "_imgPetGrade");
            else
                _imgPetGrade[i] = FindChildComponent<PackedSprite>(_imgPetGrade[i - 1].transform, "_imgPetGrade");
        }
        _imgPetLevelBg = FindChildComponent<PackedSprite>(_imgPetIcon.transform, "_imgPetLevelBg");
        _txtPetLevel = FindChildComponent<SpriteText>(_imgPetLevelBg.transform, "_txtPetLevel");
        _imgPetPieceMark = FindChildComponent<PackedSprite>(_imgPetIcon.transform, "_imgPetPieceMark");
        _imgPetEquipMark = FindChildComponent<PackedSprite>(_imgPetIcon.transform, "_imgPetEquipMark");
        _imgPetLock = FindChildComponent<PackedSprite>(_imgPetIcon.transform, "_imgPetLock");
        _txtCount = FindChildComponent<UIText>(_imgPetIcon.transform, "_txtCount");
    }

    /// <summary>
    /// Builds a temporary PetInfo from the code and count. A count above 0 turns on piece mode, but
    /// the piece count passed on is 0, so the count text stays hidden.
    /// </summary>
    public void SetData(int code, int count = 0)
    {
        PetInfo petInfo = new PetInfo(0, code, 0, 0, count, -1);
        SetData(petInfo, false, (count > 0));
    }

    public void SetData(PetInfo petInfo, bool isLock = false, bool isPiece = false, int PieceCount = 0)
    {
        _petSeq = petInfo._petSeq;
        _petCode = petInfo._petCode;
        _petLv = (petInfo == null) ? 0 : petInfo._petLevel;
        // Example: a code of 1003 whose original_pet_code is 1000 gives rank 3. That rank is used
        // directly as the background frame and cast to enumPetRank for the phase badge.
        _petRank = _petCode - (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "original_pet_code");
        // A pet that is not summoned shows its table start_grade. Only a summoned pet shows its
        // own _petGrade.
        if (petInfo == null || !petInfo.IsPetSummon)
            _petGrade = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "start_grade");
        else
            _petGrade = petInfo._petGrade;
        SetPetImg();
        SetPetRank();
        SetPetRankPhase();
        SetPetGrade();
        SetPetLevel();
        // The equip mark comes from PetInfo, while lock, piece and count come from the arguments.
        // This overload does not update _count.
        SetPetEquipMark(petInfo._bEquip);
        SetPetLock(isLock);
        SetPetPieceMark(isPiece);
        SetCount(PieceCount);
    }

    public void SetData(int petSeq,
        int petCode,
        bool isEquip,
        bool isLock,
        bool isPiece = false,
        int PieceCount = 0)
    {
        // Looks up the live pet by seq. When the lookup returns null, the level becomes 0 and the
        // grade comes from the table.
        PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.GetPet(petSeq);
        _petSeq = petSeq;
        _petCode = petCode;
        _petLv = (petInfo == null) ? 0 : petInfo._petLevel;
        _petRank = petCode - (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(petCode, "original_pet_code");
        // Only this overload stores the piece count in _count.
        _count = PieceCount;
        if (petInfo == null || !petInfo.IsPetSummon)
            _petGrade = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "start_grade");
        else
            _petGrade = petInfo._petGrade;
        SetPetImg();
        SetPetRank();
        SetPetRankPhase();
        SetPetGrade();
        SetPetLevel();
        // The order matters: SetPetPieceMark runs after the grade, level and lock setters, so
        // piece mode's hiding wins.
        SetPetEquipMark(isEquip);
        SetPetLock(isLock);
        SetPetPieceMark(isPiece);
        SetCount(PieceCount);
    }

    // Tooltip On/off 함수
    #region Tooltip

    /// <summary>
    /// Tooltip On/Off 하기 위한 함수
    /// bShow == true    : on
    /// bShow == false   : off
    /// </summary>
    /// <param name="bShow">Show on/off parameter</param>
    /// <param name="eUIType">UI의 Type</param>
    public void SetToolTip(bool bShow, eUI_TYPE eUIType, Transform ui = null)
    {
        _eUitype = eUIType;
        _bShowTooltip = bShow;
        _targetUI = ui;
        // With bShow false, only the fields change and the button keeps whatever state and
        // delegate it had. With true, SetInputDelegate replaces the button's input delegate with
        // OnLBtnDown.
        if (bShow)
        {
            _btnSlot.SetInputDelegate(OnLBtnDown);
            _btnSlot.gameObject.SetActive(bShow);
        }
    }

    private void OnLBtnDown(ref POINTER_INFO ptr)
    {
        // Reacts only to RELEASE. Targets other than this pointer are cleared even when the
        // tooltip is off.
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
            return;
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        if (_bShowTooltip)
            SingletonGameObjectBase<TooltipManager>.Instance.SetPetTooltip(this, _eUitype, _targetUI);
    }
    #endregion

    public void SetCount(int Count)
    {
        if (_txtCount == null)
            return;
        bool bSet = false;
        // Counts of 0 or less hide the text. A count of 3 shows "3".
        if (Count > 0)
        {
            bSet = true;
        }
        _txtCount.gameObject.SetActive(bSet);

        if (bSet)
        {
            _txtCount.Text = Count.ToString();
        }
    }

    public void SetPetImg()
    {
        // The table's icon value is used as the sprite index and drawn at 70 by 70.
        int imgIndex =
            (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "icon");
        ChangeSimpleSprite(_imgPetIcon, imgIndex, PET_ICON_SIZE, PET_ICON_SIZE);
    }

    public void SetPetRank()
    {
        _imgPetRankBg.SetFrame(_petRank);
    }

    public void SetPetRankPhase()
    {
        int frame = -1;
        float sizeX = 0f;
        float sizeY = 0f;
        // Six ranks have a badge, on frames 0 to 5. Phase 1 is 16 by 17, phase 2 is 30 by 18 and
        // phase 3 is 46 by 17. Any other rank hides the badge.
        switch ((enumPetRank)_petRank)
        {
            case enumPetRank.Green_1:
                frame = 0;
                sizeX = 16f;
                sizeY = 17f;
                break;
            case enumPetRank.Blue_1:
                frame = 1;
                sizeX = 16f;
                sizeY = 17f;
                break;
            case enumPetRank.Blue_2:
                frame = 2;
                sizeX = 30f;
                sizeY = 18f;
                break;
            case enumPetRank.Purple_1:
                frame = 3;
                sizeX = 16f;
                sizeY = 17f;
                break;
            case enumPetRank.Purple_2:
                frame = 4;
                sizeX = 30f;
                sizeY = 18f;
                break;
            case enumPetRank.Purple_3:
                frame = 5;
                sizeX = 46f;
                sizeY = 17f;
                break;
            default:
                frame = -1;
                sizeX = 0f;
                sizeY = 0f;
                break;
        }
        // Frame -1 and a size of 0 by 0 are still applied to the hidden badge.
        _imgPetRankPhase.gameObject.SetActive(frame > -1);
        _imgPetRankPhase.SetFrame(frame);
        _imgPetRankPhase.SetSize(sizeX, sizeY);
    }

    public void SetPetGrade()
    {
        // Shows the first _petGrade marks. Grade 3 shows indexes 0 to 2 and hides 3 and 4, grade 5
        // or more shows all five, and grade 0 or less shows none.
        for (int i = 0; i < MAX_GRADE; i++)
        {
            _imgPetGrade[i].gameObject.SetActive(i < _petGrade);
        }
    }

    public void SetPetLevel()
    {
        // Writes only while the label is active. The text is localized string 920250011 followed
        // by the level.
        if (_txtPetLevel.gameObject.activeSelf == true)
        {
            System.Text.StringBuilder sbTemp = new System.Text.StringBuilder();
            _txtPetLevel.Text = sbTemp.Concat(LocalizationUtil.GetMent(920250011), _petLv);
            sbTemp.Length = 0;
        }
    }

    public void SetPetPieceMark(bool isPiece = false)
    {
        // Piece mode then hides the lock, the level background, the level text and every grade
        // mark.
        _imgPetPieceMark.gameObject.SetActive(isPiece);

        if (isPiece)
        {
            SetPieceHide();
        }
    }

    public void SetPetEquipMark(bool isEquip = false)
    {
        _imgPetEquipMark.gameObject.SetActive(isEquip);
    }

    public void SetPetLock(bool isLock = false)
    {
        // The lock mark and the level background are always shown exclusively: locking hides the
        // level.
        _imgPetLock.gameObject.SetActive(isLock);
        _imgPetLevelBg.gameObject.SetActive(isLock == false);
    }

    private void SetPieceHide()
    {
        _imgPetLock.gameObject.SetActive(false);
        _imgPetLevelBg.gameObject.SetActive(false);
        _txtPetLevel.Text = string.Empty;
        for (int i = 0; i < MAX_GRADE; i++)
        {
            _imgPetGrade[i].gameObject.SetActive(false);
        }
    }

    #endregion UI 팝업 애니매이션 및 기능 업데이트
}
