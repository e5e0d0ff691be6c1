/*
 * Holds the client-side state of one quest and reacts to quest events. Init builds it from a
 * QuestInformProtocol: the step, two QuestInteraction entries indexed by interaction type, three
 * CompleteCondition entries, and _EventCheckList, which groups each condition's container by the
 * event type its functor receives. OnMessage drives the steps: a give event at step 1 requests
 * acceptance and shows dialogue, a confirm event sets step 2, a complete event sets step 100, and
 * other event types reach the matching functors only at step 2. Update polls some condition types
 * each frame while in the Progress state, and SendInfo and RefreshQuestTask report progress to
 * QuestManager and the village menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RenewalQuest : MonoBehaviour
{
    public GameObject _ParentObject { get; set; }
    protected Constants.ProtectedIntVal _code = new Constants.ProtectedIntVal();
	public int _Code { get { return _code._Value; } protected set { _code._Value = value; } }
    protected Constants.ProtectedIntVal _step = new Constants.ProtectedIntVal();
    public int _Step { get { return _step._Value; } protected set { _step._Value = value; } }
    /// <summary>
    /// The state is not stored on its own; it reinterprets _Step as a QuestState, so every write to
    /// _Step (such as 2 or 100 in OnMessage) also changes what Update, Reset and CompleteProccess
    /// see.
    /// </summary>
    public QuestConstants.QuestState _CurrentQuestState { get { return (QuestConstants.QuestState)_Step; } }
    /// <summary>
    /// Used as an integer index into _QuestEvent; in this class it is set only by Init and
    /// IsConfirmProccess.
    /// </summary>
    public QuestConstants.QuestInteractionType _CurrentEvent { get; protected set; }
    /// <summary>
    /// Each of these two states records that an accept request has already been sent:
    /// _CurrentAcceptNpcState for quests with a Talking_Npc condition in SendInfo, and
    /// _CurrentAcceptState for the rest and for the give branch of OnMessage. Each is set to
    /// Progress before RequestQuestAccept is sent.
    /// </summary>
    public QuestConstants.QuestState _CurrentAcceptState { get; protected set; }
    public QuestConstants.QuestState _CurrentAcceptNpcState { get; protected set; }
    public QuestInteraction[] _QuestEvent { get; protected set; }
    public CompleteCondition[] _CompleteConditionList { get; protected set; }
    public QuestTableInfo _QuestTableInfo;
    /// <summary>
    /// Maps an event type to every condition container whose functor receives that type;
    /// OnMessage's default branch looks events up here and IsExistEventType tests its keys.
    /// </summary>
    public Dictionary<CommonEventType, List<CompleteContainer>> _EventCheckList = new Dictionary<CommonEventType, List<CompleteContainer>>();
    /// <summary>
    /// Created only in GiveProcess; RewardProcess checks it for null, while SendUpdateProtocol
    /// expects GiveProcess to have run first.
    /// </summary>
    protected TimedUpdater _sendUpdateProtocolTimer;
    /// <summary>
    /// Set by RewardProcess after the first payout; it blocks later payouts and makes
    /// SendUpdateProtocol do nothing.
    /// </summary>
    public bool _isReward;
    public bool _IsUpdate;

    /// <summary>
    /// Returns early and leaves every field as it was when the quest table has no row for the code.
    /// The protocol's _QuestRequireValueList must hold at least three values, one per condition
    /// slot.
    /// </summary>
    public void Init(QuestInformProtocol questInformProtocol)
    {
        if(!Constants.GenericTable<Constants.QuestColum>.HasCode(questInformProtocol._QuestCode, "NotFound QuestCode :" + questInformProtocol._QuestCode.ToString()))
            return;

        _CurrentAcceptState = QuestConstants.QuestState.None;
        _CurrentAcceptNpcState = QuestConstants.QuestState.None;
        _Code = questInformProtocol._QuestCode;
        _QuestTableInfo = new QuestTableInfo(_Code);

        _Step = questInformProtocol._QuestCondition;

        // Give and Progress both begin at the Give interaction, and Complete begins at Confirm.
        // Any other step only logs an error, and _CurrentEvent keeps its previous value, which is
        // the enum default on a fresh object.
        switch ((QuestConstants.QuestState)_Step)
        {
            case QuestConstants.QuestState.Give:
            case QuestConstants.QuestState.Progress:
                _CurrentEvent = QuestConstants.QuestInteractionType.Give;
                break;
            case QuestConstants.QuestState.Complete:
                _CurrentEvent = QuestConstants.QuestInteractionType.Confirm;
                break;
            default:
                Debug.LogError("Coudln't be found CurrentEventType from Step = " + _Step);
                break;
        }

        // Entry i is initialised as interaction type i, so indexing with _CurrentEvent expects its
        // integer value to be 0 or 1.
        _QuestEvent = new QuestInteraction[2];
        for (int i = 0; i < _QuestEvent.Length; ++i)
        {
            _QuestEvent[i] = new QuestInteraction();
            _QuestEvent[i].Init(_Code, (QuestConstants.QuestInteractionType)i);
        }


        // Clearing first stops a second Init from adding containers to lists left over from an
        // earlier call.
        _EventCheckList.Clear();
        _CompleteConditionList = new CompleteCondition[3];
        for (int i = 0; i < _CompleteConditionList.Length; ++i)
        {
            _CompleteConditionList[i] = new CompleteCondition();
            // The protocol list is 0-based while conditions are numbered from 1: list slot 0
            // becomes condition position 1, slot 2 becomes position 3.
            int valuePos = i + 1;
            int currentValue = questInformProtocol._QuestRequireValueList[i];
            _CompleteConditionList[i].Init(_Code, currentValue, valuePos);

            if(_Step == 100)
                _CompleteConditionList[i].CheckProgress();

            CompleteContainer complete = new CompleteContainer(_CompleteConditionList[i]);
            // Every container gets the same callback, so any condition update made by an
            // intercepted event makes QuestManager reload the whole quest list.
            complete._CompleteFunctor._UpdateFunc = () =>
            {
                SingletonGameObjectBase<QuestManager>.Instance.RequestQuestList();
            };
            // Conditions that share a receive event type share one list: two conditions listening
            // for the same type give one key holding two containers.
            if (_EventCheckList.ContainsKey(complete._CompleteFunctor._ReceiveEventType))
            {
                _EventCheckList[complete._CompleteFunctor._ReceiveEventType].Add(complete);
            }
            else
            {
                List<CompleteContainer> newList = new List<CompleteContainer>();
                newList.Add(complete);
                _EventCheckList.Add(complete._CompleteFunctor._ReceiveEventType, newList);
            }
        }
    }

    /// <summary>
    /// Zeroes progress and clears the completion flag of all three conditions, except in the
    /// Complete state, where finished conditions are kept as they are.
    /// </summary>
    void Reset()
    {
        if(_CurrentQuestState == QuestConstants.QuestState.Complete)
            return;

        for(int i = 0; i < _CompleteConditionList.Length; ++i)
        {
            _CompleteConditionList[i].SetCompleteCondition(false);
            _CompleteConditionList[i]._CurrentProgress = 0;
        }
    }

    /// <summary>
    /// Once IsConfirmProccess has switched the quest to the Confirm interaction, the server's step
    /// is ignored and the local one kept. Reset runs after the step update, so it sees the new
    /// state. The protocol's values then overwrite progress slot by slot, including when Reset kept
    /// the flags.
    /// </summary>
    public void UpdateQuest(QuestInformProtocol questInformProtocol)
    {
        if(_CurrentEvent != QuestConstants.QuestInteractionType.Confirm)
            _Step = questInformProtocol._QuestCondition;

        Reset();

        for(int i = 0; i < _CompleteConditionList.Length; ++i)
        {
            _CompleteConditionList[i]._CurrentProgress = questInformProtocol._QuestRequireValueList[i];
        }
    }

    public void ForceCompleteQuest()
    {
    }

    /// <summary>
    /// Timer callback set by GiveProcess for auto-give quests. It acts only while _IsUpdate is set
    /// and no reward has been paid, then clears the timer and the flag, so each raising of
    /// _IsUpdate is handled once.
    /// </summary>
    public void SendUpdateProtocol()
    {
        if (!_IsUpdate || _isReward == true)
            return;

        _sendUpdateProtocolTimer.Clear();
        _IsUpdate = false;
    }

    public void UpdateCondition(int condition)
    {
        // Writes the step directly, which also changes _CurrentQuestState.
        _Step = condition;
    }

    /// <summary>
    /// Polls conditions each frame. It stops when the hero's level is below the quest's need, when
    /// the state is not Progress, or when IsAbleParty reports remote party play in the field.
    /// Finished conditions are skipped, and only None, Talking_Npc and Stage_Clear types are
    /// checked here; other types advance through event interception in OnMessage.
    /// </summary>
    public void Update()
    {
        if(IsAbleQuestLevel()==false)
            return;

        if(_CurrentQuestState != QuestConstants.QuestState.Progress)
            return;

        if(IsAbleParty() == true)
            return;

        for (int i = 0; i < _CompleteConditionList.Length; ++i)
        {
            if (_CompleteConditionList[i]._IsCompleteCondition)
                continue;

            switch(_CompleteConditionList[i]._CompleteType)
            {
                case QuestConstants.QuestCompleteType.None:
                    NoneProccess(i);
                    break;
                case QuestConstants.QuestCompleteType.Talking_Npc:
                    // TalkNpc and StageClear each scan every condition of their own type. The
                    // current condition's first complete code only picks the NPC or stage, so one
                    // call may update another condition of the same type.
                    TalkNpc(_CompleteConditionList[i]._FirstCompleteCode);
                    break;
                case QuestConstants.QuestCompleteType.Stage_Clear:
                    StageClear(_CompleteConditionList[i]._FirstCompleteCode);
                    break;
            }
        }
    }

    public void Confirm()
    {
        // Sends the confirm through OnMessage, the same path an external ConfirmQuestEvent for
        // this code takes.
        ConfirmQuestEvent evt = new ConfirmQuestEvent(_Code);
        OnMessage(this, evt);
    }

    public void QuickMove()
    {
        StartCoroutine( QuickMoveProcess() );
    }

    /// <summary>
    /// Moves the player toward where the quest can be finished, chosen by the quest's complete
    /// scene. In the village the first matching branch is taken: Stage_Clear or Kill_Monster
    /// conditions open the world map, ranges of item, skill, pet and rune types open the matching
    /// content window, and everything else moves automatically to an NPC's building. In the field
    /// it opens the world map directly, and any other scene does nothing.
    /// </summary>
    System.Collections.IEnumerator QuickMoveProcess()
    {
        switch(_QuestTableInfo._CompleteScene)
        {
            case SceneType.MyVillage:
                // The indicator shown here is hidden after whichever village branch runs.
                UILoadingIndicator.Show();

                if(IsFindCompleteType(QuestConstants.QuestCompleteType.Stage_Clear) == true 
                    || IsFindCompleteType(QuestConstants.QuestCompleteType.Kill_Monster))
                {
                    SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuest.GetDefaultName());
                    // The callback runs once the world map has opened. It fetches the UIWorldmap
                    // container by name and casts it, and does nothing if the container is missing
                    // or of another type.
                    SingletonGameObjectBase<StageManager>.Instance.OpenWorldMap(_QuestTableInfo._DirectMoveCode, () => 
                    {
                        string uiName = UIWorldmap.GetDefaultName();
                        if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(uiName) == true)
                        {
                            UIWorldmap worldmap = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(uiName) as UIWorldmap;
                            if(worldmap != null)
                                worldmap.EnterSingleStagePrepare();
                        }
                        
                    });
                }
                else if(IsExistCompleteType(QuestConstants.QuestCompleteType.Item_Extract_All, QuestConstants.QuestCompleteType.Item_Enchant) == true)
                {
                    // Each of these checks covers every enum member declared between the two named
                    // types, inclusive, through IsExistCompleteType.
                    SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuest.GetDefaultName());
                    SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.CharecterWindow);
                    yield return 0;
                }
                else if(IsExistCompleteType(QuestConstants.QuestCompleteType.Skill_Levelup, QuestConstants.QuestCompleteType.Skill_Evolve_All) == true)
                {
                    SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuest.GetDefaultName());
                    SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EquipSkill);
                    yield return 0;
                }
                else if(IsExistCompleteType(QuestConstants.QuestCompleteType.Pet_Levelup, QuestConstants.QuestCompleteType.Pet_Enchant_5) == true)
                {
                    SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuest.GetDefaultName());
                    SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PetWindow);
                    yield return 0;
                }
                else if(IsExistCompleteType(QuestConstants.QuestCompleteType.Rune_Compose_All, QuestConstants.QuestCompleteType.Rune_Compose_SSS) == true)
                {
                    SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuest.GetDefaultName());
                    SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ManageRune);
                    yield return 0;
                }
                else
                {
                    // Starts from the quest's direct-move code and is replaced by a fixed NPC code
                    // for dungeon, boss and PvP conditions. The chosen code is then read as a
                    // DataTable row for its building_code.
                    int npcCode = _QuestTableInfo._DirectMoveCode;

                    
                    if(IsFindCompleteType(QuestConstants.QuestCompleteType.Play_InfiniteBattel) == true
                            || IsFindCompleteType(QuestConstants.QuestCompleteType.Play_DailyDungeon) == true)
                    {
                        npcCode = 440020004;
                    }
                    else if(IsFindCompleteType(QuestConstants.QuestCompleteType.Play_BossRelay) == true 
                        || IsFindCompleteType(QuestConstants.QuestCompleteType.Play_BossRaid) == true)
                    {
                        npcCode = 440020002;
                    }
                    else if(IsFindCompleteType(QuestConstants.QuestCompleteType.Play_SyncPvP) == true 
                        || IsFindCompleteType(QuestConstants.QuestCompleteType.Play_AsyncPvP_1) == true
                        || IsFindCompleteType(QuestConstants.QuestCompleteType.Play_AsyncPvP_2 ) == true)
                    {
                        npcCode = 440020001;
                    }
                    else
                    {
                        yield return 0;
                    }

                    int buildingCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(npcCode, "building_code");
                    if(buildingCode <= 0)
                        yield return 0;

                    // Closes the world map, quest and daily mission windows before MoveInfo starts
                    // automatic movement to the building.
                    SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIWorldmap.GetDefaultName());		
                    SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuest.GetDefaultName());
                    SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIDailyMission.GetDefaultName());
                    SingletonBase<AutomaticMovingManager>.Instance.MoveInfo(buildingCode);
                }
                    
                
                UILoadingIndicator.Hide();
                yield return 0;
                break;
            case SceneType.Field:
                // The field path uses no loading indicator and opens the world map at the
                // direct-move code without a follow-up callback.
                SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuest.GetDefaultName());
                SingletonGameObjectBase<StageManager>.Instance.OpenWorldMap(_QuestTableInfo._DirectMoveCode);
                break;
        }
    }

    /// <summary>
    /// Returns true for events meant for or consumed by this quest, but also for miscast events,
    /// events for another quest code, and default-branch events stopped by its guards. It returns
    /// false only when a default-branch event passes the guards and has no entry in
    /// _EventCheckList.
    /// </summary>
    public bool OnMessage(System.Object senderObj, BaseEvent evt)
    {
        bool result = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.GiveQuestEvent:
                {
                    GiveQuestEvent takeEvent = evt as GiveQuestEvent;
                    if(takeEvent == null)
                    {
                        Debug.LogError("Quest Give Event Type miss Cast");
                        return true;
                    }

                    if(takeEvent._QuestCode != _Code)
                        return true;

                    // Giving happens only at step 1. If _CurrentAcceptState is already Progress,
                    // dialogue is shown directly. Otherwise the state is set before
                    // RequestQuestAccept, so a second give event sends no second request, and
                    // dialogue waits for a successful reply.
                    if(_Step == 1)
                    {
                        if(IsAbleQuestLevel() == false)
                        {
                            // A too-low level shows a confirm popup and still consumes the event.
                            UISystemFadeOutPopUp.Confirm(920803005);
                            return true;
                        }

                        if(_CurrentAcceptState == QuestConstants.QuestState.Progress)
                        {
                            GiveProcess();
                        }
                        else
                        {
                            _CurrentAcceptState = QuestConstants.QuestState.Progress;
                            SingletonGameObjectBase<QuestManager>.Instance.RequestQuestAccept(false, _Code, (isSuccess) => 
                            {
                                if(isSuccess == true)
                                {
                                    GiveProcess();
                                }
                            });
                        }
                    }

                    result = true;
                }
                
                break;
            case CommonEventType.ConfirmQuestEvent:
                {
                    ConfirmQuestEvent confirmEvent = evt as ConfirmQuestEvent;
                    if(confirmEvent == null)
                    {
                        Debug.LogError("reward Event Type miss Cast");
                        return true;
                    }

                    if(confirmEvent._QuestCode != _Code)
                        return true;

                    // IsConfirmProccess fails only at step 0; otherwise it switches _CurrentEvent
                    // to Confirm. The step then becomes 2, the only step at which the default
                    // branch forwards events to the condition functors, and SendInfo reports it.
                    if(IsConfirmProccess(_Code) == true)
                    {
                        _Step = 2;
						SendInfo();
                    }

                    // The quest UI is refreshed whether or not the confirm went through.
                    SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIQuest.GetDefaultName());

                    result = true;
                }
                break;
            case CommonEventType.CompleteQuestEvent:
                {
                    CompleteQuestEvent completeEvent = evt as CompleteQuestEvent;
                    if(completeEvent == null)
                    {
                        Debug.LogError("complete Event Type miss Cast");
                        return true;
                    }

                    if(completeEvent._QuestCode != _Code)
                        return true;

                    // The step is forced to 100 before CompleteProccess, which goes on only if the
                    // state now reads as Complete.
                    _Step = 100;
                    CompleteProccess();

                    SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIQuest.GetDefaultName());

                    result = true;
                }
                break;
            default:
                // Guards in order: remote party play in the field, too low a level, and any step
                // other than 2 each swallow the event by returning true.
                if(IsAbleParty() == true)
                    return true;

                if(IsAbleQuestLevel() == false)
                    return true;

                if (_Step != 2)
                    return true;

                if (_EventCheckList.ContainsKey(evt._commonEventType))
                {
                    var eventList = _EventCheckList[evt._commonEventType];
                    for(int i = 0; i < eventList.Count; ++i)
                    {
                        // Each functor receives the event and updates its own condition; the
                        // update callback set in Init then reloads the quest list.
                        eventList[i]._CompleteFunctor.InterceptEvent(evt);
                    }
                    result = true;
                }
                break;
        }

        return result;
    }

    /// <summary>
    /// True only when the quest's _PartyAble is 0, the current scene is Field, and the stage was
    /// started with a remote type other than None; Update and OnMessage's default branch then skip
    /// quest processing.
    /// </summary>
    public bool IsAbleParty()
    {
        if (_QuestTableInfo._PartyAble != 0)
            return false;

        if(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.Field)
            return false;

        if(SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._StartRemoteType ==	Constants.StagePlayingInfo.StartRemoteType.None)
            return false;

        return true;
    }
    /// <summary>
    /// Compares against the hero's Normal level even where rewards go to Paragon; a hero level
    /// equal to the need passes.
    /// </summary>
    public bool IsAbleQuestLevel()
    {
        if(_QuestTableInfo._NeedLevel > SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[(int)LevelType.Normal]._Value)
            return false;

        return true;
    }
    /// <summary>
    /// Finds the positions of begin and end in the field list from GetFields, then tests every enum
    /// member between them, inclusive, against the conditions. The IsStatic test skips the enum's
    /// instance value__ field. An unknown value logs an error and returns false, and if end comes
    /// before begin nothing is tested.
    /// </summary>
    bool IsExistCompleteType(QuestConstants.QuestCompleteType begin, QuestConstants.QuestCompleteType end)
    {
        List<System.Reflection.FieldInfo> fieldList = typeof(QuestConstants.QuestCompleteType).GetFields().ToList();

        int beginIndex = fieldList.FindIndex((x)=> { return x.IsStatic && (int)x.GetValue(null) == (int)begin; });
        int endIndex = fieldList.FindIndex((x) => { return x.IsStatic && (int)x.GetValue(null) == (int)end; });

        if(beginIndex == -1 || endIndex == -1)
        {
            Debug.LogError("Unknown QuestCompleteType!!!");
            return false;
        }

        for(int i = beginIndex; i <= endIndex; ++i)
        {
            if(IsFindCompleteType((QuestConstants.QuestCompleteType)fieldList[i].GetValue(null)))
                return true;
        }

        return false;
    }
    public bool IsExistEventType(CommonEventType type)
    {
        if(_EventCheckList == null)
            return false;

        if(_EventCheckList.ContainsKey(type))
            return true;

        return false;
    }

    /// <summary>
    /// Besides reporting that confirming is allowed at any step except 0, it has the side effect of
    /// switching _CurrentEvent to Confirm.
    /// </summary>
    bool IsConfirmProccess(int questSeq)
    {
        if(_Step == 0)
            return false;

        _CurrentEvent = QuestConstants.QuestInteractionType.Confirm;
        return true;
    }

    bool IsFindCompleteType(QuestConstants.QuestCompleteType type)
    {
        for(int i = 0; i < _CompleteConditionList.Length; ++i)
        {
            if(_CompleteConditionList[i]._CompleteType == type)
                return true;
        }

        return false;
    }

    /// <summary>
    /// A None condition completes on its first poll: progress is raised to the target if below it,
    /// so a target of 3 with progress 1 becomes 3, and the condition is marked complete.
    /// </summary>
    void NoneProccess(int index)
    {
        if(_CompleteConditionList[index]._CompleteType != QuestConstants.QuestCompleteType.None)
            return;

        if(_CompleteConditionList[index]._IsCompleteCondition)
            return;

        if(_CompleteConditionList[index]._CompleteValue > _CompleteConditionList[index]._CurrentProgress)
            _CompleteConditionList[index]._CurrentProgress = _CompleteConditionList[index]._CompleteValue;

        _CompleteConditionList[index].SetCompleteCondition(true);
    }

    /// <summary>
    /// The timer always runs for one second, but it gets SendUpdateProtocol as its callback only
    /// when _AutoGive converts to true. Every dialogue of the current interaction is queued, and
    /// the next one is requested even when the list is empty, unlike CompleteProccess and TalkNpc.
    /// </summary>
    public void GiveProcess()
    {
        if (System.Convert.ToBoolean(_QuestTableInfo._AutoGive))
        {
            _sendUpdateProtocolTimer = new TimedUpdater(1.0f, SendUpdateProtocol);
        }
        else
        {
            _sendUpdateProtocolTimer = new TimedUpdater(1.0f, null);
        }

        var questDialogueList = new List<QuestDialogue>();
        for (int i = 0; i < _QuestEvent[(int)_CurrentEvent]._Dialogues.Length; ++i)
        {
            questDialogueList.Add(_QuestEvent[(int)_CurrentEvent]._Dialogues[i]);
        }

        SingletonBase<QuestDialogueController>.Instance.AddDialogue(questDialogueList.ToArray());
        SingletonBase<QuestDialogueController>.Instance.TryShowNextDialogue();
    }

    /// <summary>
    /// Pays the reward once. Without data, reward values are loaded from the table for this quest
    /// code. Experience goes to Paragon when the stage is flagged paragon, else Normal, and is
    /// applied at once: added as delayed exp, applied, then level-up checked, in that order. Gold
    /// is set to current gold plus the reward, coin and gem are added, then the update flag and
    /// timer are cleared and _isReward is set.
    /// </summary>
    public void RewardProcess(CompleteRewardData data = null)
    {
        if(_isReward)
            return;

        var completeReward = data;
        if(completeReward == null)
        {
            completeReward = new CompleteRewardData();
            completeReward.Load(_Code);
        }

		int xp = completeReward._Xp;

        LevelType levelType = LevelType.Normal;
        if(SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._IsParagon)
            levelType = LevelType.Paragon;

		SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp(xp, levelType, true);
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyDelayDeltaExp(levelType);
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyLevelUp(levelType);

        SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_gold(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value + completeReward._Gold);
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddProperty_heroCoin(completeReward._Coin);
        SingletonBase<GameInfo>.Instance._userInfo.AddGem(completeReward._Gem);

        _IsUpdate = false;

        if (_sendUpdateProtocolTimer != null)
        {
            _sendUpdateProtocolTimer.Clear();
        }

        _isReward = true;
    }

    /// <summary>
    /// Shows the completion dialogue only when the state is Complete, the player is in the quest's
    /// complete scene, and ObjectManager finds the current interaction's NPC; an empty dialogue
    /// list shows nothing.
    /// </summary>
    void CompleteProccess()
    {
        if(_CurrentQuestState != QuestConstants.QuestState.Complete)
            return;

        if(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != _QuestTableInfo._CompleteScene)
            return;

        ObjectBase npc = SingletonGameObjectBase<ObjectManager>.Instance.FindObject(_QuestEvent[(int)_CurrentEvent]._NpcCode);
        if(npc == null)
            return;

        var questDialogueList = new List<QuestDialogue>();
        for (int i = 0; i < _QuestEvent[(int)_CurrentEvent]._Dialogues.Length; ++i)
        {
            questDialogueList.Add(_QuestEvent[(int)_CurrentEvent]._Dialogues[i]);
        }

        if(questDialogueList.Count > 0)
        {
            SingletonBase<QuestDialogueController>.Instance.AddDialogue(questDialogueList.ToArray());
            SingletonBase<QuestDialogueController>.Instance.TryShowNextDialogue();
        }
    }

    /// <summary>
    /// Counts one item event with the given code against Item_Extract_All conditions that are not
    /// yet complete. Progress never passes the target. A _CurrentEvent equal to the enum default
    /// ends the whole scan without calling afterAction.
    /// </summary>
    void ItemComposeCount(int code, System.Action afterAction = null)
    {
        for (int i = 0; i < _CompleteConditionList.Length; ++i)
        {
            if (_CompleteConditionList[i]._CompleteType != QuestConstants.QuestCompleteType.Item_Extract_All)
                continue;

            if(_CompleteConditionList[i]._IsCompleteCondition)
                continue;

            if (_CurrentEvent == default(QuestConstants.QuestInteractionType))
                return;

            // A first complete code of 0 matches any item code. For example, with a target of 3
            // and progress at 2, one more match sets progress to 3, and the condition is marked
            // complete once the server has accepted the quest.
            if (_CompleteConditionList[i]._FirstCompleteCode != 0 && _CompleteConditionList[i]._FirstCompleteCode != code)
                continue;

            if (_CompleteConditionList[i]._CompleteValue > _CompleteConditionList[i]._CurrentProgress)
                _CompleteConditionList[i]._CurrentProgress += 1;

            if (_CompleteConditionList[i]._CompleteValue <= _CompleteConditionList[i]._CurrentProgress)
            {
                // A for loop shares one variable i across all iterations, so the callback captures
                // a copy and marks the condition it was sent for.
                int index = i;
                SendInfo(
                (isSuccess) =>
                {
                    if(isSuccess == false)
                        return;

                    _CompleteConditionList[index].SetCompleteCondition(true);
                });
            }
        }

        if (afterAction != null)
            afterAction();
    }

    /// <summary>
    /// Sets Stage_Clear progress from the stage's recorded play count, capped at the target: with a
    /// target of 3, PlayCount 5 gives 3 and completes, while PlayCount 2 gives 2 and stays open.
    /// Outside the village, with the default interaction, with an uncleared stage or with no clear
    /// info, it returns without checking later conditions.
    /// </summary>
    void StageClear(int stageCode)
    {
        for(int i = 0; i < _CompleteConditionList.Length; ++i)
        {
            if(_CompleteConditionList[i]._CompleteType != QuestConstants.QuestCompleteType.Stage_Clear)
                continue;

            if(_CompleteConditionList[i]._IsCompleteCondition)
                continue;

            if(_CompleteConditionList[i]._FirstCompleteCode != stageCode)
                continue;

            if(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.MyVillage)
                return;

            if(_CurrentEvent == default(QuestConstants.QuestInteractionType))
                return;

            if(SingletonGameObjectBase<StageManager>.Instance.IsClearStage(stageCode) == false)
                return;

            var stageInfo = SingletonGameObjectBase<StageManager>.Instance.GetStageClearInfo(stageCode);
            if(stageInfo == null)
                return;
			
			int count = _CompleteConditionList[i]._CompleteValue;
            if (stageInfo.PlayCount >= count)
            {
                _CompleteConditionList[i]._CurrentProgress = count;
            }
            else
            {
                _CompleteConditionList[i]._CurrentProgress = stageInfo.PlayCount;
            }

            if(_CompleteConditionList[i]._CurrentProgress >= count)
            {
                _CompleteConditionList[i]._CurrentProgress = count;
                _CompleteConditionList[i].SetCompleteCondition(true);
            }

        }
    }

    /// <summary>
    /// Handles Talking_Npc conditions by finding the NPC object for code and showing the current
    /// interaction's dialogue. A condition that already has a target object ends the scan, so the
    /// dialogue is shown once per condition. The condition is completed only when there is dialogue
    /// to show.
    /// </summary>
    void TalkNpc(int code, System.Action afterAction = null)
    {
        for(int i = 0; i < _CompleteConditionList.Length; ++i)
        {
            if(_CompleteConditionList[i]._IsCompleteCondition)
                continue;

            if(_CompleteConditionList[i]._CompleteType != QuestConstants.QuestCompleteType.Talking_Npc)
                continue;

            if(_CompleteConditionList[i]._TargeObject != null)
                return;

            ObjectBase npc = SingletonGameObjectBase<ObjectManager>.Instance.FindObject(code);
            if(npc == null)
            {
                Debug.LogError("Not Found Npc Object");
                return;
            }

            if(_CompleteConditionList[i]._TargeObject == null)
            {	
                _CompleteConditionList[i]._TargeObject = npc;
            }
            else if(_CompleteConditionList[i]._TargeObject._ObjectCode == npc._ObjectCode)
            {
                return;
            }

            var questDialogueList = new List<QuestDialogue>();
            for (int m = 0; m < _QuestEvent[(int)_CurrentEvent]._Dialogues.Length; ++m)
            {
                questDialogueList.Add(_QuestEvent[(int)_CurrentEvent]._Dialogues[m]);
            }

            if(questDialogueList.Count > 0)
            {
                SingletonBase<QuestDialogueController>.Instance.AddDialogue(questDialogueList.ToArray());
                SingletonBase<QuestDialogueController>.Instance.TryShowNextDialogue();
                if(_CompleteConditionList[i]._CompleteValue != _CompleteConditionList[i]._CurrentProgress)
                {
                    _CompleteConditionList[i]._CurrentProgress = _CompleteConditionList[i]._CompleteValue;
                }

                if(_CompleteConditionList[i]._IsCompleteCondition == false)
                    _CompleteConditionList[i].SetCompleteCondition(true);
            }
        }
    }

    /// <summary>
    /// With a too-low level it returns without calling afterEvent. For Stage_Clear or Kill_Monster
    /// quests it only refreshes the village task UI and reports success at once. Otherwise the
    /// first call sends RequestQuestAccept with afterEvent as the reply callback, and later calls
    /// just refresh and report success. Talking_Npc quests track that first call in
    /// _CurrentAcceptNpcState and the rest in _CurrentAcceptState.
    /// </summary>
    public void SendInfo(System.Action<bool> afterEvent = null)
    {
        if(IsAbleQuestLevel() == false)
            return;

        if(IsFindCompleteType(QuestConstants.QuestCompleteType.Stage_Clear) == true
            || IsFindCompleteType(QuestConstants.QuestCompleteType.Kill_Monster))
        {
            RefreshQuestTask();
            if(afterEvent != null)
                afterEvent(true);
            return;
        }

        bool isSendTalkNpc = IsFindCompleteType(QuestConstants.QuestCompleteType.Talking_Npc);
        if(isSendTalkNpc)
        {
            if(_CurrentAcceptNpcState == QuestConstants.QuestState.Progress)
            {
                RefreshQuestTask();
                if(afterEvent != null)
                    afterEvent(true);
                return;
            }
            else
                _CurrentAcceptNpcState = QuestConstants.QuestState.Progress;
        }
        else
        {
            if(_CurrentAcceptState == QuestConstants.QuestState.Progress)
            {
                RefreshQuestTask();
                if(afterEvent != null)
                    afterEvent(true);
                return;
            }
            else
                _CurrentAcceptState = QuestConstants.QuestState.Progress;
        }

        SingletonGameObjectBase<QuestManager>.Instance.RequestQuestAccept(isSendTalkNpc, _Code, afterEvent);
    }

    protected void RefreshQuestTask()
    {
        // Does nothing unless the village menu container exists and is a UIVillageMenu; its task
        // panel is refreshed only if it has one.
        UIVillageMenu page = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIVillageMenu.GetDefaultName()) as UIVillageMenu;
        if (page != null)
        {
            page.RefreshNewQuestCount();
            if (page._uiTaskInfo != null)
            {
                page._uiTaskInfo.Refresh();
            }
        }
    }


}
