/*
 * Modal popup showing a gem breakdown: the total, the purchased count and the free count. Create
 * calls Setup, which opens the popup and writes the three numbers into text fields found in
 * SetChild. The popup closes from the OK button or the back key.
 */
using Holoville.HOTween.Core;
using UnityEngine;

public class UIPurchaseLog : UIContainerBase
{
    #region variable
    UIText _gem_total;
    UIText _gem_purchase;
    UIText _gem_free;
    #endregion variable

    #region init
    public static string GetDefaultName()
    {
        return "UIPurchaseLog";
    }

    public static UIPurchaseLog Create(int total, int purchaseGem, int freeGem)
    {
        var ui = Create<UIPurchaseLog>(GetDefaultName(), 568340);
        ui.Setup(total, purchaseGem, freeGem);
        return ui;
    }

    protected override void CloseProccess()
    {
        base.CloseProccess();
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }
    #endregion init

    #region Input
    protected override void SetActivatedInputBack()
    {
        // Turns the back key on for this popup; OnInputBack handles it by closing.
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        Close();
    }
    #endregion Input

    #region Awake
    protected override void _Awake()
    {
        BackStepUI();
    }

    protected override void SetChild()
    {
        base.SetChild();
        // All child lookups below are made under the popup background, not the container root.
        Transform root = FindChildComponent<BTButton>(transform, "_btnPopUpBg").transform;

        SetInputDelegate<UIButton>(root, "_btnOk", OnClickConfirm);

        _gem_total = FindChildComponent<UIText>(root, "_txtGemTotal");
        _gem_purchase = FindChildComponent<UIText>(root, "_txtGemPurchsed_Value");
        _gem_free = FindChildComponent<UIText>(root, "_txtGemFree_Value");
    }
    #endregion Awake

    #region setup
    /// <summary>
    /// Open runs before the text is set; the numbers are written unformatted.
    /// </summary>
    public void Setup(int total, int purchaseGem, int freeGem)
    {
        Open();

        _gem_total.Text = total.ToString();
        _gem_purchase.Text = purchaseGem.ToString();
        _gem_free.Text = freeGem.ToString();
    }
    #endregion setup

    #region callback
    void OnClickConfirm(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        // Drops every other pointer target, so only this tap is acted on.
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        PlayClickAction(ptr.targetObj.transform);
        PlayUISound(UIConstants.UISound.button_basic);
        Close();
    }
    #endregion callback
}
