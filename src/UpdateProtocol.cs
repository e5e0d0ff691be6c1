/*
 * Routes a server update payload to handlers by section name. Process walks the top-level keys of
 * the received dictionary, looks each one up in _pack and calls the matching handler with that
 * section's value. The "characters" section is a list of per-character dictionaries, and each
 * entry's keys are dispatched a second time through _packCharacterInfo. The handlers hand their
 * parsed results to singleton managers for chat, friends, achievements, GameCenter and player
 * status. Both tables are filled by Init, which the constructor runs, so Process can be used right
 * after construction.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using OBTARIX;
using Constants.Networks;



public class UpdateProtocol : ProtocolBase
{
    private delegate void UpdatePartProcess(object data, int cmd);
    /// <summary>
    /// Handlers of this kind receive the whole character entry rather than the value of their own
    /// key, so they read their key from it themselves.
    /// </summary>
    private delegate void UpdatePartCharacterInfo(Dictionary<string, object> data, int charSeq);

    private Dictionary<string, UpdatePartProcess> _pack = new Dictionary<string, UpdatePartProcess>();
    private Dictionary<string, UpdatePartCharacterInfo> _packCharacterInfo = new Dictionary<string, UpdatePartCharacterInfo>();  

    public UpdateProtocol()
    {      
        Init();
    }

    private void Init()
    {      
        // Dictionary.Add throws on a duplicate key, so the tables are cleared first, which lets
        // Init run again on the same instance.
        _pack.Clear();
        _pack.Add("characters", UpdateCharacterInfo);
        _pack.Add("rolling", UpdateSystemBroadcast);
        _pack.Add("friends", UpdateFriendList);
        _pack.Add("plugin_achieve", UpdateGameCenterAchieve);

        _packCharacterInfo.Clear();
        _packCharacterInfo.Add("status", UpdateStatus);
    }

    public void Process(int cmd, Dictionary<string, object> receivedData)
    {        
        if (receivedData == null) return;

        var enumerator = receivedData.GetEnumerator();
        while (enumerator.MoveNext())
        {
            // An unknown section is logged and skipped, and the remaining sections in the same
            // payload are still handled.
            if (false == _pack.ContainsKey(enumerator.Current.Key))
            {
                Debug.LogError("not contain update part key : " + enumerator.Current.Key);
                continue;
            }
            // The cmd value is passed through, but none of the handlers registered in Init read
            // it.
            _pack[enumerator.Current.Key](enumerator.Current.Value, cmd);
        }
    }

    /// <summary>
    /// 시스템 방송(서버 공지)
    /// </summary>
    public void UpdateSystemBroadcast(object data, int cmd)
    {
        var dataList = data as ArrayList;
        if (dataList == null) return;

        int count = dataList.Count;
        for (int i = 0; i < count; ++i)
        {
            var dict = dataList[i] as Dictionary<string, object>;
            if (dict == null) continue;

            // The indexer is used here, so an entry missing "summary", "start" or "end" throws and
            // stops the remaining broadcasts in this list.
            var summary = System.Convert.ToString(dict["summary"]);
            var startTime = System.Convert.ToInt32(dict["start"]);
            var endTime = System.Convert.ToInt32(dict["end"]);
            ChatManager.Instance.AddSystemBroadcast(summary, startTime, endTime);
        }
    }

    public void UpdateCharacterInfo(object data, int cmd)
    {
        if (data == null) return;

        ArrayList dataList = data as ArrayList;
        if (dataList == null) return;

        Dictionary<string, object> characterInfo = null;
        int count = dataList.Count;

        int charSeq = 0;
        for (int i = 0; i < count; ++i)
        {
            characterInfo = dataList[i] as Dictionary<string, object>;
            if (characterInfo == null) continue;

            // Entries without a character seq are skipped, because the per-character handlers are
            // keyed by that number.
            if (false == characterInfo.ContainsKey(ProtocolKey.CharacterSeq)) continue;
            charSeq = System.Convert.ToInt32(characterInfo[ProtocolKey.CharacterSeq]);

            var enumerator = characterInfo.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Unlike the top-level dispatch, unregistered keys inside a character entry are
                // ignored without logging.
                if (false == _packCharacterInfo.ContainsKey(enumerator.Current.Key)) continue;

                // For an entry holding the seq key with value 5 and a "status" dictionary, this
                // calls UpdateStatus(entry, 5) once, and the seq key itself matches no handler.
                _packCharacterInfo[enumerator.Current.Key](characterInfo, charSeq);
            }
        }
    }

    /// <summary> 친구 목록 </summary>
    public void UpdateFriendList(object data, int cmd)
    {
        var dataDict = data as Dictionary<string, object>;
        if (dataDict == null) return;

        if (dataDict.ContainsKey("add_friend"))
        {
            var updateFriendList = dataDict["add_friend"] as ArrayList;
            if (updateFriendList != null)
            {
                var myFriends = new List<FriendInfo>();         //친구
                var waitFriends = new List<FriendInfo>();       //본인이 요청
                var requestedFriends = new List<FriendInfo>();  //요청받은것 
                for (int i = 0; i < updateFriendList.Count; i++)
                {
                    var characterInfo = updateFriendList[i] as Dictionary<string, object>;

                    var state = System.Convert.ToInt32(characterInfo["state"]);
                    var friendInfo = new FriendInfo(characterInfo);

                    // States other than 1, 2 and 3 are parsed into a FriendInfo but added to none
                    // of the three lists.
                    switch (state)
                    {
                        case 1://친구관계
                            myFriends.Add(friendInfo);
                            break;

                        case 2://내게 친구요청함
                            requestedFriends.Add(friendInfo);
                            break;

                        case 3://내가 친구요청함
                            waitFriends.Add(friendInfo);
                            break;
                    }
                }
               
                FriendManager.Instance._MyFriendList.AddFriends(myFriends);
                FriendManager.Instance._WaitConfirmFirendList.AddFriends(waitFriends);
                // Friends confirmed in this update are taken out of both pending lists, so an
                // accepted request does not stay listed as waiting or requested.
                FriendManager.Instance._WaitConfirmFirendList.RemoveFriends(myFriends);
                FriendManager.Instance._RequestedFirendList.SetFriendList(requestedFriends);
                FriendManager.Instance._RequestedFirendList.RemoveFriends(myFriends);
                // Except also removes duplicates, so a seq list of [4, 4, 7] with new friend 7
                // becomes [4].
                FriendManager.Instance._requestedFriendSeqs
                    = FriendManager.Instance._requestedFriendSeqs.Except(myFriends.Select(x => x._CharSeq)).ToList();
            }
        }

        if (dataDict.ContainsKey("drop_friend"))
        {
            var dropFriendList = dataDict["drop_friend"] as ArrayList;
            if (dropFriendList != null)
            {
                for (int i = 0; i < dropFriendList.Count; i++)
                {
                    var characterInfo = dropFriendList[i] as Dictionary<string, object>;
                    var charSeq = System.Convert.ToInt32(characterInfo[ProtocolKey.CharacterSeq]);
                    FriendManager.Instance._MyFriendList.RemoveFriend(charSeq);
                }
            }
        }

        // This runs whenever the data is a dictionary, even if it holds neither "add_friend" nor
        // "drop_friend".
        FriendManager.Instance.SetLatestCheckTime();      
    }

    /// <summary>
    /// GameCenter 업적
    /// </summary>
    public void UpdateGameCenterAchieve(object data, int cmd)
    {
        var dataDict = data as Dictionary<string, object>;
        var rewardTids = data as ArrayList;
        if (rewardTids == null)
        {
            return;
        }
        int rewardCount = rewardTids.Count;

        // The count is set from every tid received, including tids that later yield no achievement
        // id.
        AchievementManager.Instance.SetAchieveRewardCount(rewardCount);
       
        for (int i = 0; i < rewardCount; i++)
        {
            int gui_msg_tid = System.Convert.ToInt32(rewardTids[i]);
            string achieveId = string.Empty;
            string achieveGUI = string.Empty;

            achieveGUI = "market_code_aos";

            if (string.IsNullOrEmpty(achieveGUI)) return;
            // Each tid is looked up as a row of the data table, with achieveGUI naming the column
            // to read.
            if (DataTable.Instance.HasData(gui_msg_tid, achieveGUI))
            {
                achieveId = DataTable.Instance.GetData(gui_msg_tid, achieveGUI).ToString();
            }

            // Both an empty id and "0" mean no achievement is reported, so for tids [101, 102]
            // where only 101 has an id, only one report is made.
            if (false == string.IsNullOrEmpty(achieveId) && achieveId != "0")
            {
                GameCenterManager.Instance.ReportAchievement(achieveId);
            }
        }
    }

    public void UpdateStatus(Dictionary<string, object> data, int charSeq)
    {
        // The dispatcher calls this only when the "status" key exists, so the lookup does not
        // throw, and a value that is not a dictionary is ignored.
        var dict = data["status"] as Dictionary<string, object>;
        if (dict == null) return;

        PlayerStatusManager.Instance.SetStatus(charSeq, dict);        
    }
}
