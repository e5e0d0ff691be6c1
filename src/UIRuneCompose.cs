/*
 * Drives a rune-composition screen with peripheral slots (directions numbered below Center) that
 * hold registered runes, plus a Center slot showing a random preview rune. SetChild caches a
 * parent transform, grade sprite and three slot buttons for every direction by building child
 * names from the direction enum; Setup then fills the texts and opens the container. Runes enter
 * through the two RegisterRune overloads (auto-registration, drag-drop) and leave through the two
 * CloseRune overloads, and each change ends in RefreshRunes, which resyncs slot buttons, grade
 * sprites, rate and price text, inventory outlines and the compose button. The drag methods run in
 * the order DragBegin, then repeated DragUpdate, then DragDrop, sharing the saved callback and the
 * last hit result.
 */
#region namespace
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using Holoville.HOTween.Core;
#endregion

/// <summary>
/// UIRuneCompose UI 컨테이너 클래스 
/// </summary> 
public class UIRuneCompose : UIContainerBase, IRuneDragDropAction
{
    #region define UI
    // child components.
    protected SpriteText _txtTitle;
    protected PackedSprite _imgList;
    protected SpriteText _txtUpgradeProb;
    protected SpriteText _txtUpgradeProbValue;
    protected PackedSprite _imgMagicCircle;
    protected UIButton _btnRandRegistration;
    protected SpriteText _txtRandRegistration;
    protected UIButton _btnCompose;
    protected SpriteText _txtCompose;
    protected SpriteText _txtComposeValue;
    protected PackedSprite _imgNoAddRune;
    protected SpriteText _txtNoAddRune;
    #endregion

    #region variable
    private readonly static string _ComposeSeparator = "_compose";
    /// <summary>
    /// Has a key for every direction including Center, filled once in SetChild; registered UIRune
    /// objects and the center preview are reparented under these transforms.
    /// </summary>
    private Dictionary<RuneConstant.RuneComposeDirection, Transform> _runeParentTable;
    /// <summary>
    /// Grade sprite for each direction, hidden in SetChild and toggled by SetRuneGrade, which plays
    /// animation index rank - 1 when shown.
    /// </summary>
    private Dictionary<RuneConstant.RuneComposeDirection, PackedSprite> _runeSynthesisItemTable;
    /// <summary>
    /// The Plus, Change and Random buttons of each direction's slot; ChangeComposeRuneSlotImg
    /// toggles them.
    /// </summary>
    private Dictionary<RuneConstant.RuneComposeDirection, RuneConstant.RuneComposeSlotInfo> _runeSynthesisSlotTable;
    /// <summary>
    /// Keys exist only for directions numbered below Center, each null until a rune is registered
    /// there. Center has no key, so every ContainsKey check here rejects Center and the Count
    /// sentinel.
    /// </summary>
    private Dictionary<RuneConstant.RuneComposeDirection, UIRune> _runeTable;
    /// <summary>
    /// Preview rune shown in the Center slot, or null when none; CreateNextGradeRune only creates a
    /// new one while this is null.
    /// </summary>
    private UIRune _centerRandomRune;
    /// <summary>
    /// Set by SetUpgradeGold during RefreshRunes and compared with the hero's gold in
    /// OnClickCompose.
    /// </summary>
    private int _price = 0;
    /// <summary>
    /// Result of the latest DragUpdate; DragDrop equips only when this is true.
    /// </summary>
    private bool _isEquipPossible;
    /// <summary>
    /// Callback saved by DragBegin, invoked on each DragUpdate and cleared by DragDrop.
    /// </summary>
    private Action<bool> _response;
    /// <summary>
    /// Scratch list filled and cleared within a single DragUpdate call, one entry per dragged
    /// transform.
    /// </summary>
    private List<bool> _hitSlotList = new List<bool>();
    #endregion

    #region create
    /// <summary>
    /// 컨테이너 이름 가져오기
    /// </summary>
    /// <returns>UI 이름</returns>
    public static string GetDefaultName()
    {
        return "UIRuneCompose";
    }

    /// <summary>
    /// 룬 합치기 UI클래스 인스턴스 생성한다.
    /// </summary>
    public static UIRuneCompose Create()
    {
        UIRuneCompose container = UIContainerBase.Create<UIRuneCompose>(GetDefaultName()
                                                                        , 351171
                                                                        , false
                                                                        , null);
        // Setup must follow creation, because it sets the rune manager state, fills every text and
        // calls Open.
        container.Setup();

        return container;
    }

    /// <summary>
    /// Child UI 컨트롤러 할당.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();

        _txtTitle = FindChildComponent<SpriteText>(transform, "_txtTitle");
        _imgList = FindChildComponent<PackedSprite>(transform, "_imgList");
        // Both probability texts are looked up under _imgList, not the root, so this depends on
        // _imgList being found on the line above.
        _txtUpgradeProb  = FindChildComponent<SpriteText>(_imgList.transform, "_txtUpgradeProb");
        _txtUpgradeProbValue = FindChildComponent<SpriteText>(_imgList.transform, "_txtUpgradeProbValue");
        _imgMagicCircle = FindChildComponent<PackedSprite>(transform, "_imgMagicCircle");
        // AddInputDelegate wires the tap handler and returns the button, whose transform then
        // serves as the parent for the button's label lookup.
        _btnRandRegistration = AddInputDelegate<UIButton>(transform, "_btnRandRegistration", OnClickRandRegistration);
        _txtRandRegistration = FindChildComponent<SpriteText>(_btnRandRegistration.transform, "_txtRandRegistration");
        _btnCompose = AddInputDelegate<UIButton>(transform, "_btnCompose", OnClickCompose);
        _txtCompose = FindChildComponent<SpriteText>(_btnCompose.transform, "_txtCompose");
        _txtComposeValue = FindChildComponent<SpriteText>(_btnCompose.transform, "_txtComposeValue");
        _imgNoAddRune = FindChildComponent<PackedSprite>(transform, "_imgNoAddRune");
        _txtNoAddRune = FindChildComponent<SpriteText>(_imgNoAddRune.transform, "_txtNoAddRune");

