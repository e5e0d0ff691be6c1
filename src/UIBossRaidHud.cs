/*
 * Draws the boss raid battle overlay: an option button and a damage score counter. Create opens it
 * and starts DisplayDamage, which tweens the public _CurDamage field toward the raid's rank points
 * and redraws the label on every tween step through UpdateScore. The option button's tap handler
 * and the back input both reach OnClickOption. That method shows a confirm popup whose confirm
 * path asks BossRaidManager to leave the raid.
 */
using UnityEngine;
using System.Text;

public class UIBossRaidHud : UIContainerBase
{
    #region Child View.
	protected UIButton _btnOption;
    protected SpriteText _txtDamage;
    protected PackedSprite _imgDamage;
    #endregion

    /// <summary>
    /// HOTween's Prop animates this field by its name, so renaming the field breaks the counter.
    /// </summary>
    public int _CurDamage;
    protected bool _isPopup;

    public static string GetDefaultName()
    {
        return "UIBossRaidHud";
    }

    public static UIBossRaidHud Create()
    {
        var ui = Create<UIBossRaidHud>(GetDefaultName(), 4390, false);
        ui.Setup();
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        // Back input opens the option popup only while the option button is shown.
        if(_btnOption.gameObject.activeInHierarchy == true)
        {
            OnClickOption();
        }
    }

    #region View
    protected override void _Awake()
    {
    }

    protected override void SetChild()
    {
        base.SetChild();
        _btnOption = UIContainerRoot.AddInputDelegate<UIButton>(transform, "_btnOption", OnClickOption);

        _txtDamage = UIContainerRoot.FindChildComponent<SpriteText>(transform, "_txtDamage");
        _txtDamage.CharacterSpacing = 1.2f;
        _imgDamage = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgDamage");
    }

    public void Setup()
    {
        Open();
        DisplayDamage();
    }

    public void DisplayDamage()
    {
        // Killing tweens on this object lets a repeated call start from the current counter value
        // instead of running alongside an older tween.
        Holoville.HOTween.HOTween.Kill(this);

        var tw = Holoville.HOTween.HOTween.To(this, 0.2f, new Holoville.HOTween.TweenParms()
                                                                .Prop("_CurDamage", SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._RankInfo._Point)
                                                                .OnUpdate(UpdateScore));

        _hotweenList.Add(tw);
    }

    public void UpdateScore()
    {
        StringBuilder builder = new StringBuilder();
        // N0 adds group separators and no decimals, for example 1,234,567 under a culture that
        // groups with commas. The point unit is then appended.
        builder.Append(_CurDamage.ToString("N0"));
        builder.Append(SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._RankInfo._PointUnit);
        _txtDamage.Text = builder.ToString();
        builder.Length = 0;
    }

    protected void OnClickOption(ref POINTER_INFO ptr)
    {
        // Only taps open the popup; other pointer events on the button are ignored.
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            OnClickOption();
        }
    }

    public void OnClickOption()
    {
        // _isPopup blocks a second popup while one is open. Only the second callback clears it, so
        // after the leave path the option stays blocked.
        if(_isPopup == true)
            return;

        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
        _isPopup = true;

        UISystemPopUp.Show(new SystemPopupInfo(920878006, () => 
        { 
            SingletonGameObjectBase<BossRaidManager>.Instance.RequestOut(); 
        },
        () =>
        {
            _isPopup = false;
        }, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);
    }
    #endregion
}
