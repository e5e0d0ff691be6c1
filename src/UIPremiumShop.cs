/*
 * Shows a premium purchase panel for the user's current premium level, with a price-labelled buy
 * button and a background image loaded as a thumbnail. Create runs Setup, which parents the panel
 * and then calls Refresh before Open; Refresh runs SetInfo before SetText so that _price is set
 * when the label is built. Tapping buy opens a confirmation popup, then sends a purchase request
 * for the code at the current level index, and the result is routed to PurchaseCompletedCallback.
 * When image data is missing, ExceptionProcess switches an open cash shop to its gem tab.
 */
using Holoville.HOTween.Core;
using UnityEngine;

public class UIPremiumShop : UIContainerBase
{
    /// <summary>
    /// Indexed by the premium level through GetPremiumLevelIndex, so it must keep at least five
    /// entries.
    /// </summary>
    static readonly int[] PREMIUM_CODES = new int[] { 250010001, 250010002, 250010003, 250010004, 250010005 };
    /// <summary>
    /// SetText inserts this value's ToString text into the buy label, just before the price.
    /// </summary>
    static Color PRICE_COLOR = new UnityEngine.Color(1f, 0.8235f, 0.0039f);//색상코드 #FFD201이 아니라 0, 210/255, 1로 직접 넣어줘야 나온다.

    SimpleSprite _imgBg;
    UIButton _btnBuy;
    SpriteText _txtBuy;

    string _itemname;
    float _price;

    public static string GetDefaultName()
    {
        return "UIPremiumShop";
    }

    public static UIPremiumShop Create(Transform parent)
    {
        var ui = Create<UIPremiumShop>(GetDefaultName(), 351241);
        ui.Setup(parent);
        return ui;
    }
    protected override void SetActivatedInputBack()
    {
        // The back key is left inactive for this panel.
        _IsActivatedInputBack = false;
    }

