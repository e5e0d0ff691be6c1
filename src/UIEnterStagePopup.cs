/*
 * Shows a stage-name banner: SetChild finds the name text and background under "Container", _Start
 * loads the 818 by 177 background sprite, and Init copies the stage name from the popup info.
 */
using UnityEngine;

public class UIEnterStagePopup : UIUppercenterPopupBase
{
    private SpriteText _uiSpriteStageName;

    private SimpleSprite _uiSimpleSpriteBg;

    protected override void SetChild()
    {
        this._container = transform.Find("Container");
        this._uiSpriteStageName = UIContainerRoot.FindChildComponent<SpriteText>(this._container, "UISpriteTextStageName");
        this._uiSimpleSpriteBg = UIContainerRoot.FindChildComponent<SimpleSprite>(this._container, "UISimpleSpriteBg");
    }

    protected override void _Start()
    {
        ChangeSimpleSprite(this._uiSimpleSpriteBg, 150051, 818, 177, false, null, false);
    }

    protected override void Init()
    {
        EnterStagePopupInfo enterStagePopupInfo = this._popupInfo as EnterStagePopupInfo;
        // Any popup info that is not an EnterStagePopupInfo, including null, destroys the
        // container at once and sets no text.
        if (enterStagePopupInfo == null)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(this._name, null);
            return;
        }
        this._uiSpriteStageName.Text = enterStagePopupInfo._StageName;
    }
}
