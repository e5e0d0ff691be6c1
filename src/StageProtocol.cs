/*
 * Routes the server's stage packets: it builds and sends requests for instant battles, stage
 * start, field tutorial, clear, clear reward, instant tickets, revive, chapter intro and party
 * targets, and applies each response to the game's singleton managers. Process reads the command
 * number and dispatches to one Receive method. The stage flow needs a set order. RequestStartStage
 * stores the stage code. ReceiveStartStage resets and fills the drop, treasure box, clear-reward
 * and enter-index state in ItemDropManager. RequestStageClear and ReceiveStageClear then read that
 * state back, and RequestClearReward sends the reward that was selected from it. Private helpers
 * parse the shared item, pet, rune and currency payload shapes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Constants;
using Constants.Networks;
using OBTARIX;
using Protocols = Constants.Networks.Protocols;
/// <summary>
/// Each Request method registers its callback with SetProcessAfterEvent under the sequence number
/// that SendRequest returns. Each response comes back through Process, where its Receive method
/// updates local state.
/// </summary>
public class StageProtocol : ProtocolBase
{
    //----------------------------------------------------------
    #region override methods
    //----------------------------------------------------------
    public override void Process(Dictionary<string, object> receivedData)
    {
        // The base class handles the packet first, so the stage-specific handling below runs after
        // whatever common processing ProtocolBase does.
        base.Process(receivedData);

        // Convert.ToInt32 accepts whatever numeric type the deserializer produced for the command
        // value; the cast then maps it onto the Stage enum.
        Protocols.Stage command = (Protocols.Stage)(Convert.ToInt32(receivedData[ProtocolKey.Command]));

        // StartFieldTutorial uses the same response handler as StartStage, because both requests
        // carry the same fields. Commands not listed fall to the default case and are ignored.
        switch (command)
        {
            case Protocols.Stage.InstantStage :
                ReceiveInstantStage(receivedData);
                break;
            case Protocols.Stage.StartStage :
            case Protocols.Stage.StartFieldTutorial :
                ReceiveStartStage(receivedData);
                break;
            case Protocols.Stage.ClearStage :
                ReceiveStageClear(receivedData);
                break;
            case Protocols.Stage.RewardStage :
                ReceiveClearReward(receivedData);
                break;
            case Protocols.Stage.Revive :
                ReceiveRevive(receivedData);
                break;
            case Protocols.Stage.BuyInstantTicket:
                ReceiveBuyInstantTicket(receivedData);
                break;
			case Protocols.Stage.IntroWatched :
                ReceiveChapterIntroWatched( receivedData );
				break;
            case Protocols.Stage.TargetValid :
                ReceiveTargetValid(receivedData);
                break;
            default :
                break;
        }
    }

    #endregion

    /// <summary>
    /// Returns one ItemBase of amount 1 per pet so pets can appear in a result list next to items.
    /// It returns null, not an empty list, when the "pets" key is absent or is not an ArrayList,
    /// and callers check for null before AddRange. The method has a side effect: each pet is also
    /// registered with PetManager for the current hero.
    /// </summary>
    private List<ItemBase> SetPetInfo( Dictionary<string, object> data )
    {
        if( data.ContainsKey( "pets" ) == false )
            return null;

        ArrayList petList = data[ "pets" ] as ArrayList;
        if( petList == null )
            return null;

        List<ItemBase> petItemList = new List<ItemBase>();
        for ( int i = 0; i < petList.Count; ++i )
        {
            // Entries that are not dictionaries, or that PetInfo.CreatePetInfo rejects with null,
            // are skipped without logging, so the returned list can be shorter than the array.
            Dictionary<string, object> itemData = petList[i] as Dictionary<string, object>;
            if( itemData == null )
                continue;
            PetInfo petInfo = PetInfo.CreatePetInfo( itemData );
            if( petInfo == null )
                continue;
            // Registration uses the hero sequence that CharacterManager holds at call time, so the
            // pet is stored for whichever hero is currently selected.
            SingletonGameObjectBase< PetManager >.Instance.SetPetInfoFromShop( petInfo, SingletonGameObjectBase< CharacterManager >.Instance._HeroSeq );
           
            ItemBase petItem = new ItemBase( petInfo._petCode, 1 );
            petItemList.Add( petItem );
        }
        return petItemList;
    }

    /// <summary>
    /// Works like SetPetInfo for runes, but also guards against null data. Each parsed rune is
    /// added to the rune inventory's Inventory slot and returned as an ItemBase of amount 1 keyed
    /// by the rune code.
    /// </summary>
    private List<ItemBase> SetRuneInfo(Dictionary<string, object> data)
    {
        if ((data == null) || (data.ContainsKey("runes") == false))
            return null;

        ArrayList runeList = data["runes"] as ArrayList;
        if (runeList == null)
            return null;

        List<ItemBase> runeItemList = new List<ItemBase>();
        for (int i = 0; i < runeList.Count; ++i)
        {
            Dictionary<string, object> runeData = runeList[i] as Dictionary<string, object>;
            if (runeData == null)
                continue;

            Rune rune = SingletonBase<RuneManager>.Instance.GetParseData(runeData);
            SingletonBase<RuneManager>.Instance._RuneInventory.Add(RuneConstant.RuneInventoryType.Inventory, rune);

            // The rank check relies on the RuneRank enum order: any rank at or above S counts as
            // one rune-acquisition achievement step. Three S-or-better runes in one drop make
            // three separate UpdateAchieveInfo calls of 1 each.
            RuneConstant.RuneRank rank = rune.GetTableInfo().GetRankType();
            if (rank >= RuneConstant.RuneRank.S)
            {
                SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_Acquirement_Rune, 1, false);
            }

            ItemBase runeItem = new ItemBase(rune._Code, 1);
            runeItemList.Add(runeItem);
        }
        return runeItemList;
    }

    /// <summary>
    /// Applies a drop payload to the item inventories and returns what the player gained, for
    /// display. Missing "item" data or a null dropInfo logs an error and returns null.
    /// </summary>
    private List<ItemBase> SetRewardItems( Dictionary<string, object> data )
    {
        if( data.ContainsKey( "item" ) == false )
        {
            Debug.LogError( "not contains item" );
            return null;
        }
        Dictionary<string, object> dropInfo = data[ "item" ] as Dictionary<string, object>;
        int heroSeq = SingletonGameObjectBase< CharacterManager >.Instance._HeroSeq;

        // The array order matters: index i is cast to InventoryCategory as i + 1. So "item_inven"
        // becomes category 1, "piece_inven" 2, "material_inven" 3 and "consumable_inven" 4.
        // Reordering this array would file items under the wrong category.
        string[] inventoryNames = new string[] { "item_inven", "piece_inven", "material_inven", "consumable_inven" };
        if( dropInfo == null )
        {
            Debug.LogError( "dropinfo is null" );
            return null;
        }
        List<ItemBase> dropItemList = new List<ItemBase>();

        // Counts acquired items by grade, only for the first inventory, and sends the result to
        // achievements once after all inventories are processed. If none are found, the call is
        // still made with an empty dictionary.
        Dictionary<int, int> acquirementItemGradeCountList = new Dictionary<int, int>();

        for ( int i = 0; i < inventoryNames.Length; ++i )
        {
            if( dropInfo.ContainsKey( inventoryNames[ i ] ) == false )
                continue;
            ArrayList list = dropInfo[ inventoryNames[ i ] ] as ArrayList;
            if( list == null )
                continue;

            for ( int j = 0; j < list.Count; ++j )
            {
                Dictionary<string, object> itemInfo = list[ j ] as Dictionary<string, object>;
                if( itemInfo == null )
                {
                    Debug.LogError( "itemInfo is null" );
                    continue;
                }
                // The lookup by serial code decides whether this is a new item or a top-up of an
                // existing stack. A new item is created and returned as it is.
                ItemBase item = SingletonBase< ItemManager >.Instance.GetItem( heroSeq, Convert.ToString( itemInfo[ "serial_code" ] ) );
                if( item == null )
                {
                    item = SingletonBase< ItemManager >.Instance.CreateAndAddItem( heroSeq, itemInfo, (InventoryCategory)(i + 1) );
                    dropItemList.Add( item );
                }
                else
                {
                    // For an existing stack the returned entry must show only the gain. The old
                    // amount and a clone are taken before CreateAndAddItem updates the stack, and
                    // the clone's amount is set to the difference. Example: a stack of 3 that
                    // becomes 5 adds a clone with amount 2.
                    int preAmount = item._Amount;
                    ItemBase preItem = item.Clone();
                    item = SingletonBase< ItemManager >.Instance.CreateAndAddItem( heroSeq, itemInfo, (InventoryCategory)(i + 1) );

                    preItem.SetAmount( item._Amount - preAmount );
                    dropItemList.Add( preItem );
                }

                // Only entries from "item_inven" (i == 0) feed the grade counts. Pieces, materials
                // and consumables never count toward acquisition achievements.
                if( 0 == i )
                {
                    if( false == acquirementItemGradeCountList.ContainsKey( item._ItemTableInfo.GradeInt ) )
                        acquirementItemGradeCountList.Add( item._ItemTableInfo.GradeInt, 1 );
                    else
                        acquirementItemGradeCountList[ item._ItemTableInfo.GradeInt ]++; 
                }
            }
        }

        SingletonGameObjectBase< AchievementManager >.Instance.UpdateAchieveInfoAcquirementItem( acquirementItemGradeCountList );

        return dropItemList;
    }

    /// <summary>
    /// Fills the stage drop table for one owner group from reward_info. The owner is chosen from
    /// the key: "subboss" and "boss" map to their owners, and any other key (here "monster") maps
    /// to Monster. It does nothing when the data is null, when no drop table exists, when the key
    /// is missing or not an ArrayList, or when the list is empty.
    /// </summary>
    private void SetDropInfo( Dictionary<string, object> data ,string InfoKey)
    {
        if( data == null )
            return;
        if( SingletonGameObjectBase< ItemDropManager >.Instance._StageDropInfo == null )
            return;

        if( data.ContainsKey( InfoKey ) )
        {
            ArrayList list = data[ InfoKey ] as ArrayList;
            if( list != null )
            {
                if( list.Count <= 0 )
                    return;
                Drop.DropOwner dropOwner = Drop.DropOwner.Monster;

                if( InfoKey == "subboss" )
                    dropOwner = Drop.DropOwner.SubBoss;
                else if( InfoKey == "boss" )
                    dropOwner = Drop.DropOwner.Boss;

                int itemCode = -1;
                int itemCount = 0;

                for ( int i = 0; i < list.Count; i++ )
                {
                    Dictionary<string, object> itemInfo = list[ i ] as Dictionary<string, object>;
                    if( itemInfo == null )
                        continue;
                    // Each entry becomes one drop record. Its code and count come from whichever
                    // currency or reward key GetItemInfo finds first.
                    GetItemInfo( itemInfo, out itemCount, out itemCode );
                    SingletonGameObjectBase< ItemDropManager >.Instance._StageDropInfo.AddDropItem( dropOwner, itemCount, itemCode );
                }

                // MakeDropOrder runs once per owner, after all of that owner's drops are added, so
                // the order covers the full list.
                SingletonGameObjectBase< ItemDropManager >.Instance._StageDropInfo.MakeDropOrder( dropOwner );
            }
        }
    }

    /// <summary>
    /// Adds one clear-reward choice to the clear reward table. It reads the entry under InfoKey as
    /// a dictionary and turns it into code, image key, count, grade and display name through
    /// GetClearItemInfo. It returns without adding anything when the table is missing or the entry
    /// is absent or not a dictionary.
    /// </summary>
    private void SetCrearRewardInfo( Dictionary<string, object> data, string InfoKey )
    {
        if( data == null )
            return;
        if( SingletonGameObjectBase< ItemDropManager >.Instance._StageClearRewardInfo == null )
            return;

        if( data.ContainsKey( InfoKey ) )
        {
            Dictionary<string, object> itemInfo = data[ InfoKey ] as Dictionary<string, object>;
            if( itemInfo == null )
                return;

            int itemCode = -1;
            int ImgKey = 0 ;
            int itemCount = 0;
            int grade = 0;
            string name = string.Empty;

            GetClearItemInfo( itemInfo, out itemCode, out ImgKey, out itemCount, out grade, out name );

            SingletonGameObjectBase< ItemDropManager >.Instance._StageClearRewardInfo.AddDropItem( itemCode, ImgKey, itemCount, grade, name );
        }   
    }

    /// <summary>
    /// Finds which reward field a payload carries by checking keys in a fixed order. If a payload
    /// has both "gold" and "reward", "gold" wins. Returns an empty string for null data or when no
    /// key matches, and both callers then leave their default outputs unchanged.
    /// </summary>
    private string GetRewardType( Dictionary<string,object> data )
    {
        if( data != null )
        {
            string[] rewardKeys = new string[] { "gold", "hero_coin", "cash", "powder", "reward" };
            for ( int i = 0; i < rewardKeys.Length; i++ )
            {
                if( data.ContainsKey( rewardKeys[ i ] ) )
                {
                    return rewardKeys[ i ];                
                }
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Missing keys and null dictionaries both give 0. Callers therefore cannot tell an absent
    /// field from a real zero. Convert.ToInt32 still throws if the value is a non-numeric string.
    /// </summary>
    private int GetConvertInt( Dictionary<string, object> data, string key )
    {
        if( data != null )
        {
            if( data.ContainsKey( key ) )
                return System.Convert.ToInt32( data[ key ] );
        }
        return 0;
    }

    /// <summary>
    /// Output defaults are code -1 and count 0, and they stay that way when no reward key is found.
    /// The currency branches assign a fixed code each, while "powder" uses code 0. Only the
    /// "reward" branch takes both code and count from the payload, using "reward_count" for the
    /// amount.
    /// </summary>
    private void GetItemInfo( Dictionary<string, object> data, out int ItemCode, out int ItemCount )
    {
        ItemCode = -1;
        ItemCount = 0;
        if( data != null )
        {
            string type = GetRewardType( data );
            switch( type )
            {
            case "gold":
                ItemCode = 100210001;
                ItemCount = GetConvertInt( data, type );
                break;
            case "hero_coin":
                ItemCode = 100210003;
                ItemCount = GetConvertInt( data, type );
                break;
            case "cash":
                ItemCode = 100210002;
                ItemCount = GetConvertInt( data, type );
                break;
            case "powder":
                ItemCode = 0;
                ItemCount = GetConvertInt( data, type );
                break;
            case "reward":
                ItemCode = GetConvertInt( data, type );
                ItemCount = GetConvertInt( data, "reward_count" );
                break;
            }
        }
    }

    /// <summary>
    /// Fills the clear-reward card. Here ItemCode defaults to 0 and ImageKey to -1. The currency
    /// branches set an image key and a localized name but leave ItemCode at 0. The "reward" branch
    /// instead sets a real code and no image key.
    /// </summary>
    private void GetClearItemInfo( Dictionary<string, object> data, out int ItemCode, out int ImageKey, out int ItemCount, out int Grade, out string Name )
    {
        ItemCode = 0;
        ImageKey = -1;
        ItemCount = 0;
        Grade = 0;
        Name = string.Empty;
        if( data != null )
        {
            string type = GetRewardType( data );
            switch ( type )
            {
            case "gold":
                ImageKey = 150021;
                ItemCount = GetConvertInt( data, type );
                Name = LocalizationUtil.GetName( 902101002 );
                break;
            case "hero_coin":
                ImageKey = 150026;
                ItemCount = GetConvertInt( data, type );
                Name = LocalizationUtil.GetName( 902101003 );
                break;
            case "cash":
                ImageKey = 150022;
                ItemCount = GetConvertInt( data, type );
                Name = LocalizationUtil.GetName( 902101001 );
                break;
            case "powder":
                ImageKey = 160004;
                ItemCount = GetConvertInt( data, type );
                Name = LocalizationUtil.GetName( 902101004 );
                break;
            case "reward":
                ItemCode = GetConvertInt( data, type );
                ItemCount = GetConvertInt( data, "reward_count" );
                // The reward code's table category picks how the name is found. Items read grade
                // and name from ItemTableInfo, runes and pets look up a name_code in the data
                // table, and any other category leaves Name empty and Grade 0.
                CodeTableCategory category = Constants.Constans.GetCategory( ItemCode );
                switch( category )
                {
                case CodeTableCategory.Item :
                    ItemTableInfo info = new ItemTableInfo( ItemCode );
                    if( info != null )
                    {
                        Grade = info.GradeInt;
                        Name = info.ItemName;
                    }
                    break;
                case CodeTableCategory.Rune :
                case CodeTableCategory.Pet :
                    // GetData returns an object that is unboxed straight to int, so the table must
                    // store name_code as an int for this cast to succeed.
                    int nameCode = ( int ) SingletonGameObjectBase< OBTARIX.DataTable >.Instance.GetData( ItemCode, "name_code" );
                    Name = LocalizationUtil.GetName( nameCode );
                    break;
                }

                break;
            }
        }
    }
    
    #region Request methods


    /// <summary>
    /// 즉시전투 요청
    /// </summary>
    public void RequestInstantStage( int stageCode, int buyADTicket = 0, Action< bool > afterEvent = null )
    {
        // Every request starts with the same three identity fields: user sequence, server ID and
        // current hero sequence. The stage-specific fields follow.
        ProtocolData packet = new ProtocolData( true );
        packet.AddData( ProtocolKey.UserSeq, SingletonBase< GameInfo >.Instance._userInfo._Sequence );
        packet.AddData( ProtocolKey.ServerID, SingletonBase< GameInfo >.Instance._userInfo._ServerID );
        packet.AddData( ProtocolKey.CharacterSeq, SingletonGameObjectBase< CharacterManager >.Instance._HeroSeq );
        packet.AddData( "stage_code", stageCode );
        packet.AddData( "buy_ticket", buyADTicket );
        // The sequence returned by SendRequest is what links the later response to afterEvent.
        int sendSeq = NetworkManager.instance.SendRequest( ( int ) Protocols.Stage.InstantStage, packet, true );

        SetProcessAfterEvent( sendSeq, afterEvent );
    }

    /// <summary>
    /// 즉시전투 응답
    /// </summary>
    /// <param name="receivedData"></param>
    private void ReceiveInstantStage( Dictionary< string, object > receivedData )
    {
        // Each required field that is missing logs an error and stops the whole response. No
        // stamina, ticket, gold or experience is applied until drop_item, clear_xp and stage_code
        // are all present.
        if( receivedData.ContainsKey( ProtocolKey.DataField ) == false )
        {
            Debug.LogError( "data field is not contains" );
            return;
        }
        Dictionary< string, object > mainData = receivedData[ ProtocolKey.DataField ] as Dictionary< string, object >;
        if( mainData == null )
        {
            Debug.LogError( "data is null" );
            return;
        }
        if( mainData.ContainsKey( "drop_item" ) == false )
        {
            Debug.LogError( "not contains : drop_item" );
            return;
        }
        if( mainData.ContainsKey( "clear_xp" ) == false )
        {
            Debug.LogError( "not contains : clear_xp" );
            return;
        }
        if( mainData.ContainsKey( "stage_code" ) == false )
        {
            Debug.LogError( "not contains : stage_code" );
            return;
        }
        
        int goldAmount = 0;
        int normalExp = 0;
        int hardExp = 0;

        int clearStageCode = GetConvertInt( mainData, "stage_code" );

        Dictionary< string, object > expInfo = mainData[ "clear_xp" ] as Dictionary< string, object >;
        if( expInfo == null )
        {
            Debug.LogError( "expinfo is null" );
            return;
        }
        if( expInfo.ContainsKey( "normal" ) )
        {
            normalExp = GetConvertInt( expInfo, "normal" );
        }
        // Paragon experience is read only when normal experience is 0. If both are non-zero, the
        // paragon value is ignored and the clear counts as normal.
        if( normalExp == 0 && expInfo.ContainsKey( "paragon" ) )
        {
            hardExp = GetConvertInt( expInfo, "paragon" );
        }
        if( mainData.ContainsKey( "clear_gold" ) )
        {
            goldAmount = GetConvertInt( mainData, "clear_gold" );
        }


        // The ticket state is refreshed from the same payload before the clear is recorded. The UI
        // refresh at the end of this method then shows the updated ticket count.
        SingletonGameObjectBase< CharacterManager >.Instance._Hero._Info._InstantStageTicket.Setup( mainData );

        SingletonGameObjectBase< AchievementManager >.Instance.UpdateAchieveInfoStageClear( clearStageCode, false );
        // The achievement update runs before StageManager marks the stage cleared, and the
        // StageInfo lookup afterwards finds the stage through the state that UpdateStageClear has
        // just updated.
        SingletonGameObjectBase<StageManager>.Instance.UpdateStageClear( clearStageCode );

        StageInfo stageInfo = SingletonGameObjectBase< StageManager >.Instance.GetStageClearInfo( clearStageCode );
        if( stageInfo != null )
        {
            stageInfo.UpdateStageInfo( mainData );
        }

        SingletonBase< GameInfo >.Instance.AddGold( goldAmount );

        SingletonGameObjectBase< CharacterManager >.Instance._Hero._Info.RecvStaminaInfo( mainData );

        List<ItemBase> instantItemList = new List<ItemBase>();
        
        // 1. 아이템 추출
        if( mainData.ContainsKey( "drop_item" ) )
        {
            
            Dictionary<string,object> drop_item = mainData["drop_item"] as Dictionary<string,object>;
            
            if(drop_item != null)
            {
                List<ItemBase> itemList = new List<ItemBase>();
                itemList = SetRewardItems( drop_item );
                
                if(itemList != null)
                {
                    instantItemList.AddRange(itemList);				
					
					// Only regular drops, not pets or runes, go to EquipChangeManager.CanShow; the
					// false flag is passed through unchanged.
					SingletonBase<EquipChangeManager>.Instance.CanShow(itemList, false);
                }

                // 1-1. 펫 추출
                itemList = null;
                // Pets and runes are appended after the regular items, so the popup always lists
                // items first, then pets, then runes.
                itemList = SetPetInfo( drop_item );
                if( itemList != null )
                {
                    instantItemList.AddRange(itemList);
                }

                // 1-2. 룬 추출
                itemList = null;
                itemList = SetRuneInfo( drop_item );
                if( itemList != null )
                {
                    instantItemList.AddRange(itemList);
                }
            }
        }

        // 2. 경험치 처리
        LevelType levelType = 0 < hardExp ? LevelType.Paragon : LevelType.Normal;
        int addExp = levelType == LevelType.Paragon ? hardExp : normalExp;

        int preLevel = SingletonGameObjectBase< CharacterManager >.Instance._Hero._Info.GetLevel( levelType );
        float preLevelExpRatio = SingletonGameObjectBase< CharacterManager >.Instance._Hero._LevelDatas[ levelType ]._ExpRatio;
        // The ratio before the gain becomes a whole percentage, for example 0.456 becomes 46.
        int preLevelBaseExpRatio = UnityEngine.Mathf.RoundToInt( preLevelExpRatio * 100 );

        // The experience is queued, then applied, then level-ups resolved, in this order. The
        // level and ratio read next are the values after the gain.
        SingletonGameObjectBase< CharacterManager >.Instance._Hero.AddDelayUpdateExp( addExp, levelType, true );

        SingletonGameObjectBase< CharacterManager >.Instance._Hero.ApplyDelayDeltaExp( levelType );
        SingletonGameObjectBase< CharacterManager >.Instance._Hero.ApplyLevelUp( levelType );

        int curLevel = SingletonGameObjectBase< CharacterManager >.Instance._Hero._Info.GetLevel( levelType );
        float curLevelExpRatio = SingletonGameObjectBase< CharacterManager >.Instance._Hero._LevelDatas[ levelType ]._ExpRatio;


        int curLevelDelta = curLevel - preLevel;
       
        // Adds 1.0 to the new ratio for each level gained, so the difference below stays measured
        // across level boundaries. Example: level 10 at 0.8 rising to level 11 at 0.3 gives 1.3,
        // and (1.3 - 0.8) * 100 rounds to 50. With no level change, 0.2 to 0.5 gives 30.
        for (int i = 0; i < curLevelDelta; i++)
        {
             curLevelExpRatio = curLevelExpRatio + 1f;
        }

        int curLevelBaseExpRatio = UnityEngine.Mathf.RoundToInt( ( curLevelExpRatio - preLevelExpRatio ) * 100 );

        // 2. 입수된 아이템들 추출하기 essential
        List<bool> isSameItemList = new List<bool>();
        // The popup takes a flag list the same length as the item list; every flag is false here.
        for( int i = 0; i < instantItemList.Count; i++ ) {
            isSameItemList.Add( false );
        }

        // 3. 즉시전투 자동완료 팝업이 뜹니다.
        UIStageInstantComplete.Create( levelType, instantItemList, isSameItemList, goldAmount, addExp, preLevel, preLevelBaseExpRatio, curLevelBaseExpRatio, clearStageCode );

        // These null checks come after the popup, so a missing hero or ticket only skips the
        // ticket UI refresh.
        if(SingletonGameObjectBase<CharacterManager>.Instance._Hero == null)
            return;
        if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._InstantStageTicket == null)
            return;
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._InstantStageTicket.RefreshStageInstantUIs();
    }

    /// <summary>
    /// 일반전투 시작 요청
    /// </summary>
    public void RequestStartStage( int stageCode, int buff1Code, int buff2Code, int BuyTicket, bool isPartyPlay, bool isHost, int rewardTargetSeq, bool isFriendMatching, Action< bool > afterEvent = null )
    {
        // Buff codes are sent only as use flags: any code above 0 becomes 1 and anything else 0.
        // The actual buff codes come back in the response as buff1_code and buff2_code.
        ProtocolData packet = new ProtocolData( true );
        packet.AddData( ProtocolKey.UserSeq, SingletonBase< GameInfo >.Instance._userInfo._Sequence );
        packet.AddData( ProtocolKey.ServerID, SingletonBase< GameInfo >.Instance._userInfo._ServerID );
        packet.AddData( ProtocolKey.CharacterSeq, SingletonGameObjectBase< CharacterManager >.Instance._HeroSeq );
        packet.AddData( "stage_code", stageCode );
        packet.AddData( "buff1_use", (buff1Code > 0) ? 1 : 0 );
        packet.AddData( "buff2_use", (buff2Code > 0) ? 1 : 0 );
        packet.AddData( "buy_ticket", BuyTicket );
        packet.AddData("party_play", isPartyPlay ? 1 : 0);
        // party_condition is 1 for the host and 2 for everyone else, including solo play where
        // isHost is false.
        packet.AddData("party_condition", isHost ? 1 : 2);
        packet.AddData("reward_target_seq", rewardTargetSeq);
        packet.AddData("friend_call", isFriendMatching ? 1 : 0);

        int sendSeq = NetworkManager.instance.SendRequest((int)Protocols.Stage.StartStage, packet, true);
        SetProcessAfterEvent( sendSeq, afterEvent );
        // The stage code is stored locally right after sending, without waiting for the response.
        // RequestStageClear later reads it back as _CurrentStageCode.
        SingletonGameObjectBase<StageManager>.Instance.SetStageCode( stageCode );
    }

    /// <summary>
    /// 튜토리얼 시작.
    /// </summary>
    /// <param name="stageCode"></param>
    /// <param name="buff1Code"></param>
    /// <param name="buff2Code"></param>
    public void RequestStartFieldTutorial(int stageCode, int buff1Code, int buff2Code, int BuyTicket, bool isPartyPlay, bool isHost, int rewardTargetSeq, bool isFriendMatching, Action<bool> afterEvent = null)
    {
        // Builds the same fields as RequestStartStage but sends the StartFieldTutorial command.
        // Its response goes through ReceiveStartStage as well.
        ProtocolData packet = new ProtocolData(true);
        packet.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        packet.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        packet.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        packet.AddData("stage_code", stageCode);
        packet.AddData("buff1_use", (buff1Code > 0) ? 1 : 0);
        packet.AddData("buff2_use", (buff2Code > 0) ? 1 : 0);
        packet.AddData("buy_ticket", BuyTicket);
        packet.AddData("party_play", isPartyPlay ? 1 : 0);
        packet.AddData("party_condition", isHost ? 1 : 2);
        packet.AddData("reward_target_seq", rewardTargetSeq);
        packet.AddData("friend_call", isFriendMatching ? 1 : 0);

        int sendSeq = NetworkManager.instance.SendRequest((int)Protocols.Stage.StartFieldTutorial, packet, true);
        SetProcessAfterEvent(sendSeq, afterEvent);
        SingletonGameObjectBase<StageManager>.Instance.SetStageCode(stageCode);
    }

    

    /// <summary>
    /// 일반전투 시작 응답
    /// </summary>
    /// <param name="receivedData"></param>
    private void ReceiveStartStage( Dictionary< string, object > receivedData )
    {
        #region 일반전투 결과

        // The drop state is reset before anything is parsed, even when the payload has no data
        // field. Leftovers from the previous stage can never mix with this one.
        SingletonGameObjectBase< ItemDropManager >.Instance.ResetDropInfo();

        if( receivedData.ContainsKey( ProtocolKey.DataField ) )
        {
            Dictionary< string, object > mainData = receivedData[ ProtocolKey.DataField ] as Dictionary< string, object >;
            if( mainData == null )
                return;
            if( mainData.ContainsKey( "reward_info" ) )
            {
                Dictionary< string, object > rewardData = mainData[ "reward_info" ] as Dictionary< string, object >;
                if( rewardData != null )
                {
                    // Monster, sub-boss and boss drops are added as separate owner groups, each
                    // with its own drop order.
                    SetDropInfo( rewardData, "monster" );
                    SetDropInfo( rewardData, "subboss" );
                    SetDropInfo( rewardData, "boss" );
                }
            }
            if( mainData.ContainsKey( "treasurebox" ) )
            {
                Dictionary< string, object > boxData = mainData["treasurebox"] as Dictionary< string, object >;
                if( boxData != null )
                {
                    string[] boxKeyList = new string[] { "box1", "box2" };
                    // Both boxes are always set in order, box1 then box2. A missing key gives a
                    // reward of 0 through GetConvertInt.
                    for ( int i = 0; i < boxKeyList.Length; i++ )
                    {
                        SingletonGameObjectBase< ItemDropManager >.Instance._StageDropInfo.SetTreasureBoxRewardInfo( GetConvertInt( boxData, boxKeyList[ i ] ) );
                    }
                }
            }
            if( mainData.ContainsKey( "clear_gold" ) )
            {
                SingletonGameObjectBase< ItemDropManager >.Instance._StageDropInfo._ClearGold = GetConvertInt( mainData, "clear_gold" );
            }
            if( mainData.ContainsKey( "clear_xp" ) )
            {
                Dictionary< string, object > xpData = mainData[ "clear_xp" ] as Dictionary< string, object >;
                if( xpData != null )
                {
                    int exp = 0;
                    bool isHard = false;
                    if ( xpData.ContainsKey( "normal" ) )
                    {
                        exp = GetConvertInt( xpData, "normal" );
                    }
                    // Paragon experience is read only when normal experience is 0. isHard turns
                    // true only if that paragon value is also non-zero, so a clear with no
                    // experience counts as normal.
                    if ( exp == 0 && xpData.ContainsKey( "paragon" ) )
                    {
                        exp = GetConvertInt( xpData, "paragon" );
                        if( 0 != exp )
                        {
                            isHard = true;
                        }
                    }
                    SingletonGameObjectBase< ItemDropManager >.Instance._StageDropInfo.SetClearExp( isHard, exp );
                }

            }

            if( mainData.ContainsKey( "clear_reward" ) )
            {
                Dictionary< string, object > rewardList = mainData[ "clear_reward" ] as Dictionary< string, object >;

                if( rewardList != null )
                {

                    // Up to four reward choices are added; absent keys are skipped inside
                    // SetCrearRewardInfo. The shuffle then runs once, after all of them are in the
                    // table.
                    string[] keys = new string[] { "clear_reward1", "clear_reward2", "clear_reward3", "clear_reward4" };
                    for ( int i = 0; i < keys.Length; ++i )
                    {
                        SetCrearRewardInfo(rewardList, keys[i]);
                    }

                    SingletonGameObjectBase< ItemDropManager >.Instance._StageClearRewardInfo.ShuffleReward();
                }
            }

            if( mainData.ContainsKey( "stage_enter_idx" ) )
            {
                // The enter index given here is sent back as stage_idx in RequestStageClear.
                SingletonGameObjectBase< ItemDropManager >.Instance._StageEnterIndex = GetConvertInt( mainData, "stage_enter_idx" );
            }

            int blessCode = 0;
            string[] buffKeys = new string[] { "buff1_code", "buff2_code" };
            // The loop index is passed to BlessInfo as the slot, 0 for buff1_code and 1 for
            // buff2_code. A code is applied only if it is non-zero and present in the data table.
            // buff_value defaults to 0 when the table has none. The duration argument is 60 * 60,
            // that is 3600.
            for ( int i = 0; i < 2; i++ )
            {
                if( mainData.ContainsKey( buffKeys[ i ] ) )
                {
                    blessCode = GetConvertInt( mainData, buffKeys[ i ] );

                    if( blessCode != 0 && SingletonGameObjectBase< OBTARIX.DataTable >.Instance.HasCode( blessCode ) )
                    {
                        float buffValue = 0;
                        if( SingletonGameObjectBase< OBTARIX.DataTable >.Instance.HasData( blessCode, "buff_value" ) )
                        {
                            buffValue = ( float ) SingletonGameObjectBase< OBTARIX.DataTable >.Instance.GetData( blessCode, "buff_value" );
                        }
                        SingletonGameObjectBase<BlessManager>.Instance.SetStageBless( new BlessInfo( i, blessCode, buffValue, 60 * 60 ) );
                    }

                }
            }

            if (mainData.ContainsKey("cash"))
            {
                int cash = System.Convert.ToInt32(mainData["cash"]);
                SingletonBase<GameInfo>.Instance._userInfo.SetGem(cash);
            }

            if (mainData.ContainsKey("gold"))
            {
                SingletonGameObjectBase< CharacterManager >.Instance._Hero.SetProperty_gold( System.Convert.ToInt32(mainData["gold"]) );
            }
            if(mainData.ContainsKey("friend_ai_limit_count"))
            {
                // Remaining AI invites = table limit minus the used count from the server. For
                // example, a table value of 5 with friend_ai_limit_count 2 leaves 3. The table
                // value is unboxed as float before conversion, so it must be stored as a float.
                FriendManager.Instance.AIInviteLeftCount = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800700401, "value")) - System.Convert.ToInt32(mainData["friend_ai_limit_count"]);
            }            
        }

        #endregion
    }

    /// <summary>
    /// 일반전투 클리어 요청
    /// </summary>
    public void RequestStageClear(Action< bool > afterEvent = null )
    {
        // Everything read here comes from state set during the stage and by ReceiveStartStage: box
        // flags from the drop table, the stage code from StageManager, the enter index from
        // ItemDropManager. This request is only meaningful after that start response.
        int useBox1 = SingletonGameObjectBase<ItemDropManager>.Instance._StageDropInfo.IsTreasureBoxTaken( 0 ) ? 1 : 0;
        int useBox2 = SingletonGameObjectBase<ItemDropManager>.Instance._StageDropInfo.IsTreasureBoxTaken( 1 ) ? 1 : 0;
        int clearStageCode = SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode;
        int stageIndex = SingletonGameObjectBase< ItemDropManager >.Instance._StageEnterIndex;

        ProtocolData packet = new ProtocolData( true );
        packet.AddData( ProtocolKey.UserSeq, SingletonBase< GameInfo >.Instance._userInfo._Sequence );
        packet.AddData( ProtocolKey.ServerID, SingletonBase< GameInfo >.Instance._userInfo._ServerID );
        packet.AddData( ProtocolKey.CharacterSeq, SingletonGameObjectBase< CharacterManager >.Instance._HeroSeq );
        packet.AddData( "treasurebox1", useBox1 );
        packet.AddData( "treasurebox2", useBox2 );

        List<StageMissionData> missionDataList = SingletonGameObjectBase< StageMissionManager >.Instance.GetStageMissionData( clearStageCode );

        // Exactly three mission flags are always sent. A mission past the end of the list, or a
        // null mission list, is sent as 0.
        int missionCount = 3;
        int[] missionClearList = new int[ missionCount ];
        string[] missionTitle = new string[] { "stage_achieve1", "stage_achieve2", "stage_achieve3" };
        for( int i = 0; i < missionCount; i++ )
        {
            if( missionDataList != null && missionDataList.Count > i )
            {
                missionClearList[ i ] = missionDataList[ i ].IsClear() ? 1 : 0;
            }
            else
            {
                missionClearList[ i ] = 0;
            }
            packet.AddData( missionTitle[ i ], missionClearList[ i ] );
        }

        packet.AddData( "stage_code", clearStageCode );

        packet.AddData( "stage_idx", stageIndex );

        ArrayList monsterList = new ArrayList();

        //////////////////////////////////////////////////////////////////////////

        Dictionary<string, int> deadMonsterList = SingletonGameObjectBase< ObjectManager>.Instance.GetDeadMonsterList( SingletonGameObjectBase< CharacterManager >.Instance._Hero._ActorRoot );
        
        // Each entry of the dead-monster dictionary becomes one record of monster code and kill
        // count. An empty dictionary sends an empty monsters array.
        Dictionary< string, int >.Enumerator iEnumerator = deadMonsterList.GetEnumerator();
        while( iEnumerator.MoveNext() )
        {
            Dictionary< string, object > monsterData = new Dictionary< string, object >();
            monsterData.Add( "monster_code", iEnumerator.Current.Key );
            monsterData.Add( "monster_count", iEnumerator.Current.Value );

            monsterList.Add( monsterData );
        }

        packet.AddData( "monsters", monsterList );

        //////////////////////////////////////////////////////////////////////////

        packet.AddData( "buff_rage", SingletonGameObjectBase< FieldPlayManager >.Instance._StagePlayingInfo._useFeverCount );

        packet.AddData( "use_potion", SingletonGameObjectBase< FieldPlayManager >.Instance._StagePlayingInfo.GetUseTotalPotionCount() );

        packet.AddData( "use_pet", SingletonGameObjectBase< FieldPlayManager >.Instance._StagePlayingInfo._usePetSkillCount );

        packet.AddData( "treasurebox", SingletonGameObjectBase< FieldPlayManager >.Instance._StagePlayingInfo._TakeTreasureBoxCount ); 
        int sendSeq = NetworkManager.instance.SendRequest( ( int ) Protocols.Stage.ClearStage, packet, true );
        SetProcessAfterEvent( sendSeq, afterEvent );
    }

    /// <summary>
    /// 일반전투 클리어 응답
    /// </summary>
    /// <param name="receivedData"></param>
    private void ReceiveStageClear( Dictionary< string, object > receivedData )
    {
        // The clear response is applied only when the data field exists and is a dictionary.
        // Otherwise nothing changes locally.
        if( receivedData.ContainsKey( ProtocolKey.DataField ) == true)
        {
            Dictionary<string, object> mainData = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            if ( mainData == null )
                return;

            int clearStageCode = 0;

            // stage code, 스테이지 체크
            if (mainData.ContainsKey("stage_code"))
            {
                clearStageCode = GetConvertInt( mainData, "stage_code" );
                // Stage clear, stage info, missions and kill achievements are updated only when
                // stage_code is present. Without it clearStageCode stays 0, and that 0 is later
                // used as the chat stage label.
                SingletonGameObjectBase<StageManager>.Instance.UpdateStageClear( clearStageCode );

                StageInfo stageInfo = SingletonGameObjectBase< StageManager >.Instance.GetStageClearInfo( clearStageCode );
                if( stageInfo != null )
                {
                    stageInfo.UpdateStageInfo( mainData );
                    SingletonGameObjectBase< StageMissionManager >.Instance.UpdateStageMission( stageInfo );
                }

                // The kill total adds up every monster's count from the same dead-monster list
                // that was sent in the clear request. Example: counts of 4 and 6 give 10.
                int killMonsterCount = 0;
                Dictionary<string, int> deadMonsterList = SingletonGameObjectBase< ObjectManager>.Instance.GetDeadMonsterList( SingletonGameObjectBase< CharacterManager >.Instance._Hero._ActorRoot );
                Dictionary< string, int >.Enumerator iEnumerator = deadMonsterList.GetEnumerator();
                while( iEnumerator.MoveNext() )
                {
                    killMonsterCount += iEnumerator.Current.Value;
                }
                SingletonGameObjectBase< AchievementManager >.Instance.UpdateAchieveInfoKillMonster( clearStageCode, killMonsterCount );
            }

            SingletonGameObjectBase< CharacterManager >.Instance._Hero._Info.RecvStaminaInfo( mainData );

            // 보상 획득

            bool isHard = SingletonGameObjectBase< ItemDropManager >.Instance._StageDropInfo.IsStageHard();
            
            // The experience delayed during play is applied on the track chosen by the drop
            // table's hard flag, which was set from clear_xp in the start response.
            SingletonGameObjectBase< CharacterManager >.Instance._Hero.ApplyDelayDeltaExp( isHard ? LevelType.Paragon : LevelType.Normal );

            List<ItemBase> stageResultItemList = new List<ItemBase>();
            if( mainData.ContainsKey( "drop_item" ) )
            {
                Dictionary< string, object > drop_itemInfo = mainData[ "drop_item" ] as Dictionary< string, object >;
                if( drop_itemInfo != null && drop_itemInfo.Count > 0 )
                {
                    List<ItemBase> itemList = new List<ItemBase>();
                    itemList = SetRewardItems( drop_itemInfo );
                    if( itemList != null )
                    {
                        stageResultItemList.AddRange(itemList);
						
						// The regular drops are held in EquipChangeManager; pets and runes are
						// added later and are not included.
						SingletonBase<EquipChangeManager>.Instance.HoldItemList(itemList);
                    }
                    
                    // Only EquipmentItem entries of Epic grade or higher are sent to chat, and
                    // this loop runs before pets and runes are appended, so those never appear
                    // there.
                    for( int i = 0; i < stageResultItemList.Count; ++i )
                    {
                        if( stageResultItemList[ i ] is EquipmentItem && 
                            stageResultItemList[ i ]._ItemTableInfo.GradeInt >= (int)ItemConstant.Rank.Epic )
                        {
                            SingletonGameObjectBase< ChatManager >.Instance.SendGetItem( clearStageCode.ToString(), stageResultItemList[ i ] as EquipmentItem );
                        }
                    }

                    // 펫 추출
                    itemList = SetPetInfo( drop_itemInfo );
                    if( itemList != null )
                    {
                        stageResultItemList.AddRange(itemList);
                    }

                    // 룬 추출
                    itemList = SetRuneInfo( drop_itemInfo );
                    if( itemList != null )
                    {
                        stageResultItemList.AddRange(itemList);
                    }
                }
            }

            // The result list goes to ItemDropManager before friend coins are added. The
            // friend-coin entry is added separately afterwards through AddResultItem, and only
            // when the amount is positive.
            SingletonGameObjectBase< ItemDropManager >.Instance.CalculateResultItem( stageResultItemList );

            if( mainData.ContainsKey( "friend_coin" ) )
            {
                int friendCoinAmount = System.Convert.ToInt32( mainData[ "friend_coin" ] );
                // friend_coin is a gain, not a total: it is added to the hero's current
                // friend-coin value.
                SingletonGameObjectBase< CharacterManager >.Instance._Hero.SetProperty_friendCoin( SingletonGameObjectBase< CharacterManager >.Instance._Hero._Info._FriendCoin._Value + friendCoinAmount );

                if ( friendCoinAmount > 0 )
                    SingletonGameObjectBase< ItemDropManager >.Instance.AddResultItem( new ItemBase( 100210025, friendCoinAmount ) );
            }

            if( mainData.ContainsKey( "reward_area_code" ) )
            {
                int rewardCode = GetConvertInt( mainData, "reward_area_code" );
                if( rewardCode > 0 )
                {
                    SingletonGameObjectBase< StageManager >.Instance.SetChapterRewardCode( rewardCode );
                }
            }

            if( mainData.ContainsKey( "clear_gold" ) )
            {
                SingletonGameObjectBase< ItemDropManager >.Instance._StageDropInfo._ClearGold = GetConvertInt( mainData, "clear_gold" );

                // Stage gold is the clear gold plus the treasure box reward total. It is added to
                // the running play total, and the whole _TotalGold is then added to the player's
                // gold, even when clear_gold was absent.
                int totalGold = SingletonGameObjectBase< ItemDropManager >.Instance._StageDropInfo._ClearGold + SingletonGameObjectBase< ItemDropManager >.Instance._StageDropInfo.GetTotalRewardTreasureBox();
                SingletonGameObjectBase< FieldPlayManager >.Instance._StagePlayingInfo.AddTotalGold( totalGold );
            }

            SingletonBase<GameInfo>.Instance.AddGold(SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._TotalGold);

            // During auto play the same gold, experience and item totals are also stored as replay
            // results.
            if(SingletonGameObjectBase<StageReplayManager>.Instance.IsAutoPlay)
            {
                SingletonGameObjectBase<StageReplayManager>.Instance.AddResultValue(eResultValueType.GOLD, SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._TotalGold);
                SingletonGameObjectBase<StageReplayManager>.Instance.AddResultValue(eResultValueType.EXP, SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._TotalExp);

                SingletonGameObjectBase<StageReplayManager>.Instance.AddResultItem(stageResultItemList);
            }

			SingletonGameObjectBase< StageManager >.Instance.SendUpdateStageInfo();
        }
    }

    /// <summary>
    /// 스테이지 클리어 보상 획득 요청
    /// </summary>
    public void RequestClearReward( Action< bool > afterEvent = null )
    {
        // The selected reward value taken from the clear reward table is sent as clear_reward.
        int rewardCode = SingletonGameObjectBase< ItemDropManager >.Instance._StageClearRewardInfo.GetCurSelectCount();

        ProtocolData packet = new ProtocolData( true );
        packet.AddData( ProtocolKey.UserSeq, SingletonBase< GameInfo >.Instance._userInfo._Sequence );
        packet.AddData( ProtocolKey.ServerID, SingletonBase< GameInfo >.Instance._userInfo._ServerID );
        packet.AddData( ProtocolKey.CharacterSeq, SingletonGameObjectBase< CharacterManager >.Instance._HeroSeq );
        packet.AddData( "clear_reward", rewardCode );

        int sendSeq = NetworkManager.instance.SendRequest( ( int ) Protocols.Stage.RewardStage, packet, true );
        SetProcessAfterEvent( sendSeq, afterEvent );
    }

    private void ReceiveClearReward( Dictionary< string, object > receivedData )
    {
        if( receivedData.ContainsKey( ProtocolKey.DataField ) == true)
        {
            Dictionary<string, object> mainData = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            if(mainData == null)
                return;

            int goldAmount = 0;
            int powderAmount = 0;

            // The server sends new totals, not gains. Each gain is worked out as the new value
            // minus the hero's current value, before the setter overwrites it. Example: gold 1500
            // against a current 1200 gives goldAmount 300.
            if(mainData.ContainsKey("gold"))
            {
                int gold = GetConvertInt( mainData, "gold" );

                goldAmount = gold - SingletonGameObjectBase< CharacterManager >.Instance._Hero._Info._Gold._Value;

                SingletonBase< GameInfo >.Instance.SetMoney( gold );
            }            
            if(mainData.ContainsKey("cash"))
            {
                SingletonBase<GameInfo>.Instance._userInfo.SetGem(GetConvertInt(mainData, "cash"));
            }
            if(mainData.ContainsKey("hero_coin"))
            {
                SingletonBase<GameInfo>.Instance.SetHeroCoin(GetConvertInt(mainData, "hero_coin"));
            }
            if(mainData.ContainsKey("fairy_powder"))
            {
                int powder = GetConvertInt( mainData, "fairy_powder" );

                powderAmount = powder - SingletonGameObjectBase< CharacterManager >.Instance._Hero._Info._Powder._Value;

                SingletonBase<GameInfo>.Instance.SetPowder(GetConvertInt(mainData, "fairy_powder"));
            }

            // Without reward_item, the currency updates above still apply, but achievements, pets,
            // runes and replay results are skipped.
            if (!mainData.ContainsKey("reward_item"))
                return;
            Dictionary< string, object > rewardItemInfo = mainData[ "reward_item" ] as Dictionary< string, object >;

            Dictionary<int, int> acquirementItemGradeCountList = new Dictionary<int, int>();

            List<ItemBase> itemList = new List<ItemBase>();

            // 아이템 정보 갱신 부분
            if ( rewardItemInfo != null )
            {
                if ( rewardItemInfo.ContainsKey( "item" ) )
                {
                    Dictionary< string, object > itemsInfo = rewardItemInfo[ "item" ] as Dictionary< string, object >;
                    if( itemsInfo != null )
                    {
                        // All parsed reward items go to EquipChangeManager first. The loop below
                        // then builds separate ItemBase objects only from item_inven, for chat,
                        // achievement counts and replay results.
                        SingletonBase< EquipChangeManager>.Instance.HoldItemList( SingletonBase< ItemManager >.Instance.ParseItemData( itemsInfo ) );

                        if( itemsInfo.ContainsKey( "item_inven" ) )
                        {
                            ArrayList itemList_inven = itemsInfo[ "item_inven" ] as ArrayList;
                            if( itemList_inven == null )
                                return;

                            for ( int i = 0; i < itemList_inven.Count; i++ )
                            {
                                Dictionary< string, object > itemInfo = itemList_inven[ i ] as Dictionary< string, object >;
                                if( itemInfo == null )
                                    continue;
                                // Items are built with CreateItem here, whereas SetRewardItems
                                // uses CreateAndAddItem.
                                ItemBase item = SingletonBase< ItemManager >.Instance.CreateItem( itemInfo );
                             
                                // Reward items of Epic grade or higher go to chat labeled with the
                                // current stage code. They are cast to EquipmentItem, so any other
                                // kind of item is passed as null.
                                if ( item._ItemTableInfo.GradeInt >= ( int ) ItemConstant.Rank.Epic )
                                {
                                    SingletonGameObjectBase< ChatManager >.Instance.SendGetItem( SingletonGameObjectBase< StageManager >.Instance._CurrentStageCode.ToString(), item as EquipmentItem );
                                }

                                // Counts items per grade for one achievement update after the
                                // loop. Example: two grade-3 items and one grade-4 item give {3:
                                // 2, 4: 1}.
                                if( false == acquirementItemGradeCountList.ContainsKey( item._ItemTableInfo.GradeInt ) )
                                    acquirementItemGradeCountList.Add( item._ItemTableInfo.GradeInt, 1 );
                                else
                                    acquirementItemGradeCountList[ item._ItemTableInfo.GradeInt ]++; 

                                itemList.Add( item );
                            }
                        }
                    }
                }
            }

            SingletonGameObjectBase< AchievementManager >.Instance.UpdateAchieveInfoAcquirementItem( acquirementItemGradeCountList );

            // 펫 정보
            SetPetInfo(rewardItemInfo);

            // 룬 정보
            SetRuneInfo(rewardItemInfo);

            if(SingletonGameObjectBase<StageReplayManager>.Instance.IsAutoPlay)
            {
                // Only positive gains are recorded as replay results, so a lower total from the
                // server adds nothing. The item list and the extract call still run.
                if(goldAmount > 0)
                    SingletonGameObjectBase<StageReplayManager>.Instance.AddResultValue(eResultValueType.GOLD, goldAmount);
                if(powderAmount > 0)
                    SingletonGameObjectBase<StageReplayManager>.Instance.AddResultValue(eResultValueType.FAIRY_DUST, powderAmount);

                SingletonGameObjectBase<StageReplayManager>.Instance.AddResultItem(itemList);
                SingletonGameObjectBase<StageReplayManager>.Instance.SendItemExtract();
            }
        }
    }

    /// <summary>
    /// 즉시전투 티켓 구매 요청
    /// </summary>
    /// <param name="afterEvent"></param>
    public void RequestBuyInstantTicket( Action< bool > afterEvent = null )
    {
        ProtocolData packet = new ProtocolData( true );
        packet.AddData( ProtocolKey.UserSeq, SingletonBase< GameInfo >.Instance._userInfo._Sequence );
        packet.AddData( ProtocolKey.ServerID, SingletonBase< GameInfo >.Instance._userInfo._ServerID );
        packet.AddData( ProtocolKey.CharacterSeq, SingletonGameObjectBase< CharacterManager >.Instance._HeroSeq );

        int sendSeq = NetworkManager.instance.SendRequest( ( int ) Protocols.Stage.BuyInstantTicket, packet, true );
        SetProcessAfterEvent( sendSeq, afterEvent );
    }

    /// <summary>
    /// The gem total is applied even when the hero or its ticket is missing. Only the ticket setup
    /// and UI refresh depend on them.
    /// </summary>
    private void ReceiveBuyInstantTicket( Dictionary< string, object > receivedData )
    {
        if( !receivedData.ContainsKey(ProtocolKey.DataField))
        {
            Debug.LogError( "not contains key : " + ProtocolKey.DataField );
            return;
        }

        Dictionary< string, object > mainData = receivedData[ ProtocolKey.DataField ] as Dictionary< string, object >;
        if( mainData == null )
        {
            Debug.LogError( "data is null" );
            return;
        }
        if( mainData.ContainsKey( "cash" ) )
        {
            int cash = System.Convert.ToInt32( mainData[ "cash" ] );
            SingletonBase< GameInfo >.Instance._userInfo.SetGem( cash );
        }
        if(SingletonGameObjectBase<CharacterManager>.Instance._Hero == null)
            return;
        if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._InstantStageTicket == null)
            return;

        SingletonGameObjectBase< CharacterManager >.Instance._Hero._Info._InstantStageTicket.Setup( mainData );
        SingletonGameObjectBase< CharacterManager >.Instance._Hero._Info._InstantStageTicket.RefreshStageInstantUIs();
    }

    /// <summary>
    /// 부활 요청
    /// </summary>
    public void RequestRevive( int stageCode, Action< bool > afterEvent = null )
    {
        ProtocolData packet = new ProtocolData( true );
        packet.AddData( ProtocolKey.UserSeq, SingletonBase< GameInfo >.Instance._userInfo._Sequence );
        packet.AddData( ProtocolKey.ServerID, SingletonBase< GameInfo >.Instance._userInfo._ServerID );
        packet.AddData( ProtocolKey.CharacterSeq, SingletonGameObjectBase< CharacterManager >.Instance._HeroSeq );
        packet.AddData( "stage_code", stageCode );

        int sendSeq = NetworkManager.instance.SendRequest( ( int ) Protocols.Stage.Revive, packet, true );
        SetProcessAfterEvent( sendSeq, afterEvent );
    }

    /// <summary>
    /// 부활 응답
    /// </summary>
    /// <param name="receivedData"></param>
    private void ReceiveRevive( Dictionary< string, object > receivedData )
    {
        // Both revive counters are absolute values from the server and overwrite the local ones:
        // the dungeon count to FieldPlayManager, the free count to VipBenefitInfo.
        if( receivedData.ContainsKey( ProtocolKey.DataField ) == false )
            return;
        Dictionary< string, object > mainData = receivedData[ ProtocolKey.DataField ] as Dictionary< string, object >;

        SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_Retention("UseRevial");

        if(mainData == null)
            return;

        int reviveCount = 0;

        if( mainData.ContainsKey("dungeon_revival_count") )
        {
            reviveCount = System.Convert.ToInt32(mainData["dungeon_revival_count"]);
            SingletonGameObjectBase< FieldPlayManager >.Instance._RevieveCount = reviveCount;
        }

        if( mainData.ContainsKey("free_revival_count") )
        {
            reviveCount = System.Convert.ToInt32(mainData["free_revival_count"]);
            SingletonGameObjectBase< VipBenefitInfo >.Instance._FreeReviveCount = reviveCount;
        }

        if( mainData.ContainsKey("cash") )
        {
            int cash = System.Convert.ToInt32( mainData["cash"] );
            SingletonBase< GameInfo >.Instance._userInfo.SetGem( cash );
        }
    }

    public void RequestChapterIntroWatched( int ChapterCode, Action< bool > afterEvent = null )
    {
        ProtocolData packet = new ProtocolData( true );
        packet.AddData( ProtocolKey.UserSeq, SingletonBase< GameInfo >.Instance._userInfo._Sequence );
        packet.AddData( ProtocolKey.ServerID, SingletonBase< GameInfo >.Instance._userInfo._ServerID );
        packet.AddData( ProtocolKey.CharacterSeq, SingletonGameObjectBase< CharacterManager >.Instance._HeroSeq );
        packet.AddData( "area_code", ChapterCode );

        int sendSeq = NetworkManager.instance.SendRequest( ( int ) Protocols.Stage.IntroWatched, packet, true );
        SetProcessAfterEvent( sendSeq, afterEvent );
    }

    /// <summary>
    /// Marks the returned area's intro as watched. Nothing happens when area_code is missing, not
    /// positive, or not found by StageManager.
    /// </summary>
    private void ReceiveChapterIntroWatched( Dictionary< string, object > receivedData )
    {
        if( receivedData.ContainsKey( ProtocolKey.DataField ) == false )
            return;
        Dictionary< string, object > mainData = receivedData[ ProtocolKey.DataField ] as Dictionary< string, object >;

        if( mainData == null )
            return;

        if( mainData.ContainsKey("area_code") )
        {
            int areaCode = System.Convert.ToInt32(mainData["area_code"]);
            if(areaCode > 0)
            {
                AreaInfo areaData = SingletonGameObjectBase<StageManager>.Instance.GetAreaInfo(areaCode);
                if(areaData != null)
                {
                    areaData.ChangeState(ChapterIntroState.Watched);
                }
            }
        }

    }

    /// <summary>
    /// P2P 파티플레이 대상을 지정.
    /// </summary>
    /// <param name="targetSeq"></param>
    /// <param name="StageCode"></param>
    /// <param name="afterEvent"></param>
    public void RequestTargetValid(int targetSeq, int StageCode, Action<bool> afterEvent = null)
    {
        // Sends the chosen party target and stage for the server to check; nothing is stored
        // locally when sending.
        ProtocolData packet = new ProtocolData(true);
        packet.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        packet.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        packet.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        packet.AddData("target_seq", targetSeq);
        packet.AddData("stage_code", StageCode);

        int sendSeq = NetworkManager.instance.SendRequest((int)Protocols.Stage.TargetValid, packet, true);
        SetProcessAfterEvent(sendSeq, afterEvent);
    }

    /// <summary>
    /// P2P 파티플레이 대상을 지정 응답.
    /// </summary>
    /// <param name="receivedData"></param>
    private void ReceiveTargetValid(Dictionary<string, object> receivedData)
    {
        // 여기서 아무것도 안한다.
    }

    #endregion
}
