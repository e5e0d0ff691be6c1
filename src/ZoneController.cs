/*
 * Runs one zone of a stage. Init registers the zone with StageCommandController and sets up its
 * spawn groups and block triggers. Zone events are not applied at once: they are queued as stage
 * commands addressed by _UID, then come back through OnMessage, which calls WakeUp, ZoneComplete,
 * ZoneMissionComplete or ZoneMissionFail. Waking loads the dynamic map and zone assets, waits for
 * party members when in party play, then starts the qualification controllers and makes this the
 * current zone. Completion buffs the hero and escort NPCs and moves the stage on to the next zone,
 * and closing tears down spawned objects after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Constants;

[ExecuteInEditMode]
public class ZoneController : MonoBehaviour, IStageCommander
{
    #region Exprience knight part
    public int _ZoneExpIndex = 0;
    public int _EachExp = 0;
    #endregion

    /// <summary>
    /// Entries may be null; both loops in LoadSpawnGroupAssets skip null slots.
    /// </summary>
    public MapObjectController[] _MapObjectControllers = null;

    public MapControllerBase _StageController { get; protected set; }
    public bool _IsInit { get; protected set; }
    [HideInInspector]
    public int _UID;
    public bool _IsWakeUp { get; protected set; }
    public bool _IsZoneComplete { get; protected set; }
    /// <summary>
    /// Mission complete and mission fail share this one flag, so whichever result is handled first
    /// blocks the other result and any repeat of the same one.
    /// </summary>
    private bool _IsZoneMissionResult = false;
    public bool _IsZoneClose { get; protected set; }
    public bool _IsEnteredAllPlayer { get; protected set; }
    public SpawnGroupController[] _SpawnObjectGroupList { get; protected set; }

    #region Qualification controller
    private QualificationController _zoneCompleteQualificationController = null;
    #endregion

    #region Mission qualification info
    private QualificationController _MissionCompleteController = null;
    private QualificationController _MissionFailController = null;
    #endregion
    /// <summary>
    /// Remains -1 until Init runs, and is the value later passed to SetNextZone.
    /// </summary>
    private int _zoneIndex = -1;

    /// <summary>
    /// Must run before the other methods: DestroyObjects walks _SpawnObjectGroupList without a null
    /// check, and ZoneComplete uses _StageController.
    /// </summary>
    public void Init(MapControllerBase stageController, int zoneIndex)
    {
        SingletonGameObjectBase<StageCommandController>.Instance.AddStageCommander(this);
        _IsInit = true;
        _IsWakeUp = false;
        _IsZoneComplete = false;
        _IsZoneClose = false;
        _StageController = stageController;
        _zoneIndex = zoneIndex;
        _IsEnteredAllPlayer = false;
        InitSpawnGroup();
        InitBlockGates();
    }

    private void InitSpawnGroup()
    {
        // Unity's default GetComponentsInChildren includes this object and skips inactive
        // children, so spawn groups that are inactive at Init are never set up or cleaned up.
        _SpawnObjectGroupList = gameObject.GetComponentsInChildren<SpawnGroupController>();
        for (int i = 0; i < _SpawnObjectGroupList.Length; ++i)
        {
            _SpawnObjectGroupList[i].Init(this);
        }
    }

    /// <summary>
    /// Only queues a ZoneWakeUp command. The actual wake-up happens in WakeUp once OnMessage
    /// receives the command.
    /// </summary>
    public void WakeUpEvent()
    {
        if (_IsWakeUp)
            return;
        SingletonGameObjectBase<StageCommandController>.Instance.AddStageCommandWaitLine(_UID, StageCommandType.ZoneWakeUp);
    }

    public void WakeUp()
    {
        // Unity's overloaded equality makes this true when the GameObject has been destroyed but
        // the C# reference is still alive, for example when a queued command arrives late.
        if (this == null)
            return;

        // Set before the coroutine starts because both LoadSpawnGroupAssets and
        // StartSpawnGroupWakeUpQualification check it.
        _IsWakeUp = true;
        StartCoroutine(LoadSpawnGroupAssets());
    }

    /// <summary>
    /// Spawn groups get their wake-up qualifications first, and directions and the three
    /// qualification controllers come next. Only after all of that does FieldPlayManager see this
    /// zone as current.
    /// </summary>
    private void ZoneWakeUp()
    {    
        StartSpawnGroupWakeUpQualification();
        InitZoneDirection();
        InitZoneCompleteQualification();
        InitZoneMissionCompleteController();
        InitZoneMissionFailController();

        SingletonGameObjectBase<FieldPlayManager>.Instance.SetCurrentZoneController(this);
    }

    /// <summary>
    /// If the child exists but has no QualificationController, completion is requested at once. If
    /// the child does not exist, this method never requests completion.
    /// </summary>
    private void InitZoneCompleteQualification()
    {
        Transform completeQualificationTrans = transform.FindChild("ZoneCompleteQualification");
        if (completeQualificationTrans != null)
        {
            _zoneCompleteQualificationController = completeQualificationTrans.GetComponent<QualificationController>();
            if (_zoneCompleteQualificationController != null)
                _zoneCompleteQualificationController.Init(SendZoneCompleteEvent);
            else
                SendZoneCompleteEvent();
        }
    }

    /// <summary>
    /// Follows the same pattern as the zone-complete setup, with a mission-complete child and
    /// callback.
    /// </summary>
    private void InitZoneMissionCompleteController()
    {
        Transform missionQualificationTrans = transform.FindChild("MissionCompleteQualification");
        if (missionQualificationTrans != null)
        {
            _MissionCompleteController = missionQualificationTrans.GetComponent<QualificationController>();
            if (_MissionCompleteController != null)
                _MissionCompleteController.Init(SendZoneMissionCompleteEvent);
            else
                SendZoneMissionCompleteEvent();
        }
    }

    /// <summary>
    /// Follows the same pattern again, with a mission-fail child and callback.
    /// </summary>
    private void InitZoneMissionFailController()
    {
        Transform missionQualificationTrans = transform.FindChild("MissionFailQualification");
        if (missionQualificationTrans != null)
        {
            _MissionFailController = missionQualificationTrans.GetComponent<QualificationController>();
            if (_MissionFailController != null)
                _MissionFailController.Init(SendZoneMissionFailEvent);
            else
                SendZoneMissionFailEvent();
        }
    }

    private void InitZoneDirection()
    {
        Direction_ZoneBase[] zoneDirectionList = transform.GetComponentsInChildren<Direction_ZoneBase>();
        for (int i = 0; i < zoneDirectionList.Length; ++i)
        {
            zoneDirectionList[i].Init();
        }
    }

    private void InitBlockGates()
    {
        ZoneBlockTrigger[] triggers = transform.GetComponentsInChildren<ZoneBlockTrigger>();
        for (int i = 0; i < triggers.Length; i++)
        {
            triggers[i].Init(this);
        }
    }

    /// <summary>
    /// Searches the hierarchy again on every call and returns the first unused trigger in hierarchy
    /// order. Returns null when there are no triggers or all of them are used.
    /// </summary>
    public ZoneBlockTrigger GetNextBlockTrigger()
    {
        ZoneBlockTrigger[] triggers = transform.GetComponentsInChildren<ZoneBlockTrigger>();

        for (int i = 0; i < triggers.Length; i++)
        {
            if (triggers[i]._IsUsed == false)
                return triggers[i];
        }

        return null;
    }
    /// <summary>
    /// Matches on each trigger's GetHashCode, so the value passed in must come from calling
    /// GetHashCode on a trigger in this zone.
    /// </summary>
    public ZoneBlockTrigger GetBlockTrigger(int hashCode)
    {
        ZoneBlockTrigger[] triggers = transform.GetComponentsInChildren<ZoneBlockTrigger>();

        for (int i = 0; i < triggers.Length; i++)
        {
            if (triggers[i].GetHashCode() == hashCode)
                return triggers[i];
        }

        return null;
    }

    #region SpawnObject and Asset

    private void StartSpawnGroupWakeUpQualification()
    {
        if (_IsWakeUp == false)
            return;

        for (int i = 0; i < _SpawnObjectGroupList.Length; ++i)
        {
            _SpawnObjectGroupList[i].InitWakeUpQualification();
        }
    }

    private IEnumerator LoadSpawnGroupAssets()
    {
        if (_IsWakeUp == false)
            yield return null;

        // Unused assets are unloaded before this zone's dynamic assets are added and loaded.
        SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();

        if (_MapObjectControllers != null)
        {
            for (int i = 0; i < _MapObjectControllers.Length; ++i)
            {
                if (_MapObjectControllers[i] != null)
                {
                    _MapObjectControllers[i].AddDynamicMapObjectAssets();
                    // Waits one frame after each non-null controller, which spreads the asset
                    // registration over several frames.
                    yield return null;
                }
            }
        }        

        SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadDynamicMapObjectAssets(delegate ()
        {
            if (_MapObjectControllers != null)
            {
                for (int i = 0; i < _MapObjectControllers.Length; ++i)
                {
                    if (_MapObjectControllers[i] != null)
                    {
                        _MapObjectControllers[i].LoadAssetsConmplete();
                    }
                }
            }
        });

        SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadDynamicStageZoneAssets(delegate()
        {
            // The load callback can run after this zone has been destroyed, and Unity's null check
            // stops the wake-up in that case.
            if (this != null)
            {
                // Readiness is reported in both solo and party play. Only party play then waits
                // for the other players before waking.
                NetProxy.StageProxy.ReadyWakeUp();
                if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
                    StartCoroutine(WaitOtherPlayerReadyToMonsterGroupWakeUp());
                else
                    ZoneWakeUp();
            }
        }
        );
    }

    /// <summary>
    /// The loop waits one frame at a time until _ReadyWakeUp is true. The
    /// ready count is cleared after this zone wakes.
    /// </summary>
    IEnumerator WaitOtherPlayerReadyToMonsterGroupWakeUp()
    {
        // The loop also ends if party play stops during the wait, and the zone then wakes at once.
        while (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay && !SingletonGameObjectBase<PartyNetManager>.Instance._ReadyWakeUp)
        {
            yield return null;
        }

        ZoneWakeUp();
        SingletonGameObjectBase<PartyNetManager>.Instance.ClearReadyGroupWakeUpCount();
    }

    #endregion
    
    /// <summary>
    /// Example: a zone named Zone01 with no completion controller returns "Zone01=&gt;".
    /// </summary>
    public string GetCompleteQualificationInfo()
    {
        System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
        strBuilder.Append(name);
        strBuilder.Append("=>");
        if (_zoneCompleteQualificationController != null)
        {
            strBuilder.Append(_zoneCompleteQualificationController.GetQualificationInfos());
        }
        return strBuilder.ToString();
    }

    #region Wake up zone and complete event

    /// <summary>
    /// Only queues the command. The completion itself and the _IsZoneComplete flag are handled in
    /// ZoneComplete once the command comes back.
    /// </summary>
    private void SendZoneCompleteEvent()
    {
        if (_IsZoneComplete)
            return;
        SingletonGameObjectBase<StageCommandController>.Instance.AddStageCommandWaitLine(_UID, StageCommandType.ZoneComplete);
    }

    /// <summary>
    /// Checks the shared mission-result flag, so nothing is queued once either mission outcome has
    /// been recorded.
    /// </summary>
    private void SendZoneMissionCompleteEvent()
    {
        if (_IsZoneMissionResult == true)
            return;

        SingletonGameObjectBase<StageCommandController>.Instance.AddStageCommandWaitLine(_UID, StageCommandType.ZoneMissionComplete);
    }

    private void SendZoneMissionFailEvent()
    {
        if (_IsZoneMissionResult == true)
            return;

        SingletonGameObjectBase<StageCommandController>.Instance.AddStageCommandWaitLine(_UID, StageCommandType.ZoneMissionFail);
    }

    /// <summary>
    /// Called after a mission result has been recorded, so that neither qualification controller
    /// can report a second outcome.
    /// </summary>
    private void MissionDestroy()
    {
        if (_MissionCompleteController != null)
            _MissionCompleteController.QualificationDestroy();

        if (_MissionFailController != null)
            _MissionFailController.QualificationDestroy();
    }

    private void ZoneComplete()
    {
        if (this == null)
            return;

        if (_IsZoneComplete)
            return;

        // The flag is set before any side effects, so a repeated ZoneComplete command returns
        // early.
        _IsZoneComplete = true;
        
        StageEventActionExecute();

        // 차단문 ~ 
        ZoneBlockTrigger[] triggers = transform.GetComponentsInChildren<ZoneBlockTrigger>(true);
        for (int i = 0; i < triggers.Length; ++i)
        {
            if (triggers[i]._IsUsed == false)
                triggers[i].SetAlertTime(-1f);
        }
      


        // When the stage is already in the Complete state, navigation and buffs are skipped, but
        // SetNextZone below still runs.
        if (_StageController._StageState != Constants.StageState.Complete)
        {
            if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
            {
                if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ZoneGateNavigator != null)
                    SingletonGameObjectBase<CharacterManager>.Instance._Hero._ZoneGateNavigator.SetNextTarget();

                // The hero buff is only given in Local (stage) play type and never in a fake party.
                if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null && SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Local && SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty == false)
                {
                    TakeZoneClearBuff(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);
                    // 존 클리어 버프 사운드
                    SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(454556, 1f, false, OBTARIX.Audio.MagnifyType.None);
                }
            }
            // Runs even when there is no hero, since it sits outside the hero check.
            TakeZoneClearBuffNpc();
        }

        _StageController.SetNextZone(_zoneIndex);
    }

    public int GetZoneIndex()
    {
        return _zoneIndex;
    }

    private void ZoneMissionComplete()
    {
        if (this == null)
            return;
        if (_IsZoneMissionResult == true)
            return;

        // The result is stored in the stage playing info before the UI is updated, and the UI is
        // only told if the achievement container exists.
        SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._SubMissionClear = Constants.StagePlayingInfo.SubMissionState.Clear;

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIStageAchieve.GetDefaultName()))
        {
            UIStageAchieve resultStageUI = (SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIStageAchieve.GetDefaultName()) as UIStageAchieve);
            resultStageUI.SubMissionComplete();
        }
        // Set before MissionDestroy, so any callback triggered during the teardown finds the
        // result already recorded and returns.
        _IsZoneMissionResult = true;
        MissionDestroy();
    }

    private void ZoneMissionFail()
    {
        if (this == null)
            return;

        if (_IsZoneMissionResult == true)
            return;

        SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._SubMissionClear = Constants.StagePlayingInfo.SubMissionState.Fail;

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIStageAchieve.GetDefaultName()))
        {
            UIStageAchieve resultStageUI = (SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIStageAchieve.GetDefaultName()) as UIStageAchieve);
            resultStageUI.SubMissionFail();
        }
        _IsZoneMissionResult = true;
        MissionDestroy();
    }

    private void TakeZoneClearBuffNpc()
    {
        List<Actor> _actors = SingletonGameObjectBase<ObjectManager>.Instance.GetActorsList();
        // Only actors carrying the Npc flag that are also EscortNpc instances get the buff. They
        // receive code 101, while the hero gets code 100, and both read the same two table rows.
        for (int i = _actors.Count - 1; i >= 0; --i)
        {
            if (GameUtil.IsMarked((int)_actors[i]._ExistType, (int)ActorExistType.Npc))
            {
                EscortNpc npc = _actors[i] as EscortNpc;

                if (npc != null)
                {
                    BuffEventInfo bInfo = new BuffEventInfo(0);
                    bInfo._Owner = npc;
                    bInfo._BuffCode = 101;
                    bInfo._StatusCode = 370011303;
                    bInfo._BuffTickTime = 0.2f;
                    bInfo._BuffTotalTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800109013, "value");
                    bInfo._BuffValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800109014, "value");
                    BuffEvent buff = new BuffEvent(bInfo);
                    npc.TakeBuff(buff);
                    npc.ZoneClear();
                }
            }
        }
    }
    private void TakeZoneClearBuff(Player owner)
    {
        if (owner == null)
            return;

        // Despite its name, this value goes into _BuffValue. The tick time is fixed at 0.2
        // seconds.
        float interval = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800109014, "value");
        float totalTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800109013, "value");

        BuffEventInfo bInfo = new BuffEventInfo(0);
        bInfo._Owner = owner;
        bInfo._BuffCode = 100;
        bInfo._StatusCode = 370011303;
        bInfo._BuffTickTime = 0.2f;
        bInfo._BuffTotalTime = totalTime;
        bInfo._BuffValue = interval;
        BuffEvent buff = new BuffEvent(bInfo);
        // The buff is applied to the hero's actor root from CharacterManager rather than to owner.
        // The only caller passes that same object, so the two are the same here.
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.TakeBuff(buff);
        owner.ZoneClear();
    }

    /// <summary>
    /// Unlike the command path, this completes the zone directly once every block trigger has been
    /// used.
    /// </summary>
    private void ZoneCompleteFromParty()
    {
        StartCoroutine(WaitForOtherPlayerZoneComplete());
    }

    IEnumerator WaitForOtherPlayerZoneComplete()
    {
        ZoneBlockTrigger[] triggers = transform.GetComponentsInChildren<ZoneBlockTrigger>();
        int i = 0;
        // The index only advances past used triggers. Example: with three triggers and the second
        // one unused, the loop rechecks index 1 every 0.2 seconds until it is used.
        while (i < triggers.Length)
        {
            if (triggers[i]._IsUsed)
                ++i;
            else
                yield return new WaitForSeconds(0.2f);
        }

        ZoneComplete();
    }

    #endregion

    #region IStageCommander implements
    public int GetUID()
    {
        return _UID;
    }

    /// <summary>
    /// Reacts only to StageCommand events addressed to this _UID, and returns false in every case.
    /// </summary>
    public bool OnMessage(object sender, BaseEvent evt)
    {
        CommonEventType type = evt._commonEventType;

        switch (type)
        {
            case CommonEventType.StageCommand:
                 StageCommandEvent e = evt as StageCommandEvent;
                if (e != null && e._ToUID == _UID)
                {
                    switch (e._StageCommandType)
                    {
                        case StageCommandType.ZoneWakeUp: //process zone wake up
                            WakeUp();
                            break;
                        case StageCommandType.ZoneComplete: //process zone complete.
                            ZoneComplete();
                            break;
                        case StageCommandType.ZoneMissionComplete:
                            ZoneMissionComplete();
                            break;
                        case StageCommandType.ZoneMissionFail:
                            ZoneMissionFail();
                            break;
                    }
                }
                break;
            default:
                break;
        }

        return false;
    }
    #endregion

    public void DestroyObjects()
    {
        // If a mission controller exists and no result has been recorded, closing the zone counts
        // as a mission failure.
        if (_IsZoneMissionResult == false)
        {
            if (_MissionFailController != null || _MissionCompleteController != null)
                ZoneMissionFail();
        }
        

        ObjectBase _obj = null;

        for (int j = 0; j < _SpawnObjectGroupList.Length; j++)
        {
            for (int k = 0; k < _SpawnObjectGroupList[j]._SpawnObjectList.Length; k++)
            {
                if (_SpawnObjectGroupList[j]._SpawnObjectList[k]._IsSpawnComplete == false)
                {
                    // Objects that never finished spawning are removed through their spawn entry
                    // rather than through ObjectManager.
                    _SpawnObjectGroupList[j]._SpawnObjectList[k].DirectDestroySpawn();
                }
                else
                {
                    _obj = _SpawnObjectGroupList[j]._SpawnObjectList[k]._ObjectRoot;
                    if (_obj != null)
                    {
                        if (GameUtil.IsMarked((int)_obj._ObjectType, (int)ObjectType.Actor))
                        {
                            if (_obj.gameObject.activeInHierarchy)
                            {
                                // Active actors in the DefenseObject force group are left
                                // untouched. Other active actors are killed and left to their die
                                // state, with no DestroyObject call.
                                Constants.ForceGroupType fg = _obj._ForceGroup & Constants.ForceGroupType.DefenseObject;
                                if (fg != 0)
                                    continue;

                                _obj.SetHp(0);
                                if(_obj._CurrentStateKey != Constants.ObjectState.ActorDie)
                                    _obj.ChangeState(Constants.ObjectState.ActorDie);
                                continue;
                            }
                        }
                        else if (GameUtil.IsMarked((int)_obj._ObjectType, (int)ObjectType.StageObject))
                        {
                            // Inactive actors fall through to DestroyObject without a state
                            // change. Stage objects move to CommonEnd first and are then
                            // destroyed.
                            _obj.ChangeState(Constants.ObjectState.CommonEnd);
                        }
                        SingletonGameObjectBase<ObjectManager>.Instance.DestroyObject(_obj._UniqueCode);
                    }
                }
            }
        }
    }

    public void StageEventActionExecute()
    {
        // Returns without doing anything when Init has not yet collected the spawn groups.
        if (_SpawnObjectGroupList == null)
            return;

        ObjectBase _obj = null;

        for (int j = 0; j < _SpawnObjectGroupList.Length; j++)
        {
            for (int k = 0; k < _SpawnObjectGroupList[j]._SpawnObjectList.Length; k++)
            {
                if (_SpawnObjectGroupList[j]._SpawnObjectList[k]._IsSpawnComplete == false)
                    continue;
                else
                {
                    _obj = _SpawnObjectGroupList[j]._SpawnObjectList[k]._ObjectRoot;
                    if (_obj == null)
                        continue;
                    // Objects that are already being destroyed or dying do not receive the
                    // ZoneClear event.
                    if (_obj._StateMachine._CurrentKey != Constants.ObjectState.StageObjectDestroy && _obj._StateMachine._CurrentKey != Constants.ObjectState.ActorDie)
                        _obj.StageEventAction(Constants.StageEventState.ZoneClear);
                }
            }
        }
    }

    public bool IsComplete()
    {
        // Both flags are needed: the zone must be cleared and CheckEnterPlayers must have seen a
        // used block trigger.
        return _IsZoneComplete && _IsEnteredAllPlayer;
    }

    public void CheckEnterPlayers(ZoneBlockTrigger blockTrigger)
    {
        if (_StageController == null)
            return;

        if ( blockTrigger == null )
            return;

        // Only a used trigger marks all players as entered and asks the stage controller to
        // destroy this zone's completed objects.
        if(blockTrigger._IsUsed)
        {
            _IsEnteredAllPlayer = true;
            _StageController.DestroyCompleteZoneObjects(this);
        }
    }

    public void ZoneCloseEvent()
    {
        _IsZoneClose = true;
        // The flag is set at once, but DestroyObjects runs 0.8 seconds later, and in Unity the
        // coroutine stops if this object is disabled or destroyed first.
        StartCoroutine(DelayZoneClose());
    }

    IEnumerator DelayZoneClose()
    {
        yield return new WaitForSeconds(0.8f);
        DestroyObjects();
    }
}
