/*
 * Drives a stage map from loading to its clear or fail result, building on MapControllerBase's
 * hooks. Awake picks a stage code. Asset loading registers zone and elite-monster assets, and
 * monster data setup caches table rows. Init registers the controller as a stage commander and
 * sets the state to Play, while InitSpawnGroup gathers the SpawnGroupController components under
 * the "SpawnObject_Stage" child into _SpawnObjectGroupList, which event broadcasting, teardown and
 * the wake-up step all share. On clear, a coroutine guarded by _StageState runs the ending:
 * rewards, UI teardown, slow motion, a configurable wait and the clear screens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using OBTARIX;

/// <summary>
/// Lets Unity run this component's callbacks in the editor as well as in play mode.
/// </summary>
[ExecuteInEditMode]
public class StageController : MapControllerBase
{
    /// <summary>
    /// Child transform named SpawnObject_Stage, found by InitSpawnGroup; stays null when the map
    /// has no such child.
    /// </summary>
    Transform _StageSpawnGroup = null;

    /// <summary>
    /// Spawn groups under _StageSpawnGroup; null until InitSpawnGroup finds them, and every method
    /// that walks it returns early while it is null.
    /// </summary>
    SpawnGroupController[] _SpawnObjectGroupList = null;

    protected override void _Awake()
    {
        // A stage code of 0 means none has been chosen, so the map falls back to _TestStageCode; a
        // code already set is never overridden and a test code of 0 is ignored.
        if (StageManager.Instance._CurrentStageCode == 0 && _TestStageCode != 0)
        {
            StageManager.Instance.SetStageCode(_TestStageCode);
        }
    }

    protected override void AwakeAssetBundle()
    {
        base.AwakeAssetBundle();

        // These four area codes get four extra static zone assets; the area code is fetched again
        // for each comparison.
        if (StageManager.Instance.GetCurrentAreaCode() == 600100003 ||
            StageManager.Instance.GetCurrentAreaCode() == 600100010 ||
            StageManager.Instance.GetCurrentAreaCode() == 600200003 ||
            StageManager.Instance.GetCurrentAreaCode() == 600200010)
        {
            Assets.Instance.AddStaticStageZoneAsset(563500);
            Assets.Instance.AddStaticStageZoneAsset(563501);
            Assets.Instance.AddStaticStageZoneAsset(563600);
            Assets.Instance.AddStaticStageZoneAsset(200810);
        }

        // Hard mode adds one more zone asset on top of any added above.
        if (StageManager.Instance._IsHardMode)
        {
            Assets.Instance.AddStaticStageZoneAsset(567602);
        }

        if (FieldPlayManager.Instance._eliteSpawnManager != null)
        {
            // The elite manager is initialised for the current stage before its spawn list is
            // read, so the list matches this stage; each non-null entry's monster code is then
            // prepared as a static asset and null entries are skipped.
            FieldPlayManager.Instance._eliteSpawnManager.Init(StageManager.Instance._CurrentStageCode);

            List<EliteMonsterSpawnManager.SpawnMonsterInfo> spawnInfoList = FieldPlayManager.Instance._eliteSpawnManager._SpawnMonsterInfoList;

            for (int index = 0; index < spawnInfoList.Count; index++)
            {
                if (spawnInfoList[index] != null)
                {
                    PrepareStaticMonsterAssetInfo(spawnInfoList[index]._code);
                }
            }
        }
    }

    public override void SetStageMonsterData(int stageCode)
    {
        base.SetStageMonsterData(stageCode);

        // monster minmax correct
        int dataRowCode_Monster = 800110000;
        // Reads column "value" of row 800110003 (800110000 + 3) and stores it as a float
        // correction for monster attack min/max.
        FieldPlayManager.Instance._MonAtkMinMaxCorrect = (float)DataTable.Instance.GetData(dataRowCode_Monster + 3, "value");

        // Marks these rows for caching after the base monster data is set.
        DataTable.Instance.SetCacheRow(800100101);
        DataTable.Instance.SetCacheRow(800100102);
        DataTable.Instance.SetCacheRow(800100103);

        DataTable.Instance.SetCacheRow(800100001);

        DataTable.Instance.SetCacheRow(800193001);
        DataTable.Instance.SetCacheRow(800193002);

        DataTable.Instance.SetCacheRow(800192001);
        DataTable.Instance.SetCacheRow(800192008);

        DataTable.Instance.SetCacheRow(800402001);
    }

    protected override void Init()
    {
        // Registers with StageCommandController before any other setup.
        StageCommandController.Instance.AddStageCommander(this);

        // In test mode the data tables, sound and field sub-managers are set up here, ahead of
        // base.Init.
        if (_isTestMode)
        {
            DataTable.Instance.LoadDataTables();
            SoundManager.Instance.Init();
            FieldPlayManager.Instance.CreateSubManager();
        }

        base.Init();

        // init escort npc direction
        InitEscortNpcDirection();

        // The state becomes Play only after base and escort NPC setup; SpawnGroupWakeUp returns
        // early once it is Play.
        _StageState = Constants.StageState.Play;
    }

    protected override void InitSpawnGroup()
    {
        base.InitSpawnGroup();

        // FindChild searches this transform's children by name; without such a child the stage has
        // no spawn groups and the list stays null.
        this._StageSpawnGroup = this.transform.FindChild("SpawnObject_Stage");

        if (this._StageSpawnGroup == null)
        {
            return;
        }

        // Collects the active SpawnGroupController components on the child and its descendants,
        // subclasses such as ZoneBlockGateSpawnGroupController included.
        this._SpawnObjectGroupList = this._StageSpawnGroup.gameObject.GetComponentsInChildren<SpawnGroupController>();

        if (this._SpawnObjectGroupList == null)
        {
            return;
        }

        for (int index = 0; index < this._SpawnObjectGroupList.Length; index++)
        {
            // Each group is initialised with a null argument before the wake-up step.
            this._SpawnObjectGroupList[index].Init(null);
        }

        //idle 제거 Refactoring - 언제스폰할지 몰라서 몬스터 대기줄서기는 한다, 대신 줄안에서 기다린다.
        SpawnGroupWakeUp();
    }

    void InitEscortNpcDirection()
    {
        // Every Direction_NpcActionBase under this map, at any depth, gets its Init call.
        Direction_NpcActionBase[] action_base = transform.GetComponentsInChildren<Direction_NpcActionBase>();

        for (int index = 0; index < action_base.Length; index++)
        {
            action_base[index].Init();
        }
    }

    protected override void StageEventActionExecute(Constants.StageEventState type)
    {
        base.StageEventActionExecute(type);

        if (this._SpawnObjectGroupList == null)
        {
            return;
        }

        ObjectBase actor = null;

        for (int index_group = 0; index_group < this._SpawnObjectGroupList.Length; index_group++)
        {
            for (int index_object = 0; index_object < this._SpawnObjectGroupList[index_group]._SpawnObjectList.Length; index_object++)
            {
                // Slots whose spawn has not finished are skipped, so unspawned monsters never
                // receive the event.
                if (this._SpawnObjectGroupList[index_group]._SpawnObjectList[index_object]._IsSpawnComplete == false)
                {
                    continue;
                }

                actor = this._SpawnObjectGroupList[index_group]._SpawnObjectList[index_object]._ObjectRoot;

                // Objects being destroyed or dead are also skipped; e.g. a monster already in
                // ActorDie when StageClear fires gets nothing.
                if (actor != null &&
                    actor._StateMachine._CurrentKey != Constants.ObjectState.StageObjectDestroy &&
                    actor._StateMachine._CurrentKey != Constants.ObjectState.ActorDie)
                {
                    actor.StageEventAction(type);
                }
            }
        }
    }

    protected override void SendStageCompleteEvent()
    {
        base.SendStageCompleteEvent();

        // The quest manager is messaged only when it has a StageCommand event registered.
        if (QuestManager.Instance.IsExistEvent(CommonEventType.StageCommand))
        {
            QuestManager.Instance.OnMessage(this, new StageCommandBase(StageCommandType.StageComplete));
        }
    }

    protected override void StageComplete()
    {
        // Unity's overloaded == makes this true once the component has been destroyed, so a late
        // call does nothing.
        if(this == null)
            return;

        // Play state becomes eCOMPLETE before the base completion runs, whereas StageFail calls
        // its base first.
        FieldPlayManager.Instance.ChangeStagePlayState(eFieldPlayState.eCOMPLETE);

        base.StageComplete();
    }

    protected override void StageFail()
    {
        if (this == null)
            return;

        // After the base failure handling, mission updates stop, the play state becomes eFAIL and
        // the fail popup opens.
        base.StageFail();

        StageMissionManager.Instance.ClearUpdater();
        FieldPlayManager.Instance.ChangeStagePlayState(eFieldPlayState.eFAIL);
        StageManager.Instance.ShowStageFailPopup();
    }

    protected override IEnumerator StageCompleteProccess()
    {
        // After one frame end, the Complete check stops a second run of this coroutine here, so
        // the clear sequence runs once.
        yield return new WaitForEndOfFrame();

        if (this._StageState == Constants.StageState.Complete)
        {
            yield break;
        }
        
        this._StageState = Constants.StageState.Complete;

        // Sends StageClear to the live spawned objects while they still exist, before
        // ClearAllActor removes them.
        StageEventActionExecute(Constants.StageEventState.StageClear);

        // achievement clear pass
        int StageCode = FieldPlayManager.Instance._StagePlayingInfo._stageCode;
        // A clear counts as party play when the stage manager says so or when the stage was
        // started with any remote start type.
        bool isPartyPlay = StageManager.Instance._IsPartyPlay;

        if (FieldPlayManager.Instance._StagePlayingInfo._StartRemoteType != Constants.StagePlayingInfo.StartRemoteType.None)
            isPartyPlay = true;

        AchievementManager.Instance.UpdateAchieveInfoStageClear(StageCode, isPartyPlay);

        // Empties the spawn wait line and removes the stage blessing before all actors are
        // cleared.
        ObjectManager.Instance._ObjSpawnController.ClearSpawnWaitLine();
        BlessManager.Instance.DelStageBless();

        ClearAllActor();

        Actor heroActor = CharacterManager.Instance._Hero._ActorRoot;

        // If the hero is dead in the player die state, any revive popup is closed and the hero is
        // revived.
        if (heroActor._StateMachine._CurrentKey.CompareTo(Constants.ObjectState.ActorDie) == 0)
        {
            UserPlayerDieState dieState = heroActor._StateMachine._CurrentState as UserPlayerDieState;

            if (dieState != null)
            {
                if (UIControlManager.Instance.IsExistUIContainer(UIRevivePopup.GetDefaultName())) UIControlManager.Instance.GetUIContainerBase(UIRevivePopup.GetDefaultName()).Close();
                dieState.EnterRevive();
            }
        }

        {
            // remove ui
            GameInfo.Instance._autoPlayType = AutoPlayType.None; // 오작동 방지
            // Removes the in-play buttons and clear timer after autoplay is switched off.
            UIControlManager.Instance.DestroyUIContainer(UIBtnPause.GetDefaultName());
            UIControlManager.Instance.DestroyUIContainer(UIBtnAutoBattle.GetDefaultName());
            UIControlManager.Instance.DestroyUIContainer(UIBtnFieldMission.GetDefaultName());
            UIControlManager.Instance.DestroyUIContainer(UIClearTime.GetDefaultName());

            if (UIControlManager.Instance.IsExistUIContainer(UIRevivePopup.GetDefaultName()))
            {
                UIControlManager.Instance.DestroyUIContainer(UIRevivePopup.GetDefaultName());
            }

            FieldPlayManager.Instance._FieldMissionManager.StageClear();
            
            // Blocks all input from here on.
            InputController.Instance.SetAllowedInput(AllowInputType.None);
            
            // WaitForSeconds uses scaled time, so 0.3 s at a time scale of 0.2 lasts about 1.5 s
            // of real time, with pitch at 0.75 meanwhile; both are restored before the next 1.0 s
            // wait.
            Time.timeScale = 0.2f;
            SoundManager.Instance.SetPitch(0.75f);
            yield return new WaitForSeconds(0.3f);
            SoundManager.Instance.SetPitch(1.0f);
            Time.timeScale = 1.0f;

            yield return new WaitForSeconds(1.0f);
        }

        float currentWaitTime = 0.0f;

        while (true)
        {
            // Waits _completeWaitTime seconds of summed frame time, e.g. 2.0 at 60 fps is about
            // 120 frames; a negative value never passes the check, so the coroutine stays in this
            // loop.
            if (this._completeWaitTime >= 0.0f && currentWaitTime >= this._completeWaitTime)
            {
                break;
            }

            currentWaitTime += Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }
        
        // From here the move controller, HUD and play UI are removed and the achievement view
        // shown and refreshed.
        InputController.Instance.DestroyMoveController();

        UIControlManager.Instance.VisibleHud(false);

        UIContainerBase stageAchieve = UIControlManager.Instance.GetUIContainerBase(UIStageAchieve.GetDefaultName());

        if (stageAchieve)
        {
            stageAchieve.IsVisible = true;
            stageAchieve.Refresh();
        }

        // ui
        UIControlManager.Instance.DestroyUIContainer(UIPlayerStateBar.GetDefaultName());
        UIControlManager.Instance.DestroyUIContainer(UISkillBar.GetDefaultName());
        UIControlManager.Instance.DestroyUIContainer(UIPotionSlot.GetDefaultName());
        ChatManager.Instance.DestroyUI();

        if (UIControlManager.Instance.IsExistUIContainer(UIOtherPlayerCharactersInfo.GetDefaultName()))
        {
            UIControlManager.Instance.GetUIContainerBase(UIOtherPlayerCharactersInfo.GetDefaultName()).Close();
        }

        // Stores the cleared stage code in MyVillageScene's static field.
        MyVillageScene._RedirectStageCode = StageCode;

        // Experience is added before the clear time is recorded and the server request sent.
        CalculateStageExp();

        FieldPlayManager.Instance._StagePlayingInfo.SetClearTime();
        
        UIControlManager.Instance.DestroyUIContainer(UIStageAchieve.GetDefaultName());

        // The server records the clear and answers its reward, which the result screen shows.
        FieldPlayManager.Instance.RequestClearedStageInfo(null);

        // The callback shows the result UI, stops mission updates, switches the camera to win
        // pose, plays the clear BGM and, in a fake party, puts the dummy member in win pose.
        UIStageClear.Create(() =>
                            {
                                if (StageReplayManager.Instance.IsAutoPlay == true)
                                {
                                    StageReplayManager.Instance.SetVisibleAutoPlayingUI(true);
                                }

                                UIStageClearResult.Create(2.3f);
                                StageMissionManager.Instance.ClearUpdater();
                                CameraManager.Instance._mainCamera.ChangeMode(Constants.CameraModeState.WinPose);
                                SoundManager.Instance.PlayBGM(454112, 4.0f, false);

                                // 더미 파티원 승리 모션
                                if (FieldPlayManager.Instance._IsFakeParty)
                                {
                                    FieldPlayManager.Instance._FakePartyHero._ActorRoot.ChangeState(Constants.ObjectState.ActorWinpose, true);
                                }
                            });

        // Two seconds later the hero's HP bar is refreshed, after null checks on the hero and its
        // actor.
        yield return new WaitForSeconds(2.0f);

        if (CharacterManager.Instance._Hero != null &&
            CharacterManager.Instance._Hero._ActorRoot != null)
        {
            CharacterManager.Instance._Hero._ActorRoot.RefreshHpBar();
        }
    }

    protected void CalculateStageExp()
    {
        // Clear experience comes from the stage drop info and goes to the paragon level when the
        // playing info marks the run as paragon, otherwise to the normal level.
        int currentSectionClearExp = ItemDropManager.Instance._StageDropInfo.GetClearExp();

        CharacterManager.Instance._Hero.AddDelayUpdateExp(currentSectionClearExp,
            FieldPlayManager.Instance._StagePlayingInfo._IsParagon ? LevelType.Paragon : LevelType.Normal, true);
    }

    /// <summary>
    /// Destroys the object in every spawn slot that has a root, whether or not its spawn finished,
    /// unlike StageEventActionExecute.
    /// </summary>
    public void DestroySpawnObjects()
    {
        if (this._SpawnObjectGroupList == null)
        {
            return;
        }

        ObjectBase actor = null;

        for (int index_object = 0; index_object < this._SpawnObjectGroupList.Length; index_object++)
        {
            for (int index_spawn = 0; index_spawn < this._SpawnObjectGroupList[index_object]._SpawnObjectList.Length; index_spawn++)
            {
                actor = this._SpawnObjectGroupList[index_object]._SpawnObjectList[index_spawn]._ObjectRoot;

                if (actor != null)
                {
                    ObjectManager.Instance.DestroyObject(actor._UniqueCode);
                }
            }
        }
    }

    //idle 제거 Refactoring - 언제스폰할지 몰라서 몬스터 대기줄서기는 한다, 대신 줄안에서 기다린다.
    void SpawnGroupWakeUp()
    {
        //이미 플레이상태에 들어갔으면 지나감
        if (this._StageState == Constants.StageState.Play)
            return;

        if (this._SpawnObjectGroupList == null)
        {
            return;
        }

        // Sets up wake-up conditions for each spawn group; reached only while the state is not yet
        // Play.
        for (int SpawnGroupIndex = 0; SpawnGroupIndex < this._SpawnObjectGroupList.Length; SpawnGroupIndex++)
        {
            this._SpawnObjectGroupList[SpawnGroupIndex].InitWakeUpQualification();
        }
    }
}
