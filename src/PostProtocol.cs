using System;
using System.Collections;
using System.Collections.Generic;
using Constants.Networks;

/// <summary>
/// 포스트 프로토콜.
/// </summary>
public class PostProtocol : ProtocolBase
{
    /// <summary>
    /// 포스트 리스트 타입.
    /// </summary>
    public enum ListType
    {
        None = -1,
        Game        = 0,    // 게임 보상
        Stamina     = 1,    // 거점 스테미너
        End,
    }

    private List<int> _unreadPosts = new List<int>();

    public PostProtocol()
    { }
    
    /// <summary>
    /// 읽지 않은 포스트가 있는지.
    /// </summary>
    public bool _IsExistUnreadPost
    {
        // True when either the normal or the gift flag is set. Both are set only by
        // ReceivedUnReadCount.
        get { return _IsExistUnreadPost_Normal || _IsExistUnreadPost_Gift == true; }
    }
    /// <summary>
    /// 읽지 않은 포스트가 있는지.
    /// 일반
    /// </summary>
    public bool _IsExistUnreadPost_Normal { get; set; }
    /// <summary>
    /// 읽지 않은 포스트가 있는지.
    /// 선물
    /// </summary>
    public bool _IsExistUnreadPost_Gift { get; set; }

    public override void Process(Dictionary<string, object> receivedData)
    {
        base.Process(receivedData);

        // The command value arrives boxed (typically as an integer type from MsgPack), so it goes
        // through Convert.ToInt32 before the enum cast. Commands not listed below fall through the
        // switch and are ignored.
        var e = (Constants.Networks.Protocols.Post)Convert.ToInt32(receivedData[ProtocolKey.Command]);

        switch(e)
        {
            case Constants.Networks.Protocols.Post.InformPosts:
                {
                    ReceivedInforms(receivedData);
                }
                break;

            case Constants.Networks.Protocols.Post.UnReadPost:
                {
                    ReceivedUnReadCount(receivedData);
                }
                break;

            case Constants.Networks.Protocols.Post.AcceptPost:
                {
                    ReceivedAccept(receivedData);
                }
                break;

            case Constants.Networks.Protocols.Post.AcceptAllPosts:
                {
                    ReceivedAcceptAllPosts(receivedData);
                }
                break;
        }
    }


    /// <summary>
    /// 받지 않은 포스트 리스트 요청.
    /// </summary>
    public void RequestInforms(ListType listType, Action<bool> afterEvent = null)
    {
        // ProtocolData(true) and SendRequest's third argument are passed the same way in every
        // request of this class.
        var sendData = new ProtocolData(true);

        sendData.AddData(ProtocolKey.UserSeq, GameInfo.Instance._userInfo._Sequence);
        sendData.AddData(ProtocolKey.ServerID, GameInfo.Instance._userInfo._ServerID);
        sendData.AddData(ProtocolKey.CharacterSeq, CharacterManager.Instance._HeroSeq);
        sendData.AddData("type", (int)listType);

        UILoadingIndicator.Show();
        // The hide handler is appended to the caller's delegate, so the indicator is hidden
        // whether the callback reports success or failure. If afterEvent is null, += still yields
        // a delegate with just this handler.
        afterEvent += HideLodingIndicator;

        var messageId = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Post.InformPosts, sendData, true);

