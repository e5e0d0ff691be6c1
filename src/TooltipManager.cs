/*
 * Opens and positions item, rune and pet tooltips as UIControlManager containers named by the
 * tooltip default name plus a MAIN or SUPPORT suffix. The public Set methods create the tooltip
 * through UIItemTooltipRenewal.Create, attach the caller's close callback, and hand it to
 * OpenTooltip, which picks a local position from the tooltip type and the UI type. For equipment,
 * the item the hero already wears in the same part can open as a SUPPORT tooltip beside the MAIN
 * one for comparison. CloseItemTooltip destroys both named tooltips and the simple alchemy
 * tooltip, and the item and rune paths call it before opening anything.
 */
using UnityEngine;

public class TooltipManager : SingletonGameObjectBase<TooltipManager>
{
    /// <summary>
    /// Held for callers through SetLockCloseEvent and IsLock.
    /// </summary>
    private bool _lockCloseEvent = false;
    private float _fToolTipDepth = -1100;


    protected override void _Awake() { }


    public void SetLockCloseEvent(bool bLock)
    {
        _lockCloseEvent = bLock;
    }


    public bool IsLock()
    {
        return _lockCloseEvent;
    }


    #region public

    //! 툴팁창(공격력, 속도, 등급, 강화수치등 보여줌)을 생성합니다. * 플레이어가 가이지하고 있는 아이템의 경우에만 호출
    //   장비품인경우 , 장비하고 있는 아이템도 같이 오픈합니다.. 비교용
    public void SetItemTooltip(ItemBase item, eUI_TYPE uiType, Transform parentUI = null, UIItemTooltipRenewal.CmdClose closeTooltip = null)
    {
        if (item == null)
            return;

        // Clears any MAIN, SUPPORT or simple tooltip from an earlier selection before new
        // containers are created under the same names.
        CloseItemTooltip();

        bool equipItem = item._ItemTableInfo.IsEquipmentItem;
        bool isDiffItem = false;
        if (equipItem)
        {
            //! 현재 장착하고있는 아이템 정보
            EquipmentItem beEquippedItem = SingletonBase<ItemManager>.Instance.GetCharacterEquipItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, item._ItemTableInfo.EquipParts);
            
            // IsDiffToolTipOpend runs only when something else is equipped; it allows the
            // comparison only for EQUIP_CHANGE, or for BAG while the bag sits in the character
            // state and that panel is not showing storage.
            if (beEquippedItem != null && beEquippedItem._ItemSequence != item._ItemSequence
                && IsDiffToolTipOpend(uiType, parentUI))
            {
                OpenItemTooltip(eTOOLTIP_TYPE.SUPPORT, uiType, beEquippedItem, parentUI, closeTooltip);

                // Equal serial codes set isDiffItem, which skips the MAIN tooltip below; for
                // example, a different copy with the same serial code shows only the equipped
                // SUPPORT tooltip.
                isDiffItem = (string.Compare(beEquippedItem._ItemSerialCode, item._ItemSerialCode) == 0);
            }
        }

