/*
 * Base class for one product slot in a scrollable cash-shop list, which binds a pooled slot prefab
 * and fills in its price, image, ribbons, badges and gacha notes from table data. A caller passes
 * a product code to InsertSlot, which picks the code used for display and enables the child. Once
 * the child exists, SetChildObject looks up the widgets and Reset clears them, and Initialize then
 * loads the image and gacha values and calls SetInfo to fill every part of the slot. A tap on the
 * buy or free button runs doClickAction, which checks limits and funds and then calls the virtual
 * OnClickBuy that subclasses override. The price type and amount found for the slot are kept in
 * fields and reused by those fund checks.
 */
using UnityEngine;
using System;
using OBTARIX;

/// <summary>
/// UICashShopSlotBase
/// </summary>
public class UICashShopSlotBase : UILItemChildContainerBase
{
    #region Enum

    /// <summary>
    /// Members from Gem through Cash are declared in the same order as PRICE_COLUMNS, offset by
    /// one. GetPriceInfo casts i + 1 to this enum, so reordering either list changes which currency
    /// a column maps to.
    /// </summary>
    public enum PriceType
    {
        None = 0,
        Gem = 1,
        Gold,
        HeroCoin,
        Red_Ticket,
        Consumable_Gacha_Coin,
        Cash,
    }
    /// <summary>
    /// Column name read from the VIP benefit row in setBandText, whose value is inserted into the
    /// band text.
    /// </summary>
    protected string            vipKey = "limit_buy_gold";
    /// <summary>
    /// Frame indices for _imgDescBg. Normal is frame 0 and Event is frame 1.
    /// </summary>
    private enum DescBgType
    {
        Normal = 0,
        Event,
    }

    #endregion
/// <summary>
/// Price columns scanned in order by GetPriceInfo. Index i maps to PriceType i + 1, so "tier_code"
/// at index 5 becomes Cash (6).
/// </summary>
private static readonly string[] PRICE_COLUMNS =
    {
        "price_gem",
        "price_gold",
        "price_herocoin",
        "price_red_ticket",
        "price_consumable_gacha_coin",
        "tier_code",
    };

    /// <summary>
    /// The zero offsets apply when the currency icon is hidden (cash or free). PRICE_DEFAULT_X
    /// applies whenever the icon is shown.
    /// </summary>
    private static readonly float   PRICE_CASH_X = 0f;
    private static readonly float   PRICE_FREE_X = 0f;
    private static readonly float   PRICE_DEFAULT_X = 19f;

    private static readonly Color   DESC_NORMAL_COLOR = new Color(1.0f, 1.0f, 1.0f);
    private static readonly Color   DESC_EVENT_COLOR = new Color(1.0f, 1.0f, 1.0f);

    /// <summary>
    /// Character sizes for _txtDesc1 and _txtRemainTime. The smaller one is used when the text
    /// contains a newline, so two lines fit.
    /// </summary>
    private static readonly float   DESC1_LINE_ONE_SIZE = 25.0f;
    private static readonly float   DESC1_LINE_TWO_SIZE = 22.0f;

    #region Variable

    /// <summary>
    /// Component on the pooled child prefab. It is used to load sprites and particles and is handed
    /// back to the pool in DetachChildObject.
    /// </summary>
    protected UICashShopSlot        _uiRoot;

    protected UIButton              _btnSlotBg;

    protected Transform             _buyContainer;
    protected UIButton              _btnBuy;
    protected UIButton              _btnFree;
    protected PackedSprite          _imgPrice;      // gem, gold, heroCoin, ticket, gachaCoin, money
    protected SpriteText            _txtPrice;

    protected PackedSprite          _imgEvent;      // event badge
    protected SpriteText            _txtEvent;

    protected SimpleSprite          _imgItem;       // item image

    protected SpriteText            _txtTitle;      // item name

    protected SpriteText            _txtRemainTime; // for event, discount
    protected PackedSprite          _imgDescBg;
    protected SpriteText            _txtDesc1;      // description
    protected SpriteText            _txtDesc2;      // description
    protected SpriteText            _txtDesc3;      // description

    protected SpriteText            _txtTitle_hint; // hint


