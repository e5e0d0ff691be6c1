/*
 * Drives one friend row in the party-invite list: it takes a pooled UIPartyInviteSlot prefab,
 * shows the friend's level, name, state text and class thumbnail, and sends its two buttons to
 * UIStagePrepare for friend matching or AI matching. InsertUser stores the FriendInfo and enables
 * the child. The overrides below then fetch a prefab from PrefabPoolManager, wire its widgets and
 * clear them through Reset, and fill them through Initialize and SetInfo. DetachChildObject
 * returns the prefab to the pool under the same type-name key that GetChildResource reads. _info
 * is the state that both the display and the click handlers read.
 */
using OBTARIX;
using System;
using System.Text;
using UnityEngine;

public class UIPartyInviteSlotBase : UILItemChildContainerBase
{
    #region variable

    /// <summary>
    /// Friend shown by this row; InsertUser sets it, and the click handlers read it when a button
    /// is pressed.
    /// </summary>
    public FriendInfo _info { get; protected set; }

    /// <summary>
    /// Static, so one value is shared by every slot instance and loaded from the data table only
    /// while it is still 0.
    /// </summary>
    private static int _levelLimit;

    protected UIPartyInviteSlot _uiRoot;

    #region ui element

    protected UIButton _btnBg;
    protected BTButton _btnSlotBg;
    protected UIButton _btnInvite;
    protected UIButton _btnAI;
    protected PackedSprite _imgPictureBg;
    protected SimpleSprite _imgPicture;
    protected BTButton _btnNameBg;
    protected SpriteText _txtName;
    protected SpriteText _txtState;

    #endregion

    #endregion

    #region
    public UIPartyInviteSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    {
    }

