/*
 * Runs a costume window that shows a preview model of the hero, four slots for worn or previewed
 * costumes, and a tabbed shop with costume pages, wings and a closet. Create builds the container,
 * and Initialize opens it, sets up the title bar and calls Setup, which fills the slots and spawns
 * the preview model under its own camera. Preview items are kept in _prevCostumeList, keyed by
 * equipment part. SetCostumeSlotInfo lays them over the hero's equipped costumes, so slots and
 * model show them until the turn-back button or the closet tab clears the list. Shop tabs fill
 * their scroll lists when selected while empty.
 */
using System.Collections;
using System.Collections.Generic;
using Constants;
using UnityEngine;

public class UICostume : UIContainerBase
{
    /// <summary>
    /// The integer values index _btnArrow, and MAX sizes that array and bounds the loop that wires
    /// the two buttons.
    /// </summary>
    public enum eBTN_ARROW
    {
        LEFT = 0,
        RIGHT,

        MAX,
    };

    /// <summary>
    /// Each value is compared with the selected index of _tab, so the tab buttons must be ordered
    /// costume, wing, closet.
    /// </summary>
    public enum eTAB_TYPE {
      COSTUME = 0,
      WING,
      CLOSET,

      MAX,
    };

    public enum eTOGGLE_STATE {
      DISABLE = 0,
      ENABLE,
    };

    /// <summary>
    /// One worn-costume slot: an item icon, a visibility toggle, and the _imgPrev marker, which is
    /// shown unless the costume is an equipped item known to CostumeManager. _wnd is used to
    /// rebuild the preview model after a visibility change.
    /// </summary>
    public class CostumeEquipSlot
    {
        public UICostume _wnd;

        public UIItem _uiItem;
        public EquipmentItem _costume;
        public UIButton _btnVisible;
        public PackedSprite _imgVisible;
        private PackedSprite _imgPrev;
        /// <summary>
        /// True while a visibility request is waiting for its callback; taps in that time only
        /// redraw the current state and send nothing.
        /// </summary>
        bool _isSend;

        /// <summary>
        /// Must run before any other member, since they all use the components found here under the
        /// slot transform.
        /// </summary>
        public void SetData(Transform parent, UICostume wnd)
        {
            _wnd = wnd;
            _uiItem = UIItem.Create(parent, Vector2.zero);
            _uiItem.SetSlot(true);
            _btnVisible = UIContainerRoot.SetInputDelegate<UIButton>(parent, "_btnVisible", OnClickVisible);
            _imgVisible = UIContainerRoot.FindChildComponent<PackedSprite>(parent, "_imgVisible");
            _imgPrev = UIContainerRoot.FindChildComponent<PackedSprite>(parent, "_imgPrev");
        }

        /// <summary>
        /// A null costume returns the icon to an empty slot and shows the hidden state; a costume
        /// shows its icon and its own _visible flag. Either way, the preview marker is updated
        /// afterwards.
        /// </summary>
        public void SetCostumeSlot(EquipmentItem costume)
        {
            _costume = costume;

            bool visible = false;

            if (_costume != null)
            {
                _uiItem.SetData(costume);
                visible = costume._visible;
            }
            else
            {
                _uiItem.Clear();
                _uiItem.SetSlot(true);
            }

            SetVisible(visible);
            SetPrevState();
        }

        public void SetVisible(bool visible)
        {
            // Animation frame 1 is the visible look and frame 0 the hidden one.
            _imgVisible.PlayAnim(visible ? 1 : 0);
        }

        /// <summary>
        /// The marker stays hidden for an empty slot and for an item found by code that is
        /// equipped. It is shown when no item with that code is found, or when the found item is
        /// not equipped, as happens with a shop preview.
        /// </summary>
        public void SetPrevState()
        {
            if (_costume == null)
            {
                _imgPrev.gameObject.SetActive(false);
                return;
            }

            EquipmentItem itemInfo = SingletonBase<CostumeManager>.Instance.FindItem(_costume._ItemCode);
            if (itemInfo == null)
            {
                _imgPrev.gameObject.SetActive(true);
                return;
            }

            if (itemInfo.IsEquiped == true)
            {
                _imgPrev.gameObject.SetActive(false);
            }
            else
            {
                _imgPrev.gameObject.SetActive(true);
            }
        }