    protected UIParticleController  _particleFlare;
    /// <summary>
    /// _tableCode drives price, gacha data and buy checks. _displayTableCode drives image, name,
    /// ribbons and badges, and it differs only for first-purchase items.
    /// </summary>
    protected int                   _tableCode;
    protected int                   _displayTableCode;
    protected int                   _buyCount = 0;
    protected int             relay_discount = 0;
    protected float                 _discount = 1.0f;
    protected float                 _price = 0.0f;
    protected string                _texturePath;
    protected int                   _gachaCount = 0;

    /// <summary>
    /// Set by SetMoneyPrice through GetPriceInfo, and read later by doCheckEnough to choose which
    /// balance to check.
    /// </summary>
    protected PriceType             _priceType;
    protected bool                  _isFree;
    protected bool                  _isLimit;

    /// <summary>
    /// Convert.ToInt32 rounds to the nearest integer, and an exact half goes to the even neighbour,
    /// so 2.5 gives 2 and 3.5 gives 4.
    /// </summary>
    protected int _intPrice
    {
        get
        {
            return Convert.ToInt32(_price);
        }
    }
    public int _TableCode { get { return _tableCode; } }
    #endregion

    /// <summary>
    /// UICashShopSlotBase
    /// </summary>
    public UICashShopSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {
        // Starts with no product, so Initialize returns early until InsertSlot supplies a nonzero
        // code.
        _tableCode = 0;
        _buyCount = 0;
        _price = 0;
        relay_discount = 0;
        _discount = 1;

        _gachaCount = 0;
    }

    #region Override

