/*
 * Shows one wing costume in the shop: its image, name, sale ribbon, price with currency icon, and
 * either a buy button or a possession mark. SetData stores the purchase row and the parent, sets
 * _isInit and enables the child object. Initialize fills in the widgets in a set order, because
 * SetBtnState computes _isPossession, which SetSaleState and SetPrice then read. The equip button
 * previews the row's pieces on the parent. The buy button does not buy directly: it fills the
 * parent's tooltip with the item and purchase details and hands it a callback that switches this
 * entry to owned.
 */
using UnityEngine;


public class UICostumeBuyWing : UILItemChildContainerBaseEx
{
    //1. Resources ==============================================================================================================
    private UIText _txtItemName;
    private SimpleSprite _imgIcon;
    private PackedSprite _imgSaleState;
    private PackedSprite _imgPossession;

    private UIButton _btnBuy;
    private UIText _txtNeedProperty;
    private UIIconThumbnail _uiThumnali;
    //1. Resources -------------------------------------------------
    private CostumePurcharseData _costumeData;
    private int _costumeCode; 

    private int _price;
    private int _priceType;

    /// <summary>
    /// Written by SetBtnState; when it is true, the ribbon stays at animation 0 and the price
    /// fields are not written.
    /// </summary>
    private bool _isPossession;
    private eSALE_STATE _saleState;   
    private UICostume _uiCostume; 

    //======================================================================================================================
    // ----------------------------------------------------
    // Override
    // ----------------------------------------------------
    protected override void Initialize()
    {
        // SetBtnState must run before SetSaleState and SetPrice, since both of them return early
        // based on _isPossession.
        SetIcon();
        SetName();
        SetBtnState();
        SetSaleState();
        SetPrice();            
    }
    //======================================================================================================================
    protected override GameObject GetChildResource() { return null; }
    protected override int GetChildObjectPathKey() { return 568336; }
    protected override void SetChildObject()
    {
        if (_child == null)
        {
            return;
        }

        Transform _tfimgBG = UIContainerRoot.FindChildComponent<PackedSprite>(_child.transform, "_imgBG").transform;            
        _txtItemName = UIContainerRoot.FindChildComponent<UIText>(_tfimgBG, "_txtName");
        Transform _tfimgIconBG = UIContainerRoot.FindChildComponent<PackedSprite>(_tfimgBG, "_imgIconBG").transform;
        // The equip button is only wired to its handler and not kept, unlike _btnBuy, which is
        // shown or hidden later.
        UIContainerRoot.SetInputDelegate<UIButton>(_tfimgIconBG, "_btnEquip", OnClickEquip);
        _imgIcon = UIContainerRoot.FindChildComponent<SimpleSprite>(_tfimgIconBG, "_imgIcon");
            
        _btnBuy = UIContainerRoot.AddInputDelegate<UIButton>(_tfimgIconBG, "_btnBuy", OnClickBuy);
        _imgSaleState = UIContainerRoot.FindChildComponent<PackedSprite>(_tfimgIconBG, "_imgSaleState");
        _txtNeedProperty = UIContainerRoot.FindChildComponent<UIText>(_btnBuy.transform, "_txtNeedProperty");

        _imgPossession = UIContainerRoot.FindChildComponent<PackedSprite>(_tfimgIconBG, "_imgPossession");
        Transform _propTr = UIContainerRoot.FindChildComponent<Transform>(_btnBuy.transform, "_slotProperty");
            // An existing thumbnail under "_slotProperty" is reused, so a later call does not
            // create and register a second one.
            _uiThumnali = UIContainerRoot.FindChildComponent<UIIconThumbnail>(_propTr, "UIIconThumbnail");
        if(_uiThumnali == null)
        {
            _uiThumnali = UIIconThumbnail.Create(_propTr, Vector2.zero, 1.0f);
            _uiLitemRoot.AddChildren(_uiThumnali.transform.gameObject);
        }

            
    }

    public void SetData(UICostume parent, CostumePurcharseData data)
    {
        _costumeData = data;
        _uiCostume = parent;
        _isInit = true;            

        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }
        
