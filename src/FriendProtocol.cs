/*
 * Builds friend-related requests for the server and applies the server's replies to the friend,
 * item, pet and rune managers and the friend UI. Each Request method fills a ProtocolData with the
 * player's identity fields and any target, sends it through NetworkManager with a Friend command
 * code, and passes the returned request key and caller callback to SetProcessAfterEvent. Replies
 * come back through Process, which switches on the command code and hands the payload to the
 * matching Receive method. Those methods read the payload's data field, update the FriendManager
 * lists or counters, and then refresh the friend UI or show a system popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Constants;
using UnityEngine;

public class FriendProtocol : ProtocolBase
{
    #region Fields

    /// <summary>
    /// Random matching state kept by this protocol; until it is assigned, the struct's default has
    /// level, stage and request count all zero.
    /// </summary>
    RequestRandomMatchingInfo _reqRandomMatchingInfo;

    #endregion
    #region Constructors

    public FriendProtocol() {}

    #endregion
    #region Methods

    /// <summary>
    /// Entry point for every Friend reply. The base processing runs first, then the command code
    /// picks one Receive handler; codes not in the switch fall to default and change nothing.
    /// </summary>
    public override void Process(Dictionary<string, object> receivedData)
    {
        base.Process(receivedData);

        // The payload must contain the command key, because the dictionary indexer throws if it is
        // absent. Convert.ToInt32 lets the code arrive as any numeric type or a numeric string
        // before it is cast to the enum.
        Constants.Networks.Protocols.Friend protocolCommand =
            (Constants.Networks.Protocols.Friend) Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]);

        switch (protocolCommand)
        {
            case Constants.Networks.Protocols.Friend.GetFriendList:
                ReceiveGetFriendList(receivedData);
                break;
            case Constants.Networks.Protocols.Friend.FindFriend:
                ReceiveFindFriend(receivedData);
                break;
            case Constants.Networks.Protocols.Friend.Invite:
                ReceiveInvite(receivedData);
                break;
            case Constants.Networks.Protocols.Friend.Accept:
                ReceiveAccept(receivedData);
                break;
            case Constants.Networks.Protocols.Friend.Refuse:
                ReceiveRefuse(receivedData);
                break;
            case Constants.Networks.Protocols.Friend.Delete:
                ReceiveDeleteFriend(receivedData);
                break;
            case Constants.Networks.Protocols.Friend.reccomendFriendList:
                ReceiveReccomendFriendList(receivedData);
                break;
            case Constants.Networks.Protocols.Friend.FriendNearestCount:
                ReceiveNearestFriendCount(receivedData);
                break;
            default:
                break;
        }
    }

#region FriendList

    /// <summary>
    /// friend list 요청
    /// </summary>
    public void RequestGetFriendList(Action<bool> afterEvent = null, int reqDummyAIFriendData = 0)
    {
        // Request methods build their payload the same way: user sequence, server ID and current
        // hero sequence, then command-specific fields.
        ProtocolData sendData = new ProtocolData(true);
        sendData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        sendData.AddData(Constants.Networks.ProtocolKey.CharacterSeq,
            SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        // Only the exact value 1 asks for dummy AI friend data. Any other value, such as 0 or 2,
        // leaves the "dummy" field out and clears the FriendManager flag, so the flag always
        // matches what was sent.
        if (reqDummyAIFriendData == 1)
        {
            sendData.AddData("dummy", reqDummyAIFriendData);
            SingletonGameObjectBase<FriendManager>.Instance._IsSetDummyAIData = true;
        }
        else
        {
            SingletonGameObjectBase<FriendManager>.Instance._IsSetDummyAIData = false;
        }

        // SendRequest returns a key for this request, and SetProcessAfterEvent ties afterEvent to
        // that key.
        int requestKey = NetworkManager.instance.SendRequest((int) Constants.Networks.Protocols.Friend.GetFriendList,
            sendData);

        SetProcessAfterEvent(requestKey, afterEvent);
    }

    /// <summary>
    /// Rebuilds the three friend lists from one array of entries, each entry sorted by its "state"
    /// value.
    /// </summary>
    void ReceiveGetFriendList(Dictionary<string, object> receivedData)
    {
        // A reply with no data field, or with a data field that is not an array, returns early and
        // leaves every list and UI as it was.
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
            return;
        ArrayList dataList = receivedData[Constants.Networks.ProtocolKey.DataField] as ArrayList;
        if (dataList == null)
            return;

        List<FriendInfo> friendlist = new List<FriendInfo>();
        List<FriendInfo> waitConfirmlist = new List<FriendInfo>();
        List<FriendInfo> requestedlist = new List<FriendInfo>();

        for (int i = 0; i < dataList.Count; i++)
        {
            Dictionary<string, object> list = dataList[i] as Dictionary<string, object>;
            // Every entry must hold a "state" key; the indexer throws otherwise.
            int state = Convert.ToInt32(list["state"]);

            FriendInfo fInfo = new FriendInfo(list);
            // State 1 goes to the friend list, 2 to the requested list and 3 to the
            // wait-for-confirm list. Any other state, such as 0 or 4, builds a FriendInfo that is
            // then dropped.
            if (state == 1) // friends
                friendlist.Add(fInfo);
            else if (state == 2) // request
                requestedlist.Add(fInfo);
            else if (state == 3) // wait for confirm
                waitConfirmlist.Add(fInfo);
        }

        // Of the three lists, only the main friend list gets its _isSet flag raised here.
        SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.SetFriendList(friendlist);
        SingletonGameObjectBase<FriendManager>.Instance._MyFriendList._isSet = true;
        SingletonGameObjectBase<FriendManager>.Instance._WaitConfirmFirendList.SetFriendList(waitConfirmlist);
        SingletonGameObjectBase<FriendManager>.Instance._RequestedFirendList.SetFriendList(requestedlist);
        // The max friend count of 50 and the delete count of (0, 10) are fixed values here and are
        // not read from the reply.
        SingletonGameObjectBase<FriendManager>.Instance.SetMaxFriendCount(50);
        SingletonGameObjectBase<FriendManager>.Instance.SetDelFriendCount(0, 10);
        SingletonGameObjectBase<FriendManager>.Instance.SetLatestCheckTime();
        
        // The UI refresh comes last, so the friend screen reads the lists that were just replaced.
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriend.GetDefaultName());
    }
#endregion
#region Invite
    /// <summary>
    /// 친구 초대 요청
    /// </summary>
    public void RequestInvite(List<int> charSeqList, int invite = 0, Action<bool> afterEvent = null)
    {
        ProtocolData sendData = new ProtocolData(true);
        sendData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        sendData.AddData(Constants.Networks.ProtocolKey.CharacterSeq,
            SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        // Only the first sequence in charSeqList is sent. An empty list makes the List indexer
        // throw before anything is sent, so callers must pass at least one entry.
        sendData.AddData("target_seq", charSeqList[0]);

        sendData.AddData("invite", invite);

        int requestKey = NetworkManager.instance.SendRequest((int) Constants.Networks.Protocols.Friend.Invite, sendData);
        SetProcessAfterEvent(requestKey, afterEvent);
    }

    /// <summary>
    /// Applies an invite reply. Each of its four optional sections is handled independently, so a
    /// reply can carry any subset of them.
    /// </summary>
    void ReceiveInvite(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
            return;
        Dictionary<string, object> dataDic = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataDic == null)
            return;

        if (dataDic.ContainsKey("target_seq"))
        {
            int targetSeq = Convert.ToInt32(dataDic["target_seq"]);
            // Records the invited character so FriendManager can tell who already has a pending
            // invite, then confirms with a popup.
            SingletonGameObjectBase<FriendManager>.Instance._requestedFriendSeqs.Add(targetSeq);
            SystemPopupInfo popInfo = new SystemPopupInfo((int) Constants.Strings.UIText.ID.FRIEND_INVITE_COMPLETE, null, UISystemPopUp.ButtonTextCode.Done);
            UISystemPopUp.Show(popInfo);
        }
        if (dataDic.ContainsKey("property"))
        {
            Dictionary<string, object> item = dataDic["property"] as Dictionary<string, object>;
            SingletonBase<ItemManager>.Instance.ParseGoldData(item);
        }
        if (dataDic.ContainsKey("invite_count"))
        {
            // The reply's invite_count goes to the same setter that the nearest-friend-count reply
            // uses.
            SingletonGameObjectBase<FriendManager>.Instance.SetNearestFriendCount(Convert.ToInt32(dataDic["invite_count"]));
        }
        // item
        if (dataDic.ContainsKey("reward"))
        {
            // A reward that is not a dictionary is ignored. When present, its item section goes to
            // ItemManager, and the whole reward dictionary goes to both the pet and the rune
            // parsers, which pick out their own parts.
            if (dataDic["reward"] is Dictionary<string, object>)
            {
                Dictionary<string, object> rewardDic = dataDic["reward"] as Dictionary<string, object>;
                if (rewardDic != null)
                {
                    if (rewardDic.ContainsKey("item"))
                    {
                        Dictionary<string, object> itemDic = rewardDic["item"] as Dictionary<string, object>;
                        SingletonBase<ItemManager>.Instance.ParseUpdateItemData(itemDic);
                    }

                    SingletonGameObjectBase<PetManager>.Instance.SetPetInfoParse(rewardDic);
                    SingletonBase<RuneManager>.Instance.SetRuneInfoParse(rewardDic);
                }
            }
        }
    }

#endregion
// invite & search

#region Search

    /// <summary>
    /// 친구 검색 요청
    /// </summary>
    /// <param name="targetName"></param>
    public void RequestFindFriend(string targetName, Action<bool> afterEvent = null)
    {
        ProtocolData sendData = new ProtocolData(true);
        sendData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        sendData.AddData(Constants.Networks.ProtocolKey.CharacterSeq,
            SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        sendData.AddData("target_name", targetName);
        
        // The loading indicator opens before sending. Adding HideLodingIndicator to afterEvent
        // closes it through the same completion callback. If the caller passed null, combining the
        // delegates leaves HideLodingIndicator as the only handler.
        UILoadingIndicator.Show(0f);
        afterEvent += HideLodingIndicator;

        int requestKey = NetworkManager.instance.SendRequest((int) Constants.Networks.Protocols.Friend.FindFriend,
            sendData);
        SetProcessAfterEvent(requestKey, afterEvent);
    }

    /// <summary>
    /// Puts the single search result into the search list. A null data field, or a result that is
    /// the player's own hero, leaves the search list empty.
    /// </summary>
    void ReceiveFindFriend(Dictionary<string, object> receivedData)
    {
        // A reply with no data field at all returns here before the search list is reset, so the
        // previous search results stay in place.
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
            return;
        Dictionary<string, object> dataDic = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        List<FriendInfo> friendlist = new List<FriendInfo>();

        // A data field that is not a dictionary counts as "not found" and shows the fail popup.
        if (dataDic == null)
        {
            SystemPopupInfo popInfo = new SystemPopupInfo((int) Constants.Strings.UIText.ID.FRIEND_SEARCH_FAIL, null, UISystemPopUp.ButtonTextCode.Done);
            UISystemPopUp.Show(popInfo);
        }
        else
        {
            FriendInfo fInfo = new FriendInfo(dataDic);
            // Compares against the current hero sequence so the player cannot add their own
            // character as a friend.
            if (fInfo._CharSeq != SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq)
            {
                friendlist.Add(fInfo);
            }
            else
            {
                SystemPopupInfo popInfo = new SystemPopupInfo((int) Constants.Strings.UIText.ID.FRIENG_SEARCH_SELF, null, UISystemPopUp.ButtonTextCode.Done);
                UISystemPopUp.Show(popInfo);
            }
        }

        // Runs on both the found and the not-found path, so a failed search clears results left by
        // an earlier search.
        SingletonGameObjectBase<FriendManager>.Instance._SearchCharacterList.SetFriendList(friendlist);
    }

#endregion
// Search

#region Refuse

    /// <summary>
    /// 친구 요청 거절
    /// </summary>
    /// <param name="targetCharSeq"></param>
    public void RequestRefuse(int targetCharSeq, Action<bool> afterEvent = null)
    {
        ProtocolData sendData = new ProtocolData(true);
        sendData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        sendData.AddData(Constants.Networks.ProtocolKey.CharacterSeq,
            SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        // Refuse, accept and delete all send one target character sequence and wrap the call in
        // the loading indicator the same way as the search.
        sendData.AddData("target_seq", targetCharSeq);
        
        UILoadingIndicator.Show(0f);
        afterEvent += HideLodingIndicator;

        int requestKey = NetworkManager.instance.SendRequest((int) Constants.Networks.Protocols.Friend.Refuse, sendData);

        SetProcessAfterEvent(requestKey, afterEvent);
    }

    /// <summary>
    /// A refused request is removed from the wait-for-confirm list, the list that holds state 3
    /// entries from the friend-list reply.
    /// </summary>
    void ReceiveRefuse(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
            return;
        Dictionary<string, object> dataDic = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataDic == null)
            return;

        if (dataDic.ContainsKey("target_seq"))
        {
            int targetSeq = Convert.ToInt32(dataDic["target_seq"]);
            SingletonGameObjectBase<FriendManager>.Instance._WaitConfirmFirendList.RemoveFriend(targetSeq);
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriend.GetDefaultName());
        }
    }

#endregion
// Refuse

#region Accept

    /// <summary>
    /// 친구 요청 수락
    /// </summary>
    /// <param name="targetCharSeq"></param> 
    public void RequestAccept(int targetCharSeq, int invite = 0, Action<bool> afterEvent = null)
    {
        ProtocolData sendData = new ProtocolData(true);
        sendData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        sendData.AddData(Constants.Networks.ProtocolKey.CharacterSeq,
            SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        sendData.AddData("target_seq", targetCharSeq);
        sendData.AddData("invite", invite);
        
        UILoadingIndicator.Show(0f);
        afterEvent += HideLodingIndicator;

        int requestKey = NetworkManager.instance.SendRequest((int) Constants.Networks.Protocols.Friend.Accept, sendData);
        SetProcessAfterEvent(requestKey, afterEvent);
    }

    /// <summary>
    /// Applies an accept reply. Beyond the friendship step it handles the same property,
    /// invite_count and reward sections as the invite reply.
    /// </summary>
    void ReceiveAccept(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
            return;
        Dictionary<string, object> dataDic = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataDic == null)
            return;

        if (dataDic.ContainsKey("target_seq"))
        {
            int targetSeq = Convert.ToInt32(dataDic["target_seq"]);
            // The friendship confirmation runs before the lookup, because the popup reads the new
            // friend's name from the main friend list. If FriendManager has not placed the target
            // there, the lookup returns null and only an error is logged.
            SingletonGameObjectBase<FriendManager>.Instance.RecieveConfirmFriendship(targetSeq);

            FriendInfo acceptFriendInfo = SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.GetFriend(targetSeq);
            if (acceptFriendInfo == null)
            {
                Debug.LogError("FriendProtocol.ReceiveAccept -> Error!");
            }
            else
            {
                SystemPopupInfo popInfo = new SystemPopupInfo(
                    (int) Constants.Strings.UIText.ID.FRIEND_ACCEPT_COMPLETE,
                    null,
                    UISystemPopUp.ButtonTextCode.OK,
                    null,
                    new string[]
                    {
                        acceptFriendInfo._Name
                    }
                );
                // The popup text includes the friend's name, which is why the dynamic font flag is
                // set before showing it.
                popInfo._isDynamicFont = true;
                UISystemPopUp.Show(popInfo);
            }
        }
        if (dataDic.ContainsKey("property"))
        {
            Dictionary<string, object> item = dataDic["property"] as Dictionary<string, object>;
            SingletonBase<ItemManager>.Instance.ParseGoldData(item);
        }
        if (dataDic.ContainsKey("invite_count"))
        {
            SingletonGameObjectBase<FriendManager>.Instance.SetNearestFriendCount(Convert.ToInt32(dataDic["invite_count"]));
        }
        // item
        if (dataDic.ContainsKey("reward"))
        {
            if (dataDic["reward"] is Dictionary<string, object>)
            {
                Dictionary<string, object> rewardDic = dataDic["reward"] as Dictionary<string, object>;
                if (rewardDic != null)
                {
                    if (rewardDic.ContainsKey("item"))
                    {
                        Dictionary<string, object> itemDic = rewardDic["item"] as Dictionary<string, object>;
                        SingletonBase<ItemManager>.Instance.ParseUpdateItemData(itemDic);
                    }

                    SingletonGameObjectBase<PetManager>.Instance.SetPetInfoParse(rewardDic);
                    SingletonBase<RuneManager>.Instance.SetRuneInfoParse(rewardDic);
                }
            }
        }
    }

#endregion
// Accept

#region Delete

    /// <summary>
    /// 친구 삭제 요청
    /// </summary>
    /// <param name="toUserSeq"></param>
    public void RequestDeleteFriend(int[] toUserSeq, Action<bool> afterEvent = null)
    {
        ProtocolData sendData = new ProtocolData(true);
        sendData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        sendData.AddData(Constants.Networks.ProtocolKey.CharacterSeq,
            SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        // Only the first element of toUserSeq is sent. An empty array throws
        // IndexOutOfRangeException before the request goes out.
        sendData.AddData("target_seq", toUserSeq[0]);
        
        UILoadingIndicator.Show(0f);
        afterEvent += HideLodingIndicator;

        int requestKey = NetworkManager.instance.SendRequest((int) Constants.Networks.Protocols.Friend.Delete, sendData);
        SetProcessAfterEvent(requestKey, afterEvent);
    }

    /// <summary>
    /// Removes the deleted character from the main friend list and refreshes the friend UI. A reply
    /// without target_seq changes nothing.
    /// </summary>
    void ReceiveDeleteFriend(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
            return;
        Dictionary<string, object> dataDic = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataDic == null)
            return;

        if (dataDic.ContainsKey("target_seq"))
        {
            int targetSeq = Convert.ToInt32(dataDic["target_seq"]);
            SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.RemoveFriend(targetSeq);
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriend.GetDefaultName());
        }
    }

#endregion
// Delete

#region Give Stamina

    /// <summary>
    /// 스태미나 선물하기 요청
    /// </summary>
    /// <param name="targetSeq"></param>
    public void RequestGiveStamina(int targetSeq, Action<bool> afterEvent = null)
    {
        ProtocolData sendData = new ProtocolData(true);
        sendData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        sendData.AddData(Constants.Networks.ProtocolKey.CharacterSeq,
            SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        sendData.AddData("target_seq", targetSeq);

        // Unlike refuse, accept and delete, this request shows no loading indicator; afterEvent is
        // passed on unchanged.
        int requestKey = NetworkManager.instance.SendRequest((int) Constants.Networks.Protocols.Friend.GiveStamina, sendData);
        SetProcessAfterEvent(requestKey, afterEvent);
    }

    void ReceiveGiveStamina(Dictionary<string, object> receivedData)
    {
    }

#endregion
// Give Stamina

// random matching
    public struct RequestRandomMatchingInfo
    {
        #region Fields

        /// <summary>
        /// Level and stage are fixed at construction and exposed only through read-only properties.
        /// </summary>
        int _level; // matching basis
        int _stage; // matching basis
        /// <summary>
        /// The request count starts at 0 and grows only through AddReqCount.
        /// </summary>
        int _requestCount; // sharing because of delay callback

        #endregion
        #region Constructors

        public RequestRandomMatchingInfo(int level, int stage)
        {
            _level = level;
            _stage = stage;
            _requestCount = 0;
        }

        #endregion
        #region Properties

        public int _Level
        {
            get { return _level; }
        }

        public int _Stage
        {
            get { return _stage; }
        }

        public int _RequestCount
        {
            get { return _requestCount; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Increments the count on the instance it is called on and returns a copy of it. The
        /// struct is a value type, so calling this on a field changes that field, while later calls
        /// on the returned copy do not. For example, a field at count 0 goes to 1, and the returned
        /// copy also reads 1.
        /// </summary>
        public RequestRandomMatchingInfo AddReqCount()
        {
            _requestCount++;
            return this;
        }

        #endregion
    }

#region Recommend Freind List

    /// <summary>
    /// 추천 친구 리스트 요청
    /// </summary>
    public void RequestReccomendFriendList(Action<bool> afterEvent = null)
    {
        ProtocolData sendData = new ProtocolData(true);
        sendData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        sendData.AddData(Constants.Networks.ProtocolKey.CharacterSeq,
            SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        int requestKey = NetworkManager.instance.SendRequest((int) Constants.Networks.Protocols.Friend.reccomendFriendList,
            sendData);
        SetProcessAfterEvent(requestKey, afterEvent);
    }

    /// <summary>
    /// Replaces the recommended friend list with one FriendInfo per array entry, in reply order.
    /// </summary>
    void ReceiveReccomendFriendList(Dictionary<string, object> receivedData)
    {
        // A missing data field, or one that is not an array, leaves the existing recommended list
        // untouched.
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            ArrayList dataList = receivedData[Constants.Networks.ProtocolKey.DataField] as ArrayList;
            if (dataList == null)
                return;

            List<FriendInfo> reccomendfriendlist = new List<FriendInfo>();
            for (int i = 0; i < dataList.Count; i++)
            {
                // Each entry is cast with as, so an entry that is not a dictionary reaches
                // FriendInfo as null.
                reccomendfriendlist.Add(new FriendInfo(dataList[i] as Dictionary<string, object>));
            }

            SingletonGameObjectBase<FriendManager>.Instance._RecommendFriendList.SetFriendList(reccomendfriendlist);
        }
    }
#endregion

#region Get Nearest Friend Count

    /// <summary>
    /// 근방 친구 수 가져오기
    /// </summary>
    public void RequestNearestFriendCount(Action<bool> afterEvent = null)
    {
        // This request carries only the server ID and hero sequence, with no user sequence.
        ProtocolData sendData = new ProtocolData(true);
        sendData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        sendData.AddData(Constants.Networks.ProtocolKey.CharacterSeq,
            SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        int requestKey = NetworkManager.instance.SendRequest((int) Constants.Networks.Protocols.Friend.FriendNearestCount,
            sendData);
        SetProcessAfterEvent(requestKey, afterEvent);
    }

    /// <summary>
    /// Stores the reply's "count" through the same setter that the invite and accept replies use
    /// for invite_count, so whichever reply arrives last sets the value.
    /// </summary>
    void ReceiveNearestFriendCount(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            Dictionary<string, object> dataDic = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if (dataDic == null)
                return;
            if (dataDic.ContainsKey("count"))
            {
                SingletonGameObjectBase<FriendManager>.Instance.SetNearestFriendCount(Convert.ToInt32(dataDic["count"]));
            }
        }
    }
#endregion
    
    #endregion
}