        void OnClickVisible(ref POINTER_INFO ptr)
        {
          // Only taps toggle; other pointer events are ignored.
          if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            if (_wnd == null)
                return;

            if (_costume == null)
                return;

              InventoryCostume inven = SingletonBase<CostumeManager>.Instance.GetInventory(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

            // A costume missing from the hero's costume inventory, or a missing inventory, is
            // toggled only locally: the flag flips, the icon redraws and the model is rebuilt,
            // with no request sent.
            if (inven == null || inven.IsExistItem(_costume._ItemSerialCode) == false)
            {
                _costume._visible = !_costume._visible;
                SetVisible(_costume._visible);

                _wnd.RefreshPrevModel();
                return;
            }

            if (_isSend == true)
            {
                SetVisible(_costume._visible);
                return;
            }

            ArrayList sendList = new ArrayList();
            int itemIdx;
            // The value sent is the requested new state: a costume now visible sends 0, and a
            // hidden one sends 1.
            int visibleValue = _costume._visible == true ? 0 : 1;

            itemIdx = _costume._ItemIdx;

            Dictionary<string, object> item = new Dictionary<string, object>();
            item.Add("item_idx", itemIdx);
            item.Add("item_visible", visibleValue);
            sendList.Add(item);

            _isSend = true;

            // The callback reads the item again by serial from a fresh inventory lookup. The icon
            // then shows the inventory's stored flag rather than the local one, and the model is
            // rebuilt from the slots.
            ProtocolManager.Instance.itemProtocol.RequestCostumeVisible(sendList, (bool res) =>
            {
                inven = SingletonBase<CostumeManager>.Instance.GetInventory(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

                EquipmentItem costume = inven.GetItem(_costume._ItemSerialCode) as EquipmentItem;

                if (costume == null)
                    return;

                _isSend = false;

                _wnd.RefreshPrevModel();
                SetVisible(costume._visible);
            });
        }

    }

    // 컴포넌트들
    private UICommonBase _commonTitle;
    /// <summary>
    /// Indexed by the integer value of eCOSTUME_PARTS, which also picks the equipment part in
    /// SetCostumeSlotInfo and RefreshSlot.
    /// </summary>
    private CostumeEquipSlot[] _slotItem;
    private UITabButton _tab;

    // 장착창고
    private Transform _closetPos;
    private UICostumeCloset _uiCostumeCloset;

    // 캐릭터
    private Transform _heroPos;
    private HeroActorPreviewModel _hero;
    private GameObject _objPreviewCont;
    private Camera _heroCamera;

    private Camera _uiCamera;
    /// <summary>
    /// Preview items keyed by part. They override equipped costumes in the slots, and visible ones
    /// override equipment in the model. The turn-back button and the closet tab empty it.
    /// </summary>
    private Dictionary<Constants.EquipmentParts, EquipmentItem> _prevCostumeList = new Dictionary<Constants.EquipmentParts, EquipmentItem>();

    // 날개상점
    private UIScrollListEx _scrollWing;

    // 일반 의상샵
    private UIScrollListEx _scrollEquip;
    private UITabButton _tabPage;
    private UIButton[] _btnArrow;
    private Transform _pageCenter;

    private UIText _txtHS;

    /// <summary>
    /// Made on first request by GetTooltip and hidden whenever the shop tab changes.
    /// </summary>
    private UICostumeTooltip _tooltipCostume;

    public static string GetDefaultName()
    {
        return "UICostume";
    }

    public static UICostume Create()
    {
        // Initialize runs immediately, so the returned window is already open and populated.
        var wndObj = UIContainerBase.Create<UICostume>(GetDefaultName(), 568332);
        wndObj.Initialize();
        return wndObj;
    }

    /// <summary>
    /// Turns on back-input handling so that OnInputBack closes the window.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        Close();
    }

    protected override void _Awake()
    {
        BackStepUI();
    }


    public override void Refresh()
    {
        if (gameObject.activeInHierarchy == false)
            return;
    }

    /// <summary>
    /// The preview model and its camera container are torn down before the title bar closes, then
    /// UIControlManager destroys this container by its _name.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();

        CharacterDestroy();

        if (_commonTitle != null)
            _commonTitle.Close();

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    /// <summary>
    /// Finds every child by name. Slot children are optional, while the tab contents are assigned
    /// by tab index.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();

        Transform imgChar = UIContainerRoot.FindChildComponent<BTButton>(transform, "_imgCharacterInvenBG").transform;
        UIContainerRoot.SetInputDelegate<UIButton>(imgChar, "_btnRotation", OnClickRotation);

