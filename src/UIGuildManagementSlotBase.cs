/*
 * One guild list row, reused for two tabs: the member list and the join request list, chosen by
 * _curTabState. InsertItem stores the member and the tab and enables the pooled child.
 * SetChildObject resolves the widget tree and hooks three buttons. Initialize runs ResetSlot,
 * which labels and enables the buttons for the tab and fills in name, VIP, _hs, login time and
 * thumbnail. Apart from info, the button handlers act only when the local player's grade is Master
 * or ViceMaster; they call GuildManager, and on success refresh the matching list in
 * UIGuildManagement and show a popup.
 */
using System.Text;
using System;
using UnityEngine;

public class UIGuildManagementSlotBase : UILItemChildContainerBase
{
    protected UIGuildManagementSlot _uiRoot;

    protected UIButton _btn;
    protected BTButton _bt;
    protected BTButton _btHs;
    protected SpriteText _txtHs;
    protected PackedSprite _imgVip;
    protected SpriteText _txtVip;
    protected UIButton _btnAgree;
    protected SpriteText _txtAgree;
    protected BTButton _btNameBg;
    protected PackedSprite _imgGrade;
    protected SpriteText _txtName;
    protected UIButton _btnDeny;
    protected SpriteText _txtDeny;
    protected UIButton _btnInfo;
    protected SpriteText _txtInfo;
    protected SpriteText _txtTime;
    protected SimpleSprite _imgThumbNail;

    /// <summary>
    /// Set by InsertItem and read by ResetSlot and by every handler, including their delayed
    /// callbacks, which see whatever member the slot holds at the moment they run.
    /// </summary>
    protected GuildUtil.MemberInfo _memberInfo;

    /// <summary>
    /// Decides both the button labels in ResetSlot and what the agree and deny buttons do.
    /// </summary>
    protected GuildUtil.eGuildSlotType _curTabState = GuildUtil.eGuildSlotType.GuildMember;

    public UIGuildManagementSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    { }

    protected override void DetachChildObject()
    {
        // Falls back to the child's component when SetChildObject never stored one, so the
        // instance can still go back to the pool.
        if (_uiRoot == null)
            _uiRoot = _child.GetComponent<UIGuildManagementSlot>();

        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIGuildManagementSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UIGuildManagementSlot.GetPrefabPathKey();
    }

