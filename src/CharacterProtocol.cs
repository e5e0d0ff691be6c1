/*
 * Builds and sends the character-related network requests and turns the server's replies into
 * state held by singleton managers. Each Request method puts the user sequence into a payload.
 * Most of them also add the server ID and a character sequence. The method sends the payload
 * through NetworkManager and registers the caller's callback against the returned request id with
 * SetProcessAfterEvent. When a reply arrives, Process reads its command number and hands the whole
 * dictionary to the matching Receive method. That method unpacks the data field into managers such
 * as ItemManager, LobbyCharacterManager, CharacterManager and StageManager. ReceiveDisplayData
 * rewrites the reply's command and data fields section by section and re-dispatches each section
 * to this or another protocol handler, so one reply can update many systems in turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Constants;
using Constants.Networks;
using static Constants.Networks.Protocols;

/// <summary>
/// <see cref="Protocols.Character"/>
/// </summary>
public class CharacterProtocol : ProtocolBase {

    public CharacterProtocol() : base() {
	}

    #region process
    /// <summary>
    /// Entry point for every reply of this protocol family. The received dictionary must contain
    /// the command key, or the dictionary indexer throws before any dispatch happens.
    /// </summary>
    public override void Process(Dictionary<string, object> receivedData) {
        // The base handler runs first, so whatever it does with the reply always comes before the
        // specific Receive method below.
        base.Process(receivedData);

        // Convert.ToInt32 accepts the boxed number or numeric string in the parsed payload before
        // the enum cast. Commands with no case below, such as LogoutCharacter, SyncCharStat and
        // the REQUEST_ commands, get nothing beyond the base call.
        Character protocol = (Character)Convert.ToInt32(receivedData[ProtocolKey.Command]);
        switch (protocol) {
			case Character.InformCharacters:
				ReceiveInformCharacters(receivedData);
				break;
			case Character.CreateCharacter:
				ReceiveCreateCharacter(receivedData);
				break;
			case Character.InformLoginCharacter:
				ReceiveInformLoginCharacter(receivedData);
				break;
            case Character.RepresentCharacter:
                ReceiveRepresentCharacter(receivedData);
                break;
            case Character.SearchNick:
                ReceiveSearchNick(receivedData);
                break;
            case Character.DeleteCharacter:
                // The delete reply goes to RecieveDelCharacter, whose name is spelled as it
                // stands.
                RecieveDelCharacter(receivedData);
                break;
            case Character.InformStagesData:
                ReceiveInformStagesData(receivedData);
                break;
            case Character.RewardStageAchieve:
                ReceiveRewardStageAchieve(receivedData);
                break;

            case Character.SyncCharacter:
                ReceiveSyncCharacterInfo(receivedData);
                break;

            case Character.Best:
                ReceiveStatueBest(receivedData);
                break;
            case Character.Ranking:
                ReceiveStatueRanking(receivedData);
                break;

            case Character.DisplayData:
                ReceiveDisplayData(receivedData);
                break;

            case Character.StaminaCharge:
                ReceiveStaminaCharge(receivedData);
                break;
        }
    }
    #endregion

    #region requests
    /// <summary>
    /// Asks for the full character list of the current user on the current server. The reply is
    /// parsed by ReceiveInformCharacters. afterEvent may be null.
    /// </summary>
    public void RequestInformCharacters(System.Action<bool> afterEvent = null) {

        ProtocolData request = new ProtocolData(true);
        request.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        request.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        // SendRequest returns an id that ties the reply to this request. SetProcessAfterEvent must
        // receive that same id, or the callback is never matched to the reply.
        int id = NetworkManager.instance.SendRequest(
         (int)Character.InformCharacters, request, true);
        SetProcessAfterEvent(id, afterEvent);
    }

    /// <summary>
    /// 20000
    /// </summary>
    /// <param name="receivedData"></param>
	void ReceiveInformCharacters(Dictionary<string, object> receivedData) {

        // Rebuilds the lobby roster and every character's equipment and costumes. Without a data
        // field the method leaves all inventories untouched.
        if (!receivedData.ContainsKey(ProtocolKey.DataField)) {
            return;
        }

        // Inventories are cleared before the data is checked further. If the data field is not a
        // dictionary, or it lacks char_data, the inventories stay empty and no roster is set.
        SingletonBase<ItemManager>.Instance.ClearAllInven();

        Dictionary<string, object> dicData = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if (dicData == null) {
            return;
        }
        // The order of this list follows char_data. The char_item and char_costume arrays are
        // matched to it by index, so entry i of those arrays belongs to listHeros[i].
        List<Constants.LobbyCharacterInfo> listHeros = new List<Constants.LobbyCharacterInfo>();
        if (!dicData.ContainsKey("char_data")) {
            return;
        }

        ArrayList charDatas = dicData["char_data"] as ArrayList;
        if (charDatas != null) {
            for (int i = 0; i < charDatas.Count; i++) {
                // Each char_data entry must be a dictionary with the character sequence,
                // character_code and character_name keys, or the conversions below fail.
                Dictionary<string, object> charData = charDatas[i] as Dictionary<string, object>;

                int tempForSeq = Convert.ToInt32(charData[ProtocolKey.CharacterSeq]);
                // A null levels array is only logged. It is still passed into the
                // LobbyCharacterInfo constructor.
                int[] tempForLevels = GameUtil.Level.GetLevels(charData);
                if (tempForLevels == null) {
                    Debug.LogError("levels is null");
                }
                // The arguments are sequence, class code, name and levels. The final list always
                // starts empty here.
                Constants.LobbyCharacterInfo desHero = new Constants.LobbyCharacterInfo(
                    Convert.ToInt32(charData[ProtocolKey.CharacterSeq])
                    , Convert.ToInt32(charData["character_code"])
                    , Convert.ToString(charData["character_name"])
                    , tempForLevels
                    , new List<int>());
                listHeros.Add(desHero);
            }
            // The rune page unlock string is read from the top-level data field. It is read only
            // when char_data was an ArrayList.
            if (dicData.ContainsKey("rune_inven_unlocked")) {
                SingletonBase<RuneManager>.Instance.SetRunePageUnLocked(Convert.ToString(dicData["rune_inven_unlocked"]));
            }
        }

        // char_item is a list of lists: one inner list of item dictionaries per character. For
        // example, [[a,b],[c]] with two heroes gives items a and b to hero 0 and item c to hero 1.
        if (dicData.ContainsKey("char_item")) {
            ArrayList charItems = dicData["char_item"] as ArrayList;

            // charItems와 listHeros의 갯수는 같다.
            for (int i = 0; i < charItems.Count; i++) {

                // 비정상이지만 예외처리
                if(i >= listHeros.Count) {
                    // A group with no matching hero ends the loop, so surplus groups are dropped
                    // rather than indexing past listHeros.
                    break;
                }

                var invenGroup = charItems[i] as ArrayList;
                if(invenGroup == null) {
                    // A group that is not an ArrayList is skipped, and that character simply gets
                    // no equipment from this reply.
                    continue;
                }

                for(int j=0; j<invenGroup.Count; j++) {
                    Dictionary<string, object> item = invenGroup[j] as Dictionary<string, object>;
                    if(item == null) {
                        continue;
                    }
                    // Each item is created under the owning hero's sequence in the CharacterEquip
                    // category.
                    SingletonBase<ItemManager>.Instance.CreateAndAddItem(listHeros[i]._Sequence, item, InventoryCategory.CharacterEquip);
                }
            }
        }

        // Costumes use the same per-character nesting as char_item. Each owned costume dictionary
        // goes to CostumeManager under the matching hero's sequence.
        if (dicData.ContainsKey("char_costume")) {
            ArrayList charItems = dicData["char_costume"] as ArrayList;

            // charItems와 listHeros의 갯수는 같아야한다.
            for (int i = 0; i < charItems.Count; i++) {

                // 비정상이지만 예외처리
                if (i >= listHeros.Count) {
                    // Costume groups beyond the number of heroes are dropped, the same as for
                    // equipment.
                    break;
                }

                var invenGroup = charItems[i] as ArrayList;
                if (invenGroup == null) {
                    continue;
                }

                for (int j = 0; j < invenGroup.Count; j++) {
                    var owendCostumeData = invenGroup[j] as Dictionary<string, object>;
                    if(owendCostumeData == null) {
                        continue;
                    }

                    SingletonBase<CostumeManager>.Instance.AddItem(listHeros[i]._Sequence, owendCostumeData);
                }
            }
        }

        // Equipment is refreshed only after every item of every hero has been added, so each
        // refresh sees the complete set.
        for (int i = 0; i < listHeros.Count; i++) {
            SingletonBase<ItemManager>.Instance.RefreshHeroEquipment(listHeros[i]._Sequence);
        }

        // The roster is handed over last, once inventories and costumes are already in place.
        SingletonBase<LobbyCharacterManager>.Instance.SetLobbyCharacter(listHeros);
    }

    #region stage
    /// <summary>
    /// Stage data is requested for the currently selected hero, so _HeroSeq must already be set,
    /// for example by the login reply.
    /// </summary>
    public void RequestInformStagesData(System.Action<bool> afterEvent = null) {

        ProtocolData request = new ProtocolData(true);
        request.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        request.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        request.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        int id = NetworkManager.instance.SendRequest(
            (int)Character.InformStagesData, request, true);
        SetProcessAfterEvent(id, afterEvent);
    }
    /// <summary>
    /// Loads area progress, cleared stages and stage events into StageManager. The stage_info and
    /// stage_event sections and the final refresh are nested inside the area_info branch. A reply
    /// without area_info therefore changes nothing.
    /// </summary>
    public void ReceiveInformStagesData(Dictionary<string, object> receivedData) {

        if (receivedData.ContainsKey(ProtocolKey.DataField)) {
            Dictionary<string, object> dicData = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            if(dicData == null) {
                Debug.LogError("ReceiveInformStagesData Not Found");
                return;
            }
            if(dicData.ContainsKey("area_info")) {
                // If area_info is present but not a list, the method logs and returns before
                // stages, events or missions are touched.
                ArrayList datas = dicData["area_info"] as ArrayList;
                if(datas == null) {
                    Debug.LogError("ReceiveInformStagesData AreaInfo Dic to ArrayList Can't Casting");
                    return;
                }
                for(int i=0; i<datas.Count; i++) {
                    Dictionary<string, object> data = datas[i] as Dictionary<string, object>;
                    if(data == null) {
                        continue;
                    }
                    // Each area dictionary is wrapped in AreaInfo and added one at a time. Entries
                    // that are not dictionaries are skipped.
                    AreaInfo info = new AreaInfo(data);
                    SingletonGameObjectBase<StageManager>.Instance.AddAreaInfo(info);
                }
                // The clear-count pass runs once after all areas are added and before stage clears
                // are loaded.
                SingletonGameObjectBase<StageManager>.Instance.achCollectAchieveClearCount();
                if(dicData.ContainsKey("stage_info")) {
                    ArrayList stageDatas = dicData["stage_info"] as ArrayList;
                    if(stageDatas == null) {
                        Debug.LogError("ReceiveInformStagesData StageInfo Dic to ArrayList Can't Casting");
                        // A stage_info of the wrong type aborts the method. The stage_event
                        // processing, mission init and listener refresh below are then skipped
                        // too.
                        return;
                    }

                    for(int i = 0; i < stageDatas.Count; i++) {
                        Dictionary<string, object> data = stageDatas[i] as Dictionary<string, object>;
                        if(data == null) {
                            continue;
                        }
                        var info = new StageInfo(data);
                        info.SetStageClear(1); // 클리어 된 경우들만 날라오는 프로토콜 stageInfo[] 이므로 무조건적으로 클리어 값을 1(clear) 을 셋팅해준다
                        SingletonGameObjectBase<StageManager>.Instance.AddStageClearInfo(info);
                    }
                }

                if (dicData.ContainsKey("stage_event")) {
                    // Events are cleared first only when the key is present, so the new list
                    // replaces the old one. If stage_event is not a list, the event list is left
                    // empty.
                    SingletonGameObjectBase<StageManager>.Instance.ClearStageEventInfo();

                    ArrayList stageEventDatas = dicData["stage_event"] as ArrayList;
                    if(stageEventDatas != null) {
                        for(int i=0; i<stageEventDatas.Count;i++) {
                            Dictionary<string, object> data = stageEventDatas[i] as Dictionary<string, object>;
                            if( data == null) {
                                continue;
                            }
                            SingletonGameObjectBase<StageManager>.Instance.AddStageEventInfo(new StageEvent(data));
                        }
                    }
                }

                // Missions are initialised and the stage listener refreshed only after areas,
                // clears and events are all loaded.
                SingletonGameObjectBase<StageMissionManager>.Instance.InitMyMission();
                SingletonGameObjectBase<StageManager>.Instance._Listener.Refresh();
            }
        }
    }
    /// <summary>
    /// Claims the reward in slot rewardSlot of area areaCode for the current hero. These values
    /// travel as clear_area_code and area_reward.
    /// </summary>
    public void RequestRewardStageAchieve(int areaCode, int rewardSlot, System.Action<bool> afterEvent = null) {
        ProtocolData request = new ProtocolData(true);
        request.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        request.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        request.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        request.AddData("clear_area_code", areaCode);
        request.AddData("area_reward", rewardSlot);

        int id = NetworkManager.instance.SendRequest(
            (int)Character.RewardStageAchieve, request, true);
        SetProcessAfterEvent(id, afterEvent);
    }
    /// <summary>
    /// Applies a claimed area reward. The reply names the area by area_code, and only an area
    /// already loaded by ReceiveInformStagesData can be updated.
    /// </summary>
    void ReceiveRewardStageAchieve(Dictionary<string, object> receivedData) {

        if (receivedData.ContainsKey(ProtocolKey.DataField)) {
            Dictionary<string, object> dicData = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            if (dicData == null) {
                return;
            }
            if (dicData.ContainsKey("area_code")) {
                int areaCode = Convert.ToInt32(dicData["area_code"]);
                AreaInfo info = SingletonGameObjectBase<StageManager>.Instance.GetAreaInfo(areaCode);
                if(info == null) {
                    // An unknown area code is ignored without logging.
                    return;
                }
                // The whole data dictionary is passed in, and the same AreaInfo then goes to the
                // mission manager so chapter rewards reflect the update.
                info.AreaRewardUpdate(dicData);
                SingletonGameObjectBase<StageMissionManager>.Instance.UpdateChapterReward(info);
            }
        }
    }
    #endregion

    #region statue
    public void RequestInformStatue(System.Action<bool> afterEvent = null) {
        // Builds a plain dictionary from key/value pairs and sends it without the third
        // SendRequest argument used by the ProtocolData requests. The hero sequence is read
        // through _Hero._Info, so a hero object must already exist.
        Dictionary<string, object> dataToSend =
            ProtocolBase.Dic(
                ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence
                , ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Sequence
                );
        // This command has no case in Process, so apart from the base handling only the registered
        // callback reacts to the reply.
        int id = NetworkManager.instance.SendRequest((int)Character.REQUEST_INFORM_STATUE, dataToSend);
        SetProcessAfterEvent(id, afterEvent);
    }

    /// <summary>
    /// 스테이터스 화면에 진입할 때 마다 보내는 프로토콜
    /// </summary>
    /// <param name="afterEvent"></param>
    public void RequestInformEnergy(System.Action<bool> afterEvent = null) {
        // Same payload shape as RequestInformStatue, sent under the energy command. _Hero must
        // already be created.
        Dictionary<string, object> dataToSend =
            ProtocolBase.Dic(
                ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence
                , ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Sequence
                );
        int id = NetworkManager.instance.SendRequest((int)Character.REQUEST_INFORM_ENERGY, dataToSend);
        SetProcessAfterEvent(id, afterEvent);
    }

    /// <summary>
    /// StatusMenu.StatusAbility.RecommendedGear
    /// </summary>
    /// <param name="afterEvent"></param>
    public void RequestInformRecommend(System.Action<bool> afterEvent = null) {
        // Only the user sequence is sent, and the reply has no case in Process.
        var dataToSend = new Dictionary<string, object> {
            { ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence },
        };
        int id = NetworkManager.instance.SendRequest((int) Character.REQUEST_INFORM_RECOMMEND, dataToSend);
        SetProcessAfterEvent(id, afterEvent);
    }
    #endregion

    #region rename
    /// <summary>
    /// Looks up another player by nickname. While the request is pending the loading indicator is
    /// shown.
    /// </summary>
    public void RequestSearchNick(string nickName, System.Action<bool> afterEvent = null) {

        ProtocolData request = new ProtocolData(true);
        request.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        request.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        // The key is sent in lower case.
        request.AddData("Nick".ToLower(), nickName);
        UILoadingIndicator.Show(0f);
        // Adding the hide handler to a null delegate yields a delegate holding only that handler.
        // The indicator is therefore hidden when the callback fires, whether or not the caller
        // passed one.
        afterEvent += HideLodingIndicator;
        int id = NetworkManager.instance.SendRequest(
            (int)Character.SearchNick, request, true);
        SetProcessAfterEvent(id, afterEvent);
    }
    /// <summary>
    /// 20004
    /// </summary>
    /// <param name="receivedData"></param>
    void ReceiveSearchNick(Dictionary<string, object> receivedData) {

        // All four fields must be present in the data field, or the indexer throws. If the data
        // field is missing or is not a dictionary, nothing is stored.
        if (receivedData.ContainsKey(ProtocolKey.DataField)) {
            Dictionary<string, object> dicData = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;

            if (dicData != null) {
                int userSeq = Convert.ToInt32(dicData[ProtocolKey.UserSeq]);
                int charSeq = Convert.ToInt32(dicData[ProtocolKey.CharacterSeq]);
                int charCode = Convert.ToInt32(dicData["character_code"]);
                string charName = Convert.ToString(dicData["character_name"]);
                // The found player is stored as a SearchNickInfo for the UI to read.
                SingletonBase<OtherPlayerManager>.Instance.SetSearchNickInfo(
                    new OtherPlayerManager.SearchNickInfo(userSeq, charSeq, charCode, charName)
                    );
            }
        }
    }
    #endregion

    #region createCharacter
    /// <summary>
    /// Creates a character of class classCode named nickName. The reply handler adds it to the
    /// roster and moves into the game.
    /// </summary>
    public void RequestCreateCharacter(int classCode, string nickName, System.Action<bool> afterEvent = null) {

        ProtocolData request = new ProtocolData(true);

        request.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        request.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        request.AddData("character_code", classCode);
        request.AddData("character_name", nickName);

        int id = NetworkManager.instance.SendRequest(
            (int)Character.CreateCharacter, request, true);
        // Here the indicator is shown after the send rather than before it. The hide handler is
        // still attached before the callback is registered.
        UILoadingIndicator.Show(0f);
        afterEvent += HideLodingIndicator;
        SetProcessAfterEvent(id, afterEvent);
    }
	/// <summary>
	/// 캐릭터 생성 후 20001
	/// </summary>
	/// <param name="receivedData"></param>
	void ReceiveCreateCharacter(Dictionary<string, object> receivedData) {
        if (receivedData.ContainsKey(ProtocolKey.DataField)) {
            SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_FTE("FirstCharactercreatoin");
            Dictionary<string, object> dicData = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            if (dicData != null) {
                // The default instance is only a placeholder. All the work below sits inside the
                // char_data branch, so a reply without char_data adds no character.
                Constants.LobbyCharacterInfo createdLobbyCharacter = new Constants.LobbyCharacterInfo();
                if (dicData.ContainsKey("char_data")) {
                    Dictionary<string, object> charData = dicData["char_data"] as Dictionary<string, object>;
                    if (charData == null) {
                        Debug.LogError("Found Not CharaterData I need Data");
                        return;
                    }
                    // Unlike the roster reply, char_data here is a single dictionary for the new
                    // character.
                    int tempForSeq = Convert.ToInt32(charData[ProtocolKey.CharacterSeq]);
                    int[] tempForLevels = GameUtil.Level.GetLevels(charData);
                    createdLobbyCharacter = new Constants.LobbyCharacterInfo(
                        Convert.ToInt32(charData[ProtocolKey.CharacterSeq])
                        , Convert.ToInt32(charData["character_code"])
                        , Convert.ToString(charData["character_name"])
                        , tempForLevels
                        , new List<int>());
                    // For a new character the rune unlock string sits inside char_data, whereas
                    // the roster reply carries it on the top-level data field.
                    if (charData.ContainsKey("rune_inven_unlocked")) {
                        SingletonBase<RuneManager>.Instance.SetRunePageUnLocked(Convert.ToString(charData["rune_inven_unlocked"]));
                    }

                    // char_item here is a flat list of item dictionaries for the one new
                    // character, not the per-character nested list of ReceiveInformCharacters.
                    if (dicData.ContainsKey("char_item")) {
                        ArrayList charItems = dicData["char_item"] as ArrayList;
                        if (charItems == null) {
                            Debug.LogError("Found Not CharaterItem I need Item");
                            // A char_item that is not a list aborts before the character is added
                            // to the roster or any scene change starts.
                            return;
                        }

                        for (int i = 0; i < charItems.Count; i++) {
                            Dictionary<string, object> item = charItems[i] as Dictionary<string, object>;
                            if(item == null) {
                                continue;
                            }

                            SingletonBase<ItemManager>.Instance.CreateAndAddItem(createdLobbyCharacter._Sequence, item, InventoryCategory.CharacterEquip);
                        }

                        // Equipment is refreshed only when char_item was present, after all of its
                        // items are added.
                        SingletonBase<ItemManager>.Instance.RefreshHeroEquipment(createdLobbyCharacter._Sequence);
                    }

                    // The character joins the roster only after its items are registered.
                    SingletonBase<LobbyCharacterManager>.Instance.AddLobbyCharacter(createdLobbyCharacter);

                    // Closes the name entry UI before the fade starts.
                    SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UICharacterNameCheck.GetDefaultName());
                    // With a tutorial pending, the fade starts the new character and then loads
                    // TutorialField if the first tutorial still exists, otherwise MyVillage.
                    // Without one, the else branch always loads MyVillage.
                    if (SingletonGameObjectBase<QuestManager>.Instance.IsExistTutorial()) {

                        // The sequence is copied into a local so the lambdas capture a plain int.
                        int createdCharacterSequence = createdLobbyCharacter._Sequence;
                        UIFade.Create(
                            new UIFade.UIFadeInfo(
                                0.5f, 0.7f, 0f, 0.3f, null, () => {
                                    SingletonGameObjectBase<CharacterSelector>.Instance.StartCharacter(createdCharacterSequence);
                                }, () => {
                                    if (SingletonGameObjectBase<QuestManager>.Instance.IsExistFirstTutorial()) {
                                        UICtnLoadingScene3.Create(SceneType.TutorialField);
                                    }
                                    else {
                                        UICtnLoadingScene3.Create(SceneType.MyVillage);
                                    }
                                }, null,new Color(0,0,0,0)), true).InOut();
                    }
                    else {

                        // This branch starts the character and always goes to MyVillage.
                        int createdCharacterSequence = createdLobbyCharacter._Sequence;
                        UIFade.Create(
                            new UIFade.UIFadeInfo(
                                0.5f, 0.7f, 0f, 0.3f, null, () => {
                                    SingletonGameObjectBase<CharacterSelector>.Instance.StartCharacter(createdCharacterSequence);
                                }, () => {
                                    UICtnLoadingScene3.Create(SceneType.MyVillage);
                                }, null, new Color(0, 0, 0, 0)), true).InOut();
                    }
                }
            }
        }
    }
    #endregion

    #region LevelUp
    /// <summary>
    /// Sends the new level and experience under the Level key through the shared helper.
    /// </summary>
    public void RequestChangeLevel(int level, int exp, System.Action<bool> afterEvent = null) {
        RequestChangePlayerLevel((int)Character.REQUEST_CHANGE_LEVEL, "Level", level, exp, afterEvent);
    }
    /// <summary>
    /// Same as RequestChangeLevel but under the ParagonLevel key and command.
    /// </summary>
    public void RequestChangeParagonLevel(int level, int exp, System.Action<bool> afterEvent = null) {
        RequestChangePlayerLevel((int)Character.REQUEST_CHANGE_PARAGON, "ParagonLevel", level, exp, afterEvent);
    }
    /// <summary>
    /// Sends the pair as a two-element list under the given key. For example, level 30 with exp
    /// 1200 sends "Level": [30, 1200] along with the user and hero sequences.
    /// </summary>
    protected void RequestChangePlayerLevel(int command, string key, int level, int exp, System.Action<bool> afterEvent = null) {
        var dataToSend = new Dictionary<string, object> {
            { ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence },
            { ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq },
        };

        var levels = new ArrayList();
        levels.Add(level);
        levels.Add(exp);

        dataToSend.Add(key, levels);

        int id = NetworkManager.instance.SendRequest(command, dataToSend);
        SetProcessAfterEvent(id, afterEvent);
    }

    /// <summary>
    /// 랭킹 퀘스트 강제보상에 대한 요청
    /// </summary>
    /// <param name="gem"></param>
    /// <param name="gold"></param>
    /// <param name="heroCoin"></param>
    /// <param name="powder"></param>
    /// <param name="afterEvent"></param>
    public void RequestChangeMoney(int gem, int gold, int heroCoin, int powder, System.Action<bool> afterEvent = null) {

        // The four amounts are packed by the base class helper into one value, sent under the
        // money key.
        var money = ProtocolBase.MakeMoneyPaket(gem, gold, heroCoin, powder);

        var dataToSend = new Dictionary<string, object> {
            { ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence },
            { ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq },
            { "money", money },
        };

        int id = NetworkManager.instance.SendRequest((int) Character.REQUEST_CHANGE_MONEY , dataToSend);
        SetProcessAfterEvent(id, afterEvent);
    }
    #endregion

    #region deleteCharacter
    /// <summary>
    /// Deletes the character charSeq. The loading indicator stays up until the callback runs.
    /// </summary>
    public void RequestDelCharacter(int charSeq, System.Action<bool> afterEvent = null) {
        ProtocolData request = new ProtocolData(true);
        request.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        request.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        request.AddData(ProtocolKey.CharacterSeq, charSeq);
        int id = NetworkManager.instance.SendRequest(
            (int)Character.DeleteCharacter, request, true);
        UILoadingIndicator.Show(0f);
        afterEvent += HideLodingIndicator;
        SetProcessAfterEvent(id, afterEvent);
    }
    /// <summary>
    /// Removes a character from the roster and refreshes the selector behind a fade.
    /// </summary>
    private void RecieveDelCharacter(Dictionary<string, object> receivedData) {

        // If the reply carries no character sequence, 0 is passed on to DelCharacter.
        int charSeq = 0;
        if (receivedData.ContainsKey(ProtocolKey.DataField)) {
            Dictionary<string, object> dataField = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            if (dataField.ContainsKey(ProtocolKey.CharacterSeq)) {
                charSeq = Convert.ToInt32(dataField[ProtocolKey.CharacterSeq]);
            }
        }
        SingletonBase<LobbyCharacterManager>.Instance.DelCharacter(charSeq);

        // The fade's first callback tells the selector whether any characters remain. Deleting the
        // only character gives a count of 0 and passes false.
        UIFade.Create(
            new UIFade.UIFadeInfo(
                0.5f, 0.7f, 0f, 0.3f, () => {
                    SingletonGameObjectBase<CharacterSelector>.Instance.SetCharacters(SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterCount() > 0);
                }, null, new Color(0, 0, 0, 0)), true).InOut();
    }
    #endregion

    #region login
    /// <summary>
    /// Logs in as character charSeq. The reply sets up the hero, inventories, skills, pets and
    /// guild state.
    /// </summary>
    public void RequestInformLoginCharacter(int charSeq, System.Action<bool> afterEvent = null) {
        ProtocolData request = new ProtocolData(true);
        request.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        request.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        request.AddData(ProtocolKey.CharacterSeq, charSeq);
        int id = NetworkManager.instance.SendRequest(
            (int)Character.InformLoginCharacter, request, true);

        SetProcessAfterEvent(id, afterEvent);
    }

    /// <summary>
    /// Main login parse. Most of the work needs char_data to be a dictionary. The skill, pet,
    /// instant-ticket and guild sections run on the top-level data field even when char_data is
    /// absent.
    /// </summary>
    private void ReceiveInformLoginCharacter(Dictionary<string, object> receivedData) {
        if (receivedData.ContainsKey(ProtocolKey.DataField)) {
            SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_FTE("EnterFirstCharacter");
            Dictionary<string, object> dicData = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;

            if(dicData == null) {
                return;
            }
            // heroSeq stays 0 when char_data is missing or not a dictionary. The skill and pet
            // setters below then receive 0.
            int heroSeq = 0;
            CharacterInfo info = new CharacterInfo();

            if (dicData.ContainsKey("char_data")) {
                Dictionary<string, object> charData = dicData["char_data"] as Dictionary<string, object>;

                if (charData != null) {
                    heroSeq = Convert.ToInt32(charData[ProtocolKey.CharacterSeq]);
                    // The hero sequence is stored first because later requests, such as stage
                    // data, read _HeroSeq.
                    SingletonGameObjectBase<CharacterManager>.Instance.SetHeroSeq(heroSeq);

                    int[] tempForLevels = GameUtil.Level.GetLevels(charData);
                    // Holds two experience values: index 0 from character_exp and index 1 from
                    // character_paragonexp. A missing key leaves 0, so a reply with only
                    // character_exp 500 gives [500, 0].
                    int[] tempForLevelsParagon = new int[2];
                    {
                        string[] tempForExpKeyData = { "character_exp", "character_paragonexp" };

                        for (int i = 0; i < tempForLevelsParagon.Length; i++) {
                            if (charData.ContainsKey(tempForExpKeyData[i])) {
                                tempForLevelsParagon[i] = Convert.ToInt32(charData[tempForExpKeyData[i]]);
                            }
                        }
                    }

                    // character_code, character_name and character_gs are required here. The last
                    // two constructor arguments are always 0.
                    info =
                         new CharacterInfo(heroSeq
                            , Convert.ToInt32(charData["character_code"])
                            , Convert.ToString(charData["character_name"]),
                            tempForLevels,
                            tempForLevelsParagon,
                            Convert.ToInt32(charData["character_gs"]), 0, 0);

                    // item_enchant_mileage is read without a ContainsKey check, so a reply without
                    // it throws here, before the hero is created.
                    SingletonBase<ItemManager>.Instance._ReinforceEquipController._mileage = Convert.ToInt32(charData["item_enchant_mileage"]);
                    int chargeStaminaCount = 0;
                    // The daily potion use count is passed on only when present. Otherwise the
                    // benefit info keeps its previous value.
                    if(charData.ContainsKey("stamina_potion_daily_use_count")) { 
                        chargeStaminaCount = Convert.ToInt32(charData["stamina_potion_daily_use_count"]);
                        SingletonGameObjectBase<VipBenefitInfo>.Instance.UpdateChargeStaminaCount(chargeStaminaCount);
                    }

                    // The hero must be created here, before the _Hero setters below, which
                    // dereference it.
                    SingletonGameObjectBase<CharacterManager>.Instance.CreateHero(info);

                    // 아이템 레벨 관련 들고오는 부분
                    SingletonBase<ItemManager>.Instance.ParseGoldData(charData);
                    // The gold buy count, gacha count and red ticket setters are each applied only
                    // when their key is present.
                    if(charData.ContainsKey("gold_buy_count")) {
                        SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetGoldBuyCount(Convert.ToInt32(charData["gold_buy_count"]));
                    }

                    if(charData.ContainsKey("gacha_count")) {
                        SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetGachaCount(Convert.ToInt32(charData["gacha_count"]));
                    }

                    if(charData.ContainsKey("red_ticket")) {
                        SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_redticket(Convert.ToInt32(charData["red_ticket"]));
                    }

                    // The two shop mileages are optional and update the purchase manager
                    // independently.
                    if(charData.ContainsKey("shop_equip_mileage")) {
                        SingletonBase<InGamePurchaseManager>.Instance.SetEquipMileage(Convert.ToInt32(charData["shop_equip_mileage"]));
                    }
                    if(charData.ContainsKey("shop_sumon_mileage")) {
                        SingletonBase<InGamePurchaseManager>.Instance.SetSumonMileage(Convert.ToInt32(charData["shop_sumon_mileage"]));
                    }

                    // 스태미나 충전시 올라가는 스태미너 패킷 초기화
                    {
                        // The data table value is returned as an object, cast to float and
                        // converted to int before it is stored as the stamina charge time.
                        float updateValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800401006, "value");
                        SingletonBase<GameInfo>.Instance._userInfo.SetStaminaChargeTime(Convert.ToInt32(updateValue));
                    }

                    #region inven
                    // Gets the new hero's inventory. If it is not a CharacterInventory, the cast
                    // gives null and all slot codes are skipped.
                    CharacterInventory inven = SingletonBase<ItemManager>.Instance.GetInventory(heroSeq) as CharacterInventory;
                    if (inven != null) {
                        // Each present key sets the open slot code of one category: Equip, Piece,
                        // Normal or Consumable. The equip key is spelled euqip_inven_value, as the
                        // payload uses it.
                        if (charData.ContainsKey("euqip_inven_value")) {
                            inven.GetInvenInfo(InventoryCategory.Equip).SetOpenSlotCode(Convert.ToInt32(charData["euqip_inven_value"]));
                        }

                        if (charData.ContainsKey("equip_piece_inven_value")) {
                            inven.GetInvenInfo(InventoryCategory.Piece).SetOpenSlotCode(Convert.ToInt32(charData["equip_piece_inven_value"]));
                        }

                        if (charData.ContainsKey("resource_inven_value")) {
                            inven.GetInvenInfo(InventoryCategory.Normal).SetOpenSlotCode(Convert.ToInt32(charData["resource_inven_value"]));
                        }

                        if (charData.ContainsKey("consumable_inven_value")) {
                            inven.GetInvenInfo(InventoryCategory.Consumable).SetOpenSlotCode(Convert.ToInt32(charData["consumable_inven_value"]));
                        }
                    }
                    #endregion

                    #region free revive count
                    // The free revive count is overwritten only when the reply carries it.
                    if (charData.ContainsKey("free_revival_count")) {
                        int freeReviveCount = Convert.ToInt32(charData["free_revival_count"]);
                        SingletonGameObjectBase<VipBenefitInfo>.Instance._FreeReviveCount = freeReviveCount;
                    }
                    #endregion

                    #region rune
                    if(charData.ContainsKey("rune_inven_unlocked")) {
                        SingletonBase<RuneManager>.Instance.SetRunePageUnLocked(Convert.ToString(charData["rune_inven_unlocked"]));
                    }
                    #endregion

                    #region createDate
                    // The creation date is kept as the raw string from the reply.
                    if(charData.ContainsKey("create_date")) {
                        SingletonBase<GameInfo>.Instance._userInfo._CreateDate = Convert.ToString(charData["create_date"]);
                    }
                    #endregion

                    #region InGameSupport,InGameSupportCount
                    // friend ai count
                    SingletonGameObjectBase<FriendManager>.Instance.AIInviteLeftCount = Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800700401, "value")) - Convert.ToInt32(charData["friend_ai_limit_count"]);
                    #endregion

                    #region character serial number
                    // The serial is stored only when present, as a string.
                    if(charData.ContainsKey("serial_character")) {
                        SingletonGameObjectBase<CharacterManager>.Instance.SetHeroSerial(Convert.ToString(charData["serial_character"]));
                    }
                    #endregion

                }
                // add skill ///////////////////////////
                if (dicData.ContainsKey("char_skill")) {
                    // The skill list is stored under heroSeq, which is 0 if char_data was missing.
                    ArrayList skillInfoes = dicData["char_skill"] as ArrayList;
                    if(skillInfoes != null) {
                        SingletonBase<CharacterSkillManager>.Instance.SetSkillList(heroSeq, skillInfoes);
                    }
                }

                if(dicData.ContainsKey("pet")) {
                    // Pet data is optional. Equips and stats are each handled only when their own
                    // key is present.
                    Dictionary<string, object> petDic = dicData["pet"] as Dictionary<string, object>;
                    if(petDic != null) {
                        if (petDic.ContainsKey("equips")) {
                            ArrayList equips = petDic["equips"] as ArrayList;

                            // 펫의 착용 퍼즐은 장착된 슬롯 순서로 리턴된다. 비어있는 슬롯은 null 도 쫓아오기 때문에 puzzleCodes 는 슬롯 순서로 퍼즐 코드들이 들어온다.
                            List<int> puzzleCodes = new List<int>();
                            // CreatePetInfoList fills puzzleCodes through the ref parameter while
                            // building the pet list. Both are then stored together for the hero.
                            List<PetInfo> petInfos = PetInfo.CreatePetInfoList(equips, ref puzzleCodes);
                            SingletonGameObjectBase<PetManager>.Instance.SetPetList(heroSeq, puzzleCodes, petInfos);
                        }

                        if(petDic.ContainsKey("stats")) {
                            Dictionary<string, object> stats = petDic["stats"] as Dictionary<string, object>;
                            if(stats != null) {
                                // Inside stats, the hp, mp, atk and def keys are all required, or
                                // the indexer throws.
                                int petStatHP = Convert.ToInt32(stats["hp"]);
                                int petStatMP = Convert.ToInt32(stats["mp"]);
                                int petStatPhysicalAttack = Convert.ToInt32(stats["atk"]);
                                int petStatPhysicalDefence = Convert.ToInt32(stats["def"]);

                                SingletonGameObjectBase<PetManager>.Instance.SetPetStatConversionValuse(heroSeq, petStatHP, petStatMP, petStatPhysicalAttack, petStatPhysicalDefence);
                            }
                        }
                    }
                }
                // Runs on the top-level data field whether or not char_data was present, and
                // dereferences _Hero. It therefore relies on CreateHero having run above.
                SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._InstantStageTicket.Setup(dicData);

                if (dicData.ContainsKey("guild")) {
                    var infoes = dicData["guild"] as Dictionary<string, object>;
                    // The same guild dictionary feeds both the guild info and the member info
                    // setters.
                    SingletonBase<GuildManager>.Instance._guildManagement.SetMyGuildInfo(infoes);
                    SingletonBase<GuildManager>.Instance._guildManagement.SetMyGuildUserInfo(infoes);
                }
            }
        }
        else {
            // Reached only when the reply has no data field. The log shows the hero sequence
            // currently stored, not the one requested.
            Debug.LogError(GetType().Name + " ReceiveInformLoginCharacter() : unexceptable character sequence " + SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        }
    }
    #endregion

    #region rename
    public void RequestRename(string rename, System.Action<bool> callback = null) {
        // A null or empty name is only logged. Nothing is sent and the callback is never
        // registered, so it never runs.
        if(string.IsNullOrEmpty(rename)) {
            Debug.LogError("rename is null or empty");
            return;
        }

        UILoadingIndicator.Show(0f);
        callback += HideLodingIndicator;

        Dictionary<string, object> dataToSend = new Dictionary<string, object>();
        dataToSend.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        dataToSend.Add(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        dataToSend.Add("Rename", rename);

        // The command comes from the Reforge enum, so this reply has no case in this class's
        // Process.
        int id = NetworkManager.instance.SendRequest((int)Reforge.Rename, dataToSend);
        SetProcessAfterEvent(id, callback);
    }
    #endregion

    #region recommendfriend
    /// <summary>
    /// Sends a recommendation for the player named otherName. It includes a fixed four-value Post
    /// list and a Text list of localized subtitle and body strings taken from the same localization
    /// key.
    /// </summary>
    public void RequestRecommendFriend(string otherName, System.Action<bool> afterEvent = null) {
        Dictionary<string, object> dataToSend = new Dictionary<string, object>();
        dataToSend.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        dataToSend.Add("OtherName", otherName);

        ArrayList postDataArray = new ArrayList();

        postDataArray.Add(1);
        postDataArray.Add(0);
        postDataArray.Add(10);
        postDataArray.Add(0);
        dataToSend.Add("Post", postDataArray);

        ArrayList desriptionData = new ArrayList();
        desriptionData.Add(LocalizationUtil.GetSubTitle(920910020));
        desriptionData.Add(LocalizationUtil.GetMent(920910020));

        dataToSend.Add("Text", desriptionData);

        int id = NetworkManager.instance.SendRequest((int)Character.REQUEST_RECOMMEND, dataToSend);
        SetProcessAfterEvent(id, afterEvent);
    }

    /// <summary>
    /// Sends the reward as a four-value Post list: item type, item code, amount, and 1 or 0 for
    /// isAccumulated. For example, type 2, code 100, amount 5, accumulated true gives [2, 100, 5,
    /// 1]. Title and body go in a two-value Text list.
    /// </summary>
    public void RequestRewardRecommend(string indemnity, string textTitle, string textMent, int itemType, int itemCode, int itemAmount, bool isAccumulated, System.Action<bool> afterEvent = null) {
        Dictionary<string, object> dataToSend = new Dictionary<string, object>();
        dataToSend.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        dataToSend.Add("Indemnity", indemnity);

        ArrayList rewardData = new ArrayList();

        rewardData.Add(itemType);
        rewardData.Add(itemCode);
        rewardData.Add(itemAmount);
        rewardData.Add(isAccumulated ? 1 : 0);
        dataToSend.Add("Post", rewardData);

        ArrayList desriptionData = new ArrayList();
        desriptionData.Add(textTitle);
        desriptionData.Add(textMent);
        dataToSend.Add("Text", desriptionData);

        UILoadingIndicator.Show(0f);
        afterEvent += HideLodingIndicator;


        int id = NetworkManager.instance.SendRequest((int)Character.REQUEST_REWARD_RECOMMEND, dataToSend);
        SetProcessAfterEvent(id, afterEvent);
    }

    /// <summary>
    /// Sends only the user sequence and keeps the loading indicator up until the callback runs.
    /// </summary>
    public void RequestCheckRecommend(System.Action<bool> afterEvent = null) {
        Dictionary<string, object> dataToSend = new Dictionary<string, object>();
        dataToSend.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        UILoadingIndicator.Show(0f);
        afterEvent += HideLodingIndicator;


        int id = NetworkManager.instance.SendRequest((int)Character.REQUEST_CHECK_RECOMMEND, dataToSend);
        SetProcessAfterEvent(id, afterEvent);
    }
    #endregion

    #region representCharacter
    /// <summary>
    /// 20003 
    /// 대표 캐릭터 변경 처리
    /// </summary>
    /// <param name="afterEvent"></param>
    public void RequestRepresentCharacter(int charSeq, System.Action<bool> afterEvent = null) {

        ProtocolData request = new ProtocolData(true);
        request.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        request.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        request.AddData(ProtocolKey.CharacterSeq, charSeq);

        // The requested sequence is stashed on the user info because ReceiveRepresentCharacter
        // reads it from there rather than from the reply.
        SingletonBase<GameInfo>.Instance._userInfo._TempRequestRepresentCharSeq = charSeq;
        UILoadingIndicator.Show(0f);
        afterEvent += HideLodingIndicator;
        int id = NetworkManager.instance.SendRequest(
            (int)Character.RepresentCharacter, request, true);
        SetProcessAfterEvent(id, afterEvent);
    }
    void ReceiveRepresentCharacter(Dictionary<string, object> receivedData) {

        // Applies the stashed sequence without reading the reply, then refreshes the character
        // select screen so it shows the new representative.
        int charSeq = SingletonBase<GameInfo>.Instance._userInfo._TempRequestRepresentCharSeq;
        SingletonBase<GameInfo>.Instance._userInfo.SetRepresentCharSeq(charSeq);
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterSelect.GetDefaultName());
    }
    #endregion

    #region syncCharacter

    /// <summary>
    /// 캐릭터 정보를 다시 불러온다.
    /// 캐릭터 정보를 불러와 캐릭터에 셋 후 하위 UI 까지 갱신한다
    /// 현재 스태미너와 스태미너를 받을 수 있는 단위의 시간을 얻어온다
    /// </summary>
    /// <param name="afterEvent"></param>
	public void RequestSyncCharacterInfo(System.Action<bool> afterEvent = null) {

		// Asks for the current hero's stamina data. The reply goes to ReceiveSyncCharacterInfo.
		ProtocolData request = new ProtocolData(true);

		request.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		request.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		request.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		int id = NetworkManager.instance.SendRequest(
			(int)Character.SyncCharacter, request, true);
		SetProcessAfterEvent(id, afterEvent);
	}
	/// <summary>
	/// Hands the data field straight to the hero info's stamina parser. ReceiveDisplayData also
	/// reaches this method, with the stamina section placed in the data field.
	/// </summary>
	void ReceiveSyncCharacterInfo(Dictionary<string, object> receivedData) {
        if (receivedData.ContainsKey(ProtocolKey.DataField)) {
            Dictionary<string, object> dicData = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.RecvStaminaInfo(dicData);
        }
    }
    #endregion

    #region statue
    /// <summary>
    /// Asks for the best statue list for the current hero.
    /// </summary>
    public void RequestStatueBest(System.Action<bool> afterEvent = null) {

        ProtocolData request = new ProtocolData(true);

        request.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        request.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        request.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        int id = NetworkManager.instance.SendRequest(
            (int)Character.Best, request, true);

        SetProcessAfterEvent(id, afterEvent);
    }
    /// <summary>
    /// Passes the whole reply, not just its data field, to StatueManager. When ReceiveDisplayData
    /// routes here, that reply's data field has been replaced with the best section.
    /// </summary>
    void ReceiveStatueBest(Dictionary<string, object> receivedData) {
        SingletonBase<StatueManager>.Instance.SetStatueList(receivedData);
    }
    /// <summary>
    /// Asks for the ranking of class classCode, sent under the class key.
    /// </summary>
    public void RequestRanking(int classCode, System.Action<bool> afterEvent = null) {

        ProtocolData request = new ProtocolData(true);

        request.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        request.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        request.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        request.AddData("class", classCode);

        int id = NetworkManager.instance.SendRequest(
            (int)Character.Ranking, request, true);

        SetProcessAfterEvent(id, afterEvent);
    }
    /// <summary>
    /// The same reply feeds the player's own ranking first and then the full list.
    /// </summary>
    void ReceiveStatueRanking(Dictionary<string, object> receivedData) {
        SingletonBase<StatueManager>.Instance.SetMyRankingInfo(receivedData);
        SingletonBase<StatueManager>.Instance.SetRankingList(receivedData);
    }
    #endregion

    #region display data

    /// <summary>
    /// 프로토콜 : 20032
    /// 해당 프로토콜은 넣어준 데이터 이후의 변화 데이터가 있을때만 리턴한다.
    /// </summary>
    /// <param name="reqData"></param>
    /// <param name="afterEvent"></param>
    public void RequestDisplayData(ArrayList reqData, System.Action<bool> afterEvent = null) {
        // reqData is sent under the func key and lists what the server should report on.
        ProtocolData request = new ProtocolData(true);
        request.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        request.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        request.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        request.AddData("func", reqData);

        int id = NetworkManager.instance.SendRequest((int)Character.DisplayData, request, true);
        SetProcessAfterEvent(id, afterEvent);
    }

    /// <summary>
    /// 각 데이터 필드를 참조해서 해당 프로토콜을 재활용한다.
    /// </summary>
    /// <param name="receivedData"></param>
    void ReceiveDisplayData(Dictionary<string, object> receivedData) {
        // Splits one reply into sections and re-dispatches each to the handler of the command it
        // belongs to. The received dictionary is changed in place, so each section overwrites the
        // command and data fields of the previous one. After the method returns, the dictionary
        // holds the last section handled.
        if (!receivedData.ContainsKey(ProtocolKey.DataField)) {
            return;
        }

        Dictionary<string, object> dicData = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if ( dicData == null) {
            return;
        }

        // stamina
        if(dicData.ContainsKey("stamina")) {
            // For example, a reply with both stamina and best sections first runs Process with
            // SyncCharacter and the stamina dictionary, then with Best and the best dictionary.
            // Each re-dispatch runs base.Process again.
            receivedData[ProtocolKey.Command] = (int)Character.SyncCharacter;
            receivedData[ProtocolKey.DataField] = dicData["stamina"];
            ProtocolManager.Instance.characterProtocol.Process(receivedData);
        }

        // training
        if(dicData.ContainsKey("training")) {
            // Training, gacha, attendance, raid, post, time and schedule sections go through the
            // Process of their own protocol on ProtocolManager, in the order written here.
            receivedData[ProtocolKey.Command] = (int)Protocols.Quest.TrainingDisplay;
            receivedData[ProtocolKey.DataField] = dicData["training"];
            ProtocolManager.Instance.questProtocol.Process(receivedData);
        }

        // gacha
        if(dicData.ContainsKey("gacha")) {
            receivedData[ProtocolKey.Command] = (int)Shop.NORMAL_GACHA;
            receivedData[ProtocolKey.DataField] = dicData["gacha"];
            ProtocolManager.Instance.shopProtocol.Process(receivedData);
        }

        // best
        if(dicData.ContainsKey("best")) {
            receivedData[ProtocolKey.Command] = (int)Character.Best;
            receivedData[ProtocolKey.DataField] = dicData["best"];
            ProtocolManager.Instance.characterProtocol.Process(receivedData);
        }

        // attend
        if(dicData.ContainsKey("attend")) {
            receivedData[ProtocolKey.Command] = (int)Constants.Networks.Protocols.Event.Attend;
            receivedData[ProtocolKey.DataField] = dicData["attend"];
            ProtocolManager.Instance.eventProtocol.Process(receivedData);
        }

        // raid
        if(dicData.ContainsKey("raid")) {
            receivedData[ProtocolKey.Command] = (int)Mode.InformRaid;
            receivedData[ProtocolKey.DataField] = dicData["raid"];
            ProtocolManager.Instance.modeProtocol.Process(receivedData);
        }

        // post
        if(dicData.ContainsKey("post")) {
            receivedData[ProtocolKey.Command] = (int)Post.InformPostList;
            receivedData[ProtocolKey.DataField] = dicData["post"];
            ProtocolManager.Instance.postProtocol.Process(receivedData);
        }

        // time
        if(dicData.ContainsKey("time")) {
            receivedData[ProtocolKey.Command] = (int)Coupon.RequestInformServerTime;
            receivedData[ProtocolKey.DataField] = dicData["time"];
            ProtocolManager.Instance.couponProtocol.Process(receivedData);
        }

        // schedule
        if (dicData.ContainsKey("schedule")) {
            receivedData[ProtocolKey.Command] = (int)Mode.InformSchedule;
            receivedData[ProtocolKey.DataField] = dicData["schedule"];
            ProtocolManager.Instance.modeProtocol.Process(receivedData);
        }

        // quest
        if (dicData.ContainsKey("quest")) {
            // The quest section is not null-checked. The create and complate counts each default
            // to 0 and are summed, so create 2 with complate 1 sets a new-quest count of 3.
            var questData = dicData["quest"] as Dictionary<string, object>;
            int newNormalQuestCount = 0;
            if(questData.ContainsKey("create")) {
                newNormalQuestCount = Convert.ToInt32(questData["create"]);
            }
            int newDailtQuestCount = 0;
            if (questData.ContainsKey("complate")) {
                newDailtQuestCount = Convert.ToInt32(questData["complate"]);
            }
            SingletonGameObjectBase<QuestManager>.Instance.SetNewQuestCount(newNormalQuestCount + newDailtQuestCount);
        }

        // achieve
        if (dicData.ContainsKey("achieve")) {
            // A missing count leaves 0, which still resets the achievement reward count.
            var achieveData = dicData["achieve"] as Dictionary<string, object>;
            int achieveRewardCount = 0;
            if(achieveData.ContainsKey("count")) {
                achieveRewardCount = Convert.ToInt32(achieveData["count"]);
            }
            SingletonGameObjectBase<AchievementManager>.Instance.SetAchieveRewardCount(achieveRewardCount);
        }

        // daily missoin
        if (dicData.ContainsKey("daily_mission")) {
            // A missing count sets the daily mission reward count to 0.
            var dailyMissoinData = dicData["daily_mission"] as Dictionary<string, object>;
            int dailyMissoinRewardCount = 0;
            if(dailyMissoinData.ContainsKey("count")) {
                dailyMissoinRewardCount = Convert.ToInt32(dailyMissoinData["count"]);
            }
            SingletonGameObjectBase<AchievementManager>.Instance.SetDailyMissionRewardCount(dailyMissoinRewardCount);
        }

        // guild
        if (dicData.ContainsKey("guild")) {
            var guildData = dicData["guild"] as Dictionary<string, object>;
            // Only the guild section is null-checked. The new offer count is applied only when
            // present.
            if(guildData != null && guildData.ContainsKey("new_offer")) {
                int guildNewOfferCount = Convert.ToInt32(guildData["new_offer"]);
                SingletonBase<GuildManager>.Instance._guildManagement.SetNewOffer(guildNewOfferCount);
            }
        }

        // event
        if(dicData.ContainsKey("event")) {
            int eventCount = Convert.ToInt32(dicData["event"]);
            // The new-event flag is true when the count is exactly 1 or a box is available. A
            // count of 0 with an available box gives true, and a count of 2 without one gives
            // false.
            SingletonGameObjectBase<EventManager>.Instance._NewEvent = (eventCount == 1 || SingletonGameObjectBase<EventManager>.Instance.IsExistAvailableBox())? true : false;
        }

        // package
        if (dicData.ContainsKey("package")) {
            int packageCount = Convert.ToInt32(dicData["package"]);
            // The new-package flag is true only for a count of exactly 1.
            SingletonGameObjectBase<EventManager>.Instance._NewPackage = (packageCount == 1)? true : false;
        }
    }
    #endregion

    #region stamina charge
    /// <summary>
    /// 20033
    /// </summary>
    /// <param name="afterEvent"></param>
    public void RequestStaminaCharge(System.Action<bool> afterEvent = null) {

        // Asks to charge stamina for the current hero. The reply carries the new gem total and
        // stamina state.
        ProtocolData request = new ProtocolData(true);
        request.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        request.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        request.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        int id = NetworkManager.instance.SendRequest(
            (int)Character.StaminaCharge, request, true);
        SetProcessAfterEvent(id, afterEvent);
    }
    void ReceiveStaminaCharge(Dictionary<string, object> receivedData) {

        if (receivedData.ContainsKey(ProtocolKey.DataField)) {
            SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_Retention("BuyStamina");
            Dictionary<string, object> dicData = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            if (dicData == null) {
                return;
            }

            // refresh gem
            if (dicData.ContainsKey("cash")) {
                // The gem balance is replaced only when cash is present.
                int refreshGem = Convert.ToInt32(dicData["cash"]);
                SingletonBase<GameInfo>.Instance._userInfo.SetGem(refreshGem);
            }

            // refresh stamina data
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.RecvStaminaInfo(dicData);
        }
    }
    #endregion
    /// <summary>
    /// 캐릭터 스텟 동기화
    /// </summary>
    /// <param name="afterEvent"></param>
    public void RequestCharStatSync(System.Action<bool> afterEvent = null) {
        // Asks for a stat sync of the current hero. This command has no case in Process.
        ProtocolData request = new ProtocolData(true);
        request.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        request.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        request.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        int id = NetworkManager.instance.SendRequest((int)Character.SyncCharStat, request, true);
        SetProcessAfterEvent(id, afterEvent);
    }

	/// <summary>
	/// 게임 퇴장
	/// </summary>
	/// <param name="afterEvent"> 요청 완료 후 실행될 이벤트 </param>
	public void RequestCharacterLogout(System.Action<bool> afterEvent= null) {

		// Logs the current hero out. This command has no case in Process, so only the base
		// handling and the callback follow.
		ProtocolData request = new ProtocolData(true);
		request.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		request.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		request.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		int id = NetworkManager.instance.SendRequest(
			(int)Character.LogoutCharacter, request, true);
		SetProcessAfterEvent(id, afterEvent);
	}
    #endregion
}