        Transform imgModel = UIContainerRoot.FindChildComponent<PackedSprite>(imgChar, "_imgCharacterModelBG").transform;
        _heroPos = UIContainerRoot.FindChildComponent<Transform>(imgModel, "_posModel");

        Transform imgSub = UIContainerRoot.FindChildComponent<PackedSprite>(imgChar, "_imgSubBG").transform;

        Transform slotGroup = UIContainerRoot.FindChildComponent<Transform>(imgSub, "_groupEquipSlot");

        UIContainerRoot.SetInputDelegate<UIButton>(imgSub, "_btnTurnBack", OnClickTurnBack);

        Transform imgHSBG = UIContainerRoot.FindChildComponent<PackedSprite>(imgSub, "_imgHSBG").transform;
        _txtHS = UIContainerRoot.FindChildComponent<UIText>(imgHSBG, "_txtHS");

        // Slots are looked up as _slot_0 to _slot_3; a missing child leaves its entry null.
        _slotItem = new CostumeEquipSlot[4];
        for (int i = 0; i < _slotItem.Length; i++)
        {
            Transform tfSlotItem = UIContainerRoot.FindChildComponent<Transform>(
                slotGroup,
                "_slot_" + i.ToString()
            );

            if (tfSlotItem == null)
                continue;

            _slotItem[i] = new CostumeEquipSlot();
            _slotItem[i].SetData(tfSlotItem, this);
        }

        Transform imgShop = UIContainerRoot.FindChildComponent<BTButton>(transform, "_imgCostumeShopBG").transform;
        _tab = UIContainerRoot.FindChildComponent<UITabButton>(imgShop, "_tab");
        _tab.SetCmdChangeTab(OnClickTab);

        int tabCnt = _tab.GetTabCount();
        UIStateToggleBtn tabBtn = null;

        // Each tab button carries its page content: index WING holds the wing list, COSTUME holds
        // the paged list with arrows, and any other index gives the closet anchor.
        for (int i = 0; i < tabCnt; ++i)
        {
            tabBtn = _tab.GetTabBtn(i);
            if (tabBtn == null)
                continue;

            // 날개 상점
            if (i == (int)eTAB_TYPE.WING)
            {
                _scrollWing = UIContainerRoot.FindChildComponent<UIScrollListEx>(tabBtn.transform, "_scr");
            }
            else if (i == (int)eTAB_TYPE.COSTUME)
            {
                _scrollEquip = UIContainerRoot.FindChildComponent<UIScrollListEx>(tabBtn.transform, "_scr");
                // Two-way sync: scrolling the list moves the page tab through OnScrolling, and
                // choosing a page tab scrolls the list through OnChangePageTab.
                _scrollEquip.SetScrollingDelegate(OnScrolling);

                _pageCenter = UIContainerRoot.FindChildComponent<Transform>(tabBtn.transform, "_posCenter");
                _tabPage = UIContainerRoot.FindChildComponent<UITabButton>(_pageCenter, "_tabPage");
                _tabPage.SetCmdChangeTab(OnChangePageTab);

                _btnArrow = new UIButton[(int)eBTN_ARROW.MAX];

                string[] strBtnName = new string[] {
                    "_btnLeftArrow", "_btnRightArrow"
          };

                EZInputDelegate[] arrowDeleget = new EZInputDelegate[] {
                    OnClickLeft, OnClickRight
          };

                // The name and handler arrays run parallel to eBTN_ARROW, so index 0 is left and 1
                // is right.
                for (int j = 0; j < (int)eBTN_ARROW.MAX; ++j)
                {
                    _btnArrow[j] = UIContainerRoot.SetInputDelegate<UIButton>(
                        _pageCenter,
                        strBtnName[j],
                        arrowDeleget[j]
            );
                }
            }
            // 장착 창고
            else
            {
                _closetPos = UIContainerRoot.FindChildComponent<Transform>(tabBtn.transform, "_pos");
            }
        }

        _uiCamera = transform.FindChild("_uiCamera").GetComponent<Camera>();
    }

    /// <summary>
    /// The title bar is created once, with gem and sync coin shown, and is moved to its layer on
    /// every call before Setup runs.
    /// </summary>
    public void Initialize()
    {
        Open();

        if (_commonTitle == null)
        {
            _commonTitle = UICommonBase.Create(
                UIConstants.TitleUI.UICostume,
                UIConstants.Property.Gem,
                UIConstants.Property.SyncCoin,
                UIConstants.Property.None,
                UIConstants.Property.None
            );
        }

        _commonTitle.SetLayer("UICONCOM2"); 

        Setup();
    }