    #endregion
    /// <summary>
    /// Caches the component if SetChildObject never ran, then pools it so a later GetChildResource
    /// with the same key can hand it out again.
    /// </summary>
    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
        {
            _uiRoot = _child.GetComponent<UIPartyInviteSlot>();
        }

        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIPartyInviteSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UIPartyInviteSlot.GetPrefabPathKey();
    }

    /// <summary>
    /// Returns null when the pool has nothing under this type's key; a match is returned as its
    /// GameObject.
    /// </summary>
    protected override GameObject GetChildResource()
    {
        UIPartyInviteSlot resource = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIPartyInviteSlot).ToString()) as UIPartyInviteSlot;
        if (resource == null)
        {
            return null;
        }

        return resource.gameObject;
    }

    /// <summary>
    /// Widgets are looked up by child name along a fixed path (_btnBg, then _btnSlotBg, then the
    /// rest), so renaming or moving a prefab node breaks the later lookups.
    /// </summary>
    protected override void SetChildObject()
    {
        if (_child == null)
        {
            return;
        }

        _uiRoot = _child.GetComponent<UIPartyInviteSlot>();

        _btnBg = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btnBg");
        _btnSlotBg = UIContainerRoot.FindChildComponent<BTButton>(_btnBg.transform, "_btnSlotBg");

        _btnInvite = UIContainerRoot.AddInputDelegate<UIButton>(_btnSlotBg.transform, "_btnInvite", null);
        _btnInvite.SetInputDelegate(OnClickInvite);
        _btnAI = UIContainerRoot.AddInputDelegate<UIButton>(_btnSlotBg.transform, "_btnAI", null);
        _btnAI.SetInputDelegate(OnClickAI);

        _imgPictureBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgPictureBg");
        _imgPicture = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgPictureBg.transform, "_imgPicture");
        _btnNameBg = UIContainerRoot.FindChildComponent<BTButton>(_btnSlotBg.transform, "_btnNameBg");
        _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_btnNameBg.transform, "_txtName");
        _txtState = UIContainerRoot.FindChildComponent<SpriteText>(_btnNameBg.transform, "_txtState");

        // Read lazily on the first bind; if the table value itself is 0, it is read again on every
        // bind.
        if (_levelLimit == 0)
        {
            _levelLimit = (int)(float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800700001, "value");
        }

        // A pooled prefab may still show the previous friend's text and picture, so it is blanked
        // before SetInfo fills it.
        Reset();
    }

    /// <summary>
    /// Acts only on pointer release, so press and drag events on the button are ignored.
    /// </summary>
    protected void OnClickInvite(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            return;
        }

        // Clears input targeting from every other control except this pointer, then plays the
        // click sound before acting.
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        // If the stage-prepare screen is not open, the lookup gives null and the click does
        // nothing beyond the sound.
        var stagePrepare = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIStagePrepare>(UIStagePrepare.GetDefaultName());

        if (stagePrepare != null)
        {
            stagePrepare.StartFriendMatching(_info);
        }
    }

    protected void OnClickAI(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            return;
        }

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        // With no AI invites left, only an OK notice is shown and no matching starts.
        if (SingletonGameObjectBase<FriendManager>.Instance.AIInviteLeftCount <= 0)
        {
            UISystemPopUp.Show(new SystemPopupInfo(920802016, null, UISystemPopUp.ButtonTextCode.OK));
            return;
        }

        // Confirmation popup: the first lambda runs on OK. The string array passes the remaining
        // invite count and a table value as text arguments, which are computed when the popup is
        // built.
        UISystemPopUp.Show(new SystemPopupInfo(920802015,
            () =>
            {
                var stagePrepare = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIStagePrepare>(UIStagePrepare.GetDefaultName());
                if (stagePrepare != null)
                {
                    // The container is looked up again at confirm time, so matching only starts if
                    // UIStagePrepare exists when OK is pressed.
                    stagePrepare.StartAIFriendMatching(_info._CharSeq);
                }
            },
            null,
            UISystemPopUp.ButtonTextCode.OK,
            UISystemPopUp.ButtonTextCode.Cancel,
            null,
            new string[] { SingletonGameObjectBase<FriendManager>.Instance.AIInviteLeftCount.ToString(), Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800700401, "value")).ToString() }));
    }

    /// <summary>
    /// Invite also requires that the channel client is not in release mode and is connected; the AI
    /// button follows isEnable alone.
    /// </summary>
    private void SetEnableButton(bool isEnable)
    {
        _btnInvite.controlIsEnabled = isEnable && !ChannelNetClient.IsRelease() && ChannelNetClient.Instance._IsConnected;
        _btnAI.controlIsEnabled = isEnable;
    }

    /// <summary>
    /// Needs the widgets found by SetChildObject, so it returns early when no child is bound.
    /// </summary>
    private void Reset()
    {
        if (_child == null)
        {
            return;
        }

        _btnInvite.Text = LocalizationUtil.GetMent(920202502);
        _btnAI.Text = LocalizationUtil.GetMent(920202506); 
        _uiRoot.ClearSimpleSprite(_imgPicture);
        _txtName.Text = string.Empty;
        _txtState.Text = string.Empty;
    }

    /// <summary>
    /// Fills the row only when a friend was inserted; an empty slot keeps the blank state left by
    /// Reset.
    /// </summary>
    protected override void Initialize()
    {
        if (_info != null)
        {
            SetInfo();
        }
    }

    /// <summary>
    /// _isInit marks the slot as taken, which is what UIPartyInviteSlotRoot.GetEmptySlot checks.
    /// </summary>
    public void InsertUser(FriendInfo info)
    {
        _isInit = true;
        _info = info;

        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }

    private void SetInfo()
    {
        if (_child == null)
        {
            return;
        }

        if (_info != null)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(LocalizationUtil.GetMent(920250011));
            // N0 formats with group separators and no decimals, e.g. 1234 becomes "1,234" under an
            // English culture.
            sb.Append(_info._Levels[0].ToString("N0"));
            // The second level is appended in brackets only once the first reaches this limit. For
            // example, with levels {50, 7} and a limit of 50 the text reads prefix + "50(7)  " +
            // name; with {49, 7} it reads prefix + "49  " + name.
            int levelLimit = Convert.ToInt32(LocalizationUtil.GetValue(800204011));
            if (_info._Levels[0] >= levelLimit)
            {
                sb.Append("(");
                sb.Append(_info._Levels[1].ToString("N0"));
                sb.Append(")");
            }
            sb.Append("  ");
            sb.Append(_info._Name);
            _txtName.Text = sb.ToString();
            sb.Length = 0;

            // Invite is enabled only when _LastPacketTime is below the table threshold, and the
            // state text is shown only in that case.
            _btnInvite.controlIsEnabled = _info._LastPacketTime < Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800700403, "value"));
            _txtState.Text = _btnInvite.controlIsEnabled ? LocalizationUtil.GetMent(920202505) : string.Empty;

            // The thumbnail is loaded only when the class code is positive and has a thumbnail_key
            // row; it is drawn at 124×124. Once the sprite loads, the clip rect is refreshed
            // again.
            if (_info._ClassCode > 0 && SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_info._ClassCode, "thumbnail_key"))
            {
                int thumbnail = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_info._ClassCode, "thumbnail_key");
                if (thumbnail > 0)
                {
                    _uiRoot.ChangeSimpleSprite(_imgPicture, thumbnail, 124, 124,
                        afterEvent:
                        (obj) =>
                        {
                            if (obj)
                            {
                                _uiLitemRoot.RefreshClipedRect();
                            }
                        });
                }
            }
            else
            {
                // Only when the class code is not positive or has no thumbnail row is the picture
                // cleared. A row whose key is not positive leaves the current picture as it is.
                _uiRoot.ClearSimpleSprite(_imgPicture);
            }
        }
        else
        {
            Reset();
        }

        // Runs on every path, including the Reset branch, so clipping matches the new content.
        _uiLitemRoot.RefreshClipedRect();
    }
}
