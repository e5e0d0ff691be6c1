/*
 * Slide-out panel inside a scroll list item that offers achievement, leaderboard and logout
 * buttons backed by GameCenterManager. SetData attaches the child object and wires the buttons.
 * SetPostion then works out the open and closed x positions from the icon and background widths
 * and parks the child in the closed position. OpenGamePlatform and CloseGamePlatform tween between
 * those two positions. SetPostion and both tweens read _child, so they expect SetData to have
 * produced one.
 */
using UnityEngine;
using Holoville.HOTween;
public class UIGamePlatform : UILItemChildContainerBaseEx
{
    private UIScrollListEx _scr;
    private UIButton _btnAchievement_aos;
    private UIButton _btnLeaderBoard_aos;

    private UIButton _btnAchievement_ios;
    private UIButton _btnLeaderBoard_ios;

    private UIButton _btnLogout;

    /// <summary>
    /// These are only starting values; SetPostion overwrites the x of both and keeps z at -10.
    /// </summary>
    private Vector3 _closePos = new Vector3(-800.0f, 0f, -10f);
    private Vector3 _openPos = new Vector3(-480.0f, 0f, -10f);

    /// <summary>
    /// Half of this width sets the open position, and _bgWidth is the further shift from open to
    /// closed.
    /// </summary>
    private float _iconWidth = 58f;
    private float _bgWidth = 250f;

    protected override void Initialize()
    {
    }

    protected override GameObject GetChildResource()
    {
        return null;
    }
    protected override int GetChildObjectPathKey()
    {
        return 351390;
    }

    protected override void SetChildObject()
    {
        if (_child == null)
            return;
    }

    public void SetData(UIScrollListEx scr)
    {
        _scr = scr;
        _isInit = true;
        // The child must be enabled before the buttons below can be looked up under it; if none
        // was produced, the method stops after marking init.
        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();

        if (_child == null)
            return;

        // Both achievement buttons call the same handler, as do both leaderboard buttons; only the
        // _aos pair is shown below.
        _btnAchievement_aos = UIContainerRoot.AddInputDelegate<UIButton>(_child.transform, "_btnAchievement_aos", OnClickOpenAchievment);
        _btnLeaderBoard_aos = UIContainerRoot.AddInputDelegate<UIButton>(_child.transform, "_btnLeaderBoard_aos", OnClickOpenLeaderBoard);

        _btnAchievement_ios = UIContainerRoot.AddInputDelegate<UIButton>(_child.transform, "_btnAchievement_ios", OnClickOpenAchievment);
        _btnLeaderBoard_ios = UIContainerRoot.AddInputDelegate<UIButton>(_child.transform, "_btnLeaderBoard_ios", OnClickOpenLeaderBoard);

        _btnLogout = UIContainerRoot.AddInputDelegate<UIButton>(_child.transform, "_btnLogout", OnClickLogout);

        _btnAchievement_aos.gameObject.SetActive(true);
        _btnLeaderBoard_aos.gameObject.SetActive(true);

        _btnAchievement_ios.gameObject.SetActive(false);
        _btnLeaderBoard_ios.gameObject.SetActive(false);

        _btnLogout.gameObject.SetActive(true);
    }

    public void SetPostion()
    {
        // Root x is forced to 0 first, so the Abs term is 0 and the open x is minus half the icon
        // width: 0 + 58/2 gives -29, and closed is -29 - 250 = -279.
        _uiLitemRoot.transform.localPosition = new Vector3(0f, _uiLitemRoot.transform.localPosition.y, _uiLitemRoot.transform.localPosition.z);
        _openPos.x = -(Mathf.Abs(_uiLitemRoot.transform.localPosition.x) + (_iconWidth / 2.0f));
        _closePos = _openPos;
        _closePos.x -= _bgWidth;
        _child.transform.localPosition = _closePos;
        _uiLitemRoot.RefreshClipedRect();
    }

    public void OpenGamePlatform()
    {
        // Tweens for 0.3 s and refreshes the clip rect on every update so the clipping follows the
        // moving panel; the tweener is kept in the root's _hotweenList.
        Tweener hotween = HOTween.To(_child.transform, 0.3f,
        new TweenParms().Prop("localPosition", _openPos).Ease(EaseType.EaseInOutQuart).OnUpdate(_uiLitemRoot.RefreshClipedRect));

        _uiLitemRoot._hotweenList.Add(hotween);
    }

    public void CloseGamePlatform()
    {
        Tweener hotween = HOTween.To(_child.transform, 0.3f,
        new TweenParms().Prop("localPosition", _closePos).Ease(EaseType.EaseInOutQuart).OnUpdate(_uiLitemRoot.RefreshClipedRect));

        _uiLitemRoot._hotweenList.Add(hotween);
    }

    private void OnClickOpenAchievment(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Only a tap acts; all pointer targets except this one are cleared before the click
            // feedback and the GameCenter call.
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            SingletonGameObjectBase<GameCenterManager>.Instance.ShowAchievement();
        }
    }

    private void OnClickOpenLeaderBoard(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            SingletonGameObjectBase<GameCenterManager>.Instance.ShowLeaderBoard();
        }
    }

    private void OnClickLogout(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            // Order here: confirmation popup, then the panel slides closed, then the GameCenter
            // logout.
            UISystemFadeOutPopUp.Confirm(920872008);
            CloseGamePlatform();
            SingletonGameObjectBase<GameCenterManager>.Instance.GameCenterLogOut();
        }
    }
}