        _runeParentTable = new Dictionary<RuneConstant.RuneComposeDirection, Transform>();
        _runeSynthesisItemTable = new Dictionary<RuneConstant.RuneComposeDirection, PackedSprite>();
        _runeSynthesisSlotTable = new Dictionary<RuneConstant.RuneComposeDirection, RuneConstant.RuneComposeSlotInfo>();
        _runeTable = new Dictionary<RuneConstant.RuneComposeDirection, UIRune>();        

        // One builder is reused for every child name and reset with Length = 0 between names. For
        // the Top direction the names built are "_itemTop", "_imgItemTopGrade" and
        // "_composeSlotRootTop", because appending the enum value writes its name.
        StringBuilder strBuilder = new StringBuilder();
        // Bounded by Count, so every direction up to Count - 1, Center included, gets a parent,
        // grade sprite and slot buttons.
        int enumCount = (int)RuneConstant.RuneComposeDirection.Count;
        for (int i = 0; i < enumCount; i++)
        {
            RuneConstant.RuneComposeDirection dir = (RuneConstant.RuneComposeDirection)i;

            // 룬 이미지 아이템 부모컨테이너 캐싱
            strBuilder.Append("_item");
            strBuilder.Append(dir);
            var parentContainer = FindChildComponent<Transform>(_imgMagicCircle.transform, strBuilder.ToString());
            // Without this reset the next name would be appended to "_itemTop" and the lookup
            // would miss.
            strBuilder.Length = 0;
            _runeParentTable.Add(dir, parentContainer);

            // 룬 등급 컨테이너 캐싱
            strBuilder.Append("_imgItem");
            strBuilder.Append(dir);
            strBuilder.Append("Grade");
            // The grade sprite and slot root are searched under the direction's own parent
            // container, which itself sits under _imgMagicCircle.
            var synthesisItem = FindChildComponent<PackedSprite>(parentContainer.transform, strBuilder.ToString());
            synthesisItem.gameObject.SetActive(false);
            _runeSynthesisItemTable.Add(dir, synthesisItem);
            strBuilder.Length = 0;

            // 룬 슬롯 컨테이너 캐싱
            strBuilder.Append("_composeSlotRoot");
            strBuilder.Append(dir);
            var synthesisSlot = FindChildComponent<Transform>(parentContainer, strBuilder.ToString());
            strBuilder.Length = 0;
            // Every slot's buttons share the same three handlers; OnClickChangeButton works out
            // which slot was tapped from the button's parent name, which is the _composeSlotRoot
            // name built here.
            var btnPlus = AddInputDelegate<UIButton>(synthesisSlot, "_btnSlotPlus", OnClickPlusButton);
            var btnChange = AddInputDelegate<UIButton>(synthesisSlot, "_btnSlotChange", OnClickChangeButton);
            var btnRandom = AddInputDelegate<UIButton>(synthesisSlot, "_btnSlotRandom", OnClickRandomButton);
            _runeSynthesisSlotTable.Add(dir, new RuneConstant.RuneComposeSlotInfo(btnPlus, btnChange, btnRandom));

            // Peripheral slots start by showing the Plus button, while the Center slot shows no
            // button until a preview rune exists.
            if (dir != RuneConstant.RuneComposeDirection.Center)
            {
                ChangeComposeRuneSlotImg(dir, RuneConstant.RuneComposeSlotType.Plus);
            }
            else
            {
                // 중앙 룬 슬롯은 수정불가
                ChangeComposeRuneSlotImg(dir, RuneConstant.RuneComposeSlotType.None);
            }
        }

