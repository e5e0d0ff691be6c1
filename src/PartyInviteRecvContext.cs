/*
 * Queues party invitations received by the local character and shows them one at a time in a
 * popup. OnRecvPartyInvite screens each invite and answers the sender at once with a cancel or
 * block when it can't be accepted; otherwise the invite is appended to a first-in, first-out list.
 * PopupPartyInviteRecv moves the head of that list into the current slot and opens the popup, but
 * does nothing while a current invite exists, so ClearCurPartyInviteRecv must run before the next
 * invite can show. OnRecvPartyInviteResponse handles answers in both directions: host-side
 * cancellations close the shown popup, while invitee answers update the outgoing request held by
 * PartyNetManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class PartyInviteRecvContext
{
    /// <summary>
    /// Sender details carried by one received invite; _sendCharSeq is the key used to match later
    /// responses, removals and the matching target.
    /// </summary>
    public class PartyInviteInfoRecv
    {
        public string _sendCharName;
        public int _sendCharSeq;
        public int _sendCharClassCode;
        public int _sendCharNormalLevel;
        public int _sendCharParagonLevel;
        public int _stageCode;

        public PartyInviteInfoRecv(string sendCharName, int sendCharSeq, int sendCharClassCode, int sendCharNormalLevel,
            int sendCharParagonLevel, int stageCode)
        {
            this._sendCharName = sendCharName;
            this._sendCharSeq = sendCharSeq;
            this._sendCharClassCode = sendCharClassCode;
            this._sendCharNormalLevel = sendCharNormalLevel;
            this._sendCharParagonLevel = sendCharParagonLevel;
            this._stageCode = stageCode;
        }
    }

    /// <summary>
    /// These values are exchanged with the server, so renumbering them breaks both directions;
    /// negative codes mean a side could not be found, 0 to 3 are explicit answers.
    /// </summary>
    public enum PartyInviteResponse
    {
        CannotFindHost = -2,//호스트가 이미 파티를 나감
        CannotFindInvitee = -1,//클라 캐릭터가 없음
        InviteeAccept = 0,
        InviteeCancel = 1,
        HostCancel = 2,//호스트가 초대 취소
        InviteBlock = 3,//차단 정보로 인해 초대 거절
        None = 99,
    }

    /// <summary>
    /// Invite shown in the popup, or null when none is; while non-null it blocks
    /// PopupPartyInviteRecv from showing another.
    /// </summary>
    private PartyInviteInfoRecv _curPartyInviteRecv;
    /// <summary>
    /// Waiting invites in arrival order, index 0 shown next; the same sender may appear more than
    /// once because nothing filters duplicates here.
    /// </summary>
    private List<PartyInviteInfoRecv> _partyInviteList = new List<PartyInviteInfoRecv>();

    public PartyInviteRecvContext()
    {
    }

    /// <summary>
    /// Appends without any checks; the screening lives in OnRecvPartyInvite, which is the path that
    /// calls this.
    /// </summary>
    public void AddPartyInviteRecv(string sendCharName, int sendCharSeq, int sendCharClassCode, int sendCharNormalLevel,
        int sendCharParagonLevel, int stageCode)
    {
        _partyInviteList.Add(new PartyInviteInfoRecv(sendCharName,
            sendCharSeq, sendCharClassCode,
            sendCharNormalLevel,
            sendCharParagonLevel,
            stageCode));
    }

    /// <summary>
    /// Example: with two queued invites and nothing current, the first call shows the first invite
    /// and leaves one queued; later calls return early until ClearCurPartyInviteRecv empties the
    /// slot.
    /// </summary>
    public void PopupPartyInviteRecv()
    {
        if (_partyInviteList.Count <= 0 || _curPartyInviteRecv != null)
        {
            return;
        }

        // Once current, the invite is no longer in the list, so RefuseAllInvite answers it through
        // the current slot rather than through its loop.
        _curPartyInviteRecv = _partyInviteList[0];
        _partyInviteList.RemoveAt(0);

        UIPartyInvitePopup.Create(_curPartyInviteRecv);
    }

    /// <summary>
    /// Declines pending invites with InviteeCancel and empties the queue.
    /// </summary>
    public void RefuseAllInvite()
    {
        if (_curPartyInviteRecv != null)
        {
            // The shown invite is declined and cleared only when its sender is not the character
            // PartyNetManager is matching with; otherwise it stays current and gets no response.
            if (SingletonGameObjectBase<PartyNetManager>.Instance.MatchingTargetCharSeq != _curPartyInviteRecv._sendCharSeq)
            {
                SingletonGameObjectBase<ChannelNetClient>.Instance.RequestPartyFriendInviteResponse(_curPartyInviteRecv._sendCharSeq,
                    PartyInviteResponse.InviteeCancel);
                ClearCurPartyInviteRecv();
            }
        }

        // Each queued sender receives its own response before the list is cleared.
        for (int i = 0; i < _partyInviteList.Count; ++i)
        {
            SingletonGameObjectBase<ChannelNetClient>.Instance.RequestPartyFriendInviteResponse(_partyInviteList[i]._sendCharSeq,
                PartyInviteResponse.InviteeCancel);
        }

        _partyInviteList.Clear();
    }

    /// <summary>
    /// Only frees the slot for the next PopupPartyInviteRecv call; it does not close the popup.
    /// </summary>
    public void ClearCurPartyInviteRecv()
    {
        _curPartyInviteRecv = null;
    }

    /// <summary>
    /// Runs four checks in order; the first one that fails sends a single response and drops the
    /// invite. An invite passing all four is queued but stays hidden until PopupPartyInviteRecv is
    /// called.
    /// </summary>
    public void OnRecvPartyInvite(string sendCharName, int sendCharSeq, int sendCharClassCode, int sendCharNormalLevel,
        int sendCharParagonLevel, int stageCode)
    {
        // The connection check runs only while the PartyNetManager singleton is not released; a
        // live party server connection counts as already being in a party.
        if (SingletonGameObjectBase<PartyNetManager>.IsRelease() == false &&
            SingletonGameObjectBase<PartyNetManager>.Instance.HasServerConnection == true)
        {
            SingletonGameObjectBase<ChannelNetClient>.Instance.RequestPartyFriendInviteResponse(sendCharSeq,
                PartyInviteResponse.InviteeCancel); //파티에 이미 참여중,.
            return;
        }

        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.MyVillage)
        {
            SingletonGameObjectBase<ChannelNetClient>.Instance.RequestPartyFriendInviteResponse(sendCharSeq,
                PartyInviteResponse.InviteeCancel); //마을이 아닌경우,.
            return;
        }

        if (!SingletonGameObjectBase<StageManager>.Instance.IsEnterStage(stageCode, false))
        {
            SingletonGameObjectBase<ChannelNetClient>.Instance.RequestPartyFriendInviteResponse(sendCharSeq,
                PartyInviteResponse.InviteeCancel); //입장할수 없는 스테이지
            return;
        }

        // A disabled party setting or a forced tutorial in progress answers InviteBlock instead of
        // InviteeCancel, which makes the host show its block message.
        if (SingletonBase<GameInfo>.Instance._userInfo._PartyEnable == 0 || SingletonGameObjectBase<QuestManager>.Instance.IsExistProgressCompulsionTutorial() == true)
        {
            SingletonGameObjectBase<ChannelNetClient>.Instance.RequestPartyFriendInviteResponse(sendCharSeq,
                PartyInviteResponse.InviteBlock); //파티설정이 꺼져 있다
            return;
        }

        AddPartyInviteRecv(sendCharName, sendCharSeq, sendCharClassCode, sendCharNormalLevel, sendCharParagonLevel,
            stageCode);
    }

    public void OnRecvPartyInviteResponse(int sendCharSeq, PartyInviteResponse response)
    {
        switch (response)
        {
            case PartyInviteResponse.CannotFindHost:
            case PartyInviteResponse.HostCancel:
            {
                // Host-side codes act only when they concern the invite being shown; a
                // cancellation for a sender that is still only queued changes nothing, and that
                // entry stays in the list.
                if (_curPartyInviteRecv != null && _curPartyInviteRecv._sendCharSeq == sendCharSeq)
                {
                    var invitePopup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIPartyInvitePopup>(UIPartyInvitePopup.GetDefaultName());
                    if (invitePopup != null)
                    {
                        invitePopup.Close();
                    }
                    
                    // A random-party wait countdown, if open, is cancelled along with the popup.
                    var waitCountdown = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIPartyRandomWaitCountdown>(UIPartyRandomWaitCountdown.GetDefaultName());
                    if(waitCountdown != null )
                    {
                        waitCountdown.Cancel();
                    }

                    ClearCurPartyInviteRecv();
                    // Drops further queued invites from the same sender so they can't pop up after
                    // the host has cancelled.
                    _partyInviteList.RemoveAll(x => x._sendCharSeq == sendCharSeq);
                }
            }
                break;
            case PartyInviteResponse.CannotFindInvitee:
            case PartyInviteResponse.InviteeCancel:
            {
                // Invitee-side codes apply to the invitation this client sent, held in
                // PartyNetManager.PartyInviteReq; with no such request the response is ignored.
                var partyInviteInfoReq = SingletonGameObjectBase<PartyNetManager>.Instance.PartyInviteReq;
                if (partyInviteInfoReq != null)
                {
                    partyInviteInfoReq.responseCode = response;
                    // Shows a message that takes the invitee's name as its argument, then ends the
                    // matching as failed.
                    UISystemPopUp.Show(new SystemPopupInfo(920802005, null, UISystemPopUp.ButtonTextCode.OK, null, new[]{partyInviteInfoReq._friendInfo._Name}), false);
                    SingletonGameObjectBase<PartyNetManager>.Instance.OnMatchingFail();
                }
            }
                break;
            case PartyInviteResponse.InviteeAccept:
            {
                var partyInviteInfoReq = SingletonGameObjectBase<PartyNetManager>.Instance.PartyInviteReq;
                if (partyInviteInfoReq != null)
                {
                    // Acceptance only records the code; no message is shown and matching is not
                    // failed.
                    partyInviteInfoReq.responseCode = response;
                }
            }
                break;
            case PartyInviteResponse.InviteBlock:
            {
                var partyInviteInfoReq = SingletonGameObjectBase<PartyNetManager>.Instance.PartyInviteReq;
                if (partyInviteInfoReq != null)
                {
                    partyInviteInfoReq.responseCode = response;
                    // A block shows a different message with no arguments before matching is
                    // failed.
                    UISystemPopUp.Show(new SystemPopupInfo(920802003, null, UISystemPopUp.ButtonTextCode.OK), false);
                    SingletonGameObjectBase<PartyNetManager>.Instance.OnMatchingFail();
                }
            }
                break;
        }
    }
}