        // Reached without a comparison, or with one whose serial codes differ, in which case MAIN
        // and SUPPORT are both open.
        if (!isDiffItem)
        {

            OpenItemTooltip(eTOOLTIP_TYPE.MAIN, uiType, item, parentUI, closeTooltip);

        }
    }


	/// <summary>
	/// Same flow as the item path, but with no comparison tooltip.
	/// </summary>
	public void SetRuneTooltip(Rune rune, eUI_TYPE uiType, Transform parentUI = null, UIItemTooltipRenewal.CmdClose closeTooltip = null)
	{
		CloseItemTooltip();

		OpenRuneTooltip(eTOOLTIP_TYPE.MAIN, uiType, rune, parentUI, closeTooltip);
				

	}
	//펫 툴팁
    public void SetPetTooltip(UIPetIcon pet, eUI_TYPE uiType, Transform parentUI = null, UIItemTooltipRenewal.CmdClose closeTooltip = null)
    {
        // No CloseItemTooltip call comes first here, so a MAIN tooltip created earlier under the
        // same name is not destroyed by this method.
        OpenPetTooltip(eTOOLTIP_TYPE.MAIN, uiType, pet, parentUI, closeTooltip);
    }

    #endregion public

    //! 아이템 툴팁 생성(아이템 코드와 장비 정보로 툴팁을 생성함)
    public void SetItemTooltip( eUI_TYPE uiType, int itemCode, int itemEquipInfo, int itemCount = 1, UIItemTooltipRenewal.CmdClose closeTooltip = null)
    {
        // 다른 툴팁 종료!
        CloseItemTooltip();

        // A recipe of the alchemy list opens the simple tooltip, which shows what it makes and its price.
        if (uiType == eUI_TYPE.EQUIP_ALCHEMY)
        {
            UIItemTooltip.eLAYOUT_TYPE layoutType;
            UIItemTooltip.eCOLLIDER_TYPE colliderType;
            // For EQUIP_ALCHEMY, CheckToolTipLayout yields the SIMPLE layout with the FULL_SCREEN
            // collider, and the simple UIItemTooltip is used instead of the renewal tooltip.
            CheckToolTipLayout(uiType, out layoutType, out colliderType);
            UIItemTooltip.Create(UIItemTooltip.GetDefaultName()).Setup(new ItemBase(itemCode, itemCount), layoutType, colliderType, uiType);
            return;
        }

        ItemBase tempItem = null;

        // A positive itemEquipInfo builds an EquipmentItem; zero or a negative value builds a
        // plain ItemBase. Both open as MAIN with no parent transform.
        if( itemEquipInfo > 0 )
        {
            tempItem = new EquipmentItem( itemCode, itemCount );
        }
        else
        {
            tempItem = new ItemBase( itemCode, itemCount );
        }

        OpenItemTooltip(eTOOLTIP_TYPE.MAIN, uiType, tempItem, null, closeTooltip);
    }

    //! 아이템 툴팁 오픈 및 재설정
	private void OpenItemTooltip(eTOOLTIP_TYPE eType, eUI_TYPE uiType, ItemBase item, Transform parentUI, UIItemTooltipRenewal.CmdClose closeTooltip)
    {
        // The enum name is appended, so the MAIN and SUPPORT tooltips get distinct container
        // names, which CloseItemTooltip rebuilds the same way.
        string toolTipName = UIItemTooltipRenewal.GetDefaultName() + eType;
        UIItemTooltipRenewal tooltip = UIItemTooltipRenewal.Create(toolTipName, item, parentUI, uiType);
        tooltip.SetCmdClose(closeTooltip);

        OpenTooltip(eType, uiType, tooltip, parentUI);
    }


    //! 아이템 툴팁 오픈 및 재설정
    private void OpenRuneTooltip(eTOOLTIP_TYPE eType, eUI_TYPE uiType, Rune rune, Transform parentUI, UIItemTooltipRenewal.CmdClose closeTooltip)
	{
        string toolTipName = UIItemTooltipRenewal.GetDefaultName() + eType;
        UIItemTooltipRenewal tooltip = UIItemTooltipRenewal.Create(toolTipName, rune, parentUI, uiType);
        tooltip.SetCmdClose(closeTooltip);

        OpenTooltip(eType, uiType, tooltip, parentUI);
    }

    //! 펫 툴팁 오픈 및 재설정
    private void OpenPetTooltip(eTOOLTIP_TYPE eType, eUI_TYPE uiType, UIPetIcon pet, Transform parentUI, UIItemTooltipRenewal.CmdClose closeTooltip)
    {
        string toolTipName = UIItemTooltipRenewal.GetDefaultName() + eType;
        UIItemTooltipRenewal tooltip = UIItemTooltipRenewal.Create(toolTipName, pet, parentUI, uiType);
        tooltip.SetCmdClose(closeTooltip);

        OpenTooltip(eType, uiType, tooltip, parentUI);
    }


    //! 툴팁을 띄우기 위한 설정
    private void OpenTooltip(eTOOLTIP_TYPE eType, eUI_TYPE uiType, UIItemTooltipRenewal ui, Transform parentUI)
    {        
        // Starts from the tooltip's current local position: MAIN moves to x -29 and SUPPORT to x
        // -425 so the two sit side by side, both at y -40 with the current z. Most UI types below
        // replace the whole vector.
        Vector3 pos = ui.transform.localPosition;
        if ( eType == eTOOLTIP_TYPE.MAIN)
        {
            // 내가 새로 선택한 arrow
            pos.x = -29f;
        }
        else if( eType == eTOOLTIP_TYPE.SUPPORT)
        {
            // 내가 장착중인 arrow
            pos.x = -425;
        }
        pos.y = -40;

        switch( uiType )
        {
			// Moves the tooltip under the other player's equipment panel, resets its scale, and
			// uses a fixed position, dropping the MAIN/SUPPORT x offset. Without that panel, the
			// type-based position stays.
			case eUI_TYPE.OTHER_PLAYER:
            {
                if (ui)
                {
                    UIOtherPlayerEquipInfo otherPlayerEquipInfo = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIOtherPlayerEquipInfo>( UIOtherPlayerEquipInfo.GetDefaultName() );
                    if( otherPlayerEquipInfo != null )
                    {
                        ui.transform.parent = otherPlayerEquipInfo.transform;
                        
                        ui.transform.localScale = new Vector3(1, 1, 1);
                    
                        pos = new Vector3(0 - 30, -40, -900);
                    }
                }
            }
            break;


            // BAG keeps the MAIN/SUPPORT x and y set above and the current z.
            case eUI_TYPE.BAG:
            {
                if (parentUI != null)
                {
                    UIBag.BagState curState = parentUI.GetComponent<UIBag>()._curBagState;
                }
            }
            break;

            case eUI_TYPE.CHAT_ITEM:
            {
                // Anchors to the bottom-right using half the screen size. Example: a 1280x720
                // screen with a 400x300 background at scale 1 gives x = 640 - 200 - 10 = 430 and y
                // = -360 + 150 + 30 = -180.
                float fHeight = Screen.height * 0.5f;
                float fWidth = Screen.width * 0.5f;
                pos.x = fWidth - ui._imgBg.width * ui.transform.localScale.x * 0.5f - 10;
                pos.y = -fHeight + ui._imgBg.height * ui.transform.localScale.y * 0.5f + 30;
                pos.z = -6500;

                // Enlarges the close button's collider to 3000 by 3000.
                ui._btnClose.GetComponent<BoxCollider>().size = new Vector3(3000, 3000, 0);
            }
            break;
            
			// These UI types use one fixed vector for any tooltip type. A SUPPORT tooltip only
			// opens for BAG or EQUIP_CHANGE, so here only MAIN is placed.
			case eUI_TYPE.DROP_INFO:
            {                
				pos = new Vector3(-450, -35, -6500);
            }
            break;

            case eUI_TYPE.EQUIP_CRAFT:
            {
                pos = new Vector3(-205f, 0f, -6500f);
            }
            break;

            case eUI_TYPE.EQUIP_TRANSFER:
            {
                pos = new Vector3(-29f, -40f, -6500f);
            }
            break;            

            case eUI_TYPE.DAILY_DUNGEON:
            {
                pos = new Vector3(-450f, -45f, -6500f);
            }
            break;

            // Puts the tooltip under the change popup's tooltip anchor at (0, 0, -100). If the
            // popup exists but its container or anchor cannot be had, the method returns before
            // setting any position, leaving the tooltip where Create put it.
            case eUI_TYPE.EQUIP_CHANGE:
            {

                if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIItemChangePopup.GetDefaultName()))
                {

                    UIItemChangePopup container = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIItemChangePopup.GetDefaultName()) as UIItemChangePopup;

                    if (container == null)
                    {
                        return;
                    }

                    Transform tooltipPos = container.GetTooltipPos();

                    if (tooltipPos == null)
                    {
                        return;
                    }

                    pos = new Vector3(0f, 0f, -100f);
                    ui.transform.parent = tooltipPos;
                }
            }
            break;


            // Any other UI type is centred at z -6500.
            default:
            { 
                pos = new Vector3(0f, 0f, -6500f);
            }
            break;

        }

        ui.transform.localPosition = pos;
    }

    #region private

    //! 이미 다른 툴팁이 오픈되어 있는 지 확인
    private bool IsDiffToolTipOpend(eUI_TYPE uiType, Transform parentUI)
    {
        // For BAG, parentUI must carry a UIBag, and in the character state its _parent must carry
        // a UICharacterState. A null parentUI means no comparison.
        if (uiType == eUI_TYPE.BAG)
        {
            if (parentUI == null)
                return false;

            UIBag.BagState curState = parentUI.GetComponent<UIBag>()._curBagState;
            if (curState == UIBag.BagState.UICharacterState)
            {
                if (parentUI.GetComponent<UIBag>()._parent.GetComponent<UICharacterState>()._curState != UICharacterState.LeftState.ShowStorage)
                {
                    return true;
                }
            }
        }

        if (uiType == eUI_TYPE.EQUIP_CHANGE)
        {
            return true;
        }

        return false;
    }

    #endregion private

	//! 툴팁 종료시킴!
	public void CloseItemTooltip()
	{
        // Walks every enum value from MAIN to SUPPORT inclusive, so this depends on the enum's
        // order.
        for (eTOOLTIP_TYPE eType = eTOOLTIP_TYPE.MAIN; eType <= eTOOLTIP_TYPE.SUPPORT; ++eType)
        {
            string toolTipName = UIItemTooltipRenewal.GetDefaultName() + eType;

            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(toolTipName))
            {
                SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(toolTipName);
            }
        }

        // The simple tooltip of the alchemy list (UIItemTooltip).
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIItemTooltip.GetDefaultName()))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIItemTooltip.GetDefaultName());
        }
    }



    //! 툴팁 종류에 따른 툴팁 레이아웃 설정
    void CheckToolTipLayout(eUI_TYPE uiType, out UIItemTooltip.eLAYOUT_TYPE eLayoutType, out UIItemTooltip.eCOLLIDER_TYPE eColliderType)
    {
        // Defaults are NORMAL layout and FULL_SCREEN collider. BAG narrows the collider to NORMAL,
        // while EQUIP_ALCHEMY and EQUIP_CRAFT switch to the SIMPLE layout.
        eLayoutType = UIItemTooltip.eLAYOUT_TYPE.NORMAL;
        eColliderType = UIItemTooltip.eCOLLIDER_TYPE.FULL_SCREEN;

        switch (uiType)
        {
            case eUI_TYPE.BAG:
            {
                eColliderType = UIItemTooltip.eCOLLIDER_TYPE.NORMAL;
            }
            break;            

            case eUI_TYPE.EQUIP_ALCHEMY:
            case eUI_TYPE.EQUIP_CRAFT:
            {
                eLayoutType = UIItemTooltip.eLAYOUT_TYPE.SIMPLE;
            }
            break;
        }
    }
}