    void Setup()
    {
        // Half the screen height as orthographic size makes one world unit equal one pixel
        // vertically; a 720-pixel screen gives 360.
        _uiCamera.orthographicSize = SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight * 0.5f;
        _uiCamera.farClipPlane = 11000f;

        // 착용 코스튬 슬롯 설정
        SetCostumeSlotInfo();

        // 캐릭터 생성
        CharacterCreate();
    }

    /// <summary>
    /// Resizes the page tabs to pageCnt, then puts the left arrow 50 units left of the first tab
    /// and the right arrow 50 units right of the last, both at z -20. With a first tab at x -40,
    /// the left arrow goes to -90. At least one tab must exist after the resize.
    /// </summary>
    void ReArrangePageButton(int pageCnt)
    {
        _tabPage.Resize(pageCnt);
        Transform tfTabBase = _tabPage.GetTabBtn(0).transform;
        Transform tfTabParent = _tabPage.transform;

        Vector3 leftBtnPos = new Vector3(
            tfTabBase.localPosition.x - 50, 
            tfTabBase.localPosition.y,
            -20 
        );
        _btnArrow[(int)eBTN_ARROW.LEFT].transform.localPosition = leftBtnPos;

        tfTabBase = _tabPage.GetTabBtn(_tabPage.GetTabCount() - 1).transform;

        Vector3 rightBtnPos = new Vector3(
            tfTabBase.localPosition.x + 50,
            tfTabBase.localPosition.y,
            -20
        );
        _btnArrow[(int)eBTN_ARROW.RIGHT].transform.localPosition = rightBtnPos;
    }

    /// <summary>
    /// Empties all slots, merges previews over the hero's equipped costumes, fills each slot from
    /// the part it maps to, then updates the score text.
    /// </summary>
    void SetCostumeSlotInfo()
    {
        int heroSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
        Dictionary<EquipmentParts, EquipmentItem> costume = SingletonBase<CostumeManager>.Instance.GetCharacterEquipCostumes(heroSeq);

        // 일단 장비 착용 상태 리셋
        for (int i = 0; i < _slotItem.Length; ++i)
        {
            // Every slot entry is used here, so all four slot children must exist.
            _slotItem[i]._uiItem.Clear();
            _slotItem[i]._uiItem.SetSlot(true);
        }

        // With no equipped costumes, the preview list is used directly. Otherwise each preview is
        // written over the same part, so a part held in both ends with the preview.
        if (costume == null)
            costume = _prevCostumeList;
        else
        {
            foreach (var e in _prevCostumeList)
            {
                if (costume.ContainsKey(e.Key) == false) 
                    costume.Add(e.Key, e.Value);
                costume[e.Key] = e.Value;
            }
        }

        // Loop index i is both the slot index and the selector for the equipment part. A WING
        // index reads the Wing entry into slot i, and any other value is skipped.
        for (int i = 0; i < (int)eCOSTUME_PARTS.MAX; ++i)
        {
            EquipmentItem costumeItem = null;
            Constants.EquipmentParts parts;

            switch ((eCOSTUME_PARTS)i)
            {
                case eCOSTUME_PARTS.WEAPON:     parts = Constants.EquipmentParts.Weapon; break;
                case eCOSTUME_PARTS.HELMET:     parts = Constants.EquipmentParts.Helmet; break;
                case eCOSTUME_PARTS.ARMOR:      parts = Constants.EquipmentParts.Armor; break;
                case eCOSTUME_PARTS.WING:       parts = Constants.EquipmentParts.Wing; break;

                default: continue;
            }

            if (costume != null && costume.ContainsKey(parts))
                costumeItem = costume[parts];

            _slotItem[i].SetCostumeSlot(costumeItem);
        }

        SetHS();
    }

    private void SetHS()
    {
        // N0 formats with group separators and no decimals, so 12345 shows as 12,345 in a culture
        // that uses commas.
        _txtHS.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value.ToString("N0");
    }