        SetProcessAfterEvent(messageId, afterEvent);
    }
    /// <summary>
    /// 받지 않은 포스트 리스트 받음.
    /// </summary>
    private void ReceivedInforms(Dictionary<string, object> receivedData)
    {
        var dataField = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if (null == dataField)
            return;

        // A missing "post_data" still updates the unread flags below. A "post_data" that is not an
        // ArrayList returns before they are updated.
        if(dataField.ContainsKey("post_data"))
        {
            var data = dataField["post_data"] as ArrayList;
            if (null == data)
                return;

            for (int i = 0; i < data.Count; ++i)
            {
                var postData = data[i] as Dictionary<string, object>;
                if (null == postData)
                    continue;


                // Every field is read by indexer, so a post entry missing any of these keys throws
                // and stops the loop. Earlier posts in the list will already have been added.
                int postSeq                 = Convert.ToInt32(postData["idx"]);
                int userSeq                 = Convert.ToInt32(postData[ProtocolKey.UserSeq]);
                int characterSeq            = Convert.ToInt32(postData[ProtocolKey.CharacterSeq]);
                int postCode                = Convert.ToInt32(postData["post_code"]);

                int postMentCode            = Convert.ToInt32(postData["post_ment_code"]);
                // This may be null if the field is absent as a list. PostInfo receives it as is.
                ArrayList postMentValue     = postData["post_ment_value"] as ArrayList;
                int postGiftType            = Convert.ToInt32(postData["post_gift_type"]);
                int postGiftCode            = Convert.ToInt32(postData["post_gift_code"]);
                int postGiftCount           = Convert.ToInt32(postData["post_gift_count"]);
                int postLimitTime           = Convert.ToInt32(postData["post_limit_time"]);

                PostInfo postInfo = new PostInfo(
                    postSeq, userSeq, characterSeq,
                    postCode, postMentCode, postMentValue,
                    postGiftType, postGiftCode, postGiftCount, postLimitTime);

                // Posts are appended one by one. This method does not clear the existing list
                // first.
                PostManager.Instance.AddPost(postInfo);
            }
        }

        // The unread flags are refreshed from the same reply's data field. The post list reply is
        // therefore expected to carry "normal"/"gift" alongside "post_data". If they are absent,
        // the flags keep their previous values.
        ReceivedUnReadCount(receivedData);
    }


    /// <summary>
    /// 포스트 수령 확인 요청.
    /// </summary>
    public void RequestAccept(ListType listType, int postSeq, Action<bool> afterEvent)
    {
        var sendData = new ProtocolData(true);

        sendData.AddData(ProtocolKey.UserSeq, GameInfo.Instance._userInfo._Sequence);
        sendData.AddData(ProtocolKey.ServerID, GameInfo.Instance._userInfo._ServerID);
        sendData.AddData(ProtocolKey.CharacterSeq, CharacterManager.Instance._HeroSeq);
        sendData.AddData("post_idx", postSeq);
        sendData.AddData("type", (int)listType);
        
        UILoadingIndicator.Show();
        afterEvent += HideLodingIndicator;
        // The property list is refreshed only on success, and only after the loading indicator has
        // been hidden, because handlers run in the order they were added.
        afterEvent += (bool isSuccess) =>
        {
            if (isSuccess == false)
                return;

            UIControlManager.Instance.RefreshPropertyList();
        };

        var messageId = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Post.AcceptPost, sendData, true);

        SetProcessAfterEvent(messageId, afterEvent);
    }
    /// <summary>
    /// 포스트 수령 확인 받음.
    /// </summary>
    private void ReceivedAccept(Dictionary<string, object> receivedData)
    {
        var dataField = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if (null == dataField)
            return;


        // Unlike ReceivedInforms, "post_data" is indexed without a ContainsKey check, so a reply
        // missing it throws KeyNotFoundException. When present, it must be a single dictionary
        // here, not a list.
        var postData = dataField["post_data"] as Dictionary<string, object>;
        if (null == postData)
            return;

        // 받은 아이템 정보
        if (postData.ContainsKey("user_info"))
        {
            var user_info = postData["user_info"] as Dictionary<string, object>;
            // A "user_info" without "cash" returns from the whole handler, so gold, items, pets,
            // runes, the UI refresh and the sound are all skipped. ReceivedAcceptAllPosts only
            // skips the gem update in that case.
            if (null == user_info || !user_info.ContainsKey("cash"))
                return;

            GameInfo.Instance._userInfo.SetGem(Convert.ToInt32(user_info["cash"]));
        }

        if(postData.ContainsKey("character_info"))
        {
            var character_info = postData["character_info"] as Dictionary<string, object>;
            if (null == character_info)
                return;

            ItemManager.Instance.ParseGoldData(character_info);
        }

        // 받은 아이템 정보
        if (postData.ContainsKey("reward_item"))
        {
            var reward_item = postData["reward_item"] as Dictionary<string, object>;
            if(reward_item != null)
            {
                if(reward_item.ContainsKey("item"))
                {
                    var item = reward_item["item"] as Dictionary<string, object>;
                    // The parsed item is passed to EquipChangeManager with false as the second
                    // argument. If "item" is not a dictionary, item is null and is still passed to
                    // the parser.
                    var equip = ItemManager.Instance.ParseUpdateItemData(item);

                    EquipChangeManager.Instance.CanShow(equip, false);
                }

                // The returned lists are ignored; these calls run for their side effects on the
                // pet and rune managers. SetGachaInfo runs last, so the reward popups appear after
                // the inventories have been updated.
                SetPetInfo(reward_item);
                SetRuneInfo(reward_item);
                SetGachaInfo(reward_item);
            }
        }

        PostManager.Instance.UIRefresh();
        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_questcomplete);
    }


    //=====================================================
    // 펫 정보 파싱.
    //=====================================================
    private List<ItemBase> SetPetInfo(Dictionary<string, object> data)
    {
        // Null means the reply had no usable pet list. An empty list means pets were present but
        // none parsed.
        if (!data.ContainsKey("pets"))
            return null;

        var pets = data["pets"] as ArrayList;
        if (pets == null)
            return null;

        var items = new List<ItemBase>();

        for (int i = 0; i < pets.Count; i++)
        {
            var petJson = pets[i] as Dictionary<string, object>;
            if (petJson == null)
                continue;

            // Entries that fail to parse are skipped without error. Each pet counts as one item of
            // its pet code.
            PetInfo pet = PetInfo.CreatePetInfo(petJson);
            if (pet == null)
                continue;

            PetManager.Instance.SetPetInfoFromShop(pet, CharacterManager.Instance._HeroSeq);
            var itemData = new ItemBase(pet._petCode, 1);
            items.Add(itemData);
        }

        return items;
    }

    //=====================================================
    // 룬 정보 파싱.
    //=====================================================
    private List<ItemBase> SetRuneInfo(Dictionary<string, object> data)
    {
        if (!data.ContainsKey("runes"))
            return null;

        var runes = data["runes"] as ArrayList;
        if (runes == null)
            return null;

        var items = new List<ItemBase>();

        for (int i = 0; i < runes.Count; i++)
        {
            var runeData = runes[i] as Dictionary<string, object>;
            if (runeData == null)
                continue;

            // The result is used without a null check, so a rune entry the parser rejects would
            // throw at the rank lookup.
            var Rune = RuneManager.Instance.GetParseData(runeData);

            RuneManager.Instance._RuneInventory.Add(RuneConstant.RuneInventoryType.Inventory, Rune);
            // Only runes at S rank or higher advance the rune acquisition achievement, by 1
            // each.
            var rank = Rune.GetTableInfo().GetRankType();
            if (rank >= RuneConstant.RuneRank.S)
            {
                AchievementManager.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_Acquirement_Rune, 1);
            }
            var itemData = new ItemBase(Rune._Code, 1);
            items.Add(itemData);
        }
        return items;
    }

    
    //=====================================================
    // 뽑기 연출 정보 파싱.
    //=====================================================
    private void SetGachaInfo(Dictionary<string, object> data)
    {
        if (!data.ContainsKey("box_gacha"))
            return;

        var data_box = data["box_gacha"] as Dictionary<string, object>;
        if (data_box == null)
            return;

        if (data_box.ContainsKey("reward"))
        {
            var reward_Item = data_box["reward"] as Dictionary<string, object>;
            // The "reward" part updates the inventories, and the "display" part below only drives
            // the popup. "reward" is processed first.
            ParseUpdateData(reward_Item);
        }

        if (data_box.ContainsKey("display"))
        {
            var displayItem = data_box["display"] as Dictionary<string, object>;
            DisplayItem(displayItem);
        }
    }

    private void ParseUpdateData(Dictionary<string, object> rewardItem)
    {
        // rewardItem is not null-checked. A "reward" value that is not a dictionary throws here.
        if (rewardItem.ContainsKey("item"))
        {
            var item = rewardItem["item"] as Dictionary<string, object>;
            var items = ItemManager.Instance.ParseUpdateItemData(item);
        }
        if (rewardItem.ContainsKey("pet"))
        {
            PetManager.Instance.SetPetInfoParse(rewardItem);
        }
        if (rewardItem.ContainsKey("rune"))
        {
            RuneManager.Instance.SetRuneInfoParse(rewardItem);
        }
    }

    private void DisplayItem(Dictionary<string, object> displayItem)
    {
        if (displayItem.ContainsKey("item"))
        {
            var item = displayItem["item"] as ArrayList;
            var Items = ItemManager.Instance.ParseItemData(item);
            // A null parse result returns from the whole method, which also skips the pet and rune
            // popups below.
            if (Items == null)
                return;

            // Each category that is present opens its own popup. One result uses the single-item
            // view; several use the list view.
            var popup = UIRewardResultPopup.Create();
            if (Items.Count == 1)
                popup.SetData(Items[0]);
            else
                popup.SetData(Items);
        }
        if (displayItem.ContainsKey("pet"))
        {
            var item = displayItem["pet"] as ArrayList;
            var Items = PetManager.Instance.ParsePetData(item);
            if (Items == null)
                return;

            var popup = UIRewardResultPopup.Create();
            if (Items.Count == 1)
                popup.SetData(Items[0]);
            else
                popup.SetData(Items);
        }
        if (displayItem.ContainsKey("rune"))
        {
            var item = displayItem["rune"] as ArrayList;
            var Items = RuneManager.Instance.ParseRuneData(item);
            if (Items == null)
                return;

            var popup = UIRewardResultPopup.Create();
            if (Items.Count == 1)
                popup.SetData(Items[0]);
            else
                popup.SetData(Items);
        }
    }

    /// <summary>
    /// 읽지 않은 모든 포스트 수령 확인 요청.
    /// </summary>
    public void RequestAcceptAllPosts(ListType listType, Action<bool> afterEvent = null)
    {
        var sendData = new ProtocolData(true);

        sendData.AddData(ProtocolKey.UserSeq, GameInfo.Instance._userInfo._Sequence);
        sendData.AddData(ProtocolKey.ServerID, GameInfo.Instance._userInfo._ServerID);
        sendData.AddData(ProtocolKey.CharacterSeq, CharacterManager.Instance._HeroSeq);
        sendData.AddData("type", (int)listType);

        UILoadingIndicator.Show();
        afterEvent += HideLodingIndicator;
        afterEvent += (bool isSuccess) =>
        {
            if (isSuccess == false)
                return;

            UIControlManager.Instance.RefreshPropertyList();
        };

        var messageId = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Post.AcceptAllPosts, sendData, true);

        SetProcessAfterEvent(messageId, afterEvent);
    }
    /// <summary>
    /// 읽지 않은 모든 포스트 수령 확인 받음.
    /// </summary>
    private void ReceivedAcceptAllPosts(Dictionary<string, object> receivedData)
    {
        var dataField = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if (null == dataField)
            return;


        var postData = dataField["post_data"] as Dictionary<string, object>;
        if (null == postData)
            return;

        // 받은 아이템 정보
        if (postData.ContainsKey("user_info"))
        {
            var user_info = postData["user_info"] as Dictionary<string, object>;
            if (null == user_info)
                return;

            // Here a missing "cash" key only skips the gem update, and the handler goes on to
            // apply gold and items.
            if (user_info.ContainsKey("cash"))
                GameInfo.Instance._userInfo.SetGem(Convert.ToInt32(user_info["cash"]));
        }

        if (postData.ContainsKey("character_info"))
        {
            var character_info = postData["character_info"] as Dictionary<string, object>;
            if (null == character_info)
                return;

            ItemManager.Instance.ParseGoldData(character_info);
        }

        // 받은 아이템 정보
        if (!postData.ContainsKey("reward_item"))
            return;

        var reward_item = postData["reward_item"] as Dictionary<string, object>;
        if (reward_item != null)
        {
            if (reward_item.ContainsKey("item"))
            {
                var item = reward_item["item"] as Dictionary<string, object>;
                var equip = ItemManager.Instance.ParseUpdateItemData(item);

                EquipChangeManager.Instance.CanShow(equip, false);
            }

            // The return values are dropped. Only the side effects matter: pets are registered to
            // the current hero and runes are added to the inventory. Claim-all never handles
            // "box_gacha", so no draw popup is shown here.
            SetPetInfo(reward_item);
            SetRuneInfo(reward_item);
        }

        PostManager.Instance.UIRefresh();
        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_questcomplete);
    }


    /// <summary>
    /// 읽지 않은 포스트 개수 요청.
    /// </summary>
    public void RequestUnReadCount(Action<bool> afterEvent = null)
    {
        var sendData = new ProtocolData(true);

        sendData.AddData(ProtocolKey.UserSeq, GameInfo.Instance._userInfo._Sequence);
        sendData.AddData(ProtocolKey.ServerID, GameInfo.Instance._userInfo._ServerID);
        sendData.AddData(ProtocolKey.CharacterSeq, CharacterManager.Instance._HeroSeq);

        // This request shows no loading indicator, so the caller's afterEvent is registered
        // unchanged and may be null.
        var messageId = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Post.UnReadPost, sendData, true);

        SetProcessAfterEvent(messageId, afterEvent);
    }
    /// <summary>
    /// 읽지 않은 포스트 개수 받음.
    /// </summary>
    private void ReceivedUnReadCount(Dictionary<string, object> receivedData)
    {
        var dataField = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if (null == dataField)
            return;

        if(dataField.ContainsKey("normal"))
        {
            var normal = Convert.ToInt32(dataField["normal"]);
            // Only an exact value of 1 sets the flag. A count of 2 or more would read as false, so
            // the server is expected to send 0 or 1 here.
            _IsExistUnreadPost_Normal = (normal == 1);
        }
        if(dataField.ContainsKey("gift"))
        {
            var gift = Convert.ToInt32(dataField["gift"]);
            _IsExistUnreadPost_Gift = (gift == 1);
        }
    }
}
