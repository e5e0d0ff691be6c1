/*
 * Shows a scrollable list of quests from QuestManager, with a title bar and a quest info panel.
 * Setup creates the title bar once, initialises the info panel with this screen and starts a
 * coroutine that rebuilds the list one slot at a time, selecting the first slot it adds. SetSelect
 * keeps one slot highlighted and records its quest code. Refresh rebuilds at once when active and
 * otherwise defers to OnEnable; closing removes the highlight sprite, title bar and container and
 * refreshes the world map if it is open.
 */
using UnityEngine;
using System.Collections;

public class UIQuest : UIContainerBase
{
    private Transform _middleCenterContainer;

    private UIScrollList _scrListQuest;
    private UIQuestSlotBase _selectedQuestUI;

    /// <summary>
    /// Single highlight sprite shared by the slots, created on first request by GetSelectedImage
    /// and destroyed in CloseProccess.
    /// </summary>
    public PackedSprite _imgSelectedQuest;

    public UIQuestInfo _uiQuestInfo { get; protected set; }

    /// <summary>
    /// Zero while a rebuild has not yet selected a slot; CreateQuestScroll relies on this to pick
    /// the first slot it adds.
    /// </summary>
    private int _selectedQuestCode = 0;

    /// <summary>
    /// Set when Refresh arrives while the object is inactive, so OnEnable performs the rebuild
    /// later.
    /// </summary>
    private bool _isRefresh = false;

    private UICommonBase _uiTitle;

    public UIQuest()
    {
    }

    public static string GetDefaultName()
    {
        return "UIQuest";
    }

    public static UIQuest Create()
    {
        UIQuest instance = UIContainerBase.Create<UIQuest>(GetDefaultName(), 351159, false, null);
        instance.Setup();
        return instance;
    }

    protected override void OnActiveBackStepUI(bool isActive)
    {
        // Rebuilds the list whenever the back-step callback reports this screen active again.
        if (isActive)
        {
            Refresh();
        }
    }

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
        Open();
    }

    protected override void CloseProccess()
    {
        if (_imgSelectedQuest != null)
        {
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_imgSelectedQuest.gameObject, 0f);
        }

        if (_uiTitle != null)
        {
            _uiTitle.Close();
        }

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIWorldmap.GetDefaultName()))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIWorldmap.GetDefaultName());
        }
    }

    protected override void SetChild()
    {
        base.SetChild();

        _middleCenterContainer = transform.Find("_middleCenterContainer");

        _scrListQuest = UIContainerRoot.FindChildComponent<UIScrollList>(_middleCenterContainer, "_scrListQuest");

        _uiQuestInfo = UIContainerRoot.FindChildComponent<UIQuestInfo>(_middleCenterContainer, "_uiQuestInfo");
    }

    public void Setup()
    {
        UIContainerBase.SetAnchorPosition(_middleCenterContainer, UIConstants.Anchor.Middle_Center);

        // The title bar is created only once per instance, so a repeated Setup reuses it.
        if (_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(
                UIConstants.TitleUI.UIQuest,
                UIConstants.Property.Gold,
                UIConstants.Property.Gem,
                UIConstants.Property.HeroCoin,
                UIConstants.Property.Stamina,
                null
            );
        }

        _uiQuestInfo.Init(this);
        StartCreateScroll();
    }

    private void StartCreateScroll()
    {
        _uiQuestInfo.IsVisible = false;
        // Stopping by name before starting means a refresh that arrives mid-build restarts the
        // list from scratch rather than running two builds into the same scroll list.
        StopCoroutine("CreateQuestScroll");
        StartCoroutine("CreateQuestScroll");
    }

    private IEnumerator CreateQuestScroll()
    {
        _selectedQuestCode = 0;
        _scrListQuest.ClearList(true);

        UIQuestSlotRoot slotRoot = null;

        RenewalQuest[] questList = SingletonGameObjectBase<QuestManager>.Instance.GetShowingUIQuestList();
        for (int i = 0; i < questList.Length; ++i)
        {
            if (questList[i] != null)
            {
                slotRoot = UIQuestSlotRoot.Create(_scrListQuest);
                slotRoot._itemSlot.InsertItem(this, questList[i]._Code);

                // The first non-null quest is selected because _selectedQuestCode was reset to
                // zero; once SetSelect stores that slot's code, provided it is positive, later
                // slots stay unselected. For quests A, null, B the slot for A is selected.
                if (_selectedQuestCode <= 0)
                {
                    this.SetSelect(slotRoot._itemSlot);
                }

                // Yielding after each slot spreads creation over frames, one slot per frame.
                yield return 0;
            }
        }
    }

    public void SetSelect(UIQuestSlotBase newSelecteItem)
    {
        if (_selectedQuestUI == newSelecteItem)
        {
            return;
        }
        if (_selectedQuestUI != null)
        {
            _selectedQuestUI.SetSelected(false);
        }

        _selectedQuestUI = newSelecteItem;

        if (_selectedQuestUI != null)
        {
            _selectedQuestUI.SetSelected(true);
        }

        _selectedQuestCode = _selectedQuestUI._questCode;
    }

    public PackedSprite GetSelectedImage()
    {
        if (_imgSelectedQuest == null)
        {
            // Created lazily under this container at a fixed 546 by 130 size and reused for every
            // later call.
            _imgSelectedQuest = UIContainerRoot.CreateChild<PackedSprite>(transform, 351212, "_imgSelectedQuest", new Vector3(0f, 0f, 0f));
            _imgSelectedQuest.GetComponent<PackedSprite>().width = 546f;
            _imgSelectedQuest.GetComponent<PackedSprite>().height = 130f;
        }

        return _imgSelectedQuest;
    }

    private void ShowSelectedQuestInfo()
    {
        if (_selectedQuestUI == null)
        {
            return;
        }
    }

    public override void Refresh()
    {
        // A coroutine cannot be started on an inactive object, so the rebuild is postponed until
        // OnEnable.
        if (!base.gameObject.activeInHierarchy)
        {
            _isRefresh = true;
            return;
        }

        StartCreateScroll();
    }

    void OnEnable()
    {
        if (_isRefresh)
        {
            _isRefresh = false;
            StartCreateScroll();
        }
    }
}