    protected override GameObject GetChildResource()
    {
        // Pooled instance keyed by the type name, matching the key used in DetachChildObject.
        UIGuildManagementSlot uiRoot = (SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIGuildManagementSlot).ToString())) as UIGuildManagementSlot;
        if (uiRoot == null)
            return null;

        return uiRoot.gameObject;
    }

    protected override void SetChildObject()
    {
        if (_child == null)
            return;

        _uiRoot = _child.GetComponent<UIGuildManagementSlot>();

        // Each search starts from a component found by an earlier one, so the prefab has to keep
        // this nesting for the later lookups to succeed.
        _btn = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btn");
        _bt = UIContainerRoot.FindChildComponent<BTButton>(_btn.transform, "_bt");
        _btHs = UIContainerRoot.FindChildComponent<BTButton>(_bt.transform, "_btHs");
        _txtHs = UIContainerRoot.FindChildComponent<SpriteText>(_btHs.transform, "_txtHs");
        _imgVip = UIContainerRoot.FindChildComponent<PackedSprite>(_bt.transform, "_imgVip");
        _txtVip = UIContainerRoot.FindChildComponent<SpriteText>(_imgVip.transform, "_txtVip");
        _btnAgree = UIContainerRoot.FindChildComponent<UIButton>(_bt.transform, "_btnAgree");
        // The agree button changes grade on the member tab and accepts on the request tab; the
        // deny button below exiles on the member tab and rejects on the request tab.
        _btnAgree.SetInputDelegate(OnClickAgreeOrGradeChange);
        _txtAgree = UIContainerRoot.FindChildComponent<SpriteText>(_btnAgree.transform, "_txtAgree");
        _btNameBg = UIContainerRoot.FindChildComponent<BTButton>(_bt.transform, "_btNameBg");
        _imgGrade = UIContainerRoot.FindChildComponent<PackedSprite>(_btNameBg.transform, "_imgGrade");
        _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_btNameBg.transform, "_txtName");
        _btnDeny = UIContainerRoot.FindChildComponent<UIButton>(_bt.transform, "_btnDeny");
        _btnDeny.SetInputDelegate(OnClickDenyOrReject);
        _txtDeny = UIContainerRoot.FindChildComponent<SpriteText>(_btnDeny.transform, "_txtDeny");
        _btnInfo = UIContainerRoot.FindChildComponent<UIButton>(_bt.transform, "_btnInfo");
        _btnInfo.SetInputDelegate(OnClickInfo);
        _txtInfo = UIContainerRoot.FindChildComponent<SpriteText>(_btnInfo.transform, "_txtInfo");
        _txtTime = UIContainerRoot.FindChildComponent<SpriteText>(_bt.transform, "_txtTime");
        _imgThumbNail = UIContainerRoot.FindChildComponent<SimpleSprite>(_bt.transform, "_imgThumbNail");
    }

    protected override void Initialize()
    {
        ResetSlot();
    }

    public void InsertItem(GuildUtil.eGuildSlotType selectedTabState, GuildUtil.MemberInfo memberInfo)
    {
        _memberInfo = memberInfo;
        _curTabState = selectedTabState;

        // Member and tab are stored before the enable, so anything the enable triggers reads the
        // new values.
        _isInit = true;
        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }

    private void ResetSlot()
    {
        // Without a child there are no widgets, so nothing is labelled or filled.
        if (_child == null)
            return;

        switch (_curTabState)
        {
            case GuildUtil.eGuildSlotType.GuildMember:
                _txtInfo.Text = LocalizationUtil.GetMent(920275905);         // 정보
                _txtAgree.Text = LocalizationUtil.GetMent(920275906);        // 등업
                _txtDeny.Text = LocalizationUtil.GetMent(920275907);         // 강퇴

                // 강퇴, 등업에 대한 처리

                _imgGrade.gameObject.SetActive(true);
                // Grade icon frame: 0 for Master, 1 for ViceMaster, 3 for every other grade.
                switch ( _memberInfo.GetGrade() )
                {
                    case GuildUtil.GradeType.Master:
                        _imgGrade.PlayAnim(0);
                        break;
                    case GuildUtil.GradeType.ViceMaster:
                        _imgGrade.PlayAnim(1);
                        break;

                    default:
                        _imgGrade.PlayAnim(3);
                        break;
                }

                // A Master row can never be promoted or exiled; a ViceMaster row can be only when
                // the local player is Master; any lower row always can, though the handlers still
                // check the local grade on tap.
                switch (_memberInfo.GetGrade())
                {
                    case GuildUtil.GradeType.Master:
                        _btnAgree.controlIsEnabled = false;
                        _btnDeny.controlIsEnabled = false;
                        break;
                    case GuildUtil.GradeType.ViceMaster:
                        bool isMaster = SingletonBase<GuildManager>.Instance._guildManagement.GetMemberInfo().GetGrade() == GuildUtil.GradeType.Master;
                        _btnAgree.controlIsEnabled = isMaster;
                        _btnDeny.controlIsEnabled = isMaster;
                        break;
                    default:
                        _btnAgree.controlIsEnabled = true;
                        _btnDeny.controlIsEnabled = true;
                        break;
                }

                // Compares the row's user sequence with the logged-in user's.
                _btnInfo.controlIsEnabled = (_memberInfo._userSeq == SingletonBase<GameInfo>.Instance._userInfo._Sequence) ? false : true;    // 본인이면 버튼 막음
                break;
            case GuildUtil.eGuildSlotType.GuildOffer:
                _txtInfo.Text = LocalizationUtil.GetMent(920275905);         // 정보
                _txtAgree.Text = LocalizationUtil.GetMent(920275915);         // 수락
                _txtDeny.Text = LocalizationUtil.GetMent(920275916);         // 거절
                _imgGrade.gameObject.SetActive(false);
                _btnAgree.controlIsEnabled = true;
                _btnDeny.controlIsEnabled = true;
                _btnInfo.controlIsEnabled = true;
                break;
            default:
                // Any other tab value only clears the thumbnail, which SetThumbnail below may set
                // again; labels, grade icon and button states stay as they were.
                ResetBtnState();
                break;
        }
        // Runs for every tab, so _memberInfo must be set whenever a child is present.
        SetUserInfo(_memberInfo.GetLevel(LevelType.Normal), _memberInfo.GetLevel(LevelType.Paragon), _memberInfo._name);
        SetVIP(_memberInfo.GetVIP());
        SetHS(_memberInfo._hs);
        SetLoginDate(_memberInfo.GetLatestLoginDate());
        SetThumbnail(_memberInfo._classCode);

        if (_uiLitemRoot != null)
        {
            _uiLitemRoot.RefreshClipedRect();
        }
    }

    public void ResetBtnState()
    {
        if (_child == null)
            return;

        _uiRoot.ClearSimpleSprite(_imgThumbNail);
    }

    /// <summary>
    /// Builds the prefix text, then the normal level, then the paragon level in parentheses, then a
    /// space and the name; levels 50 and 3 give the prefix followed by "50(3) " and the name.
    /// </summary>
    public void SetUserInfo(int normalLv, int paragonLv, string name)
    {
        StringBuilder strBuilder = new StringBuilder();
        strBuilder.Append(LocalizationUtil.GetMent(920250011));
        strBuilder.Append(normalLv);
        strBuilder.Append("(");
        strBuilder.Append(paragonLv);
        strBuilder.Append(") ");
        strBuilder.Append(name);
        _txtName.Text = strBuilder.ToString();
        strBuilder.Length = 0;
    }

    public void SetThumbnail(int classCode)
    {
        // A class code of 0 or less, or one with no thumbnail_key entry, clears the sprite; a key
        // found but 0 or less leaves the current sprite as it is.
        if (classCode > 0 && SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(classCode, "thumbnail_key"))
        {
            int thumbnailKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(classCode, "thumbnail_key");
            if (thumbnailKey > 0)
            {
                // Loads the sprite at 100 by 100 and refreshes the clip rect only when the
                // callback reports true.
                _uiRoot.ChangeSimpleSprite(_imgThumbNail, thumbnailKey, 100, 100, false, (obj) =>
                {
                    if (obj == true)
                        _uiLitemRoot.RefreshClipedRect();
                });
            }
        }
        else
        {
            _uiLitemRoot.ClearSimpleSprite(_imgThumbNail);
        }
    }

    public void SetVIP(int vip)
    {
        _txtVip.Text = vip.ToString();
    }

    public void SetHS(int hs)
    {
        // N0 adds group separators and no decimals: under a comma culture 1234567 becomes
        // 1,234,567, which is 9 characters and gets size 20, while 123456 becomes 123,456, which
        // is 7 characters and gets size 24.
        _txtHs.Text = hs.ToString("N0");
        if (_txtHs.Text.Length > 7)
            _txtHs.SetCharacterSize(20f);
        else
            _txtHs.SetCharacterSize(24f);
    }

    /// <summary>
    /// Shows only the largest whole unit. 1 day 5 hours gives 1 with the day suffix, and 0 days 3
    /// hours gives 3 with the hour suffix. Under one minute gives 0 with the minute suffix, and so
    /// does a negative span, because its days, hours and minutes are never above 0.
    /// </summary>
    public void SetLoginDate(TimeSpan passedTime)
    {
        StringBuilder strBuilder = new StringBuilder();
        strBuilder.Append(LocalizationUtil.GetMent(920275701));
        strBuilder.Append(" ");
        int passedDay = passedTime.Days;

        if (passedDay > 0)
        {
            strBuilder.Append(passedDay);
            strBuilder.Append(LocalizationUtil.GetMent(920275702));
        }
        else
        {
            int passedHour = passedTime.Hours;

            if (passedHour > 0)
            {
                strBuilder.Append(passedHour);
                strBuilder.Append(LocalizationUtil.GetMent(920275703));
            }
            else
            {
                int passedMinute = passedTime.Minutes;

                if (passedMinute > 0)
                    strBuilder.Append(passedTime.Minutes);
                else
                    strBuilder.Append(0);
                
                strBuilder.Append(LocalizationUtil.GetMent(920275704));
            }
        }
        // The closing text is added after whichever unit was chosen.
        strBuilder.Append(LocalizationUtil.GetMent(920275705));
        _txtTime.Text = strBuilder.ToString();
        strBuilder.Length = 0;
    }

    /// <summary>
    /// Reloads only when a UIGuildManagement container exists; tab values other than member and
    /// request are ignored.
    /// </summary>
    private void RefreshList(GuildUtil.eGuildSlotType guildSlotType)
    {
        // 길드원 리스트, 길드원 요청 리스트 리로드
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIGuildManagement.GetDefaultName()))
        {
            UIGuildManagement guildManagement = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIGuildManagement>(UIGuildManagement.GetDefaultName());
            switch (guildSlotType)
            {
                case GuildUtil.eGuildSlotType.GuildMember:
                    guildManagement.RefreshGuildMemberList();
                    break;
                case GuildUtil.eGuildSlotType.GuildOffer:
                    guildManagement.RefreshGuildOfferList();
                    break;
            }
        }
    }

    protected void OnClickInfo(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);

            // Passes the row's tab along with the user sequence.
            SingletonBase<GuildManager>.Instance.ShowGuildMemeberInfo(_curTabState, _memberInfo._userSeq);
        }

    }

    protected void OnClickDenyOrReject(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);

            // Any local grade below ViceMaster returns here silently, after the click sound has
            // already played.
            GuildUtil.MemberInfo myInfo = SingletonBase<GuildManager>.Instance._guildManagement.GetMemberInfo();
            if (myInfo.GetGrade() != GuildUtil.GradeType.Master && myInfo.GetGrade() != GuildUtil.GradeType.ViceMaster)
                return;

            switch (_curTabState)
            {
                case GuildUtil.eGuildSlotType.GuildMember:
                    // The name fills the popup's placeholder, and the dynamic font is turned on
                    // for it.
                    string[] items = new string[1];
                    items[0] = _memberInfo._name;

                    UISystemPopUp.Show(new SystemPopupInfo(920875027, () => // 길드원 강퇴 확인 %1
                    {
                        // -- 패킷으로 강퇴 정보를 보낸다. --//
                        SingletonBase<GuildManager>.Instance.RequestExile(_memberInfo._characterSeq, (isExile) =>
                        {
                            // Exile is requested by character sequence. On success the member list
                            // reloads, a popup confirms, a guild chat message of type 5 carries
                            // the member's grade and name, and GuildNetClient is told by user
                            // sequence.
                            if (isExile == true)
                            {
                                RefreshList(GuildUtil.eGuildSlotType.GuildMember);

                                UISystemPopUp.Show(new SystemPopupInfo(920875028, null, UISystemPopUp.ButtonTextCode.OK), false);     // 길드원을 강퇴시켰습니다.
                                SingletonBase<GuildManager>.Instance.RequestGuildChat(5, _memberInfo._grade, _memberInfo._name, string.Empty);  // 길드원 %1가 퇴장했습니다.
                                
                                // 서버에 강퇴한 사람 정보 전송
                                GuildNetClient netClient = SingletonGameObjectBase<GuildNetClient>.Instance;
                                netClient.RequestUserDeny(_memberInfo._userSeq);
                            }
                        });
                    }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, items) { _isDynamicFont = true }, false);
                    break;
                case GuildUtil.eGuildSlotType.GuildOffer:
                    // Request rows go through CheckGuildAcceptOrReject first. RequestReject, by
                    // character sequence, runs only when that check succeeds, and the request list
                    // reloads only after the reject succeeds.
                    SingletonBase<GuildManager>.Instance.CheckGuildAcceptOrReject(_memberInfo, (isSuccess) =>
                    {
                        if (isSuccess == true)
                        {
                            SingletonBase<GuildManager>.Instance.RequestReject(_memberInfo._characterSeq, (isReject) =>
                            {
                                if (isReject == true)
                                {
                                    // 길드원 요청 리스트 리로드
                                    RefreshList(GuildUtil.eGuildSlotType.GuildOffer);
                                    UISystemPopUp.Show(new SystemPopupInfo(920875037, null, UISystemPopUp.ButtonTextCode.OK), false); // 길드원 가입 요청이 거절되었습니다.
                                }
                            });
                        }
                    });
                    break;
            }
        }
    }

    protected void OnClickAgreeOrGradeChange(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);

            GuildUtil.MemberInfo myInfo = SingletonBase<GuildManager>.Instance._guildManagement.GetMemberInfo();
            if (myInfo.GetGrade() != GuildUtil.GradeType.Master && myInfo.GetGrade() != GuildUtil.GradeType.ViceMaster)
                return;

            switch (_curTabState)
            {
                case GuildUtil.eGuildSlotType.GuildMember:
                    // Opens the grade change view with the row's member and the local player's
                    // grade; the rest happens there.
                    UIGuildMemberGradeChange guildMemberGradeChange = UIGuildMemberGradeChange.Create(_memberInfo, myInfo.GetGrade());
                    break;
                case GuildUtil.eGuildSlotType.GuildOffer:
                    // Same check-then-request chain as reject, but with RequestAccept; on success
                    // only the request list is reloaded.
                    SingletonBase<GuildManager>.Instance.CheckGuildAcceptOrReject(_memberInfo, (isSuccess) =>
                    {
                        if (isSuccess == true)
                        {
                            SingletonBase<GuildManager>.Instance.RequestAccept(_memberInfo._characterSeq, (isAccept) =>
                            {
                                if (isAccept == true)
                                {
                                    // 길드원 요청 리스트 리로드
                                    RefreshList(GuildUtil.eGuildSlotType.GuildOffer);
                                    UISystemPopUp.Show(new SystemPopupInfo(920875036, null, UISystemPopUp.ButtonTextCode.OK), false);   // 길드원 가입 요청을 승인하셨습니다.
                                }
                            });
                        }
                    });
                    break;
            }
        }
    }
}
