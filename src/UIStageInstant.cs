/*
 * Shows the instant-battle slot of a stage, either locked with a reason or open with a button that
 * spends an instant-stage ticket. Create loads and places the prefab but does not fill it, so
 * callers must call Setup afterward. Setup reads the stage's skip flag and mission progress and
 * then sets the lock state. Awake binds the children and tap handlers.
 */
using UnityEngine;

public class UIStageInstant : UIContainerRoot
{
    /// <summary>
    /// 잠금이미지
    /// </summary>
    PackedSprite _imgLock;
    /// <summary>
    /// 조건 문구
    /// </summary>
    UIText _txtLock;

    /// <summary>
    /// 슬롯 이미지
    /// </summary>
    PackedSprite _imgBg;

    UIProgressBar _progress;

    UIText _txtInstantValue;

    UIButton _btnInstant;

    UIButton _btnLock;

    /// <summary>
    /// 즉시전투 이름
    /// </summary>
    SpriteText _txtStageTicketName;

    SpriteText _txtStageTicketValue;

    bool _isHardMode { get; set; }
    bool _isSkipAble { get; set; }

    int _stageCode = 0;

    public static UIStageInstant Create(Transform parent, Vector2 pos, float scale = 1f)
    {
        // A failed load returns null, so callers must check the result. The z position is fixed at
        // -10 whatever position is passed in.
        GameObject go = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(568311) as GameObject;

        if(go == null) return null;

        UIStageInstant ui = go.GetComponent<UIStageInstant>();
        ui.transform.parent = parent;
        ui.transform.localPosition = new Vector3(pos.x, pos.y, -10f);
        ui.transform.localScale = new Vector3(scale, scale, scale);

        return ui;
    }

    void Awake()
    {
        SetChild();
    }

    void SetChild()
    {
        _imgLock = FindChildComponent<PackedSprite>(transform, "_imgLock");
        _txtLock = FindChildComponent<UIText>(_imgLock.transform, "_txtLock");

        _imgBg = FindChildComponent<PackedSprite>(transform, "_imgBg");
        Transform imgProgressBg = _imgBg.transform.FindChild("_imgProgressBg");
        _txtStageTicketName = FindChildComponent<SpriteText>(imgProgressBg, "_txtStageTicketName");
        _txtStageTicketValue = FindChildComponent<SpriteText>(imgProgressBg, "_txtStageTicketValue");
        

        _btnInstant = AddInputDelegate<UIButton>(_imgBg.transform, "_btnInstant", OnClickInstant);
        _btnLock = AddInputDelegate<UIButton>(_imgLock.transform, "_btnLock", OnClickLock);
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public void Setup(int stageCode, bool isHardMode)
    {
        _stageCode = stageCode;

        _isHardMode = isHardMode;
        // Only a table value of exactly 1 makes the stage skip-able.
        _isSkipAble = Constants.StageTable.GetSkipAble(_stageCode) == 1 ? true : false;        

           
        // The slot opens only when the stage is skip-able and all its missions are cleared. A
        // skip-able stage with missions left stays locked.
        bool isOpenInstantGetItem = _isSkipAble ? SingletonGameObjectBase<StageMissionManager>.Instance.IsAllClearMission(_stageCode) : false;
                
        SetLock(!isOpenInstantGetItem);

        Refresh();
    }

    public void SetLock(bool isLock)
    {
        // The lock image and the open slot are shown one at a time. The lock button stays active
        // only for stages that can't be skipped, so its popup appears only for those.
        _imgLock.gameObject.SetActive(isLock);
        _imgBg.gameObject.SetActive(!isLock);
        _btnLock.gameObject.SetActive(_isSkipAble == false);

        if(isLock && _txtLock != null)
        {
            // The locked message differs between a stage that can't be skipped and one still
            // waiting on missions.
            _txtLock.Text = LocalizationUtil.GetMent(_isSkipAble == false ? 920287014 : 920287003);
        }
    }

    public bool IsLock()
    {
        // Reads activeInHierarchy, so it also returns false when the whole slot is inactive, not
        // only when the slot is unlocked.
        return _imgLock.gameObject.activeInHierarchy;
    }

    public void Use()
    {
        // Spends the hero's instant-stage ticket for the stored stage code, passing this transform
        // along.
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._InstantStageTicket.Use(_stageCode, transform);
    }

    #region << 이벤트 함수 >>

    private void OnClickInstant(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayUISound(UIConstants.UISound.button_basic);
            Use();
        }
    }

    private void OnClickLock(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayUISound(UIConstants.UISound.button_basic);

            UISystemPopUp.Show(new SystemPopupInfo(920802019), false);
        }
    }

    #endregion
}