    /// <summary>
    /// Looks the item up by serial in the hero's costume inventory. It returns on an empty serial,
    /// an unknown item, a part with no slot, or no equip dictionary from ItemManager. equip false
    /// empties the slot for that part.
    /// </summary>
    public void RefreshSlot(string itemSerial, bool equip = true)
    {
        if (itemSerial == string.Empty)
            return;

        int heroSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
        EquipmentItem tmpSlotItem = SingletonBase<CostumeManager>.Instance.GetInventory(heroSeq).GetItem(itemSerial) as EquipmentItem;
        if (tmpSlotItem == null)
            return;

        Dictionary<EquipmentParts, EquipmentItem> dicEquiped = SingletonBase<ItemManager>.Instance.GetCharacterEquipItems(heroSeq);
        if (dicEquiped == null)
        {
            return;
        }

        eCOSTUME_PARTS index;

        switch (tmpSlotItem._EquipedParts)
        {
            case Constants.EquipmentParts.Weapon:  index = eCOSTUME_PARTS.WEAPON; break;
            case Constants.EquipmentParts.Helmet:     index = eCOSTUME_PARTS.HELMET; break;
            case Constants.EquipmentParts.Armor:  index = eCOSTUME_PARTS.ARMOR; break;
            case Constants.EquipmentParts.Wing:  index = eCOSTUME_PARTS.WING; break;

            default: return;
        }

        if (equip == true)
            _slotItem[(int)index].SetCostumeSlot(tmpSlotItem);
        else
            _slotItem[(int)index].SetCostumeSlot(null);
    }

    /// <summary>
    /// Acts only while the closet tab is selected; the closet object is created the first time that
    /// tab is chosen.
    /// </summary>
    public void RefreshCloset()
    {
        if (_tab.GetSelectTab() != (int)eTAB_TYPE.CLOSET)
              return;

          _uiCostumeCloset.SetCloset();
    }

    // 캐릭터 프리뷰
    private void HeroCameraCreate(Transform parent)
    {
        if (_heroCamera != null)
            return;

        GameObject heroCamObj = new GameObject("heroCamera");
        heroCamObj.transform.parent = parent;
        heroCamObj.transform.localScale = new Vector3(1f, 1f, 1f);
        heroCamObj.transform.localPosition = Vector3.zero;

        _heroCamera = heroCamObj.AddComponent<Camera>();
        _heroCamera.clearFlags = CameraClearFlags.Depth;
        _heroCamera.cullingMask = (1 << LayerMask.NameToLayer("UI3D"));
        _heroCamera.depth = 2f;
        _heroCamera.fieldOfView = 10f;
        _heroCamera.nearClipPlane = 0.01f;
        _heroCamera.farClipPlane = 0.5f;
    }

    private void CharacterCreate()
    {
        _objPreviewCont = new GameObject("HeroActorPreviewModel");

        if (_hero != null)
            return;

        HeroCameraCreate(_objPreviewCont.transform);

        GameObject heroObj = new GameObject("hero");
        heroObj.transform.parent = _objPreviewCont.transform;
        // Scaling by the camera aspect keeps the model's size tied to the screen shape.
        heroObj.transform.localScale = Vector3.one * _heroCamera.aspect;

        // Maps the _posModel anchor to a screen point through the UI camera, then back to a world
        // point 0.45 in front of the hero camera, inside its clip range, so the model appears over
        // the anchor.
        Vector3 screenPos = SingletonGameObjectBase<UIControlManager>.Instance._uiCamera.WorldToScreenPoint(_heroPos.position);
        screenPos.z = 0.45f;
        Vector3 simplePos = _heroCamera.ScreenToWorldPoint(screenPos);
        heroObj.transform.localPosition = simplePos;

        _hero = heroObj.AddComponent<HeroActorPreviewModel>();
        _hero.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        int heroClassCode = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
        int heroSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
        int vipLevel = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel;

        // Initial equipment comes from ItemManager's display set; later changes go through
        // RefreshPrevModel.
        _hero.Init(heroSeq, heroClassCode, vipLevel);

        Dictionary<EquipmentParts, EquipmentItem> dicCostume = SingletonBase<ItemManager>.Instance.GetCharacterDisplayEquips(_hero._HeroSeq);
        _hero.SetEquipItemList(dicCostume);

        _hero.Spawn("UI3D");
        // One parts update after spawning puts the equipped parts on the new model.
        _hero._PartsController.HandleUpdate();
    }