        // 주변 룬슬롯은 초기화
        int runeDirCount = (int)RuneConstant.RuneComposeDirection.Center;
        // The bound is Center, so only the peripheral directions become keys of _runeTable, each
        // starting as an empty (null) slot.
        for (int i = 0; i < runeDirCount; i++)
        {
            RuneConstant.RuneComposeDirection dir = (RuneConstant.RuneComposeDirection)i;
            if (_runeTable.ContainsKey(dir) == false)
            {
                _runeTable.Add(dir, null);
            }
        }
    }

    /// <summary>
    /// Setup
    /// </summary>
    public void Setup()
    {
        // Puts the rune manager into the Compose state before the screen is shown.
        SingletonBase<RuneManager>.Instance.SetRuneStateType(RuneConstant.RuneStateType.Compose);

        // Starts in the empty state: compose button hidden and the no-rune image shown.
        // RefreshRunes and ClearRunes always switch these two in opposite directions.
        _btnCompose.gameObject.SetActive(false);
        _imgNoAddRune.gameObject.SetActive(true);
        _txtTitle.Text = LocalizationUtil.GetMent(920266404);
        _txtUpgradeProb.Text = LocalizationUtil.GetMent(920266405);
        var textUpgradeValue = LocalizationUtil.GetMent(920266406);
        // Inserts "0" into the localized rate template, the same text ClearRunes and the low
        // branch of SetUpgradeRate write.
        _txtUpgradeProbValue.Text = GameUtil.InsertName(textUpgradeValue, "0");
        _txtRandRegistration.Text = LocalizationUtil.GetMent(920266407);
        _txtCompose.Text = LocalizationUtil.GetMent(920266408);
        // Price text stays blank until RefreshRunes finds a registered rune.
        _txtComposeValue.Text = string.Empty;
        _txtNoAddRune.Text = LocalizationUtil.GetMent(920266408);

        Open();
    }
    #endregion

    #region notify event override
    /// <summary>
    /// 뒤로가기 Input 설정
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        // Disables back-input handling for this container.
        _IsActivatedInputBack = false;
    }

    /// <summary>
    /// UI 닫기
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();

        // Closes the center preview if one exists, then empties all four tables before asking the
        // UI manager to destroy this container by name.
        if (_centerRandomRune != null)
        {
            _centerRandomRune.Close();
        }
        _runeTable.Clear();
        _runeParentTable.Clear();
        _runeSynthesisItemTable.Clear();
        _runeSynthesisSlotTable.Clear();

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }
    #endregion

    #region public method
    /// <summary>
    /// 룬 합치기 UI에 룬을 등록합니다. (자동 배치)
    /// </summary>
    /// <param name="rune">룬</param>
    public void RegisterRune(Rune rune)
    {
        // Scans peripheral slots in enum order and puts the rune into the first empty one; break
        // stops after a single placement. When every slot is full nothing is placed, yet the
        // preview and refresh below still run.
        int max = (int)RuneConstant.RuneComposeDirection.Center;
        for (int i = 0; i < max; i++)
        {
            RuneConstant.RuneComposeDirection dir = (RuneConstant.RuneComposeDirection)i;
            if (_runeTable.ContainsKey(dir) == false)
            {
                continue;
            }

            if (_runeTable[dir] == null)
            {
                // A UIRune is created only once an empty slot is found; a null result leaves the
                // slot empty and the scan continues.
                UIRune uiRune = CreateUIRune(rune);
                if (uiRune)
                {
                    // 인벤토리에는 등록중인 룬으로 표시
                    UIRuneInven uiRuneInven = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneInven>(UIRuneInven.GetDefaultName());
                    if (uiRuneInven)
                    {
                        // Marks the rune as registered in the rune inventory UI when that
                        // container exists.
                        uiRuneInven.SetSelectState(UIRuneInven.SelectOption.CheckerActive, rune);
                    }
                    
                    var uiRuneTransing = uiRune.transform;
                    // After reparenting under the slot's transform, the z of -40 and a unit scale
                    // are applied again.
                    UIContainerRoot.AddChild(_runeParentTable[dir], uiRuneTransing, Vector3.zero);
                    SetRunePosition(uiRuneTransing);
                    SetRuneScale(uiRuneTransing);

                    _runeTable[dir] = uiRune;
                    break;
                }
            }
        }

        // The preview takes the rank of the rune just registered, but CreateNextGradeRune does
        // nothing while a preview exists, so the first rune registered after the preview was
        // cleared decides it.
        CreateNextGradeRune(rune.GetTableInfo().GetRankType());
        RefreshRunes();
    }

    /// <summary>
    /// 룬 합치기 UI에 룬을 등록합니다. (수동 배치)
    /// </summary>
    /// <param name="runeComposeDirection">룬 배열 방향</param>
    /// <param name="rune">룬</param>
    public void RegisterRune(RuneConstant.RuneComposeDirection runeComposeDirection, Rune rune)
    {
        // Only peripheral directions have keys, so Center or the Count sentinel returns here with
        // nothing changed.
        if (_runeTable.ContainsKey(runeComposeDirection) == false)
        {
            return;
        }

        // Assigning below replaces whatever UIRune sat in this slot without closing it; DragDrop
        // closes the old rune before calling this.
        UIRune uiRune = CreateUIRune(rune);
        if (uiRune)
        {
            if (_runeParentTable.ContainsKey(runeComposeDirection) == false)
            {
                return;
            }

            if (_runeParentTable[runeComposeDirection] == null)
            {
                return;
            }

            // 인벤토리에는 등록중인 룬으로 표시
            UIRuneInven uiRuneInven = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneInven>(UIRuneInven.GetDefaultName());
            if (uiRuneInven)
            {
                uiRuneInven.SetSelectState(UIRuneInven.SelectOption.CheckerActive, rune);
            }
            
            var uiRuneTransing = uiRune.transform;
            UIContainerRoot.AddChild(_runeParentTable[runeComposeDirection], uiRuneTransing, Vector3.zero);
            SetRunePosition(uiRuneTransing);
            SetRuneScale(uiRuneTransing);

            _runeTable[runeComposeDirection] = uiRune;
        }

        // Runs even if CreateUIRune returned null, so the preview and refresh still happen.
        CreateNextGradeRune(rune.GetTableInfo().GetRankType());
        RefreshRunes();
    }

    /// <summary>
    /// 등록된 룬을 닫습니다.
    /// 이미 배치된 경우는 동일한 시리얼 번호로만 동작합니다.
    /// </summary>
    /// <param name="rune">룬</param>
    public void CloseRune(Rune rune)
    {
        // Matches on _Sequence, so a different Rune object with the same serial also matches; only
        // the first matching slot is closed. When nothing matches, the screen is still refreshed.
        int max = (int)RuneConstant.RuneComposeDirection.Center;
        for (int i = 0; i < max; i++)
        {
            RuneConstant.RuneComposeDirection dir = (RuneConstant.RuneComposeDirection)i;
            if (_runeTable.ContainsKey(dir) == false ||
                _runeTable[dir] == null)
            {
                continue;
            }

            if (_runeTable[dir].GetRune()._Sequence == rune._Sequence)
            {
                // 인벤의 선택을 해제시킨다.
                UIRuneInven uiRuneInven = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneInven>(UIRuneInven.GetDefaultName());
                if (uiRuneInven)
                {
                    uiRuneInven.SetSelectState(UIRuneInven.SelectOption.CheckerDisable, rune);
                }
                // Closing and then nulling the slot makes IsAddedRune, IsFullRegistRune and
                // GetUIRuneActiveCount treat it as empty.
                _runeTable[dir].Close();
                _runeTable[dir] = null;
                break;
            }
        }

        RefreshRunes();
    }

    /// <summary>
    /// 등록된 룬을 닫습니다.
    /// </summary>
    /// <param name="runeComposeDirection">룬 배열 방향</param>
    public void CloseRune(RuneConstant.RuneComposeDirection runeComposeDirection)
    {
        // Center, Count and empty slots return without a refresh.
        if (_runeTable.ContainsKey(runeComposeDirection) == false)
        {
            return;
        }

        if (_runeTable[runeComposeDirection] == null)
        {
            return;
        }
        
        // 인벤토리 선택해제
        UIRuneInven uiRuneInven = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneInven>(UIRuneInven.GetDefaultName());
        if (uiRuneInven)
        {
            // Uses the rune stored in the slot to clear its inventory check mark.
            uiRuneInven.SetSelectState(UIRuneInven.SelectOption.CheckerDisable, _runeTable[runeComposeDirection].GetRune());
        }
        _runeTable[runeComposeDirection].Close();
        _runeTable[runeComposeDirection] = null;

        RefreshRunes();
    }

    /// <summary>
    /// 룬 배치 슬롯이 모두 차있는지 확인합니다.
    /// </summary>
    public bool IsFullRegistRune()
    {
        // True only when every peripheral slot holds a rune; the center preview is not checked.
        int max = (int)RuneConstant.RuneComposeDirection.Center;
        for (int i = 0; i < max; i++)
        {
            RuneConstant.RuneComposeDirection dir = (RuneConstant.RuneComposeDirection)i;
            if (_runeTable.ContainsKey(dir) == false)
            {
                continue;
            }

            if (_runeTable[dir] == null)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 추가된 룬인지 확인합니다.
    /// </summary>
    /// <param name="seq">룬 시리얼</param>
    /// <returns>추가 여부</returns>
    public bool IsAddedRune(int seq)
    {
        // Compares serials, not object references, so any Rune with a registered serial counts as
        // added.
        int max = (int)RuneConstant.RuneComposeDirection.Center;
        for (int i = 0; i < max; i++)
        {
            RuneConstant.RuneComposeDirection dir = (RuneConstant.RuneComposeDirection)i;
            if (_runeTable.ContainsKey(dir))
            {
                UIRune uiRune = _runeTable[dir];
                if (uiRune != null && uiRune.GetRune()._Sequence == seq)
                {
                    return true;
                }
            }
        } 

        return false;
    }

    /// <summary>
    /// 지정된 위치에 룬이 있는지 확인합니다.
    /// </summary>
    /// <param name="runeComposeDirection">룬 배열 방향</param>
    /// <returns>추가 여부</returns>
    public bool IsAddedRune(RuneConstant.RuneComposeDirection runeComposeDirection)
    {
        // Always false for Center, since Center is never a key of _runeTable.
        if (_runeTable.ContainsKey(runeComposeDirection) == false)
        {
            return false;
        }

        return _runeTable[runeComposeDirection] != null;
    }
    #endregion

    #region method
    /// <summary>
    /// 추가된 룬 개수 반환
    /// </summary>
    /// <returns>룬 개수</returns>
    public int GetUIRuneActiveCount()
    {
        // Counts filled peripheral slots only; for example Top and Left filled gives 2, whether or
        // not a center preview exists.
        int uiCount = 0;
        int max = (int)RuneConstant.RuneComposeDirection.Center;
        for (int i = 0; i < max; i++)
        {
            RuneConstant.RuneComposeDirection dir = (RuneConstant.RuneComposeDirection)i;
            if (_runeTable.ContainsKey(dir) == false)
            {
                continue;
            }

            if (_runeTable[dir] != null)
            {
                uiCount++;
            }
        }

        return uiCount;
    }

    /// <summary>
    /// 저장된 룬UI 초기화
    /// </summary>
    public void ClearRunes()
    {
        // Closes and empties every peripheral slot, hides its grade sprite and shows Plus again;
        // the center slot's buttons and sprite are reset by CloseCenterRandomRune.
        int max = (int)RuneConstant.RuneComposeDirection.Center;
        for (int i = 0; i < max; i++)
        {
            RuneConstant.RuneComposeDirection dir = (RuneConstant.RuneComposeDirection)i;
            if (_runeTable.ContainsKey(dir))
            {
                UIRune uiRune = _runeTable[dir];
                if (uiRune)
                {
                    uiRune.Close();
                }
                _runeTable[dir] = null;
            }

            if (_runeSynthesisItemTable.ContainsKey(dir))
            {
                _runeSynthesisItemTable[dir].gameObject.SetActive(false);
            }

            ChangeComposeRuneSlotImg(dir, RuneConstant.RuneComposeSlotType.Plus);
        }
        _btnCompose.gameObject.SetActive(false);
        _imgNoAddRune.gameObject.SetActive(true);
        CloseCenterRandomRune();

        var textUpgradeValue = LocalizationUtil.GetMent(920266406);
        _txtUpgradeProbValue.Text = GameUtil.InsertName(textUpgradeValue, "0");
    }

    /// <summary>
    /// 합치기 버튼 활성화여부
    /// </summary>
    /// <returns>활성화 여부</returns>
    private bool IsComposeBtnActive()
    {
        // At least two registered runes are needed; with one rune the compose button stays hidden.
        return GetUIRuneActiveCount() > 1;
    }

    /// <summary>
    /// 세팅된 룬UI의 정보로 갱신합니다.
    /// </summary>
    private void RefreshRunes()
    {
        // 모든 룬의 외곽선 비활성화
        UIRuneInven uiRuneInven = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneInven>(UIRuneInven.GetDefaultName());
        // All outlines are cleared first, so runes no longer registered lose their outline and the
        // loop re-marks only runes still in a slot.
        if (uiRuneInven)
        {
            uiRuneInven.SetSelectState(UIRuneInven.AllSelectOption.AllOutLineDisable);
        }

        int max = (int)RuneConstant.RuneComposeDirection.Center;
        for (int i = 0; i < max; i++)
        {
            RuneConstant.RuneComposeDirection dir = (RuneConstant.RuneComposeDirection)i;
            if (_runeTable.ContainsKey(dir) == false)
            {
                continue;
            }

            UIRune uiRune = _runeTable[dir];
            if (uiRune != null)
            {
                ChangeComposeRuneSlotImg(dir, RuneConstant.RuneComposeSlotType.Change);
                // 룬 합치기 UI에 등록된 룬의 외곽선 표시
                if (uiRuneInven)
                {
                    uiRuneInven.SetSelectState(UIRuneInven.SelectOption.CheckerActive, uiRune.GetRune());
                }
                // These run once per filled slot and each call overwrites the same texts, so the
                // rate and price shown come from the last filled slot in enum order. The count is
                // the total of filled slots.
                SetUpgradeRate(uiRune.GetRune().GetTableInfo().GetAddUpgradeRate(), GetUIRuneActiveCount());
                SetUpgradeGold(uiRune.GetRune());
                // Rank 3, for instance, plays grade animation index 2.
                SetRuneGrade(true, dir, uiRune.GetRune().GetTableInfo().GetRank());
            }
            else
            {
                ChangeComposeRuneSlotImg(dir, RuneConstant.RuneComposeSlotType.Plus);
                SetRuneGrade(false, dir);
            }
        }

        // 룬 개수에 따른 버튼 On/Off
        if (IsComposeBtnActive())
        {
            _btnCompose.gameObject.SetActive(true);
            _imgNoAddRune.gameObject.SetActive(false);
        }
        else
        {
            _btnCompose.gameObject.SetActive(false);
            _imgNoAddRune.gameObject.SetActive(true);
        }

        // With no runes left the preview is closed, so the next registration creates a fresh
        // preview from that rune's rank.
        if (GetUIRuneActiveCount() <= 0)
        {
            CloseCenterRandomRune();
        }
    }

    /// <summary>
    /// 룬에 맞는 쿼츠 레벨을 설정합니다.
    /// </summary>
    /// <param name="isActive">활성화 여부</param>
    /// <param name="runeComposeDirection">쿼츠 방향</param>
    /// <param name="runeRank">룬등급</param>
    private void SetRuneGrade(bool isActive, RuneConstant.RuneComposeDirection runeComposeDirection, int runeRank = 1)
    {
        // The default rank 1 maps to animation index 0; the animation is only played when the
        // sprite is made active.
        if (_runeSynthesisItemTable.ContainsKey(runeComposeDirection))
        {
            _runeSynthesisItemTable[runeComposeDirection].gameObject.SetActive(isActive);
            if (isActive)
            {
                _runeSynthesisItemTable[runeComposeDirection].PlayAnim(runeRank - 1);
            }
        }
    }

    /// <summary>
    /// 합치기 대상 슬롯 표시를 변경합니다.
    /// </summary>
    /// <param name="runeDirection">표시할 슬롯</param>
    /// <param name="runeComposeSlotType">표시 타입</param>
    private void ChangeComposeRuneSlotImg(RuneConstant.RuneComposeDirection runeDirection,
                                          RuneConstant.RuneComposeSlotType runeComposeSlotType)
    {
        // Each of the three buttons is active only when the type matches it, so Plus, Change and
        // Random leave exactly one visible. For None all three toggles above are already off, and
        // the block below sets them off again.
        bool isPlus = (runeComposeSlotType == RuneConstant.RuneComposeSlotType.Plus) ? true : false;
        if (_runeSynthesisSlotTable.ContainsKey(runeDirection))
        {
            _runeSynthesisSlotTable[runeDirection]._btnPlus.gameObject.SetActive(isPlus);
        }

        bool isChange = (runeComposeSlotType == RuneConstant.RuneComposeSlotType.Change) ? true : false;
        if (_runeSynthesisSlotTable.ContainsKey(runeDirection))
        {
            _runeSynthesisSlotTable[runeDirection]._btnChange.gameObject.SetActive(isChange);
        }

        bool isRandom = (runeComposeSlotType == RuneConstant.RuneComposeSlotType.Random) ? true : false;
        if (_runeSynthesisSlotTable.ContainsKey(runeDirection))
        {
            _runeSynthesisSlotTable[runeDirection]._btnRandom.gameObject.SetActive(isRandom);
        }

        bool isNone = (runeComposeSlotType == RuneConstant.RuneComposeSlotType.None) ? true : false;
        if (isNone)
        {
            _runeSynthesisSlotTable[runeDirection]._btnPlus.gameObject.SetActive(false);
            _runeSynthesisSlotTable[runeDirection]._btnChange.gameObject.SetActive(false);
            _runeSynthesisSlotTable[runeDirection]._btnRandom.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// 합쳐진 룬 랜덤 등급 생성
    /// </summary>
    /// <param name="runeRank">현재 추가된 룬의 등급</param>
    private void CreateNextGradeRune(RuneConstant.RuneRank runeRank)
    {
        // Creates a preview only when the Center parent exists and no preview is shown yet.
        if (_runeParentTable.ContainsKey(RuneConstant.RuneComposeDirection.Center) &&
            _centerRandomRune == null)
        {
            // The rune manager supplies a random rune for the given rank, and the Center grade
            // sprite then shows that rune's own rank.
            Rune rune = SingletonBase<RuneManager>.Instance.GetRandomRune(runeRank);
            UIRune uiRune = CreateUIRune(rune);
            if (uiRune != null)
            {
                var uiRuneTransform = uiRune.transform;
                UIContainerRoot.AddChild(_runeParentTable[RuneConstant.RuneComposeDirection.Center], uiRune.transform, Vector3.zero);
                SetRunePosition(uiRuneTransform);
                SetRuneScale(uiRuneTransform);
                _centerRandomRune = uiRune;
                SetRuneGrade(true, RuneConstant.RuneComposeDirection.Center, _centerRandomRune.GetRune().GetTableInfo().GetRank());
                // The Center slot shows its Random button while the preview exists.
                ChangeComposeRuneSlotImg(RuneConstant.RuneComposeDirection.Center, RuneConstant.RuneComposeSlotType.Random);
                _centerRandomRune.SetActiveOption(false);
            }
        }
    }

    /// <summary>
    /// 상단에 업그레이드 확률을 표시합니다.
    /// (룬의 총 개수가 2개당 1의 추가 업그레이드가 가능하며 첫 룬과 두번째 룬은 제외되며 2개 부터 추가업그레이드가 가능합니다)
    /// 예시) 업그레이드 확률이 5%인 룬을 4개 합성할 경우의(기본적으로 첫 두개가 제외됨으로 2개가 추가되어 업그레이드 레벨을 1 추가 가능하다) 확률은 5% + 5% = 10%입니다.
    /// </summary>
    /// <param name="addUpgradeRate">추가 업그레이드 확률</param>
    /// <param name="runeCount">룬 개수</param>
    private void SetUpgradeRate(int addUpgradeRate, int runeCount)
    {
        // Integer product, then float division: a rate of 5 with 4 runes gives 1 + 10 / 100 = 1.1,
        // shown as "1.1" with format F1. With 2 runes the value is exactly 1.0, and with fewer it
        // is below 1, so both show "0".
        float percentValue = 1.0f + (addUpgradeRate * (runeCount - 2)) / 100.0f;
        var textUpgradeValue = LocalizationUtil.GetMent(920266406);
        if (percentValue > 1.0f)
        { 
            _txtUpgradeProbValue.Text = GameUtil.InsertName(textUpgradeValue, percentValue.ToString("F1"));
        }
        else
        {
            _txtUpgradeProbValue.Text = GameUtil.InsertName(textUpgradeValue, "0");
        }
    }

    /// <summary>
    /// 가격을 설정합니다.
    /// </summary>
    /// <param name="rune">룬</param>
    private void SetUpgradeGold(Rune rune)
    {
        // GetComposePrice is rounded to the nearest whole number, and this price becomes the gold
        // threshold in OnClickCompose.
        _price = Mathf.RoundToInt(rune.GetTableInfo().GetComposePrice());
        _txtComposeValue.Text = _price.ToString();
    }

    /// <summary>
    /// UIRune 컨테이너 생성
    /// </summary>
    /// <param name="rune">룬</param>
    /// <returns>UI룬</returns>
    private UIRune CreateUIRune(Rune rune)
    {
        // Creates the UI, binds the rune and sets the z; callers then reparent the returned
        // transform.
        UIRune uiRune = UIRune.Create();
        uiRune.Setup(rune);
        SetRunePosition(uiRune.transform);
        return uiRune;
    }

    /// <summary>
    /// 룬 위치 변경
    /// </summary>
    /// <param name="uiRuneTransform">룬 transform</param>
    private void SetRunePosition(Transform uiRuneTransform)
    {
        Vector3 pos = uiRuneTransform.localPosition;
        // Only z changes, to -40; x and y keep their current local values.
        pos.z = -40;
        uiRuneTransform.localPosition = pos;
    }

    /// <summary>
    /// 룬 스케일 변경
    /// </summary>
    /// <param name="uiRuneTransform">룬 transform</param>
    private void SetRuneScale(Transform uiRuneTransform)
    {
        uiRuneTransform.localScale = Vector3.one;
    }

    /// <summary>
    /// 중앙에 표시되는 랜덤룬을 닫습니다.
    /// </summary>
    private void CloseCenterRandomRune()
    {
        // No-op when there is no preview; otherwise hides the Center buttons and grade sprite,
        // closes the preview and clears the field so a new one can be made.
        if (_centerRandomRune != null)
        {
            ChangeComposeRuneSlotImg(RuneConstant.RuneComposeDirection.Center, RuneConstant.RuneComposeSlotType.None);
            SetRuneGrade(false, RuneConstant.RuneComposeDirection.Center, _centerRandomRune.GetRune().GetTableInfo().GetRank());
            _centerRandomRune.Close();
            _centerRandomRune = null;
        }
    }
    #endregion

    #region Input Events
    /// <summary>
    /// Reacts only to TAP: clears other pointer targets and plays the click sound and animation,
    /// without changing any slot.
    /// </summary>
    private void OnClickPlusButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        }
    }

    private void OnClickChangeButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);

            // Count serves as a "no slot" value; if the parent name matches no case, ContainsKey
            // fails below and nothing is closed.
            RuneConstant.RuneComposeDirection composeDir = RuneConstant.RuneComposeDirection.Count;
            // The tapped button's parent is the _composeSlotRoot transform named in SetChild, so
            // its name identifies the slot.
            Transform bntTransform = ptr.targetObj.transform.parent;
            if (bntTransform)
            {
                switch (bntTransform.name)
                {
                    case "_composeSlotRootTop":     { composeDir = RuneConstant.RuneComposeDirection.Top;     } break;
                    case "_composeSlotRootLeft":    { composeDir = RuneConstant.RuneComposeDirection.Left;    } break;
                    case "_composeSlotRootRight":   { composeDir = RuneConstant.RuneComposeDirection.Right;   } break;
                    case "_composeSlotRootBottom":  { composeDir = RuneConstant.RuneComposeDirection.Bottom;  } break;
                }
            }

            if (_runeTable.ContainsKey(composeDir))
            {
                UIRune uiRune = _runeTable[composeDir];
                if (uiRune != null)
                {
                    Rune rune = uiRune.GetRune();
                    if (rune != null)
                    {
                        // Closing by rune goes through the serial match of CloseRune(Rune), which
                        // clears the inventory mark and refreshes.
                        CloseRune(rune);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same tap feedback as the other slot buttons, with no slot change.
    /// </summary>
    private void OnClickRandomButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        }
    }

    /// <summary>
    /// 자동 등록 버튼을 클릭했을 때의 이벤트
    /// </summary>
    private void OnClickRandRegistration(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);

            // Runes already in slots, gathered in direction order, are passed to the inventory so
            // it can return a full set for auto-composition.
            List<Rune> currentRunes = new List<Rune>();
            int max = (int)RuneConstant.RuneComposeDirection.Center;
            for (int i = 0; i < max; i++)
            {
                RuneConstant.RuneComposeDirection direction = (RuneConstant.RuneComposeDirection)i;
                if (_runeTable.ContainsKey(direction))
                {
                    UIRune targetRune = _runeTable[direction];
                    if (targetRune != null)
                    {
                        currentRunes.Add(targetRune.GetRune());
                    }
                }
            }

            // 등록되있는 룬을 제외하고 빈 자리만 채워넣습니다.
            UIRuneInven uiRuneInven = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneInven>(UIRuneInven.GetDefaultName());
            if (uiRuneInven)
            {
                // The loop starts at currentRunes.Count, skipping that many leading entries of the
                // result; with 1 rune registered and 4 returned, entries 1 to 3 go through the
                // auto-placement RegisterRune into the first empty slots.
                Rune[] autoRunes = uiRuneInven.GetAutoComposeRune(currentRunes);
                for (int i = currentRunes.Count; i < autoRunes.Length; i++)
                {
                    if (autoRunes[i] != null)
                    {
                        RegisterRune(autoRunes[i]);
                    }
                }
                // Called with false after auto-registration, only while the inventory container
                // exists.
                uiRuneInven.InsertSlots(false);
            }
        }
    }

    /// <summary>
    /// 합치기 버튼을 클릭했을 때의 이벤트
    /// </summary>
    private void OnClickCompose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);

            CharacterInfo charInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
            // Compares gold with the price last set by RefreshRunes.
            if (charInfo._Gold._Value >= _price)
            {
                // Both lists are filled in the same direction order, so index i of each refers to
                // the same slot, and runeList[0] is the rune in the first filled slot.
                List<int> runeSerialList = new List<int>();
                List<Rune> runeList = new List<Rune>();
                int max = (int)RuneConstant.RuneComposeDirection.Center;
                for (int i = 0; i < max; i++)
                {
                    RuneConstant.RuneComposeDirection dir = (RuneConstant.RuneComposeDirection)i;
                    if (_runeTable.ContainsKey(dir) == false)
                    {
                        continue;
                    }

                    UIRune uiRune = _runeTable[dir];
                    if (uiRune)
                    {
                        runeSerialList.Add(uiRune.GetRune()._Sequence);
                        runeList.Add(uiRune.GetRune());
                    }
                }              

                // 룬 합치기를 하려 했으나 룬 인벤토리가 가득찾을 경우 룬 합치기 결과 UI를 띄우지 못함으로
                // 미리 막아둠 (이미 합치기 할것을 모두 선정한 상태임으로 full일 경우 합치기 불가능) 
                int applyRank = (int)SingletonBase<RuneManager>.Instance._runeRankType + 1;
                // Checks room for one rune at the manager's current rank plus one; without room a
                // warning is shown and no request is sent.
                bool isEnough = SingletonBase<RuneManager>.Instance.IsEnoughRuneInven((RuneConstant.RuneRank)applyRank, 1);
                if (isEnough == false)
                {
                    UISystemFadeOutPopUp.Warning(920866020);
                    return;
                }

                // 합치기 요청
                ProtocolManager.Instance.runeProtocol.RequestCombine(runeSerialList, (bool isResult) =>
                {
                    // The server result arrives in this callback; on false nothing changes and the
                    // registered runes stay in their slots.
                    if (isResult)
                    {
                        //인벤토리에 적용
                        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneInven.GetDefaultName()))
                        {
                            UIRuneInven uiRuneInvenObj = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneInven>(UIRuneInven.GetDefaultName());
                            if (uiRuneInvenObj)
                            {
                                for (int i = 0; i < (int)runeList.Count; i++)
                                {
                                    // The composed runes are removed from the inventory and the
                                    // inventory view is refreshed only while that container
                                    // exists.
                                    SingletonBase<RuneManager>.Instance._RuneInventory.Remove(RuneConstant.RuneInventoryType.Inventory, runeList[i]);
                                }
                                uiRuneInvenObj.Refresh();
                            }
                        }

                        // 합치기 결과
                        Rune runeComposeResult = SingletonBase<RuneManager>.Instance.GetComposeResultRune();
                        // The result screen is created only when the manager holds a result rune,
                        // but ClearRunes runs on every successful response.
                        if (runeComposeResult != null)
                        {
                            // 첫 번째 룬을 바탕으로 연출
                            UIRuneComposeResult.Create(runeList[0], runeComposeResult);
                        }

                        // 등록된 룬을 초기화시킵니다.
                        ClearRunes();
                    }
                });
            }
            else
            {
                // 골드 부족시 상점 팝업
                UISystemPopUp.ShowNotEnoughGold(UICashShop.PopupGoldShop);
                // When gold is short, a not-enough-gold popup opens, with the gold shop as its
                // target.
                return;
            }
        }
    }
    #endregion
    #region IRuneDragDropAction
    /// <summary>
    /// Only the callback is stored; the target rune is not used here.
    /// </summary>
    public void DragBegin(UIRune targetRune, Action<bool> response)
    {
        _response = response;
    }

    public void DragUpdate(ref Transform[] targetRunes)
    {
        // Reset on every update, so a stale true never outlives the latest drag position.
        _isEquipPossible = false;
        for (int i = 0; i < targetRunes.Length; ++i)
        {
            bool isHit = false;
            RaycastHit hit;
            // Each dragged transform raycasts along +z, and only a collider whose name contains
            // "_btnSlot" counts as a hit.
            if (Physics.Raycast(targetRunes[i].transform.position, Vector3.forward, out hit))
            {
                if (hit.collider.name.Contains("_btnSlot"))
                {
                    isHit = true;
                }
            }

            // One result is recorded for each rune. An empty list (no rune transforms given)
            // counts as all hit.
            _hitSlotList.Add(isHit);
        }

        // With no saved callback the flag stays false, so a following DragDrop will not equip.
        if (_response != null)
        {
            bool isAllHit = true;
            // "All hit" holds only when no rune's entry is false.
            for (int i = 0; i < _hitSlotList.Count; ++i)
            {
                if (_hitSlotList[i] == false)
                {
                    isAllHit = false;
                    break;
                }
            }
            _isEquipPossible = isAllHit;
            _response(_isEquipPossible);
        }

        // Cleared so the next update starts with an empty list.
        _hitSlotList.Clear();
    }

    public void DragDrop(UIRune targetRune, Action<bool> response = null)
    {
        bool isEquip = false;

        RaycastHit hit;
        // Equipping needs both a positive last DragUpdate and a fresh raycast from the rune
        // container that lands on a slot button.
        if (_isEquipPossible && Physics.Raycast(targetRune._runeContainer.transform.position, Vector3.forward, out hit))
        {
            if (hit.collider.name.Contains("_btnSlot"))
            {
                // Stripping the prefix turns "_btnSlotTop" into "Top". Names such as
                // "_btnSlotPlus" become "Plus", match no case and leave slotDir at Count, for
                // which IsAddedRune is false and RegisterRune returns without placing anything.
                string wornName = hit.collider.name.Replace("_btnSlot", string.Empty);

                RuneConstant.RuneComposeDirection slotDir = RuneConstant.RuneComposeDirection.Count;
                switch (wornName)
                {
                    case "Top":     {slotDir = RuneConstant.RuneComposeDirection.Top;       break;}
                    case "Left":    {slotDir = RuneConstant.RuneComposeDirection.Left;      break;}
                    case "Right":   {slotDir = RuneConstant.RuneComposeDirection.Right;     break;}
                    case "Bottom":  {slotDir = RuneConstant.RuneComposeDirection.Bottom;    break;}
                }

                // 만약 해당 슬롯에 룬이 있었다면 제거합니다.
                if (IsAddedRune(slotDir))
                {
                    // The old rune is closed first, which also clears its inventory mark, because
                    // RegisterRune(direction, rune) replaces the slot without closing its
                    // occupant.
                    CloseRune(slotDir);
                }

                RegisterRune(slotDir, targetRune.GetRune());
                isEquip = true;
            }
        }
        if (response != null)
        {
            response(isEquip);
        }

        // Clearing the callback stops later DragUpdate calls from reporting until the next
        // DragBegin. The inventory popup below is closed after every drop, whether or not a rune
        // was placed.
        _response = null;

        // 드래그앤드롭 후 인벤 팝업을 닫습니다.
        SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIRuneInvenPopup.GetDefaultName());
    }
    #endregion
}