    private void SetIcon()
    {
        // A non-positive set_img_key leaves the current image unchanged.
        int icon = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_costumeData._itemCode, "set_img_key");
        if (icon <= 0)
        {
            return;
        }

        SingletonGameObjectBase<UIControlManager>.Instance.ChangeSimpleSprite(_imgIcon, (int)icon, 202, 310, false, null, false);
    }

    private void SetName()
    {
        int nameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_costumeData._itemCode, "name_code");
        _txtItemName.Text = LocalizationUtil.GetName(nameCode);
    }

    private void SetBtnState()            
    {
        // The wing counts as owned when the hero's inventory holds the row's get_code1 item; a
        // missing inventory counts as not owned. The buy button and the possession mark are always
        // shown as opposites.
        int costumeCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_costumeData._itemCode, "get_code1");
        InventoryCostume _inv = SingletonBase<CostumeManager>.Instance.GetInventory(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        if (_inv == null)
        {
            _isPossession = false;
        }
        else
        {
            _isPossession = _inv.FindItem(costumeCode) == null ? false : true;
        }            
        _btnBuy.transform.gameObject.SetActive(!_isPossession);
        _imgPossession.transform.gameObject.SetActive(_isPossession);
    }

    private void SetSaleState()
    {            
        // The ribbon is reset to animation 0 before the checks, so owned or non-sale entries show
        // frame 0. For a sale entry, ribbon_type is played directly, so a value of 2 plays
        // animation 2.
        _imgSaleState.PlayAnim(0);
        if(_costumeData == null)
        {
            return;
        }

        if (_isPossession)
        {
            return;
        }

        if (!_costumeData._isSale)
        {
            return;
        }


        int saleState = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_costumeData._itemCode, "ribbon_type");
        _imgSaleState.PlayAnim(saleState);
        _saleState = (eSALE_STATE)saleState;
    }

    private void SetPrice()
    {
        if(_isPossession)
        {
            return;
        }

        if(_costumeData == null)
        {
            return;
        }

        int price = 0;
        // The sale flag picks price_sale_money_value over price_money_value; the chosen price and
        // the price_money_type currency are stored for OnClickBuy.
        if (_costumeData._isSale)
        {
            price = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_costumeData._itemCode, "price_sale_money_value");
        }
        else
        {
            price = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_costumeData._itemCode, "price_money_value");
        }

        _txtNeedProperty.Text = price.ToString();

        int txtPrice = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_costumeData._itemCode, "price_money_type");
        _uiThumnali.SetData((Constants.RewardType)txtPrice, 0);

        _price = price;
        _priceType = txtPrice;
    }

    private void OnClickEquip(ref POINTER_INFO ptr)
    {
        if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        int costumeCode = 0;
        bool isChanged = false;
        // Previews get_code1 and get_code2, skipping non-positive codes and pieces the parent
        // already previews. As in the equip slot, only the result of the last AddPrevCostume call
        // decides whether RefreshSlot runs.
        for (int i = 0; i < 2; i++)
        {
            costumeCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_costumeData._itemCode, "get_code" + (i+1));
            if(costumeCode <= 0)
            {
                continue;
            }

            if (_uiCostume.isExistPrevCostume(costumeCode))
            {
                continue;
            }

            EquipmentItem item = new EquipmentItem(costumeCode, 1);
            item._ofWearing = 1;
            item._visible = true;
            isChanged = _uiCostume.AddPrevCostume(item);
        }

        if (!isChanged)
        {
            return;
        }

        _uiCostume.RefreshSlot();   
    }
        
    private void OnClickBuy(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        // Without a tooltip from the parent the tap does nothing.
        UICostumeTooltip _tooltip = _uiCostume.GetTooltip();
        if(_tooltip == null)
        {
            return;
        }
            
        int code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_costumeData._itemCode, "get_code1");
        EquipmentItem item = new EquipmentItem(code, 1);
        _tooltip.SetData(item);
            
        // The row code, the stored price and the price type go to the tooltip, along with a
        // callback that hides the buy button and shows the possession mark.
        _tooltip.SetPurcharseInfo(_costumeData._itemCode, _price, _priceType,()=> 
        {
            _imgPossession.transform.gameObject.SetActive(true);
            _btnBuy.transform.gameObject.SetActive(false);
        });
    }
}