    /// <summary>
    /// Starts from the hero's equipped items in the ItemManager inventory and lays each slot
    /// costume with _visible set over its part. When the weapon shown is visible, the sub-weapon
    /// from the equipped costumes is added. Then it applies the list, rebuilds meshes and updates
    /// the score text.
    /// </summary>
    public void RefreshPrevModel()
    {
        if (_hero == null)
            return;

        if (_slotItem == null)
            return;

        Dictionary<EquipmentParts, EquipmentItem> dicCostume = SingletonBase<ItemManager>.Instance.GetInventory(_hero._HeroSeq).GetCharacterEquipItems();

        for (int i = 0; i < _slotItem.Length; ++i)
        {
            if (_slotItem[i]._costume == null)
                continue;

            if (_slotItem[i]._costume._visible == false)
                continue;

            if (dicCostume.ContainsKey(_slotItem[i]._costume._EquipedParts) == false)
                dicCostume.Add(_slotItem[i]._costume._EquipedParts, _slotItem[i]._costume);
            else
                dicCostume[_slotItem[i]._costume._EquipedParts] = _slotItem[i]._costume;
        }

        // 의상무기가 활성화 되어있으면 보조 무기도 의상의 것으로 가시화 한다.
        if (dicCostume.ContainsKey(EquipmentParts.Weapon) == true && dicCostume[EquipmentParts.Weapon]._visible == true)
        {
            // The sub-weapon is taken only from equipped costumes, never from preview items.
            Dictionary<EquipmentParts, EquipmentItem> tempEquipItems = SingletonBase<CostumeManager>.Instance.GetCharacterEquipCostumes(_hero._HeroSeq);

            if (tempEquipItems != null && tempEquipItems.ContainsKey(EquipmentParts.SubWeapon) == true)
            {
                if (dicCostume.ContainsKey(EquipmentParts.SubWeapon) == false)
                    dicCostume.Add(EquipmentParts.SubWeapon, tempEquipItems[EquipmentParts.SubWeapon]);
                else
                    dicCostume[EquipmentParts.SubWeapon] = tempEquipItems[EquipmentParts.SubWeapon];
            }
        }

        _hero.SetEquipItemList(dicCostume);
        // Meshes are rebuilt after the list changes, because setting the list alone does not
        // update the model.
        _hero._PartsController.SetMeshObject();

        SetHS();
    }