    protected override void CloseProccess()
    {
        base.CloseProccess();
        // Runs after the base close step and removes this container by its registered name.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    protected override void SetChild()
    {
        base.SetChild();

        _imgBg = FindChildComponent<SimpleSprite>(transform, "_imgBg");
        _btnBuy = AddInputDelegate<UIButton>(_imgBg.transform, "_btnBuy", OnClickBuy);
        _txtBuy = FindChildComponent<SpriteText>(_btnBuy.transform, "_txtBuy");

    }

    public override void Refresh()
    {
        _imgBg.gameObject.SetActive(false);//이미지를 로드 하기 전에는 숨긴다.
        SetInfo();
        SetImage();
        SetText();
        SetButton();
    }

    /// <summary>
    /// Levels 0 to 4 map straight to their index, and any level of 5 or above is held at 4, the
    /// last entry.
    /// </summary>
    int GetPremiumLevelIndex()
    {
        int index = SingletonBase<GameInfo>.Instance._userInfo._PremiumLevel;
        if (index >= 5)//5단계 이상이면 마지막 단계의 index를 지정해 준다.
        {
            index = 4;
        }
        return index;
    }

    #region SetUI

    /// <summary> 프리미엄상점 생성후 셋팅 </summary>
    public void Setup(Transform parent)
    {
        SetTransform(parent);
        Refresh();
        Open();
    }

    void SetTransform(Transform parent)
    {
        transform.parent = parent;
        transform.localPosition = new Vector3(0, 0, -10);
    }

    void SetInfo()
    {
        int index = GetPremiumLevelIndex();
        // Price and name are read from the same code, so the confirmation popup in Buy shows a
        // matching pair.
        _price = (float)SingletonGameObjectBase<PurchaseManager>.Instance.GetPrice(PREMIUM_CODES[index]);
        _itemname = LocalizationUtil.FindName(PREMIUM_CODES[index]);
    }

    void SetImage()
    {
        int index = GetPremiumLevelIndex();
        // At level 5 or above the image is taken from the first code rather than the clamped last
        // one.
        if (SingletonBase<GameInfo>.Instance._userInfo._PremiumLevel >= 5)
        {
            index = 0;
        }
        int code = PREMIUM_CODES[index];

        if (false == SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(code))
        {
            Debug.LogError(code + " is not has code");
            ExceptionProcess();
            return;
        }

        if (false == SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(code, "item_img1_url"))
        {
            Debug.LogError(code + " item_img2 not has data");
            ExceptionProcess();
            return;
        }
        var path = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "item_img1_url").ToString();
        if (string.IsNullOrEmpty(path))
        {
            Debug.LogError(code + "path is null or empty");
            ExceptionProcess();
            return;
        }

        SingletonGameObjectBase<ThumbnailLoader>.Instance.LoadThumbnail(path, () =>
        {
            // The load finishes later, and the panel or its sprite may have been destroyed by
            // then, so the callback stops in that case.
            if (this == null || _imgBg == null)
            {
                return;
            }

            if (false == SingletonGameObjectBase<ThumbnailLoader>.Instance.IsExistThumbnail(path))
            {
                Debug.LogError(code + "is not exist thumbnail path : " + path);
                return;
            }

            var texture = SingletonGameObjectBase<ThumbnailLoader>.Instance.GetThumbnail(path);
            if (!texture)
            {
                Debug.LogError(code + "tex2d is null");
                ExceptionProcess();
                return;
            }

            // The background is shown again only here, after Refresh hid it, so a failed load
            // leaves it hidden.
            _imgBg.gameObject.SetActive(true);

            SetSpriteTexture(_imgBg, texture, 1238, 447);//텍스워의 원본 사이즈를 모르고 배보다 배꼽이 더 커지는것을 방지하기 위한 코드
        });
    }
    void ExceptionProcess()
    {
        // Does nothing when no cash shop container is open.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
        {
            var uiCashShop = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()) as UICashShop;
            uiCashShop.SwitchTab(UICashShop.CashShopTabType.Gem);
            return;
        }
    }
    void SetText()
    {
        if (SingletonBase<GameInfo>.Instance._userInfo._PremiumLevel < 5)//5단계가 됐느냐?
        {
            var priceText = GetPriceText(this._price);//가격 텍스트를 ,로 구분 시켜줌
            var limit = priceText.Length;//부터 가격 이후 로컬 라이즈는 [FFD201] 다음에 나와야 하므로 태그 바로 앞에 집어넣어 줌
            var purchaseMent = LocalizationUtil.GetMent(920213001);
            var replaceText = GameUtil.InsertName(purchaseMent, priceText);
            // Assumes the localized sentence ends with the price text followed by exactly three
            // more characters, and puts the color text just before that span.
            var realText = replaceText.Insert(replaceText.Length - limit - 3, PRICE_COLOR.ToString());
            _txtBuy.Text = realText;
        }
        else
        {
            _txtBuy.Text = LocalizationUtil.GetMent(920213002);
        }
    }
    void SetButton()
    {
        // At level 5 or above the button is disabled and SetText shows the alternate message
        // instead of a price.
        _btnBuy.controlIsEnabled = SingletonBase<GameInfo>.Instance._userInfo._PremiumLevel < 5;
    }
    #endregion SetUI
    /// <summary>
    /// Adds a comma every three characters, counting back from the end. For example, 12000 gives "\
    /// 12000" of length 7, so start is 4 and a comma goes in at 4, giving "\ 12,000"; the next i is
    /// 1, which fails 2 &lt; i, so the loop stops before the prefix.
    /// </summary>
    string GetPriceText(float price, int stopIndex = 0)
    {
        string result = string.Empty;
        result = "\\ " + price.ToString();
        var start = result.Length - 3;
        for (int i = start; stopIndex + 2 < i; i -= 3)
        {
            result = result.Insert(i, ",");
        }
        return result;
    }

    void Buy()
    {
        //결제전 확인창
        UISystemPopUp.ShowPurchasePopup(_itemname, _price.ToString(),
        delegate ()
            {
                // The level is read again when the user confirms, not when the popup opened.
                int index = GetPremiumLevelIndex();
                //결제 진행
                ProtocolManager.Instance.purchaseProtocol.RequestPurchaseItem(PREMIUM_CODES[index], //구매를 시도한 아이템 코드
                    delegate (bool isSuccess)    //성공, 실패 여부
                        {
                            // A failed request is reported as LAUNCH_FAILED, which no case in
                            // PurchaseCompletedCallback handles, so nothing is shown.
                            PurchaseCompletedCallback(isSuccess ? PurchaseManager.RESULT.SUCCESS : PurchaseManager.RESULT.LAUNCH_FAILED);
                        }
                );
            }
        );
    }

    #region CallBack
    void OnClickBuy(ref POINTER_INFO ptr)
    {
        // Only taps start a purchase; any other pointer event is ignored.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);
            Buy();
        }
    }

    void PurchaseCompletedCallback(PurchaseManager.RESULT result)
    {
        switch (result)
        {
            case PurchaseManager.RESULT.SUCCESS:
                UISystemFadeOutPopUp.Confirm(920854203);
                break;
            case PurchaseManager.RESULT.CONSUME_FAILED:
                Debug.LogError("consume failed");
                break;
        }
    }
    #endregion CallBack
}