    /// <summary>
    /// Returns the slot component to the prefab pool under its type name, which is the same key
    /// GetChildResource reads. It then lets the component release what it loaded. If the child was
    /// never bound, _uiRoot is first resolved from _child.
    /// </summary>
    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
        {
            _uiRoot = _child.GetComponent<UICashShopSlot>();
        }

        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UICashShopSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UICashShopSlot.GetPrefabPathKey();
    }

    /// <summary>
    /// Takes a pooled UICashShopSlot if one is available. It returns null when the pool has none or
    /// the entry is another type.
    /// </summary>
    protected override GameObject GetChildResource()
    {
        UICashShopSlot uiRoot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UICashShopSlot).ToString()) as UICashShopSlot;

        if (uiRoot == null)
        {
            return null;
        }

        return uiRoot.gameObject;
    }

    /// <summary>
    /// Binds every widget by child name under the slot background. If the background or the buy
    /// container is missing it returns early, which leaves the later fields null and skips Reset.
    /// The buy and free buttons share the OnClickBuy delegate.
    /// </summary>
    protected override void SetChildObject()
    {
        if (_child != null)
        {
            _uiRoot = _child.GetComponent<UICashShopSlot>();

            _btnSlotBg = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btnSlotBg");

            if (_btnSlotBg == null)
            {
                return;
            }

            _buyContainer = UIContainerRoot.FindChildComponent<Transform>(_btnSlotBg.transform, "_buyContainer");

            if (_buyContainer == null)
            {
                return;
            }

            _btnBuy = UIContainerRoot.FindChildComponent<UIButton>(_buyContainer, "_btnBuy");
            _btnFree = UIContainerRoot.FindChildComponent<UIButton>(_buyContainer, "_btnFree");
            _imgPrice = UIContainerRoot.FindChildComponent<PackedSprite>(_buyContainer, "_imgPrice");
            _txtPrice = UIContainerRoot.FindChildComponent<SpriteText>(_buyContainer, "_txtPrice");

            // Both buttons are dereferenced here without a null check, so the prefab must contain
            // them.
            _btnBuy.SetInputDelegate(OnClickBuy);
            _btnFree.SetInputDelegate(OnClickBuy);

            _imgEvent = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgEvent");
            _txtEvent = UIContainerRoot.FindChildComponent<SpriteText>(_imgEvent.transform, "_txtEvent");

            _imgItem = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnSlotBg.transform, "_imgItem");

            _txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtTitle");

            _txtRemainTime = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtRemainTime");
            _imgDescBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgDescBg");
            _txtDesc1 = UIContainerRoot.FindChildComponent<SpriteText>(_imgDescBg.transform, "_txtDesc1");
            _txtDesc2 = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtDesc2");
            _txtDesc3 = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtDesc3");

            _txtTitle_hint = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtTitle_hint");

            // Clears whatever a previous product left on this pooled instance before Initialize
            // fills it again.
            Reset();
        }
    }

    /// <summary>
    /// Reset
    /// </summary>
    protected virtual void Reset()
    {
        // Resets only when every text widget was found. The image, flare and button steps below
        // also depend on this check.
        if (_child != null &&
            _txtTitle_hint != null &&
            _txtPrice != null &&
            _txtRemainTime != null &&
            _txtDesc1 != null &&
            _txtDesc2 != null &&
            _txtDesc3 != null &&
            _txtTitle != null)
        {
            _txtTitle_hint.Text = _txtPrice.Text = _txtRemainTime.Text = _txtDesc1.Text = _txtDesc2.Text = _txtDesc3.Text = _txtTitle.Text = string.Empty;
            
            if (_imgPrice != null)
            {
                _imgPrice.gameObject.SetActive(true);
            }

            // Restores the icon-side price position and the item image's default y of 28, since
            // SetMoneyPrice and SetPriceState may have moved them.
            _txtPrice.transform.localPosition = new Vector3(PRICE_DEFAULT_X, _txtPrice.transform.localPosition.y, _txtPrice.transform.localPosition.z);
            if (_imgItem != null)
            {
                if (_imgItem.transform.localPosition.y != 28f)
                {
                    _imgItem.transform.localPosition = new Vector3(_imgItem.transform.localPosition.x, 28f, _imgItem.transform.localPosition.z);
                }
            }

            // Hides the flare if an earlier product showed it, and creates nothing when it does
            // not exist.
            DisplayFlareEffect(false);

            if (_btnBuy != null)
            {
                _btnBuy.gameObject.SetActive(true);
            }

            if (_btnFree != null)
            {
                _btnFree.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Initialize
    /// </summary>
    protected override void Initialize()
    {
        // Needs both a bound child and a nonzero product code, because InsertSlot may run before
        // the child exists.
        if (_child == null)
        {
            return;
        }

        if (_tableCode == 0)
        {
            return;
        }

        // The image key is read from the display code, so a first-purchase variant can show its
        // own image.
        if (SingletonGameObjectBase<DataTable>.Instance.HasData(_displayTableCode, "item_img_key") == true)
        {
            int pathKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_displayTableCode, "item_img_key");
            SetItemImage(pathKey);
        }

        // Both values are read from the real product code. _gachaCount is later used by
        // doCheckEnough for the gacha limit.
        relay_discount = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(_tableCode, "relay_discount"));
        _gachaCount = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(_tableCode, "gacha_count"));

        SetInfo();
    }

    #endregion

    #region Action

    /// <summary>
    /// Set Slot
    /// </summary>
    public virtual void InsertSlot(int tableCode)
    {
        // Marks the slot as initialised before the code is stored and the child is enabled.
        _isInit = true;

        _tableCode = tableCode;

        // 첫 구매 아이템인 경우 _displayTableCode 다른 값을 설정한다.
        if (Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(_tableCode, "first_flag")) > 0)
        {
            // Falls back to the product's own code when no positive first-purchase code is set.
            // For example, product 500 with FirstShopItemCode 0 keeps 500.
            int firstShopItemCode = ShopItemDataTable.GetData(_tableCode).FirstShopItemCode;
            _displayTableCode = (firstShopItemCode > 0) ? firstShopItemCode : _tableCode;
        }
        else
        {
            _displayTableCode = _tableCode;
        }

        EnableChildObject();

        // Recomputes the list clipping so the newly enabled child is clipped like the other slots.
        if (_uiLitemRoot != null)
        {
            _uiLitemRoot.RefreshClipedRect();
        }
    }

    /// <summary>
    /// Set Slot Info
    /// </summary>
    protected virtual void SetInfo()
    {
        // Re-enables both buttons each time the slot is filled, since a previous use of the pooled
        // instance may have disabled them.
        if (_btnBuy != null)
        {
            _btnBuy.controlIsEnabled = true;
        }

        if (_btnFree != null)
        {
            _btnFree.controlIsEnabled = true;
        }

        string itemName = LocalizationUtil.FindName(_displayTableCode);

        // The price runs before the description and gacha text, so subclasses overriding SetPrice
        // can rely on _priceType and _price being set afterwards.
        SetPrice();

        // The same badge type picks both the description colour and the event balloon frame.
        int eventBadgeType = ShopItemDataTable.GetData(_displayTableCode).EventBadgeType;

        SetDescColor(eventBadgeType);
        SetDescription();
        SetEventBalloon(eventBadgeType);
        SetTitle(itemName);

        setBandText(vipKey);
    }

    /// <summary>
    /// Set Item Sprite
    /// </summary>
    protected void SetItemImage(int pathKey)
    {
        if (_uiRoot == null)
        {
            return;
        }

        // Loads the item sprite asynchronously and only refreshes the list clipping when the load
        // succeeds.
        _uiRoot.ChangeSimpleSprite(_imgItem, pathKey, 206, 190, false, delegate (bool isSuccess)
            {
                if (isSuccess && _uiLitemRoot != null)
                {
                    _uiLitemRoot.RefreshClipedRect();
                }
            });
    }

    /// <summary>
    /// Switches the buy area between paid and free. It shows either the icon with the buy button or
    /// the free button alone, and it moves the price text to match. The price text is replaced only
    /// in the free case.
    /// </summary>
    protected void SetPriceState(bool isFree)
    {
        if (_imgPrice != null)
        {
            _imgPrice.gameObject.SetActive(!isFree);
        }

        if (_btnBuy != null)
        {
            _btnBuy.gameObject.SetActive(!isFree);
        }

        if (_btnFree != null)
        {
            _btnFree.gameObject.SetActive(isFree);
        }

        float priceOffset = isFree ? PRICE_FREE_X : PRICE_DEFAULT_X;

        if (_txtPrice != null)
        {
            _txtPrice.transform.localPosition = new Vector3(priceOffset, _txtPrice.transform.localPosition.y, _txtPrice.transform.localPosition.z);
        }

        if (isFree && _txtPrice != null)
        {
            // The free-state label comes from a fixed localization ment code.
            _txtPrice.Text = LocalizationUtil.GetMent(920254403);
        }
    }

    #endregion

    #region SubMethod

    /// <summary>
    /// Set Slot Price
    /// </summary>
    protected virtual void SetPrice()
    {
        // Virtual so subclasses can replace the price display. The base version shows the table
        // price.
        SetMoneyPrice();
    }

    /// <summary>
    /// Set Money Price
    /// </summary>
    private void SetMoneyPrice()
    {
        // get price
        GetPriceInfo(_tableCode, ref _priceType, ref _price);

        // The icon and the price text offset are only updated when the icon widget exists.
        if (_imgPrice != null)
        {
            if (_priceType == PriceType.None)
            {
                _imgPrice.gameObject.SetActive(false);
            }
            else if (_priceType == PriceType.Cash)
            {
                _imgPrice.gameObject.SetActive(false);
                _txtPrice.transform.localPosition = new Vector3(PRICE_CASH_X, _txtPrice.transform.localPosition.y, _txtPrice.transform.localPosition.z);
            }
            else
            {
                // Maps the price type to an icon frame. Gem (1) gives frame 0, Gold (2) gives
                // frame 1, and so on up to Consumable_Gacha_Coin (5), which gives frame 4.
                _imgPrice.PlayAnim((int)_priceType - 1);
                _txtPrice.transform.localPosition = new Vector3(PRICE_DEFAULT_X, _txtPrice.transform.localPosition.y, _txtPrice.transform.localPosition.z);
            }
        }

        if (_priceType == PriceType.Cash)
        {
            // Cash prices show the localized money symbol filled in with the price value, without
            // the thousands separators that SetPriceText adds.
            string priceMark = LocalizationUtil.GetMoneySymbol();
            string come = GameUtil.InsertName(priceMark, _price.ToString());

            if (_txtPrice != null)
            {
                _txtPrice.Text = come;
            }
        }
        else if (_priceType == PriceType.Red_Ticket)
        {
            // Red tickets show "owned/price". For example, 3 owned against a price of 5 shows
            // "3/5".
            int myPrice = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._RedTicket._Value;

            if (_txtPrice != null)
            {
                _txtPrice.Text = string.Format("{0}/{1}", myPrice, _price);
            }
        }
        else
        {
            // Any other type, including None with price 0, goes through thousands grouping. For
            // example, 15000 shows as "15,000".
            SetPriceText(_price.ToString());
        }
    }

    /// <summary>
    /// Get Price
    /// </summary>
    public static void GetPriceInfo(int code, ref PriceType _type, ref float _price)
    {
        // init
        _type = PriceType.None;
        _price = 0;

        // find valid price value
        for (int i = 0; i < PRICE_COLUMNS.Length; ++i)
        {
            if (!SingletonGameObjectBase<DataTable>.Instance.HasData(code, PRICE_COLUMNS[i]))
            {
                continue;
            }

            float tmpPrice = Convert.ToSingle(SingletonGameObjectBase<ProductListManager>.Instance.GetData(code, PRICE_COLUMNS[i]));

            if (tmpPrice > 0)
            {
                _type = (PriceType)(i + 1);

                // A cash price is not the column value itself. The tier code picks a DataTable
                // row, and the billing currency code picks the column on that row.
                if (_type == PriceType.Cash)
                {
                    int tierCode = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(code, "tier_code"));

                    // With a tier code of 0 or less, _price keeps whatever an earlier column set,
                    // or 0.
                    if (tierCode > 0)
                    {
                        _price = Convert.ToSingle(SingletonGameObjectBase<DataTable>.Instance.GetData(tierCode, SingletonGameObjectBase<BillingManager>.Instance._CurrencyCode));
                    }
                }
                else
                {
                    _price = tmpPrice;
                }
            }
        }
    }

    /// <summary>
    /// Set Title Price Center (Free)
    /// </summary>
    protected void SetTextPriceCenter()
    {
        if (_txtPrice != null)
        {
            _txtPrice.transform.localPosition = new Vector3(PRICE_FREE_X, _txtPrice.transform.localPosition.y, _txtPrice.transform.localPosition.z);
            _txtPrice.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
        }
    }

    /// <summary>
    /// Set Buy Count
    /// </summary>
    protected void SetBuyCount(string columName)
    {
        // A zero from the column leaves the previous _buyCount in place rather than clearing it.
        int buyCount = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(_tableCode, columName));

        if (buyCount != 0)
        {
            _buyCount = buyCount;
        }
    }

    /// <summary>
    /// Set Slot Desc
    /// </summary>
    protected virtual void SetDescription()
    {
        // RibbonType 2 selects the event background frame, and any other value selects the normal
        // frame.
        int ribbonType = ShopItemDataTable.GetData(_displayTableCode).RibbonType;

        if (ribbonType == 2)
        {
            if (_imgDescBg != null)
            {
                _imgDescBg.PlayAnim((int)DescBgType.Event);
            }
        }
        else
        {
            if (_imgDescBg != null)
            {
                _imgDescBg.PlayAnim((int)DescBgType.Normal);
            }
        }

        int ribbonTextCode = ShopItemDataTable.GetData(_displayTableCode).RibbonTextCode;

        // If RibbonTextCode is 0 or less, _txtDesc1 keeps the empty text Reset gave it. A
        // localized "0" is also treated as empty.
        if (ribbonTextCode > 0 && _txtDesc1 != null)
        {
            string desc = LocalizationUtil.GetName(ribbonTextCode);
            if (string.IsNullOrEmpty(desc) || desc == "0")
            {
                desc = string.Empty;
            }
            _txtDesc1.Text = desc;

            // A line break in the ribbon text switches to the smaller size, 22 instead of 25, so
            // two lines fit the background.
            if (_txtDesc1.Text.Contains("\n"))
            {
                _txtDesc1.SetCharacterSize(DESC1_LINE_TWO_SIZE);

            }
            else
            {
                _txtDesc1.SetCharacterSize(DESC1_LINE_ONE_SIZE);
            }
        }

        int mentCode = ShopItemDataTable.GetData(_displayTableCode).MentCode;

        if (mentCode > 0)
        {
            if (_txtDesc2 != null)
            {
                _txtDesc2.Text = LocalizationUtil.GetMent(mentCode);

                // An empty text or the literal "0" hides _txtDesc2 instead of showing an empty
                // label.
                if (_txtDesc2.Text == string.Empty || _txtDesc2.Text == "0")
                {
                    _txtDesc2.gameObject.SetActive(false);
                }
                else
                {
                    _txtDesc2.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            if (_txtDesc2 != null)
            {
                _txtDesc2.gameObject.SetActive(false);
            }
        }

        // The gacha texts are set last, using the real product code.
        SetGachaText();
    }

    protected void setBandText(string nameKey)
    {
        // VIP rows are keyed as this base plus the VIP level, and a level of 0 or less is treated
        // as 1. For example, level 3 reads row 390010003.
        int id = 390010000;
        int count = 0;

        int level = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel > 0 ? SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel : 1;

        // The row is checked in DataTable but read from ProductListManager. A missing row leaves
        // count at 0, and 0 is then inserted into the band text.
        if (SingletonGameObjectBase<DataTable>.Instance.HasCode(level + id))
        {
            count = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(level + id, nameKey));
        }


        int bandTextCode = ShopItemDataTable.GetData(_displayTableCode).BandTextCode;

        // The band label reuses _txtRemainTime. It is hidden when the product has no band text
        // code or the text is empty.
        if (bandTextCode > 0)
        {
            string BandStr = LocalizationUtil.GetMent(bandTextCode);
            if (BandStr == string.Empty || BandStr == string.Empty)
            {
                if (_txtRemainTime != null)
                {
                    _txtRemainTime.gameObject.SetActive(false);
                }
            }
            else
            {
                if (_txtRemainTime != null)
                {
                    _txtRemainTime.Text = GameUtil.InsertName(LocalizationUtil.GetMent(bandTextCode), count.ToString());
                    _txtRemainTime.gameObject.SetActive(true);
                    // Uses the same size rule as _txtDesc1: a line break selects 22, and otherwise
                    // 25 is used.
                    if (_txtRemainTime.Text.Contains("\n"))
                    {
                        _txtRemainTime.SetCharacterSize(DESC1_LINE_TWO_SIZE);

                    }
                    else
                    {
                        _txtRemainTime.SetCharacterSize(DESC1_LINE_ONE_SIZE);
                    }
                }
            }



        }
        else
        {
            if (_txtRemainTime != null)
            {
                _txtRemainTime.gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// For gacha products, shows the mileage hint and the remaining free daily draws. For other
    /// products it hides both labels.
    /// </summary>
    protected void SetGachaText()
    {
        int gachaType = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(_tableCode, "gacha_type"));

        if (gachaType > 0)
        {
            int mileAge = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(_tableCode, "get_gacha_mileage"));

            // The hint is shown only for a positive mileage, which is inserted into a fixed
            // localized message.
            if (0 < mileAge)
            {
                if (_txtTitle_hint != null)
                {
                    _txtTitle_hint.gameObject.SetActive(true);
                    _txtTitle_hint.Text = GameUtil.InsertName(LocalizationUtil.GetMent(920254409), mileAge.ToString());
                }
            }
            else
            {
                if (_txtTitle_hint != null)
                {
                    _txtTitle_hint.gameObject.SetActive(false);
                }
            }

            int canfree = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(_tableCode, "free_gacha_daily_count"));
            // A negative use count from the purchase manager is treated as 0 draws used.
            int used = SingletonBase<InGamePurchaseManager>.Instance.GetUseDailyCount(_tableCode);

            if (used < 0)
            {
                used = 0;
            }

            // Shown only while free draws remain, as "text (remaining/total)". For example, 3 free
            // draws with 1 used gives "(2/3)".
            if (canfree > 0 && canfree > used)
            {
                int index = 0;

                index = 920254401;

                if (_txtDesc3 != null)
                {
                    _txtDesc3.gameObject.SetActive(true);
                    _txtDesc3.Text = string.Format("{0} ({1}/{2})", LocalizationUtil.GetMent(index), (canfree - used), canfree);

                }
            }
            else
            {
                if (_txtDesc3 != null)
                {
                    _txtDesc3.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (_txtTitle_hint != null)
            {
                _txtTitle_hint.gameObject.SetActive(false);
            }

            if (_txtDesc3 != null)
            {
                _txtDesc3.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// sec -> hh:mm:ss
    /// </summary>
    private string convertSecToTimeString(int sec)
    {
        int _hour = sec / 3600;
        int _min = (sec - _hour * 3600) / 60;
        int _sec = sec - _hour * 3600 - 60 * _min;

        return string.Format("{0}:{1}:{2}", _hour, _min, _sec);
    }

    /// <summary>
    /// Set Slot Event
    /// </summary>
    protected void SetEventBalloon(int eventBadageType)
    {
        // The balloon is visible only for a non-negative badge type that also has a positive badge
        // text code. The frame is then always set from the badge type.
        if (eventBadageType >= 0)
        {
            int eventBadgeCode = ShopItemDataTable.GetData(_displayTableCode).EventBadgeTextCode;
            if (0 < eventBadgeCode)
            {
                if (_imgEvent != null)
                {
                    _imgEvent.gameObject.SetActive(true);
                }

                if (_txtEvent != null)
                {
                    _txtEvent.Text = Convert.ToString(LocalizationUtil.GetName(eventBadgeCode));
                }
            }
            else
            {
                if (_imgEvent != null)
                {
                    _imgEvent.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (_imgEvent != null)
            {
                _imgEvent.gameObject.SetActive(false);
            }
        }

        if (_imgEvent != null)
        {
            _imgEvent.PlayAnim(eventBadageType);
        }
    }

    /// <summary>
    /// Set Desc Color
    /// </summary>
    /// <param name="eventBadgeType">event type</param>
    protected void SetDescColor(int eventBadgeType)
    {
        if (_txtDesc1 == null)
        {
            return;
        }

        // A badge type above 0 uses the event colour, while 0 or a negative value uses the normal
        // colour.
        if (eventBadgeType > 0)
        {
            _txtDesc1.Color = DESC_EVENT_COLOR;
        }
        else
        {
            _txtDesc1.Color = DESC_NORMAL_COLOR;
        }
    }

    protected void SetTitle(string title)
    {
        if (_txtTitle != null)
        {
            _txtTitle.Text = title;
        }
    }

    /// <summary>
    /// Display Flare Effect
    /// </summary>
    protected void DisplayFlareEffect(bool isShow)
    {
        if (isShow)
        {
            if (_particleFlare == null)
            {
                CreateFlareEffect();
            }

            _particleFlare.gameObject.SetActive(true);
            _particleFlare.Play();
        }
        else
        {
            if (_particleFlare != null)
            {
                _particleFlare.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Create Flare Effect
    /// </summary>
    protected void CreateFlareEffect()
    {
        if (_particleFlare == null && _uiRoot != null)
        {
            // 상점 슬롯이 가지고 있는 효과가 아닌 개별 효과가 필요함 (삭제를 아직 안 해서)
            _particleFlare = UIContainerRoot.CreateChild<UIParticleController>(
                _buyContainer, 567725, "UICashShopSlotEffectFlare",
                new Vector3(0.0f, 175.0f, -27.0f));
            _uiRoot._UnloadPathKeyParticle.Add(_particleFlare, 567725);

            _particleFlare.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            _particleFlare.transform.localEulerAngles = new Vector3(90.0f, -180.0f, 0.0f);
        }
    }

    /// <summary>
    /// update price text
    /// </summary>
    protected void SetPriceText(string price, int stopIndex = 0)
    {
        int cameCount = price.Length - 3;

        for (int i = cameCount; stopIndex < i; i = i - 3)
        {
            price = price.Insert(i, ",");
        }

        if (_txtPrice != null)
        {
            _txtPrice.Text = price;
        }
    }

    #endregion

    #region Event

    /// <summary>
    /// The retry price is 90% of _price, truncated to an int and then multiplied by count. For
    /// example, a price of 150 on retry with count 2 needs 270 gems.
    /// </summary>
    private bool IsGemAvailable(bool isRetry = false, int count = 1)
    {
        float priceFratio = isRetry ? 0.9f : 1.0f;
        return ((int)(_price * priceFratio) * count) <= SingletonBase<GameInfo>.Instance._userInfo._Gem._Value;
    }

    private bool IsGoldAvailable(bool isRetry = false, int count = 1)
    {
        float priceFratio = isRetry ? 0.9f : 1.0f;
        return ((int)(_price * priceFratio) * count) <= SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value;
    }

    private bool IsHeroCoinAvailable(bool isRetry = false, int count = 1)
    {
        float priceFratio = isRetry ? 0.9f : 1.0f;
        return ((int)(_price * priceFratio) * count) <= SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._HeroCoin._Value;
    }

    private bool IsRedTicketAvailable(bool isRetry = false, int count = 1)
    {
        float priceFratio = isRetry ? 0.9f : 1.0f;
        return ((int)(_price * priceFratio) * count) <= SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._RedTicket._Value;
    }

    private bool IsConsumableGachaCoinAvailable(bool isRetry = false, int count = 1)
    {
        float priceFratio = isRetry ? 0.9f : 1.0f;
        return false;
    }

    /// <summary>
    /// On Click Buy
    /// </summary>
    private void OnClickBuy(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // The Released UI Item must be deselected.
            if (SingletonGameObjectBase<UIControlManager>.Instance._uiManager != null)
            {
                // Deselects every other UI control except the one that was tapped.
                SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            }

            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            if ((_btnBuy && _btnBuy.gameObject.activeSelf && _btnBuy.controlIsEnabled) ||
                (_btnFree && _btnFree.gameObject.activeSelf && _btnFree.controlIsEnabled))
            {
                doClickAction();
            }
        }
    }

    /// <summary>
    /// The buy hook runs only after doCheckEnough passes. Each failing check shows its own popup.
    /// </summary>
    protected virtual void doClickAction()
    {
        if (doCheckEnough())
        {
            OnClickBuy();
        }
    }

    /// <summary>
    /// The gacha limit is checked before the free case, so free items also respect it. At least one
    /// draw is counted. For example, 98 current draws plus a 5-draw product gives 103, which
    /// exceeds 100 and is refused.
    /// </summary>
    protected virtual bool doCheckEnough(bool isRetry = false, int count = 1)
    {
        int gachaCount = Mathf.Max(1, _gachaCount);
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null && _isLimit == true)
        {
            if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gacha_Count._Value + gachaCount > 100)
            {
                UISystemFadeOutPopUp.Confirm(920910215, null);
                return false;
            }
        }

        // Free items skip every currency check.
        if (_isFree)
        {
            return true;
        }

        if (_priceType == PriceType.Gem && IsGemAvailable(isRetry, count) == false)
        {
            UISystemPopUp.ShowNotEnoughGem(SetCashShopGemTab);
            return false;
        }

        if (_priceType == PriceType.Gold && IsGoldAvailable(isRetry, count) == false)
        {
            UISystemPopUp.ShowNotEnoughGold(SetCashShopGoldTab);
            return false;
        }

        if (_priceType == PriceType.Red_Ticket &&
            IsRedTicketAvailable(isRetry, count) == false)
        {
            UISystemFadeOutPopUp.Confirm(920841005, null);
            return false;
        }

        if (_priceType == PriceType.HeroCoin && IsHeroCoinAvailable(isRetry, count) == false)
        {
            UISystemPopUp.ShowNotEnoughHeroCoin(null);
            return false;
        }

        // This price type is always refused here. Cash and None fall through to true.
        if (_priceType == PriceType.Consumable_Gacha_Coin)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// On Click Buy Action
    /// </summary>
    protected virtual void OnClickBuy()
    {
    }

    /// <summary>
    /// Forwards the purchase to the open cash shop window. If the window is not open, nothing
    /// happens.
    /// </summary>
    protected void BuyAction()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
        {
            UICashShop back = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()) as UICashShop;

            back.BuyCashItem();
        }
    }

    /// <summary>
    /// Closes any of the four purchase-result windows that are open, so the shop tab switch is
    /// visible.
    /// </summary>
    private void clearResult()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIResultBuyItem.GetDefaultName()))
        {
            UIResultBuyItem back = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIResultBuyItem.GetDefaultName()) as UIResultBuyItem;

            if (back != null)
            {
                back.Close();
            }
        }

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIResultBuyRune.GetDefaultName()))
        {
            UIResultBuyRune back = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIResultBuyRune.GetDefaultName()) as UIResultBuyRune;

            if (back != null)
            {
                back.Close();
            }
        }

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIResultBuyPet.GetDefaultName()))
        {
            UIResultBuyPet back = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIResultBuyPet.GetDefaultName()) as UIResultBuyPet;

            if (back != null)
            {
                back.Close();
            }
        }

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIResultBuyOneItem.GetDefaultName()))
        {
            UIResultBuyOneItem back = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIResultBuyOneItem.GetDefaultName()) as UIResultBuyOneItem;

            if (back != null)
            {
                back.Close();
            }
        }
    }

    /// <summary>
    /// Used as the callback of the not-enough-gem popup. It closes result windows and then switches
    /// the open shop to the Gem tab.
    /// </summary>
    protected void SetCashShopGemTab()
    {
        clearResult();
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
        {
            UICashShop shop = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()) as UICashShop;

            if (shop != null)
            {
                shop.SwitchTab(UICashShop.CashShopTabType.Gem, false);
            }
        }
    }

    /// <summary>
    /// Gold counterpart of SetCashShopGemTab, passed to the not-enough-gold popup.
    /// </summary>
    protected void SetCashShopGoldTab()
    {
        clearResult();
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
        {
            UICashShop shop = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()) as UICashShop;

            if (shop != null)
            {
                shop.SwitchTab(UICashShop.CashShopTabType.Gold, false);
            }
        }
    }

    #endregion
}
