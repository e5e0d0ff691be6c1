/*
 * Runs the pet window. It shows a scroll list of pet codes from the data table, a rotatable 3D
 * preview of the chosen pet, the equip slots, and three tabs for skills, stats and evolution.
 * Setup builds the list and picks the current pet, then ends in SetSelectedPet, which redraws the
 * name, the open tab, the alarm badges and the grade stars, and restarts the preview coroutine.
 * The _curPet* fields are the shared state that every tab reads, so they must be set before any
 * drawing. The nested slot classes find this window by GetDefaultName and send their clicks back
 * into it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Constants;
using ExtensionMethod;
using Holoville.HOTween;
using UnityEngine;

public class UIPetInfo : UIContainerBase
{
    /// <summary>
    /// Tab id kept in _curPetTap; SetTapInfo switches on it and shows exactly one of the three tab
    /// containers.
    /// </summary>
    public enum enumPetTap
    {
        Skill = 0,
        Stat,
        Evolve,
    }
    /// <summary>
    /// Passive_1..Passive_3 are 0..2, so a cast to int gives both the _passiveSkillSlot index and
    /// the passiveIndex for SetPassiveSkillInfo. All is 10, outside that range, and
    /// RefreshPetSkillInfo uses it for a full redraw.
    /// </summary>
    public enum enumPetSkillSlot
    {
        Passive_1 = 0,
        Passive_2,
        Passive_3,
        Active,
        Buff,
        All = 10,
    }
    /// <summary>
    /// SummonDisable and SummonEnable both count as "pet not registered" in SetEquipBtn,
    /// SetPetValidateUsePotion and SetPetStatTapTexts. RefreshSetSelectPet only ever assigns
    /// ReinforceEnable (grade above 0) or SummonDisable.
    /// </summary>
    public enum enumPetState
    {
        None = 0,
        SummonDisable,
        SummonEnable,
        ReinforceDisable,
        ReinforceEnable,
        MaxReinforce,
    }
    /// <summary>
    /// Number of evolve material columns read per pet (evolve_material_item1.. up to 3) and the
    /// length of _evolveMatIcon.
    /// </summary>
    private const int MaxEvolveMaterialCount = 3;
    
    protected Transform _slotItem;
    private UIItem _uiItem;

    protected BTButton _btnListOutBg;
    protected BTButton _btnListInBg;
    protected UIScrollList _scrList;
    protected SpriteText _txtTip;

    protected UIParticleController _particle_passiveUp;
    
    // 펫 정보
    protected PackedSprite _imgInfoBg;
    protected PackedSprite _imgNameBg;
    protected SpriteText _txtName;
    private SpriteText _txtLevel;
    private PackedSprite _imgPetTypeIcon;
    protected PackedSprite _imgPetBg;
    
    // 스킬 정보
    protected BTButton _btnActiveSkillBg;
    private UIRadioBtn _tapSkill;
    private UIRadioBtn _tapStat;
    private UIRadioBtn _tapEvolve;
    private Transform _tapSkillContainer;
    private Transform _tapStatContainer;
    private Transform _tapEvolveContainer;

    private PackedSprite _imgAlarmStat;
    private PackedSprite _imgAlarmEvolve;

    private SkillSlot _activeSkillSlot;
    private SkillSlot _buffSkillSlot;
    /// <summary>
    /// Filled in SetChild from children named _btnPetPassive_1 upward; only the entry at index 2
    /// gets grade stars.
    /// </summary>
    private SkillSlot[] _passiveSkillSlot = new SkillSlot[PetManager.MaxPassiveCount];

    private SpriteText _txtActiveSkillName;
    private SpriteText _txtActiveSkillDesc;

    private SpriteText _txtPassiveSkillName;
    private SpriteText _txtPassiveSkillDesc;

    private UIButton _btnUseLevelUpPotion;

    private SpriteText _txtUseLevelUpPotion;
    
    // 스탯 정보    
    // 레벨
    private SpriteText _txtPetLevel;
    private UIProgressBar _imgPetExpProgress;
    private SpriteText _txtExpTip;

    /// <summary>
    /// Written by RefreshPetStatInfo when the pet level is at or above the hero level. Read by
    /// OnClickPetLevelUp to block requests and by SetPetStatTapTexts to hide the exp bar.
    /// </summary>
    private bool isPetMaxLevel = false;

    /// <summary>
    /// Each slot keeps its own cached item count; ExistExpItem and SetPetValidateUsePotion read
    /// those caches.
    /// </summary>
    private ExpItemSlot[] _btnExpItemSlot = new ExpItemSlot[PetManager.MaxExpItemSlotCount];

    private SpriteText _txtNotSummonPet;

    private Transform _trStatInfo;
    //기본 스탯
    private SpriteText _txtStatTitle;
    private SpriteText _txtNextStatTitle;
    private SpriteText _txtStatAtkTitle;
    private SpriteText _txtStatDefTitle;
    private SpriteText _txtStatHealthTitle;
    private SpriteText _txtStatManaTitle;

    private SpriteText _txtStatAtk;
    private SpriteText _txtStatDef;
    private SpriteText _txtStatHealth;
    private SpriteText _txtStatMana;


    private SpriteText _txtNextStatAtk;
    private SpriteText _txtNextStatDef;
    private SpriteText _txtNextStatHealth;
    private SpriteText _txtNextStatMana;
    
    //변환 스탯
    private Transform _trConvInfo;
    private Transform _trStarParent;
    /// <summary>
    /// Five star sprites under _trStarParent, shown and centred by SetPetGrade.
    /// </summary>
    private PackedSprite[] _imgPetGrade = new PackedSprite[5];
    private SpriteText _txtConvTitle;
    private SpriteText _txtNextConvTitle;
    private SpriteText _txtConvAtkTitle;
    private SpriteText _txtConvDefTitle;
    private SpriteText _txtConvHealthTitle;
    private SpriteText _txtConvManaTitle;
    
    private SpriteText _txtConvAtk;
    private SpriteText _txtConvDef;
    private SpriteText _txtConvHealth;
    private SpriteText _txtConvMana;
    
    private SpriteText _txtNextConvAtk;
    private SpriteText _txtNextConvDef;
    private SpriteText _txtNextConvHealth;
    private SpriteText _txtNextConvMana;

    /// <summary>
    /// Remembered so SetSelectedPet and Refresh redraw the tab the user last opened.
    /// </summary>
    private UIPetInfo.enumPetTap _curPetTap;
    
    // 진화 정보
    private SpriteText _txtPetInfoTitle;
    private PackedSprite _imgNext;
    
    private UIPetIcon _prevPetIcon;
    private UIPetIcon _nextPetIcon;
    private bool _isRefresh;
    
    private SpriteText _txtActiveSkill;
    private SpriteText _txtBuffSkill;
    private SpriteText _txtPassiveSkill_1;
    private SpriteText _txtPassiveSkill_2;
    private SpriteText _txtPassiveSkill_3;
    
    private SpriteText _txtPetEvolveMatTitle;

    private PetEvolveMaterial[] _evolveMatIcon = new PetEvolveMaterial[MaxEvolveMaterialCount];

    /// <summary>
    /// A _curPetSeq of 0 means the pet is not owned. Lookups by seq then return nothing, and the
    /// code falls back to FindPet by code or to data table rows for _curPetCode.
    /// </summary>
    private int _curPetCode;
    private int _curPetSeq;
    private int _curPetLv;
    /// <summary>
    /// Starts as SummonDisable, so SetEquipBtn does nothing until a registered pet is selected.
    /// </summary>
    private enumPetState _curPetState = enumPetState.SummonDisable;
    private enumPetType _curPetType;
    private int _curMaterialCode;
    private int _curNeedCount;
    private int _curBuyCount;
    
    protected UICommonBase _uiTitle;
    
    protected GameObject _petModel;
    protected PetPreviewModel _petActorUIModel;
    protected Camera _petCamera;
    protected Camera _uiCamera;

    protected UIButton _btnRotation;
    // 능력치 강화 이펙트
    private UIParticleController _UIParticleControllerStat;
    private UIParticleController _UIParticleControllerConv;
    #region 펫 장착

    /// <summary>
    /// Indexed by PetInfo.PetEquipSlot in RefreshCurPet; a slot's _petCode of 0 marks it as empty.
    /// </summary>
    private EquipedSlot[] _equipedSlots = new EquipedSlot[PetManager.MaxEquipSlotCount];

    /// <summary>
    /// Set by SetEquipBtn. While true, the next equip slot click puts the current pet into that
    /// slot instead of offering to unequip what is there.
    /// </summary>
    private bool _isClickEquip;

    #endregion //펫 장착
    
    #region 진화

    private SpriteText _txtMaxEvolveDesc;
    private SpriteText _txtGoldValue;
    private PackedSprite _imgGoldIcon;

    private UIButton _btnEvolve;

    #endregion //진화
    
    #region 장착

    private BTButton _bgPetEquiped;
    private SpriteText _txtEquipedTitle;

    #endregion // 장착

    protected int _petMaxLv = 10;
    
    /// <summary>
    /// Holds one display code per original_pet_code, in sort_order order. Its indexes match the
    /// scroll list item indexes, and SelectPet relies on that.
    /// </summary>
    public List<int> _petCodeList = new List<int>();
    /// <summary>
    /// Copy of PetManager's owned pets, rebuilt by RefreshPetList and used to fill list items and
    /// slot data.
    /// </summary>
    public List<PetInfo> _petList = new List<PetInfo>();
    
    public static string GetDefaultName() { return "UIPetInfo"; }
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }
    public override void OnInputBack()
    {
        Close();
    }

    /// <summary>
    /// Refresh does nothing unless the object is active in the hierarchy, so it only redraws once
    /// the window is really shown.
    /// </summary>
    private void OnEnable()
    {
        Refresh();
    }

    /// <summary>
    /// Only the preview mesh is released here. _petActorUIModel stays, so the next SetPreviewModel
    /// takes its destroy-and-reinit path instead of building a new model.
    /// </summary>
    private void OnDisable()
    {
        if (_petModel != null && _petActorUIModel != null)
        {
            if (_petActorUIModel._PartsController != null)
            {
                _petActorUIModel._PartsController.DestroyMeshObject();
            }
        }
    }

    protected override void _Awake()
    {
        BackStepUI();
    }

    protected override void CloseProccess()
    {
        #region 펫창에서 닫기 누를시 뜨는 로직 처리를 위해 강제로 설정
        // Writes an empty list under the "UnlockPet" key, so anything reading that key after
        // closing sees no entries.
        GameUtil.SetPlayerPrefsFromString("UnlockPet", new List<int>()); 
        #endregion
        
        if (_uiTitle != null)
        {
            _uiTitle.Close();
        }
        CloseToolTip();

        // The container is removed before the preview model and its root are destroyed; the shop
        // preview is rebuilt last.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
        if (_petActorUIModel != null)
        {
            _petActorUIModel.Destroy();
        }

        // _petModel is the root that parents both the pet camera and the pet object built in
        // CreatePetModel, so this removes the whole preview.
        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_petModel);
        SingletonGameObjectBase<PetManager>.Instance.RefreshPetShopPreviewModel();
    }

    /// <summary>
    /// A petCode of 0 leaves the current pet unset; RefreshCurPet then falls back to an equipped
    /// pet, the first owned pet, or the first list code.
    /// </summary>
    public static UIPetInfo Create(int petCode = 0)
    {
        UIPetInfo ui = Create<UIPetInfo>(GetDefaultName(), 351154);
        ui.Setup(petCode);
        return ui;
    }

    /// <summary>
    /// Binds every widget by child name. Many lookups search under an earlier result (for example
    /// the name widgets under _imgNameBg), so a renamed parent breaks everything below it.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();
        
        _imgInfoBg = FindChildComponent<PackedSprite>(transform, "_imgInfoBg");
        
        _imgNameBg = FindChildComponent<PackedSprite>(_imgInfoBg.transform, "_imgNameBg");
        _txtName = FindChildComponent<SpriteText>(_imgNameBg.transform, "_txtName");
        _txtLevel = FindChildComponent<SpriteText>(_imgNameBg.transform, "_txtLevel");
        _imgPetTypeIcon = FindChildComponent<PackedSprite>(_imgNameBg.transform, "_imgPetTypeIcon");
        
        _imgPetBg = FindChildComponent<PackedSprite>(_imgInfoBg.transform, "_imgPetBg");
        // The pet background goes on the same "UICONCOM2" layer that Setup gives the title bar.
        _imgPetBg.gameObject.layer = LayerMask.NameToLayer("UICONCOM2");
        _btnRotation = SetInputDelegate<UIButton>(_imgPetBg.transform, "_btnRotation", OnClickRotation);
        
        _bgPetEquiped = FindChildComponent<BTButton>(_imgInfoBg.transform, "_btnPetEquiped");
        _txtEquipedTitle = FindChildComponent<BTButton>(_bgPetEquiped.transform, "_bgEquipTitle").spriteText;
        // Each EquipedSlot looks for "_equipedSlot" plus its index under the equipped panel and
        // wires its own click handler.
        for (int i = 0; i < PetManager.MaxEquipSlotCount; ++i)
        {
            _equipedSlots[i] = new EquipedSlot();
            _equipedSlots[i].Init(i, _bgPetEquiped.transform);
        }

        _btnActiveSkillBg = FindChildComponent<BTButton>(_imgInfoBg.transform, "_btnSkillBg");
        _tapSkill = AddInputDelegate<UIRadioBtn>(_btnActiveSkillBg.transform, "_tapSkill", OnClickTapSkill);
        _tapStat = AddInputDelegate<UIRadioBtn>(_btnActiveSkillBg.transform, "_tapStat", OnClickTapStat);
        _tapEvolve = AddInputDelegate<UIRadioBtn>(_btnActiveSkillBg.transform, "_tapEvolve", OnClickTapEvolve);
        
        // Each tab radio button owns a "_tapParent" child, and SetTapInfo toggles that child as
        // the tab's content.
        _tapSkillContainer = FindChildComponent<Transform>(_tapSkill.transform, "_tapParent");
        _tapStatContainer = FindChildComponent<Transform>(_tapStat.transform, "_tapParent");
        _tapEvolveContainer = FindChildComponent<Transform>(_tapEvolve.transform, "_tapParent");
        
        _btnUseLevelUpPotion = SetInputDelegate<UIButton>(_tapStatContainer.transform, "_btnUseLevelUpPotion", OnClickPetLevelUp);
        _txtUseLevelUpPotion = FindChildComponent<SpriteText>(_btnUseLevelUpPotion.transform, "_txtUseLevelUpPotion");
        _imgAlarmStat = FindChildComponent<PackedSprite>(_tapStat.transform, "_imgAlarm");
        _imgAlarmEvolve = FindChildComponent<PackedSprite>(_tapEvolve.transform, "_imgAlarm");
        //스킬 정보
        Transform bgTopDesc = _tapSkillContainer.FindChild("_bgTopDesc");
        _txtActiveSkillName = FindChildComponent<SpriteText>(bgTopDesc, "_txtSkillName");
        _txtActiveSkillDesc = FindChildComponent<SpriteText>(bgTopDesc, "_txtSkillDesc");

        Transform btn_bgPetActive = bgTopDesc.FindChild("_btnPetActive");
        _activeSkillSlot = new SkillSlot();
        // Init gets the parent of the found transform, because SetInputDelegate looks for the
        // named child under the transform it is given.
        _activeSkillSlot.Init(btn_bgPetActive.parent, "_btnPetActive", enumPetSkillSlot.Active);

        Transform btn_bgPetBuff = bgTopDesc.FindChild("_btnPetBuff");
        _buffSkillSlot = new SkillSlot();
        _buffSkillSlot.Init(btn_bgPetBuff.parent, "_btnPetBuff", enumPetSkillSlot.Buff);
        // Only the buff slot and the third passive slot call InitPetGrade; SkillSlot.SetPetGrade
        // returns at once for slots without star arrays.
        _buffSkillSlot.InitPetGrade();
        
        Transform bgBottomDesc = _tapSkillContainer.FindChild("_bgBottomDesc");
        _txtPassiveSkillName = FindChildComponent<SpriteText>(bgBottomDesc, "_txtPassiveSkillName");
        _txtPassiveSkillDesc = FindChildComponent<SpriteText>(bgBottomDesc, "_txtPassiveSkillDesc");

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < PetManager.MaxPassiveCount; ++i)
        {
            // Child names are 1-based while i is 0-based: i = 0 gives "_btnPetPassive_1".
            string btnPetPassiveName = sb.Concat("_btnPetPassive_", i + 1);
            Transform btn_bgPetPassive = FindChildComponent<Transform>(bgBottomDesc, btnPetPassiveName);
            _passiveSkillSlot[i] = new SkillSlot();
            // Adds i to Passive_1 (0), so indexes 0, 1, 2 map to Passive_1, Passive_2, Passive_3.
            _passiveSkillSlot[i].Init(btn_bgPetPassive.parent, btnPetPassiveName, (enumPetSkillSlot)((int)enumPetSkillSlot.Passive_1 + i));
            // The third passive is the grade-locked one; SetPassiveSkillIcons shows five stars on
            // it while it is locked.
            if (i == 2)
            {
                _passiveSkillSlot[i].InitPetGrade();
            }
        }
        sb.Length = 0;

        //스탯 정보
        Transform bgExpItem = FindChildComponent<Transform>(_tapStatContainer.transform, "_bgExpItem");
        Transform groupLevel = FindChildComponent<Transform>(_tapStatContainer.transform, "_groupLevel");
        _txtPetLevel = FindChildComponent<SpriteText>(groupLevel, "_txtPetLevel");
        _imgPetExpProgress = FindChildComponent<UIProgressBar>(groupLevel, "_imgExpProgress");
        _txtExpTip = FindChildComponent<SpriteText>(groupLevel, "_txtExpTip");

        _txtExpTip.gameObject.SetActive(false);
        for (int i = 0; i < PetManager.MaxExpItemSlotCount; i++)
        {
            _btnExpItemSlot[i] = new ExpItemSlot();
            // isPetMaxLevel still holds its false initializer here, because RefreshPetStatInfo has
            // not run yet.
            _btnExpItemSlot[i].Init(i, bgExpItem, isPetMaxLevel);
        }
        _txtNotSummonPet = FindChildComponent<SpriteText>(bgExpItem, "_txtNotSummon");

        _trStatInfo = FindChildComponent<Transform>(_tapStatContainer.transform, "_bgStatInfo");
        Transform bgStatTitle = FindChildComponent<Transform>(_trStatInfo, "_bgStatTitle");
        _txtStatTitle = FindChildComponent<SpriteText>(bgStatTitle, "_txtStatTitle");
        Transform bgNextStatTitle = FindChildComponent<Transform>(_trStatInfo, "_bgNextStatTitle");
        _txtNextStatTitle = FindChildComponent<SpriteText>(bgNextStatTitle, "_txtNextStatTitle");
        _txtStatAtkTitle = FindChildComponent<SpriteText>(_trStatInfo, "_txtStatAtkTitle");
        _txtStatDefTitle = FindChildComponent<SpriteText>(_trStatInfo, "_txtStatDefTitle");
        _txtStatHealthTitle = FindChildComponent<SpriteText>(_trStatInfo, "_txtStatHealthTitle");
        _txtStatManaTitle = FindChildComponent<SpriteText>(_trStatInfo, "_txtStatManaTitle");
        
        _txtStatAtk = FindChildComponent<SpriteText>(_trStatInfo, "_txtStatAtk");
        _txtStatDef = FindChildComponent<SpriteText>(_trStatInfo, "_txtStatDef");
        _txtStatHealth = FindChildComponent<SpriteText>(_trStatInfo, "_txtStatHealth");
        _txtStatMana = FindChildComponent<SpriteText>(_trStatInfo, "_txtStatMana");
        
        _txtNextStatAtk = FindChildComponent<SpriteText>(_trStatInfo, "_txtNextStatAtk");
        _txtNextStatDef = FindChildComponent<SpriteText>(_trStatInfo, "_txtNextStatDef");
        _txtNextStatHealth = FindChildComponent<SpriteText>(_trStatInfo, "_txtNextStatHealth");
        _txtNextStatMana = FindChildComponent<SpriteText>(_trStatInfo, "_txtNextStatMana");

        _trConvInfo = FindChildComponent<Transform>(_tapStatContainer.transform, "_bgConvInfo");
        Transform bgConvTitle = FindChildComponent<Transform>(_trConvInfo, "_bgConvTitle");
        _txtConvTitle = FindChildComponent<SpriteText>(bgConvTitle, "_txtConvTitle");
        Transform bgNextConvTitle = FindChildComponent<Transform>(_trConvInfo, "_bgNextConvTitle");
        _txtNextConvTitle = FindChildComponent<SpriteText>(bgNextConvTitle, "_txtNextConvTitle");
        _txtConvAtkTitle = FindChildComponent<SpriteText>(_trConvInfo, "_txtConvAtkTitle");
        _txtConvDefTitle = FindChildComponent<SpriteText>(_trConvInfo, "_txtConvDefTitle");
        _txtConvHealthTitle = FindChildComponent<SpriteText>(_trConvInfo, "_txtConvHealthTitle");
        _txtConvManaTitle = FindChildComponent<SpriteText>(_trConvInfo, "_txtConvManaTitle");
        
        _txtConvAtk = FindChildComponent<SpriteText>(_trConvInfo, "_txtConvAtk");
        _txtConvDef = FindChildComponent<SpriteText>(_trConvInfo, "_txtConvDef");
        _txtConvHealth = FindChildComponent<SpriteText>(_trConvInfo, "_txtConvHealth");
        _txtConvMana = FindChildComponent<SpriteText>(_trConvInfo, "_txtConvMana");
        
        _txtNextConvAtk = FindChildComponent<SpriteText>(_trConvInfo, "_txtNextConvAtk");
        _txtNextConvDef = FindChildComponent<SpriteText>(_trConvInfo, "_txtNextConvDef");
        _txtNextConvHealth = FindChildComponent<SpriteText>(_trConvInfo, "_txtNextConvHealth");
        _txtNextConvMana = FindChildComponent<SpriteText>(_trConvInfo, "_txtNextConvMana");
        
        _trStarParent = FindChildComponent<Transform>(_trConvInfo, "_Stars");
        // Stars are found as _imgPetGrade_1 to _imgPetGrade_5, matching the five array entries.
        for (int i = 0; i < _imgPetGrade.Length; i++)
        {
            _imgPetGrade[i] = FindChildComponent<PackedSprite>(_trStarParent, "_imgPetGrade_" + (i + 1));
        }
        
        // 진화
        Transform bgPetInfo = FindChildComponent<Transform>(_tapEvolveContainer, "_bgPetInfo");
        Transform bgPetInfoTitle = FindChildComponent<Transform>(bgPetInfo, "_bgPetInfoTitle");
        _txtPetInfoTitle = FindChildComponent<SpriteText>(bgPetInfoTitle, "_txtPetInfoTitle");
        _imgNext = FindChildComponent<PackedSprite>(bgPetInfo, "_imgNext");
        // Both icons are created under the evolve info panel. SetPetEvolveInfo places them at run
        // time and hides the second one when there is no next stage.
        _prevPetIcon = UIPetIcon.Create(bgPetInfo);
        _nextPetIcon = UIPetIcon.Create(bgPetInfo);
        _txtActiveSkill = FindChildComponent<SpriteText>(bgPetInfo, "_txtActiveSkill");
        _txtBuffSkill = FindChildComponent<SpriteText>(bgPetInfo, "_txtBuffSkill");
        _txtPassiveSkill_1 = FindChildComponent<SpriteText>(bgPetInfo, "_txtPassiveSkill_1");
        _txtPassiveSkill_2 = FindChildComponent<SpriteText>(bgPetInfo, "_txtPassiveSkill_2");
        _txtPassiveSkill_3 = FindChildComponent<SpriteText>(bgPetInfo, "_txtPassiveSkill_3");

        Transform bgPetEvolveMat = FindChildComponent<Transform>(_tapEvolveContainer, "_bgPetEvolveMat");
        Transform bgPetEvolveMatTitle = FindChildComponent<Transform>(bgPetEvolveMat, "_bgPetEvolveMatTitle");
        _txtPetEvolveMatTitle = FindChildComponent<SpriteText>(bgPetEvolveMatTitle, "_txtPetEvolveMatTitle");
        _txtMaxEvolveDesc = FindChildComponent<SpriteText>(bgPetEvolveMat, "_txtMaxEvolveDesc");

        Transform bgGoldCount = FindChildComponent<Transform>(bgPetEvolveMat, "_bgGoldCount");
        _txtGoldValue = FindChildComponent<SpriteText>(bgGoldCount, "_txtGoldValue");
        _imgGoldIcon = FindChildComponent<PackedSprite>(bgGoldCount, "_imgGoldIcon");

        _btnEvolve = SetInputDelegate<UIButton>(_tapEvolveContainer, "_btnEvolve", OnClickPetEvolve);

        ////
        _btnListOutBg = FindChildComponent<BTButton>(transform, "_btnListOutBg");
        _btnListInBg = FindChildComponent<BTButton>(_btnListOutBg.transform, "_btnListInBg");
        _scrList = FindChildComponent<UIScrollList>(_btnListInBg.transform, "_scrList");
        _txtTip = FindChildComponent<SpriteText>(_btnListOutBg.transform, "_txtTip");
        // Its orthographic size and far plane are set at the end of Setup.
        _uiCamera = transform.FindChild("_uiCamera").GetComponent<Camera>();
    }

    /// <summary>
    /// Order matters: current pet ids, title bar, sorted and filtered code list, current pet
    /// fallback, owned pet merge, list items, texts, slot locks, first tab, and finally the forced
    /// selection redraw.
    /// </summary>
    public void Setup(int petCode)
    {
        // A known code is resolved to the owned pet's seq and code. An unowned code keeps seq 0
        // with the given code. petCode 0 leaves both fields as they were.
        if (petCode > 0)
        {
            PetInfo findPet = SingletonGameObjectBase<PetManager>.Instance.FindPet(petCode);

            if (findPet == null)
            {
                _curPetSeq = 0;
                _curPetCode = petCode;
            }
            else
            {
                _curPetSeq = findPet._petSeq;
                _curPetCode = findPet._petCode;
            }
        }

        DisplayPassiveUpEffect(false);
        
        // The title bar is created once and reused when Setup runs again.
        if(_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIPetInfo
                ,UIConstants.Property.Gold
                ,UIConstants.Property.Gem
                ,UIConstants.Property.HeroCoin
                ,UIConstants.Property.None);
        }
        _uiTitle.SetLayer("UICONCOM2");
        
        List<int> petCodeList = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.Pet));

        // Groups codes by sort_order, then sorts the distinct keys, so codes that share a key keep
        // their table order. Example: A(3), B(1), C(3) gives keys [3, 1], sorted to [1, 3], so the
        // order is B, A, C.
        Dictionary<int, List<int>> groupSort = new Dictionary<int, List<int>>();
        List<int> sortKeyList = new List<int>();
        for (int i = 0; i < petCodeList.Count; i++)
        {
            int sortOrder = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(petCodeList[i], "sort_order");
            if (groupSort.ContainsKey(sortOrder))
            {
                List<int> list = groupSort[sortOrder];
                list.Add(petCodeList[i]);
            }
            else
            {
                List<int> list = new List<int>();
                list.Add(petCodeList[i]);
                groupSort.Add(sortOrder, list);
                sortKeyList.Add(sortOrder);
            }
        }

        List<int> sortedList = new List<int>();
        sortKeyList.Sort();
        foreach (var sortedKey in sortKeyList)
        {
            sortedList.AddRange(groupSort[sortedKey]);
        }

        petCodeList = sortedList;
        
        //코드테이블의 펫 코드들 추가
        for (int i = 0; i < petCodeList.Count; i++)
        {
            // A code is listed only when use_able is above 0 and sort_order is not 0; the second
            // check drops rows that the sorting above still kept.
            bool isUse = ((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(petCodeList[i], "use_able") > 0) ? true : false;
            int sortOrder = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(petCodeList[i], "sort_order");
            if (!isUse || sortOrder == 0)
            {
                continue;
            }
            
            // Keeps only the first code seen for each original_pet_code. If X and Y share one,
            // whichever sorts first is listed, and RefreshPetList may later swap it for the owned
            // stage's code.
            if(_petCodeList.Count == 0)
            {
                _petCodeList.Add(petCodeList[i]);
            }
            else
            {
                bool isExistPet = _petCodeList.Exists(p => (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(p, "original_pet_code") == (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(petCodeList[i], "original_pet_code"));
                if (!isExistPet)
                {
                    _petCodeList.Add(petCodeList[i]);
                }
            }
        }
                
        // RefreshCurPet needs _petCodeList to be non-empty for its last fallback, so it runs only
        // after the list is built. RefreshPetList may replace entries before the list items are
        // created below.
        RefreshCurPet();
        RefreshPetList();
        
        // One scroll item per list code, in list order, which keeps scroll index and _petCodeList
        // index in step.
        for (int i = 0; i < _petCodeList.Count; ++i)
        {
            UIPetInfoSlotRoot item_root = UIPetInfoSlotRoot.Create(_scrList);
            UIPetInfoSlotBase item = item_root._itemSlot;
            
            // If the new root has no slot component, one more root is created and its slot is used
            // instead.
            if(item == null)
            {
                item_root = UIPetInfoSlotRoot.Create(_scrList);
                item = item_root._itemSlot;
            }
            
            int sequence = 0;
            int petLv = 1;
            enumPetType petType = enumPetType.UnDefined;

            // Codes with no owned pet keep seq 0, level 1 and UnDefined type. If several owned
            // pets match, the last one wins.
            for (int j = 0; j < _petList.Count; j++)
            {
                if (_petCodeList[i] == _petList[j]._petCode)
                {
                    sequence = _petList[j]._petSeq;
                    petLv = _petList[j]._petLevel;
                    petType = _petList[j]._petType;
                }
            }
            
            item.InsertItem(_petCodeList[i], sequence, petLv, petType);
        }

        _txtTip.Text = LocalizationUtil.GetMent(920222007); // "장착하려는 슬롯을 선택해 주세요."
        _txtEquipedTitle.Text = LocalizationUtil.GetMent(920222002);
        
        _tapSkill.spriteText.Text = LocalizationUtil.GetMent(920222201);    // "스킬 정보"
        _tapStat.spriteText.Text = LocalizationUtil.GetMent(920222202);     // "스탯 정보"
        _tapEvolve.spriteText.Text = LocalizationUtil.GetMent(920222203);   // "진화 정보"
        
        _txtStatTitle.Text = LocalizationUtil.GetMent(920222023);   // "현재 능력치"
        _txtNextStatTitle.Text = LocalizationUtil.GetMent(920222506);   // "Lv.MAX"
        _txtStatAtkTitle.Text = LocalizationUtil.GetMent(920222401);    // "공격력"
        _txtStatDefTitle.Text = LocalizationUtil.GetMent(920222402);    // "방어력"
        _txtStatHealthTitle.Text = LocalizationUtil.GetMent(920222403); // "생명력"
        _txtStatManaTitle.Text = LocalizationUtil.GetMent(920222404);   // "마력"
        
        _txtConvAtkTitle.Text = LocalizationUtil.GetMent(920222401);    // "공격력"
        _txtConvDefTitle.Text = LocalizationUtil.GetMent(920222402);    // "방어력"
        _txtConvHealthTitle.Text = LocalizationUtil.GetMent(920222403); // "생명력"
        _txtConvManaTitle.Text = LocalizationUtil.GetMent(920222404);   // "마력"

        _txtUseLevelUpPotion.Text = LocalizationUtil.GetMent(920222504);    //  "경험치 아이템 사용"
        _txtConvTitle.Text = LocalizationUtil.GetMent(920222507);   // "최종 스탯"
        _txtNextConvTitle.Text = LocalizationUtil.GetMent(920222508);   // 예상 스탯
        
        //펫 슬롯
        for (int i = 0; i < PetManager.MaxEquipSlotCount; ++i)
        {
            // Data row 800204022 + i holds the hero level that unlocks equip slot i. It is read as
            // a float and truncated. Example: value 20.0 gives 20, so a level 19 hero sees slot i
            // locked with its level text.
            int data = (int)(float) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800204022 + i, "value");
            if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel >= data)
            {
                _equipedSlots[i].SetLock(false);
            }
            else
            {
                _equipedSlots[i].SetLock(true, data);
            }
        }

        // The skill tab is drawn first, then RefreshSetSelectPet forces SetSelectedPet to redraw
        // with the final current pet.
        SetTapInfo(enumPetTap.Skill);
        RefreshSetSelectPet();

        // An orthographic size of half the screen height makes one world unit equal one screen
        // pixel on this camera.
        _uiCamera.orthographicSize = SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight * 0.5f;
        _uiCamera.farClipPlane = 11000f;
        Open();
    }

    /// <summary>
    /// Static entry point for list items. It does nothing when the window is not open, and it
    /// passes isDirect false, so picking the already selected code causes no redraw.
    /// </summary>
    public static void CallSetSelectedPet(int petSeq, int petCode, int petLv, enumPetState petState, bool equip = false)
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UIPetInfo wnd = SingletonGameObjectBase<UIControlManager>.Instance.
                GetUIContainerBase(GetDefaultName()) as UIPetInfo;
            if (wnd != null)
            {
                wnd.SetSelectedPet(petSeq, petCode, petLv, petState, false, equip);
            }
        }
    }

    /// <summary>
    /// Redraws only when the code changes or isDirect is set. The fields are assigned first because
    /// SetPetName, SetTapInfo and the refresh methods all read them.
    /// </summary>
    public void SetSelectedPet(int petSeq, int petCode, int petLv, enumPetState petState, bool isDirect = false, bool equip = false)
    {
        if (_curPetCode != petCode || isDirect)
        {
            _curPetCode = petCode;
            _curPetSeq = petSeq;
            _curPetLv = petLv;
            _curPetState = petState;
            
            SetPetName();
            SetTapInfo(_curPetTap);

            // Every list item drops any pending equip choice and is highlighted only if its code
            // matches the new current code.
            for (int i = 0; i < _scrList.Count; ++i)
            {
                var item = _scrList.GetItem(i).gameObject;
                if (item != null)
                {
                    UIPetInfoSlotRoot slot = item.GetComponent<UIPetInfoSlotRoot>();
                    if (slot != null)
                    {
                        slot._itemSlot.CancelEquip();
                        slot._itemSlot.SetSeletedSlot(slot._itemSlot._petCode == _curPetCode);
                    }
                }
            }
            
            // Both badges are cleared first. Only an owned pet can turn them back on, so unowned
            // pets never show them.
            _imgAlarmStat.gameObject.SetActive(false);
            _imgAlarmEvolve.gameObject.SetActive(false);

            PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.GetPet(_curPetSeq);
            if (petInfo != null)
            {
                if (petInfo.IsPetSummon)
                {
                    // The stat badge needs a summoned pet, at least one cached exp item, and a pet
                    // level (the petLv argument) below the hero's first level value.
                    if (ExistExpItem())
                    {
                        int myLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
                        if (petLv < myLevel)
                        {
                            _imgAlarmStat.gameObject.SetActive(true);
                        }
                    }
                }

                // Starts true and stays true when there is no hero. Otherwise both the gold price
                // and the hero coin price must be covered. Example: 500 gold against a 1000 price
                // makes it false, whatever the coin balance.
                bool isEnoughPrice = true;
                if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
                {
                    int haveValue = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value;
                    int needValue = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "evolve_price_gold");
                    isEnoughPrice = isEnoughPrice && haveValue >= needValue;

                    haveValue = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._HeroCoin._Value;
                    needValue = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "evolve_price_herocoin");
                    isEnoughPrice = isEnoughPrice && haveValue >= needValue;
                }

                // The evolve badge also needs a grade of at least 1, on top of IsEvolveEnable and
                // the price check.
                if (petInfo.IsEvolveEnable(false) && petInfo._petGrade >= 1 && isEnoughPrice)
                {
                    _imgAlarmEvolve.gameObject.SetActive(true);
                }
                
                SetPetGrade(petInfo._petGrade);
            }
            else
            {
                // An unowned pet shows the star count from its table start_grade.
                SetPetGrade((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "start_grade"));
            }
            
            // Restarts the preview load so it shows the newly set seq and code.
            StopCoroutine(SetPreviewModel());
            StartCoroutine(SetPreviewModel());

            // When equip is true, SetEquipBtn is skipped and the equip slot highlights stay as
            // they are.
            if (!equip)
            {
                SetEquipBtn();
            }
        }
    }

    /// <summary>
    /// Builds the preview in three lazy steps: the root object, then a camera under it, then the
    /// pet object. Each step that actually builds something waits until the end of the frame before
    /// going on.
    /// </summary>
    protected IEnumerator CreatePetModel()
    {
        if (_petModel == null)
    	{
            _petModel = new GameObject("PetActorPreviewModel");
    	}

        if (_petCamera == null)
        {
            GameObject petCamera = new GameObject("petCamera");
            petCamera.transform.parent = _petModel.transform;
            petCamera.transform.localScale = Vector3.one;
            petCamera.transform.localPosition = Vector3.zero;
            
            _petCamera = petCamera.AddComponent<Camera>();
            // With depth-only clearing and a mask of only "UI3D", the camera draws just the pet
            // over what lower-depth cameras have already drawn.
            _petCamera.clearFlags = CameraClearFlags.Depth;
            _petCamera.cullingMask = 1 << LayerMask.NameToLayer("UI3D");
            _petCamera.depth = 2;
            _petCamera.fieldOfView = 10;

            // The 0.01 to 0.5 clip range contains the 0.45 depth at which the model is placed
            // below.
            _petCamera.nearClipPlane = 0.01f;
            _petCamera.farClipPlane = 0.5f;
            
            yield return new WaitForEndOfFrame();
        }
        
        if (_petActorUIModel == null)
        {
            GameObject petObject = new GameObject("petObject");
            petObject.transform.parent = _petModel.transform;
            petObject.layer = LayerMask.NameToLayer("UI3D");
            petObject.transform.localScale = Vector3.one;
            
            _petActorUIModel = petObject.AddComponent<PetPreviewModel>();
            // Turns the model 180 degrees about Y. OnClickRotation later changes its Y angle from
            // this start.
            _petActorUIModel.transform.localRotation = Quaternion.Euler(0, 180f, 0);
            _petActorUIModel.Init(_curPetSeq, _curPetCode);
            
            Transform petSlot = _imgPetBg.transform.FindChild("_petSlot");
            // Projects the _petSlot anchor to screen space with the UI manager's camera, then back
            // into the world through the pet camera at depth 0.45, so the model sits over the slot
            // on screen.
            Vector3 screenPos = SingletonGameObjectBase<UIControlManager>.Instance._uiCamera.WorldToScreenPoint(petSlot.position);
            screenPos.z = 0.45f;
            Vector3 worldPos = _petCamera.ScreenToWorldPoint(screenPos);
            petObject.transform.position = worldPos;

            // Spawn and the layer change wait one frame after Init.
            yield return new WaitForEndOfFrame();
            _petActorUIModel.Spawn();
            _petActorUIModel.SetLayerName("UI3D");
        }
    }

    /// <summary>
    /// On first use it hands off to CreatePetModel. Later it destroys and re-inits the existing
    /// model in place, waiting a frame between steps, so a pet switch reuses the same object and
    /// camera.
    /// </summary>
    protected IEnumerator SetPreviewModel()
    {
        if (_petActorUIModel == null)
        {
            StartCoroutine(CreatePetModel());
        }
        else
        {
            _petActorUIModel.Destroy();
            yield return new WaitForEndOfFrame();
            _petActorUIModel.Init(_curPetSeq, _curPetCode);
            yield return new WaitForEndOfFrame();
            _petActorUIModel._PartsController.SetMeshObject();
            _petActorUIModel.SetLayerName("UI3D");
        }
    }
    /// <summary>
    /// Star count comes from fixed bands: grade below 4 shows 4 stars, grade 4 shows 5, and any
    /// higher grade leaves maxGrade at 0, which hides every star. Active stars are laid out from x
    /// = 0, each width*0.85 - 5 further right and one unit lower in z, then shifted to centre on
    /// zero.
    /// </summary>
    public void SetPetGrade(int grade)
    {
        bool enable = false;
        int maxGrade = 0;
        if (grade < 4)
        {
            maxGrade = 4;
        }
        else if (grade < 5)
        {
            maxGrade = 5;
        }
        
        for (int i = 0; i < _imgPetGrade.Length; i++)
        {
            enable = false;
            if (i < maxGrade)
            {
                enable = true;
            }

            _imgPetGrade[i].gameObject.SetActive(enable);
        }
        
        int gradeCount = 0;
        float posX = 0f;
        // z starts at the parent's z and drops by one per star.
        float posZ = _trStarParent.localPosition.z;
        //배치
        for (int i = 0; i < _imgPetGrade.Length; i++)
        {
            PackedSprite petInfo = _imgPetGrade[i];
            if (petInfo == null)
            {
                continue;
            }
            if (petInfo.gameObject.activeSelf)
            {
                //pos x
                Vector3 trPos = petInfo.transform.localPosition;
                trPos.x = posX;
                trPos.z = posZ;
                petInfo.transform.localPosition = trPos;
                // Example with width 40: step 29, so x = 0, 29, 58, 87 for four stars.
                posX = petInfo.transform.localPosition.x + (petInfo.width*0.85f - 5f);//공백 간격 조정
                posZ--;
                gradeCount++;
            }
        }

        if (gradeCount > 1)
        {
            //half
            PackedSprite lastGradeSprite = _imgPetGrade[gradeCount - 1];
            if (lastGradeSprite == null)
            {
                return;
            }
            // Continuing the example: last x 87 gives half 43.5, so the stars end up at -43.5 to
            // 43.5, centred on the parent.
            float halfPosition = lastGradeSprite.transform.localPosition.x * 0.5f;
            
            for (int i = 0; i < _imgPetGrade.Length; i++)
            {
                if(!_imgPetGrade[i].gameObject.activeSelf)
                {
                    continue;
                }
                PackedSprite sprite = _imgPetGrade[i];
                if (sprite == null)
                {
                    continue;
                }
                if (sprite.gameObject.activeSelf)
                {
                    Vector3 localPos = sprite.transform.localPosition;
                    localPos.x -= halfPosition;
                    sprite.transform.localPosition = localPos;
                }
            }
        }
    }
    /// <summary>
    /// Full redraw in dependency order: current pet and equip icons, owned pet merge, list item
    /// data, forced selection, the open tab, then equip highlights.
    /// </summary>
    public override void Refresh()
    {
        if (transform == null)
        {
            return;
        }

        if (transform.gameObject.activeInHierarchy)
        {
            RefreshCurPet();
            RefreshPetList();
            RefreshSlotFormPetList();
            RefreshSetSelectPet();
            SetTapInfo(_curPetTap);
            SetEquipBtn();
        }
    }
    
    #region ..
    private void SetExpItemSlotActive(bool isActive)
    {
        for (int i = 0; i < _btnExpItemSlot.Length; i++)
        {
            _btnExpItemSlot[i].SetActivate(isActive);
        }
    }
 
    /// <summary>
    /// Reads the counts each slot cached at its last Init or SetItemCount; it does not query the
    /// item store again.
    /// </summary>
    private bool ExistExpItem()
    {
        for (int i = 0; i < _btnExpItemSlot.Length; i++)
        {
            if (_btnExpItemSlot[i] == null)
            {
                continue;
            }

            if (_btnExpItemSlot[i]._GetItemCount > 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Passing -1 matches no index and clears every selection.
    /// </summary>
    private void SetExpItemSlotState(int slotIndex)
    {
        for (int i = 0; i < _btnExpItemSlot.Length; i++)
        {
            _btnExpItemSlot[i].SetSelectState(i == slotIndex ? true : false);
        }
    }

    /// <summary>
    /// Hides or shows the button; SetLevelUpButtonState below only enables or disables its input.
    /// </summary>
    private void SetLevelUpButtonActive(bool isActive)
    {
        _btnUseLevelUpPotion.gameObject.SetActive(isActive);
    }

    private void SetLevelUpButtonState(bool isActive)
    {
        _btnUseLevelUpPotion.controlIsEnabled = isActive;
    }
    #endregion
    #region Control Function
    /// <summary>
    /// Does nothing for null. Otherwise it makes the pet current and does a full Refresh.
    /// </summary>
    public void SetSummonPet(PetInfo summonPet)
    {
        if (summonPet != null)
        {
            _curPetSeq = summonPet._petSeq;
            _curPetCode = summonPet._petCode;
            Refresh();
        }
    }

    /// <summary>
    /// Uses the level-up info that ExpItemSlot.OnClickItemSlot stored in PetManager. With items it
    /// requests one use unless the pet is at the level cap; with none it opens the item source
    /// window for the stored item code.
    /// </summary>
    protected void OnClickPetLevelUp(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);
            
            if (SingletonGameObjectBase<PetManager>.Instance._petLevelUpInfo._UseItemCount > 0)
            {
                if (isPetMaxLevel)
                {
                    UISystemFadeOutPopUp.Warning(920822008);
                }
                else
                {
                    SingletonGameObjectBase<PetManager>.Instance.RequestPetLevelUp(_curPetCode, SingletonGameObjectBase<PetManager>.Instance._petLevelUpInfo._ItemCode, 1);
                }
            }
            else
            {
                UIMoveDungeon.Create(SingletonGameObjectBase<PetManager>.Instance._petLevelUpInfo._ItemCode, 920206001);
            }
        }
    }

    /// <summary>
    /// Dragging turns the model about Y by 3 degrees per unit of horizontal drag, against the drag
    /// sign. Example: inputDelta.x = 10 lowers the Y angle by 30.
    /// </summary>
    protected void OnClickRotation(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {
            // 드래그 시에는 자신의 Down 이벤트가 체크된 상태이므로, 타겟을 제외하고 Release 시킨다.
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            Vector3 local = _petActorUIModel.transform.localEulerAngles;
            local.y -= ptr.inputDelta.x * 3.0f;
            _petActorUIModel.transform.localRotation = Quaternion.Euler(local);
        }
    }

    /// <summary>
    /// Sends the request without further checks; whether the button can be pressed is set in
    /// SetPetEvolveMaterialInfo.
    /// </summary>
    protected void OnClickPetEvolve(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            SingletonGameObjectBase<PetManager>.Instance.RequestPetEvolve(_curPetCode);
        }
    }

    protected void OnClickTapSkill(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            SetTapInfo(enumPetTap.Skill);
        }
    }

    protected void OnClickTapStat(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            SetTapInfo(enumPetTap.Stat);
        }
    }

    protected void OnClickTapEvolve(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            SetTapInfo(enumPetTap.Evolve);
        }
    }

    /// <summary>
    /// Enters equip mode, which highlights the unlocked slots and arms the next slot click to
    /// equip.
    /// </summary>
    protected void OnClickSetEquip(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            SetEquipBtn(true);
        }
    }

    protected void OnClickSetUnEquip(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            SetEquipBtn();
        }
    }

    /// <summary>
    /// Unequips the current pet by code and shows a confirmation when the server reports success.
    /// </summary>
    protected void OnClickSetSingleUnEquip(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            ProtocolManager.Instance.petProtocol.RequestPetUnEquip(_curPetCode, delegate(bool isSuccess)
                {
                    if (isSuccess)
                    {
                        UISystemFadeOutPopUp.Confirm(920222509);
                    }
                });
        }
    }
    #endregion
    /// <summary>
    /// With equip mode armed, the current pet goes into slot index. After the equip data reply,
    /// SetEquipBtn() turns the mode off and clears the highlights. Without equip mode, an occupied
    /// slot asks before unequipping.
    /// </summary>
    public void OnClickPetEquipButton(int index)
    {
        if (_isClickEquip)
        {
            SingletonGameObjectBase<PetManager>.Instance.EquipPet(index, _curPetSeq);
            SingletonGameObjectBase<PetManager>.Instance.RequestPetEquipData(delegate(bool isSuccess)
            {
                SetEquipBtn();
            });
        }
        else
        {
            // Empty slots have _petCode 0, because SetPetImageActivate(false) resets it.
            if (_equipedSlots[index]._petCode <= 0)
            {
                return;
            }

            string name = LocalizationUtil.FindName(_equipedSlots[index]._petCode);
            PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.FindPet(_equipedSlots[index]._petCode);
            
            string unEquipMent = LocalizationUtil.GetMent(920250011);
            string msg = LocalizationUtil.GetMent(920850002) + " " + name + " " + unEquipMent + petInfo._petLevel; // 해제하시겠습니까?
            
            SystemPopupInfo systemPopupInfo = new SystemPopupInfo(
                LocalizationUtil.GetName(920850002),
                msg,
                () =>
                {
                    // The slot's code is read when the user confirms, not when the popup opens.
                    ProtocolManager.Instance.petProtocol.RequestPetUnEquip(_equipedSlots[index]._petCode, delegate(bool isSuccess)
                    {
                        if (isSuccess)
                        {
                            UISystemFadeOutPopUp.Confirm(920222509);
                        }
                    });
                },
                null,
                UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel);
            UISystemPopUp.Show(systemPopupInfo, false);
        }
    }

    #region Refresh Function
    /// <summary>
    /// If no pet is current, it tries equip slot 0, then slot 1, then the first owned pet, then the
    /// first list code with seq 0. After that it clears every equip icon and repaints them from the
    /// equipped pets.
    /// </summary>
    public void RefreshCurPet()
    {
        if (_curPetSeq == 0 && _curPetCode == 0)
        {
            PetInfo equipedPet = SingletonGameObjectBase<PetManager>.Instance.GetEquipPet(0);
            if (equipedPet == null)
            {
                equipedPet = SingletonGameObjectBase<PetManager>.Instance.GetEquipPet(1);
            }

            if (equipedPet != null)
            {
                _curPetSeq = equipedPet._petSeq;
                _curPetCode = equipedPet._petCode;
            }
            else
            {
                List<PetInfo> petList = SingletonGameObjectBase<PetManager>.Instance.GetPetList();
                if (petList != null && petList.Count > 0)
                {
                    _curPetSeq = petList[0]._petSeq;
                    _curPetCode = petList[0]._petCode;
                }
                else
                {
                    _curPetSeq = 0;
                    _curPetCode = _petCodeList[0];
                }
            }
        }
        
        for (int i = 0; i < PetManager.MaxEquipSlotCount; i++)
        {
            _equipedSlots[i].SetPetImageActivate(false);
        }

        List<PetInfo> equipedPets = SingletonGameObjectBase<PetManager>.Instance.GetEquipedPets();
        for (int i = 0; i < equipedPets.Count; i++)
        {
            PetInfo petInfo = equipedPets[i];
            if (petInfo == null || petInfo._petCode <= 0)
            {
                continue;
            }
            
            // Pets whose slot index is outside the slot array are skipped instead of being drawn.
            if(petInfo.PetEquipSlot < 0 || _equipedSlots.Length <= petInfo.PetEquipSlot)
            {
                continue;
            }
                
            int petIconImg = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(petInfo._petCode, "icon_equipslot");

            _equipedSlots[petInfo.PetEquipSlot].SetPetImageActivate(true);
            _equipedSlots[petInfo.PetEquipSlot]._petCode = petInfo._petCode;
            ChangeSimpleSprite(_equipedSlots[petInfo.PetEquipSlot]._imgPet, petIconImg, 78, 78);
        }
    }

    /// <summary>
    /// Rebuilds _petList from PetManager and merges each owned pet into _petCodeList by
    /// original_pet_code. Unlocked pets (grade above 0 or any pieces) replace their line's entry;
    /// locked ones are appended. Example: entry B whose line has an owned grade 2 pet E becomes E.
    /// </summary>
    public void RefreshPetList()
    {
        if (_petList.Count > 0)
        {
            _petList.Clear();
        }
        
        var infos = SingletonGameObjectBase<PetManager>.Instance.GetPetList();
        for (int i = 0; i < infos.Count; ++i)
        {
            
            _petList.Add(infos[i]);
            
            int index = _petCodeList.FindIndex(p => (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(p, "original_pet_code") == (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(infos[i]._petCode, "original_pet_code"));
            // Owned pets whose line was filtered out of the list, for example by use_able, are
            // kept in _petList but not shown.
            if(index < 0)
            {
                continue;
            }

            bool isUnLock = infos[i]._petGrade > 0 || infos[i]._petPieceCount > 0;
            if(!isUnLock)
            {
                _petCodeList.Add(infos[i]._petCode);
            }
            else
            {
                _petCodeList[index] = infos[i]._petCode;
            }            
        }
    }

    /// <summary>
    /// Copies code, level and piece count into each list item whose seq matches an owned pet, then
    /// has every item redraw. Items with seq 0 only match pets whose seq is also 0.
    /// </summary>
    public void RefreshSlotFormPetList()
    {
        for (int i = 0; i < _scrList.Count; ++i)
        {
            var item = _scrList.GetItem(i).gameObject;
            if (item != null)
            {
                UIPetInfoSlotRoot slot = item.GetComponent<UIPetInfoSlotRoot>();
                if (slot != null)
                {
                    for (int j = 0; j < _petList.Count; j++)
                    {
                        if (slot._itemSlot._petSeq == _petList[j]._petSeq)
                        {
                            slot._itemSlot._petSeq = _petList[j]._petSeq;
                            slot._itemSlot._petCode = _petList[j]._petCode;
                            slot._itemSlot._petLv = _petList[j]._petLevel;
                            slot._itemSlot._petPieceCount = _petList[j]._petPieceCount;
                        }
                    }
                    
                    slot._itemSlot.Refresh();
                }
            }
        }
    }

    /// <summary>
    /// With no current pet it takes the first list item's data. Otherwise it re-resolves the pet by
    /// seq and then by code, and sets the state from the grade. It always finishes with isDirect
    /// true, so the redraw happens even when the code is unchanged.
    /// </summary>
    public void RefreshSetSelectPet()
    {
        if (_curPetSeq == 0 && _curPetCode == 0) // 슬롯에 Seq.Code
        {
            UIPetInfoSlotRoot item = _scrList.GetItem(0).gameObject.GetComponent<UIPetInfoSlotRoot>();
            _curPetSeq = item._itemSlot._petSeq;
            _curPetCode = item._itemSlot._petCode;
            _curPetLv = item._itemSlot._petLv;
            _curPetState = item._itemSlot._curPetState;
        }
        else
        {
            PetInfo petByPetSeq = SingletonGameObjectBase<PetManager>.Instance.GetPet(_curPetSeq);
            if (petByPetSeq == null)
            {
                petByPetSeq = SingletonGameObjectBase<PetManager>.Instance.FindPet(_curPetCode);
            }

            if (petByPetSeq != null)
            {
                _curPetSeq = petByPetSeq._petSeq;
                _curPetCode = petByPetSeq._petCode;
                _curPetLv = petByPetSeq._petLevel;
                _curPetState = petByPetSeq._petGrade > 0 ? enumPetState.ReinforceEnable : enumPetState.SummonDisable;
            }
        }

        SetSelectedPet(_curPetSeq, _curPetCode, _curPetLv, _curPetState, true);
    }

    /// <summary>
    /// Radio buttons are set only when isSetRadioBtnValue is true, as in SelectPet. A tab click has
    /// already changed the radio selection itself.
    /// </summary>
    private void SetTapInfo(enumPetTap tap, bool isSetRadioBtnValue = false)
    {
        _curPetTap = tap;
        
        switch (tap)
        {
            case enumPetTap.Skill:
                _tapSkillContainer.gameObject.SetActive(true);
                _tapStatContainer.gameObject.SetActive(false);
                _tapEvolveContainer.gameObject.SetActive(false);
                RefreshPetSkillInfo();

                if (isSetRadioBtnValue)
                {
                    _tapSkill.SetButtonSelected(true);
                    _tapStat.SetButtonSelected(false);
                    _tapEvolve.SetButtonSelected(false);
                }
                break;
            case enumPetTap.Stat:
                _tapSkillContainer.gameObject.SetActive(false);
                _tapStatContainer.gameObject.SetActive(true);
                _tapEvolveContainer.gameObject.SetActive(false);
                RefreshPetStatInfo();

                if (isSetRadioBtnValue)
                {
                    _tapSkill.SetButtonSelected(false);
                    _tapStat.SetButtonSelected(true);
                    _tapEvolve.SetButtonSelected(false);
                }
                break;
            case enumPetTap.Evolve:
                _tapSkillContainer.gameObject.SetActive(false);
                _tapStatContainer.gameObject.SetActive(false);
                _tapEvolveContainer.gameObject.SetActive(true);
                RefreshPetEvolveInfo();
                
                if (isSetRadioBtnValue)
                {
                    _tapSkill.SetButtonSelected(false);
                    _tapStat.SetButtonSelected(false);
                    _tapEvolve.SetButtonSelected(true);
                }
                break;
        }
    }

    /// <summary>
    /// A single slot click moves only the select frame and the text. All also reloads every icon
    /// and lock, selecting the active slot and the first passive.
    /// </summary>
    public void RefreshPetSkillInfo(enumPetSkillSlot slotType = enumPetSkillSlot.All)
    {
        switch (slotType)
        {
            case enumPetSkillSlot.Active:
                _activeSkillSlot._imgSelect.gameObject.SetActive(true);
                _buffSkillSlot._imgSelect.gameObject.SetActive(false);
                SetActiveSkillInfo();
                break;
            case enumPetSkillSlot.Buff:
                _activeSkillSlot._imgSelect.gameObject.SetActive(false);
                _buffSkillSlot._imgSelect.gameObject.SetActive(true);
                SetBuffSkillInfo();
                break;
            case enumPetSkillSlot.Passive_1:
            case enumPetSkillSlot.Passive_2:
            case enumPetSkillSlot.Passive_3:
                for (int i = 0; i < PetManager.MaxPassiveCount; ++i)
                {
                    // (int)slotType is 0..2 here, so only the clicked passive keeps its select
                    // frame.
                    _passiveSkillSlot[i]._imgSelect.gameObject.SetActive((int)slotType == i);
                    SetPassiveSkillInfo((int)slotType);
                }
                break;
            case enumPetSkillSlot.All:
                _activeSkillSlot._imgSelect.gameObject.SetActive(true);
                _buffSkillSlot._imgSelect.gameObject.SetActive(false);

                SetActiveSkillIcons();
                SetActiveSkillInfo();
                
                for (int i = 0; i < PetManager.MaxPassiveCount; ++i)
                {
                    _passiveSkillSlot[i]._imgSelect.gameObject.SetActive(i == 0);
                }
                
                SetPassiveSkillIcons();
                SetPassiveSkillInfo();    
                break;
        }
    }

    public void RefreshPetStatInfo()
    {
        // The pet counts as at the level cap when its level reaches the hero's normal level.
        // Example: pet 30, hero 30 gives true, so the exp bar is hidden and level-up requests are
        // refused. This must run before SetPetStatTapTexts reads the flag.
        if (_curPetLv >= SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.GetLevel(LevelType.Normal))
        {
            isPetMaxLevel = true;
        }
        else
        {
            isPetMaxLevel = false;
        }

        SetPetValidateUsePotion();
        SetPetStatTapTexts();
        SetPetStatInfo();
    }

    public void RefreshPetEvolveInfo()
    {
        SetPetEvolveInfo();
        SetPetEvolveMaterialInfo();
    }
    #endregion

    #region < OnClick Event >
    public void SelectItem()
    {
        SetToolTip(_curMaterialCode);
    }

    public void SetToolTip(int itemCode)
    {
        
    }

    public void CloseToolTip()
    {
        
    }
    #endregion
    #region Set Function

    public void SetPetName()
    {
        _txtName.Text = LocalizationUtil.FindName(_curPetCode); 
        // The level text comes from _curPetLv, which RefreshSetSelectPet takes from the owned pet.
        _txtLevel.Text = string.Format("Lv.{0}",_curPetLv); 

        PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.GetPet(_curPetSeq);
        if (petInfo == null)
        {
            return;
        }
        // Frame index is the pet type minus 1. Unowned pets return first, which leaves the
        // previous icon frame in place.
        _imgPetTypeIcon.SetFrame((int)petInfo._petType - 1);
    }
    #region Use Active Skill

    /// <summary>
    /// The buff slot unlocks only when the owned pet's grade is above 3. Otherwise it is locked and
    /// shows 4 stars.
    /// </summary>
    public void SetActiveSkillIcons()
    {
        int actionCode = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "active_skill_code");
        int skillIcon = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(actionCode, "icon_img");
        ChangeSimpleSprite(_activeSkillSlot._imgSkill, skillIcon, 70, 70);

        int buffCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "buff_skill_code");
        int buffIcon = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCode, "icon_img");
        ChangeSimpleSprite(_buffSkillSlot._imgSkill, buffIcon, 70, 70);

        PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.FindPet(_curPetCode);
        if (petInfo == null)
        {
            _buffSkillSlot.SetLock(true);
            _buffSkillSlot.SetPetGrade(4);
        }
        else if (petInfo._petGrade > 3)
        {
            _buffSkillSlot.SetLock(false);
        }
        else
        {
            _buffSkillSlot.SetLock(true);
            _buffSkillSlot.SetPetGrade(4);
        }
    }

    public void SetActiveSkillInfo()
    {
        StringBuilder sb = new StringBuilder();
        int actionCode = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "active_skill_code");
        sb.Append(LocalizationUtil.FindName(actionCode));
        _txtActiveSkillName.Text = sb.ToString();

        sb.Length = 0;
        sb.Append(LocalizationUtil.FindDescription(actionCode));
        _txtActiveSkillDesc.Text = sb.ToString();
        sb.Length = 0;
    }

    /// <summary>
    /// Shares the active skill name and description texts, so choosing the buff slot replaces the
    /// active skill's text.
    /// </summary>
    public void SetBuffSkillInfo()
    {
        StringBuilder sb = new StringBuilder();
        int actionCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "buff_skill_code");
        sb.Append(LocalizationUtil.FindName(actionCode));
        _txtActiveSkillName.Text = sb.ToString();

        sb.Length = 0;
        sb.Append(LocalizationUtil.FindDescription(actionCode));
        _txtActiveSkillDesc.Text = sb.ToString();
        sb.Length = 0;
    }
    #endregion


    #region Use Passive Skill
    /// <summary>
    /// Icons come from icon_passive1_key upward. Every slot but the last is always unlocked; the
    /// last unlocks only at an owned grade above 4, otherwise it is locked and shows 5 stars.
    /// </summary>
    public void SetPassiveSkillIcons()
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < PetManager.MaxPassiveCount; ++i)
        {
            int iconImg = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, sb.Concat("icon_passive", i + 1, "_key"));
            ChangeSimpleSprite(_passiveSkillSlot[i]._imgSkill, iconImg, 70, 70);
            if(i < (PetManager.MaxPassiveCount - 1))
            {
                _passiveSkillSlot[i].SetLock(false);
            }
            else
            {
                PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.FindPet(_curPetCode);
                if (petInfo == null)
                {
                    _passiveSkillSlot[i].SetLock(true);
                    // The i == 2 check limits star drawing to the slot that InitPetGrade gave
                    // stars.
                    if (i == 2)
                    {
                        _passiveSkillSlot[i].SetPetGrade(5);
                    }
                }
                else if (petInfo._petGrade > 4)
                {
                    _passiveSkillSlot[i].SetLock(false);
                }
                else
                {
                    _passiveSkillSlot[i].SetLock(true);
                    if (i == 2)
                    {
                        _passiveSkillSlot[i].SetPetGrade(5);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads the passiveN_code for the index. An unowned pet is replaced by a temporary PetInfo
    /// with seq 0, so values can still be shown. Opening a passive always hides the passive-up
    /// effect.
    /// </summary>
    public void SetPassiveSkillInfo(int passiveIndex = 0)
    {
        DisplayPassiveUpEffect(false);
        
        StringBuilder sb = new StringBuilder();
        int passiveCode =
            (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, sb.Concat("passive", passiveIndex + 1, "_code"));

        PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.FindPet(_curPetCode);
        if(petInfo == null)
        {
            petInfo = new PetInfo(0, _curPetCode, false, 0);
        }

        sb.Append(LocalizationUtil.FindName(passiveCode));
        _txtPassiveSkillName.Text = sb.ToString();

        sb.Length = 0;
        // The pet's value is wrapped in red, then the color is switched back, and the result is
        // handed with the description to StringReplace, whose _NewText is what gets shown.
        sb.Append("[#FF0000]");
        sb.Append(petInfo.GetPassiveValueWithIndex(passiveIndex));
        sb.Append("[#FEC377]");
        StringReplace replace = new StringReplace(LocalizationUtil.FindDescription(passiveCode), sb.ToString());
        
        // A code of 0 means the table has no passive at this index, so placeholder text is shown
        // instead.
        if (passiveCode != 0)
        {
            _txtPassiveSkillDesc.Text = replace._NewText;
        }
        else
        {
            _txtPassiveSkillDesc.Text = "Description is NULL";
        }
        
        sb.Length = 0;
    }

    /// <summary>
    /// Does nothing for unregistered pets; in that case _isClickEquip keeps its old value. False
    /// clears every highlight. True highlights only the slots whose level threshold the hero has
    /// reached, and SetSelectImgActive also keeps locked slots dark.
    /// </summary>
    public void SetEquipBtn(bool isEquipClicked = false)
    {
        //펫이 있어야만 슬롯을 클릭할 수 있도록.
        if (_curPetState == enumPetState.SummonDisable || _curPetState == enumPetState.SummonEnable)
        {
            return;
        }
        
        _isClickEquip = isEquipClicked;
        if (!isEquipClicked)
        {
            for (int i = 0; i < PetManager.MaxEquipSlotCount; ++i)
            {
                _equipedSlots[i].SetSelectImgActive(false);
            }
        }
        else
        {
            for (int i = 0; i < PetManager.MaxEquipSlotCount; ++i)
            {
                int data = (int)(float) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800204022 + i, "value");

                // unlockSlot is true when the hero is below the slot's level threshold, and that
                // case gets no highlight.
                bool unlockSlot = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel < data;
                if (unlockSlot)
                {
                    _equipedSlots[i].SetSelectImgActive(false);
                }
                else
                {
                    _equipedSlots[i].SetSelectImgActive(true);
                }
            }
        }
    }

    /// <summary>
    /// For registered pets it refreshes every slot count and finds the first slot that shows a
    /// selection. Such a slot keeps its selection only while it still has items. Example: slot 1
    /// selected with 0 items gives -1, so every selection clears and the level-up button is
    /// disabled.
    /// </summary>
    private void SetPetValidateUsePotion()
    {
        bool isActive = false;
        if (_curPetState == enumPetState.SummonDisable || _curPetState == enumPetState.SummonEnable)
        {
            isActive = false;
        }
        else
        {
            isActive = true;
        }

        SetExpItemSlotActive(isActive);
        SetLevelUpButtonActive(isActive);

        if (isActive)
        {
            bool isExistMat = false;
            int selectMatIndex = -1;
            
            for (int i = 0; i < _btnExpItemSlot.Length; i++)
            {
                _btnExpItemSlot[i].SetItemCount();

                if (!isExistMat)
                {
                    if (_btnExpItemSlot[i].IsSelected)
                    {
                        //아이템이 없을시에도 선택 여부에 따라 설정된다.
                        //아이템이 있으면 맞춰주고 없으면 ExpItemSlot 클래스에서 Selected 풀어준다.
                        if (_btnExpItemSlot[i]._GetItemCount > 0)
                        {
                            selectMatIndex = i;
                        }
                        else
                        {
                            selectMatIndex = -1;
                        }

                        isExistMat = true;
                    }
                }
            }

            SetExpItemSlotState(selectMatIndex);
            SetLevelUpButtonState(selectMatIndex > -1 ? true : false);
        }
    }

    private void SetPetStatTapTexts()
    {
        StringBuilder sb = new StringBuilder();
        int tmpExp = 0; // 딕셔너리에 없으면 펫을 보유하고 있지 않는 것이므로, 0 Exp 고정
        
        PetInfo pet = SingletonGameObjectBase<PetManager>.Instance.GetPet(_curPetSeq);
        if (pet != null)
        {
            tmpExp = pet.PetExp;
        }
        
        // Level, current exp and exp to the next level all come from the pet's total exp, which is
        // 0 for unowned pets.
        _txtPetLevel.Text = sb.Concat(LocalizationUtil.GetMent(920250011), SingletonGameObjectBase<PetManager>.Instance.GetPetLevelFromExp(tmpExp)); // "레벨 "
        
        int exp = SingletonGameObjectBase<PetManager>.Instance.GetPetCurExpFromTotalExp(tmpExp);
        int expNext = SingletonGameObjectBase<PetManager>.Instance.GetPetExpForNextLevelFromExp(tmpExp);
        int myLv = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.GetLevel(LevelType.Normal);
        int petLv = SingletonGameObjectBase<PetManager>.Instance.GetPetLevelFromExp(tmpExp);

        // Fill ratio is current over next-level exp. Example: 30 / 120 fills 0.25 and reads
        // "30/120".
        _imgPetExpProgress.Value = (float) exp / (float) expNext;
        _imgPetExpProgress.spriteText.Text = sb.Concat(exp, "/", expNext);
        _imgPetExpProgress.gameObject.SetActive(!isPetMaxLevel);

        bool IsDisable = _curPetState == enumPetState.SummonDisable || _curPetState == enumPetState.SummonEnable;
        _txtNotSummonPet.gameObject.SetActive(IsDisable);
        if(IsDisable)
        {
            _txtNotSummonPet.Text = sb.Concat("[#FF0000]", LocalizationUtil.GetMent(920222035)); // "펫을 등록해주세요."
        }
    }

    /// <summary>
    /// Current stats come from GetPetX(), next-level stats from GetPetX(true). Next values show MAX
    /// once the level reaches the value in data row 800402001, and otherwise show green when higher
    /// than the current value and white when not.
    /// </summary>
    private void SetPetStatInfo()
    {
        PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.FindPet(_curPetCode);
        if(petInfo == null)
        {
            petInfo = new PetInfo(0, _curPetCode, false, 0);
        }
        //기본 능력치
        int curStatAtk = petInfo.GetPetAtk();
        int curStatDef = petInfo.GetPetDef();
        int curStatHealth = petInfo.GetPetHealth();
        int curStatMana = petInfo.GetPetMana();
        
        int nextStatAtk = petInfo.GetPetAtk(true);
        int nextStatDef = petInfo.GetPetDef(true);
        int nextStatHealth = petInfo.GetPetHealth(true);
        int nextStatMana = petInfo.GetPetMana(true);
        
        _txtStatAtk.Text = curStatAtk.ToString();
        _txtStatDef.Text = curStatDef.ToString();
        _txtStatHealth.Text = curStatHealth.ToString();
        _txtStatMana.Text = curStatMana.ToString();

        StringBuilder sb = new StringBuilder();
        if (petInfo._petLevel >= (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800402001, "value"))
        {
            _txtNextStatAtk.Text = string.Format("[#ED1C24]{0}",LocalizationUtil.GetMent(920201002)); //MAX
            _txtNextStatDef.Text = string.Format("[#ED1C24]{0}",LocalizationUtil.GetMent(920201002)); //MAX
            _txtNextStatHealth.Text = string.Format("[#ED1C24]{0}",LocalizationUtil.GetMent(920201002)); //MAX
            _txtNextStatMana.Text = string.Format("[#ED1C24]{0}",LocalizationUtil.GetMent(920201002)); //MAX
        }
        else
        {
            _txtNextStatAtk.Text = nextStatAtk > curStatAtk ? sb.Concat("[#00FF3D]", nextStatAtk) : sb.Concat("[#FFFFFF]", nextStatAtk);
        
            sb.Length = 0;
            _txtNextStatDef.Text = nextStatDef > curStatDef ? sb.Concat("[#00FF3D]", nextStatDef) : sb.Concat("[#FFFFFF]", nextStatDef);
        
            sb.Length = 0;
            _txtNextStatHealth.Text = nextStatHealth > curStatHealth ? sb.Concat("[#00FF3D]", nextStatHealth) : sb.Concat("[#FFFFFF]", nextStatHealth);
        
            sb.Length = 0;
            _txtNextStatMana.Text = nextStatMana > curStatMana ? sb.Concat("[#00FF3D]", nextStatMana) : sb.Concat("[#FFFFFF]", nextStatMana);
        
            sb.Length = 0;            
        }
        //변환 스탯
        int curConvAtk = petInfo.GetPetConversion();
        _txtConvAtk.Text = curConvAtk.ToString() + "%";
        _txtConvDef.Text = curConvAtk.ToString() + "%";
        _txtConvHealth.Text = curConvAtk.ToString() + "%";
        _txtConvMana.Text = curConvAtk.ToString() + "%";

        int nextConvAtk = petInfo.GetPetConversion(true);
        string nextConvValue;
        // Grade 5 or more shows MAX for the next conversion value, whatever GetPetConversion(true)
        // returns.
        if (petInfo._petGrade >= 5)
        {
            nextConvValue = string.Format("[#ED1C24]{0}",LocalizationUtil.GetMent(920201002)); //MAX
        }
        else
        {
            nextConvValue = nextConvAtk > curConvAtk ? sb.Concat("[#00FF3D]",nextConvAtk,"%") : sb.Concat("[#FFFFFF]",nextConvAtk,"%");    
        }

        _txtNextConvAtk.Text = nextConvValue;
        _txtNextConvDef.Text = nextConvValue;
        _txtNextConvHealth.Text = nextConvValue;
        _txtNextConvMana.Text = nextConvValue;
    }

    /// <summary>
    /// Each skill line is the skill name, a line break, then a green note. evolve_pet_code 0
    /// switches to a final-stage layout with one centred icon, the max-evolve text, and no price
    /// panel.
    /// </summary>
    private void SetPetEvolveInfo()
    {
        StringBuilder sb = new StringBuilder();
        const string matchColor = "[#19FF11]";
        _txtPetInfoTitle.Text = LocalizationUtil.FindName(_curPetCode);
       
        int actionCode = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "active_skill_code");
        _txtActiveSkill.Text = sb.Concat(LocalizationUtil.FindName(actionCode), "\r\n", matchColor, LocalizationUtil.GetMent(920222027));
       
        actionCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "buff_skill_code");
        _txtBuffSkill.Text = sb.Concat(LocalizationUtil.FindName(actionCode), "\r\n", matchColor, LocalizationUtil.GetMent(920222028));
        
        actionCode = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "passive1_code");
        _txtPassiveSkill_1.Text = sb.Concat(LocalizationUtil.FindName(actionCode), "\r\n", matchColor,  LocalizationUtil.GetMent(920222029));

        actionCode = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "passive2_code");
        _txtPassiveSkill_2.Text = sb.Concat(LocalizationUtil.FindName(actionCode), "\r\n", matchColor,  LocalizationUtil.GetMent(920222029));

        actionCode = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "passive3_code");
        _txtPassiveSkill_3.Text = sb.Concat(LocalizationUtil.FindName(actionCode), "\r\n", matchColor,  LocalizationUtil.GetMent(920222029));
        
        int evolveCode = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "evolve_pet_code");
        if (evolveCode == 0) // 다음 진화코드가 없을 경우
        {
            _nextPetIcon.gameObject.SetActive(false);
            _imgNext.gameObject.SetActive(false);
            _prevPetIcon.transform.localPosition = new Vector3(0f, 60f, -10f);
            _prevPetIcon.SetData(_curPetSeq, _curPetCode, false, false, false);
            _txtMaxEvolveDesc.gameObject.SetActive(true);
            _txtMaxEvolveDesc.Text = LocalizationUtil.GetMent(920222035);
            _txtGoldValue.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            _nextPetIcon.gameObject.SetActive(true);
            _imgNext.gameObject.SetActive(true);
            _prevPetIcon.transform.localPosition = new Vector3(-85f, 80f, -10f);
            _nextPetIcon.transform.localPosition = new Vector3(85f, 80f, -10f);
            _prevPetIcon.SetData(_curPetSeq, _curPetCode, false, false, false);
            _nextPetIcon.SetData(_curPetSeq, evolveCode, false, false, false);
            _txtMaxEvolveDesc.gameObject.SetActive(false);
            _txtGoldValue.transform.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Builds new material widgets for all three rows on every call and hides rows whose item code
    /// is 0. The gold price is shown unless it is 0; then the hero coin price is used and the icon
    /// moves to frame 1.
    /// </summary>
    private void SetPetEvolveMaterialInfo()
    {
        StringBuilder sb = new StringBuilder();
        _txtPetEvolveMatTitle.Text = LocalizationUtil.GetMent(920222025);
        
        for (int i = 0; i < MaxEvolveMaterialCount; i++)
        {
            int itemCode = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, sb.Concat("evolve_material_item", i + 1, "_code"));
            int needCount = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, sb.Concat("evolve_material_item", i + 1, "_count"));

            Transform tr = FindChildComponent<Transform>(_tapEvolveContainer, "_bgPetEvolveMat");
            _evolveMatIcon[i] = new PetEvolveMaterial();
            _evolveMatIcon[i].Init(tr, this, i, itemCode);
            
            if (itemCode == 0)
            {
                _evolveMatIcon[i].SetObjectActivate(false);
            }
            else
            {
                _evolveMatIcon[i].SetData(itemCode, needCount);
            }
        }

        _btnEvolve.gameObject.SetActive(true);
        _imgGoldIcon.SetFrame(0);
        int haveGold = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value;
        int needGold = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "evolve_price_gold");
        
        if (needGold == 0)
        {
            haveGold = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._HeroCoin._Value;
            needGold = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "evolve_price_herocoin");
            _imgGoldIcon.SetFrame(1);
        }
        
        // Green when the balance covers the price, red otherwise. Example: 800 against 1000 reads
        // red "800", then white " / 1000".
        _txtGoldValue.Text = haveGold >= needGold ? sb.Concat("[#00FF3D]", haveGold, "[#FFFFFF] / ", needGold) : sb.Concat("[#FF0000]", haveGold, "[#FFFFFF] / ", needGold);

        PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.FindPet(_curPetCode);
        // The evolve button is disabled for unowned or grade-0 pets and for rank 10. Otherwise it
        // follows IsEvolveEnable(true).
        if (petInfo == null || petInfo._petGrade == 0)
        {
            _btnEvolve.controlIsEnabled = false;
            _btnEvolve.spriteText.Text = sb.Concat("[#FF0000]",LocalizationUtil.GetMent(920222034));
        }
        else if(petInfo._petRank == 10)
        {
            _btnEvolve.controlIsEnabled = false;
            _btnEvolve.spriteText.Text = sb.Concat("[#FFFFFF]",LocalizationUtil.GetMent(920222033));
        }
        else
        {
            _btnEvolve.controlIsEnabled = petInfo.IsEvolveEnable(true);
            _btnEvolve.spriteText.Text = sb.Concat("[#FFFFFF]",LocalizationUtil.GetMent(920222026));
        }
    }
    #endregion
    #endregion
    #region Toggle / UI Effect Function
    public void DisplayLevelUpEffect(bool isLevelUp)
    {
        if (isLevelUp)
        {
            CreateAndPlayLevelUpEffect();
        }
    }
    /// <summary>
    /// Both stat effects are created once, under the stat and conversion panels, and replayed on
    /// later level-ups.
    /// </summary>
    protected void CreateAndPlayLevelUpEffect()
    {
        if (_UIParticleControllerStat == null)
        {
            // Stat
            _UIParticleControllerStat = CreateChild<UIParticleController>(_trStatInfo, 567745, "UI_Effect_Pet_Up", new Vector3(0, -11.8f, -50));
        }
        _UIParticleControllerStat.Play();
        
        if (_UIParticleControllerConv == null)
        {
            // Conv
            _UIParticleControllerConv = CreateChild<UIParticleController>(_trConvInfo, 567745, "UI_Effect_Pet_Up", new Vector3(0, -11.8f, -50));
        }
        _UIParticleControllerConv.Play();
        
        UISystemFadeOutPopUp.Confirm(920222505);//"스탯이 상승하였습니다."
        PlayUISound(UIConstants.UISound.effect_ing);
    }

    protected void DisplayPassiveUpEffect(bool isShow)
    {
        if (isShow)
        {
            if (_particle_passiveUp == null)
            {
                CreatePassiveUpEffect();
            }

            _particle_passiveUp.gameObject.SetActive(isShow);
            _particle_passiveUp.Play();
            PlayUISound(UIConstants.UISound.effect_ing);
        }
        else
        {
            // Hiding only touches an effect that already exists, so calling with false first does
            // nothing.
            if (_particle_passiveUp != null)
            {
                _particle_passiveUp.gameObject.SetActive(isShow);
                
            }
        }
    }

    protected void CreatePassiveUpEffect()
    {
        if (_particle_passiveUp == null)
        {
        }
    }
    #endregion
    /// <summary>
    /// The code's position in _petCodeList is used as the scroll item index. Codes not in the list
    /// are ignored; the pet is selected, the tab is opened with its radio synced, and the list
    /// scrolls to the item.
    /// </summary>
    public void SelectPet(int petCode, enumPetTap selectTab)
    {
        int index = _petCodeList.IndexOf(petCode);
        if (index == -1)
        {
            return;
        }
        UIPetInfoSlotRoot slot = _scrList.GetItem(index).gameObject.GetComponent<UIPetInfoSlotRoot>();
        if (slot == null || slot._itemSlot == null)
        {
            return;
        }
        CallSetSelectedPet(slot._itemSlot._petSeq, slot._itemSlot._petCode, slot._itemSlot._petLv, slot._itemSlot._curPetState);
        SetTapInfo(selectTab, true);
        ExtensionMethods.ScrollList_ScrollYAxis(_scrList, index);
    }
    /// <summary>
    /// Command wrapper whose execute calls the window's SelectItem.
    /// </summary>
    private class CmdPetInfoSelectItem : CommandPattern
    {
        private UIPetInfo _wnd;

        public CmdPetInfoSelectItem(UIPetInfo wnd)
        {
            _wnd = wnd;
        }

        public override void execute()
        {
            _wnd.SelectItem();
        }
    }

    private class EquipedSlot
    {
        private int _index;
        public int _petCode;
        
        public UIButton _btnSlot;
        public PackedSprite _imgBg;
        public SimpleSprite _imgPet;
        public PackedSprite _imgSelect;
        public PackedSprite _imgLock;
        public SpriteText _txtLockLv;
        public ParticleSystem _particle;
        
        public int GetIndex
        {
            get { return _index; }
            private set { }
        }



        public void Init(int index, Transform parent)
        {
            _index = index;

            // The slot button is found by "_equipedSlot" plus the index, and its clicks go to
            // OnClickPetEquipSlot.
            _btnSlot = UIContainerRoot.AddInputDelegate<UIButton>(parent.transform, "_equipedSlot" + index, OnClickPetEquipSlot);

            _imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlot.transform, "_imgBg");
            _imgPet = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgBg.transform, "_imgPet");
            _imgSelect = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform, "_imgSelect");
            _imgLock = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform, "_imgLock");
            _txtLockLv = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform, "_txtLockLv");
            
            _particle = UIContainerRoot.FindChildComponent<ParticleSystem>(_btnSlot.transform, "UISlotGuideArrow");
            
            SetSelectImgActive(false);
            SetPetImageActivate(false);
        }

        /// <summary>
        /// A level of -1 leaves the lock text empty. Example: level 20 shows the level text
        /// followed by "20".
        /// </summary>
        public void SetLock(bool isLock, int level = -1)
        {
            if (isLock)
            {
                _imgLock.gameObject.SetActive(true);
                _txtLockLv.gameObject.SetActive(true);
                _txtLockLv.Text = level == -1 ? string.Empty : LocalizationUtil.GetMent(920250011) + level;
            }
            else
            {
                _imgLock.gameObject.SetActive(false);
                _txtLockLv.gameObject.SetActive(false);
            }
        }
        
        /// <summary>
        /// Turning the image off also clears _petCode, which is how a slot becomes empty for
        /// OnClickPetEquipButton.
        /// </summary>
        public void SetPetImageActivate(bool active)
        {
            _imgPet.gameObject.SetActive(active);

            if (!active)
            {
                _petCode = 0;
            }
        }
        /// <summary>
        /// A visible lock image forces the highlight and guide arrow off, even when true is asked
        /// for.
        /// </summary>
        public void SetSelectImgActive(bool b)
        {
            //잠겨져 있으면 장치 슬롯 항상 X
            if (b)
            {
                b = !_imgLock.gameObject.activeSelf;
            }
            
            _imgSelect.gameObject.SetActive(b);
            _particle.gameObject.SetActive(b);
        }

        public void SetSlotButtonState(bool isActive)
        {
            _btnSlot.controlIsEnabled = isActive;
        }

        /// <summary>
        /// Finds the window by its default name and hands it this slot's index.
        /// </summary>
        private void OnClickPetEquipSlot(ref POINTER_INFO ptr)
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
            {
                UIPetInfo ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPetInfo.GetDefaultName()) as UIPetInfo;
                ui.OnClickPetEquipButton(_index);
            }
        }
    }
    
    public class SkillSlot
    {
        public enumPetSkillSlot _slotType;
        public UIButton _btnSlot;
        public SimpleSprite _imgSkill;
        public PackedSprite _imgSelect;
        public PackedSprite _imgLock;
        public PackedSprite[] _imgPetGrade;

        /// <summary>
        /// With bAddBtnDelegate false the button still gets a handler, but it ignores clicks.
        /// </summary>
        public void Init(Transform parent, string rootName, enumPetSkillSlot type, bool bAddBtnDelegate = true)
        {
            _slotType = type;
            if (bAddBtnDelegate)
            {
                _btnSlot = SetInputDelegate<UIButton>(parent, rootName, OnClickSkillSlot);
            }
            else
            {
                _btnSlot = SetInputDelegate<UIButton>(parent, rootName, OnClickSkillSlotNull);
            }


            _imgSkill = FindChildComponent<SimpleSprite>(_btnSlot.transform, "_imgSkill");
            _imgSelect = FindChildComponent<PackedSprite>(_imgSkill.transform, "_imgSelect");
            _imgLock = FindChildComponent<PackedSprite>(_imgSkill.transform, "_imgLock");
            
            _imgLock.gameObject.SetActive(false);
            _imgSelect.gameObject.SetActive(false);
        }

        public void SetLock(bool isLock)
        {
            _imgLock.gameObject.SetActive(isLock);
        }

        private void OnClickSkillSlot(ref POINTER_INFO ptr)
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
            {
                UIPetInfo ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPetInfo.GetDefaultName()) as UIPetInfo;

                ui.RefreshPetSkillInfo(_slotType);
            }
        }
        
        private void OnClickSkillSlotNull(ref POINTER_INFO ptr){}

        /// <summary>
        /// Stars are children of the lock image, so they are hidden along with it once the slot
        /// unlocks.
        /// </summary>
        public void InitPetGrade()
        {
            _imgPetGrade = new PackedSprite[5];
            Transform trStarParent = FindChildComponent<Transform>(_imgLock.transform, "_Stars");
            for (int i = 0; i < _imgPetGrade.Length; i++)
            {
                _imgPetGrade[i] = FindChildComponent<PackedSprite>(trStarParent, "_imgPetGrade_" + (i + 1));
            }
        }

        /// <summary>
        /// Shows the first grade stars, so grade N lights N stars. They are spaced width*0.4 - 5
        /// apart with z from -10 downward, then centred. Example with width 30 and grade 4: step 7,
        /// x = 0, 7, 14, 21, half 10.5, ending at -10.5 to 10.5.
        /// </summary>
        public void SetPetGrade(int grade)
        {
            if (_imgPetGrade == null)
            {
                return;
            }
            bool enable = false;
            int maxGrade = grade;
            for (int i = 0; i < _imgPetGrade.Length; i++)
            {
                enable = false;
                if (i < maxGrade)
                {
                    enable = true;
                }

                _imgPetGrade[i].gameObject.SetActive(enable);
            }
            
            int gradeCount = 0;
            float posX = 0f;
            float posZ = -10;
            //배치
            for (int i = 0; i < _imgPetGrade.Length; i++)
            {
                PackedSprite petInfo = _imgPetGrade[i];
                if (petInfo == null)
                {
                    continue;
                }
                if (petInfo.gameObject.activeSelf)
                {
                    //pos x
                    Vector3 trPos = petInfo.transform.localPosition;
                    trPos.x = posX;
                    trPos.z = posZ;
                    petInfo.transform.localPosition = trPos;
                    posX = petInfo.transform.localPosition.x + (petInfo.width*0.4f - 5f);//공백 간격 조정
                    posZ--;
                    gradeCount++;
                }
            }

            if (gradeCount > 1)
            {
                //half
                PackedSprite lastGradeSprite = _imgPetGrade[gradeCount - 1];
                if (lastGradeSprite == null)
                {
                    return;
                }
                float halfPosition = lastGradeSprite.transform.localPosition.x * 0.5f;
                
                for (int i = 0; i < _imgPetGrade.Length; i++)
                {
                    if(!_imgPetGrade[i].gameObject.activeSelf)
                    {
                        continue;
                    }
                    PackedSprite sprite = _imgPetGrade[i];
                    if (sprite == null)
                    {
                        continue;
                    }
                    if (sprite.gameObject.activeSelf)
                    {
                        Vector3 localPos = sprite.transform.localPosition;
                        localPos.x -= halfPosition;
                        sprite.transform.localPosition = localPos;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each slot is tied to item code 100250001 plus its index and caches that item's count for the
    /// window.
    /// </summary>
    private class ExpItemSlot
    {
        public bool IsSelected
        {
            // Selection is read from whether the select frame is shown, so there is no separate
            // flag to keep in step.
            get { return _imgSelect.gameObject.activeSelf;}
            private set { }
        }

        public int _GetItemCount
        {
            get { return _itemCount; }
            private set {  }
        }

        private int _index;
        private int _itemCode;
        private int _itemCount;
        private UIButton _btnSlot;
        private SpriteText _txtItemCount;
        private PackedSprite _imgExpItemAdd;
        private PackedSprite _imgSelect;
        private bool _isPetMaxLevel;

        public void Init(int index, Transform parent, bool isPetMaxLevel)
        {
            _index = index;
            _itemCode = 100250001 + index;
            _isPetMaxLevel = isPetMaxLevel;
            ItemBase itemInfo = ItemManager.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _itemCode);
            if(itemInfo != null)
            {
                _itemCount = itemInfo._Amount;
            }
            else
            {
                _itemCount = 0;
            }
                
            _btnSlot = FindChildComponent<UIButton>(parent.transform, "_btnExpItem_" + (index + 1));
            
            Transform bgExpItem = FindChildComponent<Transform>(_btnSlot.transform, "_bgExpItem");
            _txtItemCount = FindChildComponent<SpriteText>(bgExpItem, "_txtExpItemCount");
            _imgExpItemAdd = FindChildComponent<PackedSprite>(bgExpItem, "_imgExpItemAdd");
            _imgSelect = FindChildComponent<PackedSprite>(bgExpItem, "_imgSelect");

            _btnSlot = SetInputDelegate<UIButton>(parent.transform, "_btnExpItem_" + (index + 1), OnClickItemSlot);
            SetSelectState(false);
        }

        /// <summary>
        /// Re-reads the count from the item store. Above 0 it shows the number; otherwise it shows
        /// the add image.
        /// </summary>
        public void SetItemCount()
        {
            ItemBase itemInfo = ItemManager.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _itemCode);
            if(itemInfo != null)
            {
                _itemCount = itemInfo._Amount;
            }
            else
            {
                _itemCount = 0;
            }

            int count = _itemCount;
            if (count > 0)
            {
                _imgExpItemAdd.gameObject.SetActive(false);
                _txtItemCount.gameObject.SetActive(true);
                _txtItemCount.Text = count.ToString();
            }
            else
            {
                _imgExpItemAdd.gameObject.SetActive(true);
                _txtItemCount.gameObject.SetActive(false);
            }
        }

        public void SetActivate(bool active)
        {
            _btnSlot.gameObject.SetActive(active);
        }

        public void SetSelectState(bool isActive)
        {
            _imgSelect.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Stores this slot's item code and count in PetManager for OnClickPetLevelUp. With items
        /// it becomes the only selected slot; with none it clears every selection and opens the
        /// item source window. The level-up button follows whether items exist.
        /// </summary>
        private void OnClickItemSlot(ref POINTER_INFO ptr)
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
            {
                UIPetInfo ui = SingletonGameObjectBase<UIControlManager>.Instance.
                    GetUIContainerBase(UIPetInfo.GetDefaultName()) as UIPetInfo;

                if (ui == null)
                {
                    return;
                }

                SetItemCount();
                SingletonGameObjectBase<PetManager>.Instance.SetPetLevelUpInfo(new PetManager.PetLevelUpInfo(_itemCode, _itemCount));

                bool selectSlot = _itemCount > 0;
                
                if (selectSlot)
                {
                    ui.SetExpItemSlotState(_index);
                }
                else
                {
                    ui.SetExpItemSlotState(-1);
                    UIMoveDungeon.Create(_itemCode, 920206001);
                }
                
                ui.SetLevelUpButtonState(selectSlot);
            }
        }
    }

    /// <summary>
    /// One column of evolve materials, rebuilt by SetPetEvolveMaterialInfo on each evolve tab
    /// refresh.
    /// </summary>
    private class PetEvolveMaterial
    {
        private UIPetInfo _uiPetInfo;
        private int _itemCode;
        
        private UIButton _btnItem;
        private SimpleSprite _imgItem;
        private PackedSprite _imgNotEnough;
        private SpriteText _txtCount;
    
        public void Init(Transform tr, UIPetInfo ui, int index, int itemCode)
        {
            StringBuilder sb = new StringBuilder();
            _uiPetInfo = ui;
            _itemCode = itemCode;
            _btnItem = FindChildComponent<UIButton>(tr, sb.Concat("_imgMaterialBg_", index + 1));
            _imgItem = FindChildComponent<SimpleSprite>(_btnItem.transform, "_imgMaterialItem");
            _imgNotEnough = FindChildComponent<PackedSprite>(_imgItem.transform, "_imgMatNotEnough");
            _txtCount = FindChildComponent<SpriteText>(_imgItem.transform, "_txtMatCount");

            _btnItem.SetInputDelegate(OnClickMaterial);
        }

        /// <summary>
        /// With enough items the button is disabled and the count is plain. When short, the count
        /// shows red and the button stays enabled, so OnClickMaterial can open the item source
        /// window. Example: 2 held of 5 needed shows a red "2" then " /5".
        /// </summary>
        public void SetData(int itemCode, int needCount)
        {
            if (!_btnItem.gameObject.activeSelf)
            {
                _btnItem.gameObject.SetActive(true);
            }
            _itemCode = itemCode;
            ItemBase findItem = ItemManager.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemCode);
            int skillCount = findItem == null ? 0 : findItem._Amount;

            int itemIconImg = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemCode, "item_img_key");
            _uiPetInfo.ChangeSimpleSprite(_imgItem, itemIconImg, 70, 70);
            
            if (skillCount >= needCount)
            {
                _btnItem.controlIsEnabled = false;
                _imgNotEnough.gameObject.SetActive(false);
                _txtCount.Text = skillCount + "/" + needCount;
            }
            else
            {
                _btnItem.controlIsEnabled = true;
                _imgNotEnough.gameObject.SetActive(true);
                _txtCount.Text = "[#FF0000]" + skillCount + "[#FFFFFF] /" + needCount;
            }
        }

        public void SetObjectActivate(bool active)
        {
            _btnItem.gameObject.SetActive(active);
        }
        
        public void OnClickMaterial(ref POINTER_INFO ptr)
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
            {
                UIMoveDungeon.Create(_itemCode, 920206001);
            }
        }
    }
}
