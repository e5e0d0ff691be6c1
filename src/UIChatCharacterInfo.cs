/*
 * Shows a small popup for a chat participant with the nickname, a class thumbnail and buttons to
 * view the player's info or start a secret chat. Create instantiates the container, and Setup
 * stores the participant data, anchors the panel to the lower right, fills the texts and thumbnail
 * and opens it. On closing, the other-player selection held by OtherPlayerManager is cleared
 * unless the info button triggered the close. That path keeps the selection because it goes on to
 * request the player list for this character.
 */
using UnityEngine;
using Chat;

public class UIChatCharacterInfo : UIContainerBase
{
    #region Control Variables
    private Transform _container;
    private PackedSprite _imgBg;
    private SimpleSprite _imgThumbnail;
    private SpriteText _txtName;
    private UIButton _btnInfo;
    private SpriteText _txtInfo;
    private UIButton _btnSecret;
    private SpriteText _txtSecret;
    private UIButton _btnClose;
    #endregion

    private int _userSeq;
    private int _characterSeq;
    private int _classCode;
    private string _nickname;

    /// <summary>
    /// Set only by the info button just before closing; CloseProccess reads it to keep the
    /// other-player selection and then resets it.
    /// </summary>
    private bool _isClickedInfo;

    public static string GetDefaultName()
    {
        return "UIChatCharacterInfo";
    }

    public static UIChatCharacterInfo Create(int userSeq, int characterSeq, int classCode, string nickname)
    {
        UIChatCharacterInfo container = UIContainerBase.Create<UIChatCharacterInfo>(UIChatCharacterInfo.GetDefaultName(), 351205, false, null);
        container.Setup(userSeq, characterSeq, classCode, nickname);
        return container;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    /// <summary>
    /// Back input closes directly, without detargeting other pointers as the buttons do.
    /// </summary>
    public override void OnInputBack()
    {
        this.Close();
    }

    protected override void CloseProccess()
    {
        // Any close not started from the info button clears the selected other player.
        if (!_isClickedInfo)
        {
            SingletonBase<OtherPlayerManager>.Instance.SetOtherPlayer(null);
        }
        _isClickedInfo = false;

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
    }

    protected override void SetChild()
    {
        _container = this.transform.FindChild("_container");
        _imgBg = FindChildComponent<PackedSprite>(_container, "_imgBg");
        _imgThumbnail = FindChildComponent<SimpleSprite>(_imgBg.transform, "_imgThumbnail");
        _txtName = FindChildComponent<SpriteText>(_imgBg.transform, "_txtName");
        _btnInfo = AddInputDelegate<UIButton>(_imgBg.transform, "_btnInfo", OnClickInfo);
        _txtInfo = FindChildComponent<SpriteText>(_btnInfo.transform, "_txtInfo");
        _btnSecret = AddInputDelegate<UIButton>(_imgBg.transform, "_btnSecret", OnClickSecret);
        _txtSecret = FindChildComponent<SpriteText>(_btnSecret.transform, "_txtSecret");
        _btnClose = AddInputDelegate<UIButton>(this.transform, "_btnClose", OnClickClose);
    }

    public void Setup(int userSeq, int characterSeq, int classCode, string nickname)
    {
        this._userSeq = userSeq;
        this._characterSeq = characterSeq;
        this._classCode = classCode;
        this._nickname = nickname;

        SetTransform();
        SetText();
        SetThumbnail();

        Open();
    }

    private void SetTransform()
    {
        UIContainerBase.SetAnchorPosition(_container, UIConstants.Anchor.Lower_Right);
    }

    private void SetText()
    {
        this._txtInfo.Text = LocalizationUtil.GetMent(920263014);
        this._txtSecret.Text = LocalizationUtil.GetMent(920263015);
        this._txtName.Text = this._nickname;
    }

    private void SetThumbnail()
    {
        // An unknown class code logs an error and leaves the thumbnail unchanged.
        if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(this._classCode))
        {
            Debug.LogError("not has class code : " + this._classCode);
            return;
        }
        // The thumbnail_key column of the class row gives the sprite key, drawn at 64 by 64.
        int thumbnailKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._classCode, "thumbnail_key");
        ChangeSimpleSprite(_imgThumbnail, thumbnailKey, 64, 64);
    }

    /// <summary>
    /// Reacts on PRESS, not TAP. Without a hero or actor root it does nothing, and the popup stays
    /// open.
    /// </summary>
    private void OnClickInfo(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            
            //////////작성자 임의 로직
            Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
            if(hero == null)
            {
                return;
            }

            if(hero._ActorRoot == null)
            {
                return;
            }

            // While the hero is fishing, shows a system notice and closes without requesting info;
            // _isClickedInfo stays false, so the selection is cleared.
            if (hero._ActorRoot._CurrentStateKey == Constants.ObjectState.ActorFish)
            {
                UISystemPopUp.Show(new SystemPopupInfo(920877007, null, UISystemPopUp.ButtonTextCode.OK), false);
                Close();
                return;
            }

            // Shrinks the chat, then sets the flag before Close so CloseProccess keeps the
            // selection, and only then requests the player list for _characterSeq.
            SingletonGameObjectBase<ChatManager>.Instance.ChangeSize(ChatSize.Small);
            _isClickedInfo = true;
            this.Close();
            ProtocolManager.Instance.modeProtocol.RequestOtherPlayerList(_characterSeq);
        }
    }

    private void OnClickSecret(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            // The secret tab is prefilled with the nickname only if the large chat window exists;
            // the popup closes either way.
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIChatLarge.GetDefaultName()))
            {
                UIChatLarge largeUi = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIChatLarge.GetDefaultName()) as UIChatLarge;
                largeUi.SetAttribute(ChatTab.Secret, this._nickname);
            }
            this.Close();
        }
    }

    private void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            this.Close();
        }
    }
}
