/*
 * Builds a battle ticket and hero coin panel from a loaded prefab and attaches it under the
 * building entrance container. Create adds the component. Awake then caches the child widgets
 * through SetChild, and Setup parents the panel, anchors it and fills the labels from
 * localization, the hero's coin value and _battleTicket. Tapping the charge button releases other
 * pointers and plays click feedback.
 */
using UnityEngine;

public class UIBattleTicketCharge : UIContainerRoot
{
    protected Transform _middleRightContainer = null;
    protected UIButton _btnBg = null;
    protected UIButton _btnCharge = null;
    protected SpriteText _txtCharge = null;
    protected PackedSprite _imgTicketBg = null;
    protected SpriteText _txtBattleTicket = null;
    protected SpriteText _txtBattleTicketTime = null;
    protected SpriteText _txtBattleTicketValue = null;
    protected PackedSprite _imgTicket = null;    
    
    protected PackedSprite _imgCoinBg = null;
    protected SpriteText _txtBattleCoin = null;
    protected SpriteText _txtBattleCoinValue = null;
    protected PackedSprite _imgBattleCoin = null;
    
    /// <summary>
    /// Ticket state read by Setup: comparing _TicketCount with _FillTicketCount picks the time
    /// label, and the two values form the count label.
    /// </summary>
    protected TicketInfo _battleTicket;
    
    public static string GetDefaultName()
    {
        return "UIBattleTicketCharge";
    }

    /// <summary>
    /// Unity runs Awake inside AddComponent when the object is active, so the child references
    /// already exist when Setup runs.
    /// </summary>
    public static UIBattleTicketCharge Create()
    {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351057) as GameObject;

        UIBattleTicketCharge ui = prefab.AddComponent<UIBattleTicketCharge>();

        ui.Setup();

        return ui;
    }
    
    protected void Awake()
    {
        SetChild();
    }
    
    /// <summary>
    /// Each lookup starts from the transform found before it, so renaming a parent affects every
    /// lookup beneath it. The ticket value label sits under the time label, not under the ticket
    /// background.
    /// </summary>
    protected void SetChild()
    {
        _middleRightContainer = transform.FindChild("_middleRightContainer");

        _btnBg = UIContainerRoot.FindChildComponent<UIButton>(_middleRightContainer, "_btnBg");

        _btnCharge = UIContainerRoot.AddInputDelegate<UIButton>(_btnBg.transform, "_btnCharge", OnClickCharge);
        _txtCharge = UIContainerRoot.FindChildComponent<SpriteText>(_btnCharge.transform, "_txtCharge");

        _imgTicketBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgTicketBg");

        _txtBattleTicket = UIContainerRoot.FindChildComponent<SpriteText>(_imgTicketBg.transform, "_txtBattleTicket");
        _txtBattleTicketTime = UIContainerRoot.FindChildComponent<SpriteText>(_imgTicketBg.transform, "_txtBattleTicketTime");
        _txtBattleTicketValue = UIContainerRoot.FindChildComponent<SpriteText>(_txtBattleTicketTime.transform, "_txtBattleTicketValue");
        _imgTicket = UIContainerRoot.FindChildComponent<PackedSprite>(_imgTicketBg.transform, "_imgTicket");

        _imgCoinBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgCoinBg");

        _txtBattleCoin = UIContainerRoot.FindChildComponent<SpriteText>(_imgCoinBg.transform, "_txtBattleCoin");
        _txtBattleCoinValue = UIContainerRoot.FindChildComponent<SpriteText>(_imgCoinBg.transform, "_txtBattleCoinValue");
        _imgBattleCoin = UIContainerRoot.FindChildComponent<PackedSprite>(_imgCoinBg.transform, "_imgBattleCoin");
    }

    public void Setup()
    {
        // With no UIBuildingEntrance container there is nothing to attach to, so the panel stays
        // unparented and its labels stay unset.
        if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIBuildingEntrance.GetDefaultName()) == false)
        {
            return;
        }

		UIBuildingEntrance entrance = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBuildingEntrance.GetDefaultName()) as UIBuildingEntrance;
        // Setting the parent keeps the world placement, so local position and scale are reset to
        // sit at the entrance's origin at unit scale.
        transform.parent = entrance.transform;
        transform.localPosition = new Vector3(0, 0, 0);
        transform.localScale = new Vector3(1, 1, 1);

        UIContainerBase.SetAnchorPosition(_middleRightContainer, UIConstants.Anchor.Middle_Right);

        _txtCharge.Text = LocalizationUtil.GetMent(920233003);
        _txtBattleCoin.Text = LocalizationUtil.GetMent(920233002);
        // N0 adds group separators and drops decimals, e.g. 12345 becomes 12,345 under an English
        // culture.
        _txtBattleCoinValue.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._HeroCoin._Value.ToString("N0");
        _txtBattleTicket.Text = LocalizationUtil.GetMent(920233001);
        // Only a full or overfull count replaces the time label with message 920201002. Below the
        // fill count the label keeps its prefab text.
        if(_battleTicket._TicketCount >= _battleTicket._FillTicketCount)
        {
           _txtBattleTicketTime.Text = LocalizationUtil.GetMent(920201002);
        }
        
        // Shows count over capacity, e.g. 3 and 5 give "3 / 5".
        _txtBattleTicketValue.Text = _battleTicket._TicketCount + " / " + _battleTicket._FillTicketCount;
    }

    private void OnClickCharge(ref POINTER_INFO ptr)
    {
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);
            
            if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIBuildingEntrance.GetDefaultName()) == true)
            {        
            }
        }   
    }
}
