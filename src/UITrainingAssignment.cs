/*
 * Shows the training assignment screen: a title, an NPC description, tabs locked according to
 * TrainingAssignmentManager, and up to seven list items for the selected tab. Choosing a tab calls
 * SetData, which fetches that tab's entries from the manager and updates, shows or creates one
 * list item per slot. UpdateData pushes a single changed entry to the item with the same code.
 * Both paths refresh the new badges on every tab.
 */
using UnityEngine;
using OBTARIX;

public class UITrainingAssignment : UIContainerBase
{
    // UI Object
    BTButton        _imgBgBase;
    BTButton        _imgBgSub;
    PackedSprite    _imgTrainNpcBg;
    SpriteText      _txtDesc;
    SpriteText      _txtRemainTime;
    UICommonBase    _uiTitle;
    Transform       _slotStart;
    UITabButton     _tab;

    UITrainingListItem[] _uiTrainingLists;

    /// <summary>
    /// Size of the list item array. SetData reads one entry per array slot, so a tab's data needs
    /// at least this many entries.
    /// </summary>
    readonly int MISSION_MAX = 7;
    float           _startTime;

    public static string GetDefaultName()
    {
        return "UITrainingAssignment";
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    // OnClick_Close
    public override void OnInputBack()
    {
        Close();
    }

    protected override void _Awake()
    {
        BackStepUI();
    }

    /// <summary>
    /// The title is closed together with the screen because Setup creates it as a separate UI.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();

        if (_uiTitle != null)
            _uiTitle.Close();

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
    }

    public static UITrainingAssignment Create()
    {
        UITrainingAssignment ui = UIContainerBase.Create<UITrainingAssignment>(GetDefaultName(), 568203, false);
        ui.Setup();
        return ui;
    }

    protected override void SetChild()
    {
        base.SetChild();
        _imgBgBase      = UIContainerRoot.FindChildComponent<BTButton>(transform, "_imgBgBase");
        _imgBgSub       = UIContainerRoot.FindChildComponent<BTButton>(_imgBgBase.transform, "_imgBgSub");
        _imgTrainNpcBg  = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBgBase.transform, "_imgTrainNpcBg");
        _txtDesc        = UIContainerRoot.FindChildComponent<SpriteText>(_imgTrainNpcBg.transform, "_txtDesc");
        _txtRemainTime  = UIContainerRoot.FindChildComponent<SpriteText>(_imgTrainNpcBg.transform, "_txtRemainTime");

        _slotStart      = UIContainerRoot.FindChildComponent<Transform>(_imgBgSub.transform, "_startPos");
        _tab            = UIContainerRoot.FindChildComponent<UITabButton>(_imgBgBase.transform, "_tab");
        _tab.SetCmdChangeTab(OnChangeTab);

        _uiTrainingLists = new UITrainingListItem[MISSION_MAX];
    }

    private void OnChangeTab(ref POINTER_INFO ptr)
    {
        SetData(_tab.GetSelectTab());
    }

    #region Setup
    /// <summary>
    /// The title is created only once, so calling Setup again reuses it.
    /// </summary>
    public void Setup()
    {
        if(_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UITrainingAssignment);
        }

        _txtDesc.Text = LocalizationUtil.GetMent((int)LocalizationCodeType.NPC_EVENT_TRAINING_ASSIGNMENT);
        _tab.InputLock(SingletonGameObjectBase<TrainingAssignmentManager>.Instance.GetLcokCount());

        SetNBadge();

        Open();
    }

    private void SetData(int tab)
    {
        var vec = SingletonGameObjectBase<TrainingAssignmentManager>.Instance.GetData(tab);
        if(vec == null)
        {
            return;
        }

        Vector3 vPos;
        int i = 0;
        int width = 10;
        int height = -5;
        int temp;

        int count = vec.Count;

        for(i = 0 ; i < _uiTrainingLists.Length ; i++)
        {
            // Entries with a code of zero or less get no list item, and any list item already in
            // their slot is hidden.
            if(vec[i].code <= 0)
            {
                if(_uiTrainingLists[i] != null)
                    _uiTrainingLists[i].gameObject.SetActive(false);
                continue;
            }

            if(_uiTrainingLists[i] != null)
            {
                _uiTrainingLists[i].gameObject.SetActive(true);
                _uiTrainingLists[i].Setup(vec[i]);
            }
            else
            {
                // New items are laid out in four columns from _slotStart. Column i % 4 moves right
                // by the item width plus 10, and row i / 4 moves down by the item height plus 5;
                // for example, i = 5 sits one column right and one row down. Positions are set
                // only on creation, so reused items keep theirs.
                _uiTrainingLists[i] = UITrainingListItem.Create(_imgBgBase.gameObject.transform, vec[i]);
                temp = i % 4;
                vPos = _slotStart.localPosition;
                vPos.x += (temp * _uiTrainingLists[i].Width()) + (temp * width);
                if(i > 0)
                    temp = i / 4;
                else
                    temp = 0;
                vPos.y += (temp) * -_uiTrainingLists[i].Height() + (temp * height);
                _uiTrainingLists[i].transform.localPosition = vPos;
            }
        }
        _startTime = Time.realtimeSinceStartup;
        SetNBadge();
    }

    /// <summary>
    /// Finds or creates one badge per tab button, then turns each badge on or off from the
    /// manager's badge state for that tab's group index.
    /// </summary>
    private void SetNBadge()
    {
        UIImgNewBadge nBadge = null;
        for(int i = 0 ; i < _tab.GetTabCount() ; i++)
        {
            nBadge = UIContainerRoot.FindChildComponent<UIImgNewBadge>(_tab.GetTabBtn(i).transform, "UIImgNewBadge");
            if(nBadge == null)
            {
                nBadge = UIImgNewBadge.Create(_tab.GetTabBtn(i).transform, new Vector3(-50, 40, -10), UIImgNewBadge.eBADGE_IMG_KEY.NBadge);
            }
            nBadge.Enable(SingletonGameObjectBase<TrainingAssignmentManager>.Instance.GetBadgeEnableByGroup(i));
        }
    }
    #endregion Setup

    /// <summary>
    /// Stops at the first item with a matching code. Slots that have no item yet are skipped, and
    /// no item is created for them.
    /// </summary>
    public void UpdateData(TrainingAssignmentData trainingData)
    {
        for(int i = 0 ; i < _uiTrainingLists.Length ; i++)
        {
            if(_uiTrainingLists[i] == null)
                continue;
            if(_uiTrainingLists[i].GetTrainingCode() != trainingData.code)
                continue;

            _uiTrainingLists[i].Setup(trainingData);

            break;
        }
        SetNBadge();
    }
}