    /// <summary>
    /// The model's own cleanup runs before its GameObject is destroyed, and then the camera
    /// container is released through ResourceManager.
    /// </summary>
    private void CharacterDestroy()
    {
        if (_hero == null)
            return;

        _hero.Destroy();
        Destroy(_hero.gameObject);

        if (_objPreviewCont == null)
            return;

        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_objPreviewCont);
    }

    private void OnClickRotation(ref POINTER_INFO ptr)
    {
        // Only drags rotate the model.
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.DRAG)
            return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

        var localEuler = _hero.transform.localEulerAngles;
        // Each unit of horizontal drag turns the model 3 degrees about y, against the drag
        // direction; a 10-unit drag to the right lowers y by 30.
        localEuler.y -= ptr.inputDelta.x * 3f;
        _hero.transform.localRotation = Quaternion.Euler(localEuler);
    }

    void OnClickTurnBack(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        // Dropping every preview makes the slots and model show only what is really equipped.
        _prevCostumeList.Clear();

        RefreshSlot();
    }

    // 타입별로 장비류 데이터를 나눠싼다.
    private Dictionary<int, List<CostumePurcharseData>> GetCostumeEquipList()
    {
        // Groups purchase entries with a positive _classCode by their group_type data column; each
        // group becomes one shop page, in dictionary enumeration order.
        Dictionary<int, List<CostumePurcharseData>> dicHolder = new Dictionary<int, List<CostumePurcharseData>>();

        Dictionary<int, CostumePurcharseData> dicData = SingletonBase<CostumeManager>.Instance._dicCostumePurcharseData;
        foreach (var e in dicData)
        {
            if (e.Value._classCode <= 0)
                continue;

            int groupType = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(e.Key, "group_type");

            if (dicHolder.ContainsKey(groupType) == false)
                dicHolder.Add(groupType, new List<CostumePurcharseData>());

            dicHolder[groupType].Add(e.Value);
        }

        return dicHolder;
    }

    void OnClickLeft(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        int selTab = _tabPage.GetSelectTab();
        // Already on the first page, so nothing happens.
        if (selTab <= 0)
            return;

        selTab -= 1;
        _tabPage.OnChangeTab(ref ptr, selTab);
    }

    void OnClickRight(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        int selTab = _tabPage.GetSelectTab();
        // Already on the last page, so nothing happens.
        if (selTab >= (_tabPage.GetTabCount() - 1))
            return;

        selTab += 1;
        _tabPage.OnChangeTab(ref ptr, selTab);
    }

    void OnChangePageTab(ref POINTER_INFO ptr)
    {
        int selTab = _tabPage.GetSelectTab();
        // Scrolls to the list item whose index matches the chosen page, over 0.3 seconds.
        _scrollEquip.ScrollToItem(selTab, 0.3f, EZAnimation.EASING_TYPE.SinusoidalIn, false);
    }

    void OnScrolling(IUIListObject obj)
    {
        // The item index doubles as the page tab index, since each list item is one page group.
        _tabPage.ChangeTab(obj.Index);
    }

    private void OnClickTab(ref POINTER_INFO ptr)
    {
        int selectTab = _tab.GetSelectTab();

        // 툴팁 끔
        if (_tooltipCostume != null)
            _tooltipCostume.SetVisible(false);

        switch ((eTAB_TYPE)selectTab)
        {
            case eTAB_TYPE.COSTUME:

                // The list is filled only while empty, so later visits keep the existing items.
                // One UICostumeBuyEquip is added per group, and page buttons are sized to match.
                if (_scrollEquip.Count > 0)
                    break;

                // 장비류
                Dictionary<int, List<CostumePurcharseData>> dicHolder = GetCostumeEquipList();
                foreach (var e in dicHolder)
                {
                    UICostumeBuyEquip buyWing = _scrollEquip.AddItem<UICostumeBuyEquip>();
                    buyWing.SetData(this, e.Value);
                }

                ReArrangePageButton(dicHolder.Count);

                break;

            case eTAB_TYPE.WING:

                if (_scrollWing.Count > 0)
                    break;

                Dictionary<int, CostumePurcharseData> dicData = SingletonBase<CostumeManager>.Instance._dicCostumePurcharseData;
                foreach(var e in dicData)
                {
                    // Only purchase entries whose costume_type column equals the wing type become
                    // wing shop slots.
                    int costume_type = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(e.Key, "costume_type");
                    if (costume_type != (int)Constants.eCOSTUME_TYPE.WING)
                        continue;

                    UICostumeBuyWing shopSlot = _scrollWing.AddItem<UICostumeBuyWing>();
                    shopSlot.SetData(this, e.Value);
                }

                break;

            case eTAB_TYPE.CLOSET:

                // Previews are cleared before the closet opens, so slots and model show real
                // equipment. The closet is created on the first visit and refreshed after that.
                _prevCostumeList.Clear();
                RefreshSlot();

                if (_uiCostumeCloset == null)
                {
                    _uiCostumeCloset = UICostumeCloset.Create(_closetPos);
                    _uiCostumeCloset.Initialize();
                }
                else
                {
                    _uiCostumeCloset.SetCloset();
                }

                break;
        }
    }

    public bool isExistPrevCostume(int code)
    {
        // Searches by item code across all parts, so a preview on any part counts.
        foreach (var e in _prevCostumeList)
        {
            if (e.Value._ItemCode == code)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Returns false for null, or when the same item code is already previewed on that part;
    /// otherwise it stores or replaces the part's preview and returns true. A new helmet replaces
    /// an older helmet preview.
    /// </summary>
    public bool AddPrevCostume(EquipmentItem equip)
    {
        if (equip == null)
            return false;

        if (_prevCostumeList.ContainsKey(equip._EquipedParts) == false)
        {
            _prevCostumeList.Add(equip._EquipedParts, equip);
        }
        else
        {
            if (_prevCostumeList[equip._EquipedParts]._ItemCode == equip._ItemCode)
                return false;

            _prevCostumeList[equip._EquipedParts] = equip;
        }

        return true;
    }

    public UICostumeTooltip GetTooltip()
    {
        // Created on first request at a fixed offset inside this window, and reused after that.
        if (_tooltipCostume == null)
            _tooltipCostume = UICostumeTooltip.Create(transform, new Vector2(228.9f, -68.7f));

        return _tooltipCostume;
    }

    public void RefreshSlot()
    {
        // Slots must be filled before the model refresh, because RefreshPrevModel reads each
        // slot's _costume.
        SetCostumeSlotInfo();
        RefreshPrevModel();
    }
}
