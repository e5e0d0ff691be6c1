/*
 * Loads and tears down a daily dungeon whose bundles, level, zone prefab and music are all read
 * from `ModeDailyDungeonManager.TableData`, so that data must be set before InitSteps runs. The
 * steps go in order: the Empty level, then two dungeon bundles, then the dungeon level plus its
 * zone bundle. After that come several asset groups, channel and chat connections, music and
 * input, and finally the dungeon's Init and Ready states. Each asynchronous call adds one to a
 * step's `_CompleteStep`, and its callback adds one to `_CurrentStep`. Leave releases field
 * singletons but keeps the dungeon manager, unloads bundle 5 and the dungeon assets, and forces a
 * garbage collection.
 */
using UnityEngine;
using OBTARIX;

public class ModeDailyDungeonScene : SceneStateBase
{
    public override void InitSteps()
    {
        // The callback plays the entry sound and starts the pet cool time at 1.0; its timing is
        // set by the loading screen.
        _uiCtnLoadingScene = UICtnLoadingScene3.Create(SceneType.ModeDailyDungeon, () =>
        {
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_enter);

            SingletonGameObjectBase<PetManager>.Instance.StartCoolTime(1.0f);
        });
        _stepController = new StepController();

        // Used by both step1 and step3. The Update action that sees the operation finish sets it
        // back to null, so its block runs once.
        AsyncOperation asyc = null;

        // 스텝1 : Empty
        Step step1 = new Step();
        step1.EnterAction = () =>
        {
            SingletonGameObjectBase<Assets>.Instance.DestroyAllManagedGameObjects();

            // Two completions are expected, matching the square and player unload callbacks that
            // start after Empty is loaded.
            step1._CompleteStep += 2;
            // Empty 씬 로드
            asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Empty");
        };
        step1.UpdateAction = () =>
        {
            // The sound, UI, square and player clears all wait until the Empty level is done
            // loading.
            if (asyc != null && asyc.isDone)
            {
                SingletonGameObjectBase<SoundManager>.Instance.Clear();
                SingletonGameObjectBase<Assets>.Instance.UnloadUIAssets();
                SingletonGameObjectBase<Assets>.Instance.UnloadSquareAssets(() => { step1._CurrentStep++; });
                SingletonGameObjectBase<Assets>.Instance.UnloadPlayerAssets(() => { step1._CurrentStep++; });

                asyc = null;
            }
        };
        _stepController.AddStep(step1);

        // 스텝2 : 에셋 번들 로드
        Step step2 = new Step();
        step2.EnterAction = () =>
        {
            // Both bundle loads are counted before either starts. If either callback ran
            // immediately, `_CurrentStep` would still not exceed `_CompleteStep`.
            step2._CompleteStep += 2;
            SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(
                SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.TableData.DungeonSceneKey, () =>
            {
                step2._CurrentStep++;
            });

            SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(
                SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.TableData.DungeonBackgroundKey, () =>
            {
                step2._CurrentStep++;
            });
        };
        step2.UpdateAction = () =>
        {
        };
        _stepController.AddStep(step2);

        //필드 로드
        Step step3 = new Step();
        step3.EnterAction = () =>
        {
            // One completion for the level load; a second is added later in the Update action for
            // the zone bundle.
            step3._CompleteStep++;
            // The level name comes from `TableData.DungeonSceneName`, so it must already be set
            // when this step enters.
            asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync(
                SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.TableData.DungeonSceneName);
        };
        step3.UpdateAction = () =>
        {
            if (asyc != null && asyc.isDone)
            {
                step3._CurrentStep++;
                asyc = null;

                // Bundle 5 is unloaded once the dungeon level is loaded; Leave unloads it again.
                SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(5, false); //던전 통합 AB

                // The zone slot is added in the same update that consumes the level slot. The step
                // then waits until the zone bundle callback runs, so the count goes 1 of 1, then 1
                // of 2, then 2 of 2.
                step3._CompleteStep++;
                // The zone key is the `prefab_key` value stored in DataTable for this dungeon's
                // code. It is registered as a static stage zone asset before its bundle is loaded.
                int zoneKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.TableData.DungeonCode, "prefab_key");
                SingletonGameObjectBase<Assets>.Instance.AddStaticStageZoneAsset(zoneKey);
                SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(
                    zoneKey,
                    () =>
                    {
                        step3._CurrentStep++;
                    });
            }
        };
        _stepController.AddStep(step3);

        //씬
        Step changeSceneStep = new Step();
        // All Prepare calls run synchronously before the five loads. The loads are counted one at
        // a time, so `_CompleteStep` rises by 5 on enter and each callback adds 1 to
        // `_CurrentStep`.
        changeSceneStep.EnterAction = () =>
        {
            // 던전 에셋 준비
            SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.PrepareAssetBundle();
            // 같은맵 에셋 준비
            SingletonGameObjectBase<Assets>.Instance.PrepareCommonStageAssets();
            // 몬스터, 펫 에셋 준비 - 같은맵 에셋, 던전핵심 에셋 사이
            SingletonGameObjectBase<Assets>.Instance.PrepareCommonActorAssets();

            // 공통 펫리소스1, 펫스킬연출 준비
            SingletonGameObjectBase<Assets>.Instance.PreparePetAssets();
            SingletonGameObjectBase<Assets>.Instance.PreparePetSkillAssets();

            changeSceneStep._CompleteStep++;
            SingletonGameObjectBase<Assets>.Instance.LoadDailyDungeonAssets(() =>
            {
                changeSceneStep._CurrentStep++;
            });
            changeSceneStep._CompleteStep++;
            SingletonGameObjectBase<Assets>.Instance.LoadStaticStageZoneAssets(() =>
            {
                changeSceneStep._CurrentStep++;
            });
            changeSceneStep._CompleteStep++;
            SingletonGameObjectBase<Assets>.Instance.LoadDynamicStageZoneAssets(() =>
            {
                changeSceneStep._CurrentStep++;
            });
            changeSceneStep._CompleteStep++;
            SingletonGameObjectBase<Assets>.Instance.LoadCommonAssets(() =>
            {
                changeSceneStep._CurrentStep++;
            });
            changeSceneStep._CompleteStep++;
            SingletonGameObjectBase<Assets>.Instance.LoadPetAssets(() =>
            {
                changeSceneStep._CurrentStep++;
            });
        };
        changeSceneStep.UpdateAction = () =>
        {
        };
        _stepController.AddStep(changeSceneStep);

        Step step6 = new Step();
        step6.EnterAction = () =>
        {
            // Channel and world chat are handled the same way. A URL is requested when not
            // connected, a join when connected but not joined, and nothing when already joined.
            SingletonGameObjectBase<InterectionObjectSelecter>.Instance.Clear();

            // 채널 입장 요청
            if (SingletonGameObjectBase<ChannelNetClient>.Instance._IsConnected == false)
            {
                ProtocolManager.Instance.channelUrlProtocol.RequestChannelUrl();
            }
            else
            {
                if (SingletonGameObjectBase<ChannelNetClient>.Instance._IsJoinedChannel == false)
                {
                    SingletonGameObjectBase<ChannelNetClient>.Instance.RequestJoinChannel();
                }
            }

            if (SingletonGameObjectBase<WorldChatNetClient>.Instance._IsConnected == false)
            {
                ProtocolManager.Instance.channelUrlProtocol.RequestWorldChatUrl();
            }
            else
            {
                if (SingletonGameObjectBase<WorldChatNetClient>.Instance._IsJoinedChannel == false)
                {
                    SingletonGameObjectBase<WorldChatNetClient>.Instance.RequestJoinChannel();
                }
            }
        };
        step6.UpdateAction = () =>
        {
        };
        _stepController.AddStep(step6);

        Step changeResourceStep = new Step();
        changeResourceStep.EnterAction = () =>
        {
            // All music is stopped before the dungeon's BGM from `TableData.DungeonSoundPathKey`
            // starts with 4.0 as the second argument.
            SingletonGameObjectBase<SoundManager>.Instance.StopAllBGM();
            SingletonGameObjectBase<SoundManager>.Instance.PlayBGM(
                SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.TableData.DungeonSoundPathKey, 4.0f);
            // The pet cool time is reset here and started again at the end of step7.
            SingletonGameObjectBase<PetManager>.Instance.ResetCoolTime();
            SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
        };
        changeResourceStep.UpdateAction = () =>
        {
        };
        _stepController.AddStep(changeResourceStep);

        Step step7 = new Step();
        step7.EnterAction = () =>
        {
            SingletonBase<ActorDamageCalculateValue>.Instance.Init();
            SingletonGameObjectBase<AsyncCreateManager>.Instance.DoNothing();
            SingletonGameObjectBase<FieldPlayManager>.Instance.AddCombo();

            Vector3 cameraPosition = Vector3.zero;
            Vector3 fromPosition = Vector3.zero;
            Vector3 fromDirection = Vector3.forward;
            float fadeValue = 0.001f;
            float screenHeightRate = 1.0f;
            var whether = GameUtil.IsInthePlaneStart(cameraPosition, fromPosition, fromDirection, fadeValue, screenHeightRate);

            // 오브젝트 초기화 검토 끝나면 진행 플레이 상태로 변경
            SingletonGameObjectBase<FieldPlayManager>.Instance.FieldLoadingComplete();

            // 던전 포탈 입장
            {
                // Two completions are expected. Init is requested before Ready, and each state
                // change's callback raises `_CurrentStep` once.
                step7._CompleteStep++;
                SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.ChangeState(
                    ModeDailyDungeonConstants.ModeDailyDungeonStateType.Init, () =>
                {
                    step7._CurrentStep++;
                });

                // 준비 상태 전환
                step7._CompleteStep++;
                SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.ChangeState(
                    ModeDailyDungeonConstants.ModeDailyDungeonStateType.Ready, () =>
                {
                    step7._CurrentStep++;
                });
            }

            // The pet cool time starts only after both state changes have been requested.
            SingletonGameObjectBase<PetManager>.Instance.StartCoolTime(1.0f);
        };
        step7.UpdateAction = () =>
        {
        };
        _stepController.AddStep(step7);

        _stepController.StartStep();
    }

    /// <summary>
    /// The channel is left first, then skills, pet cool time and auto play are stopped.
    /// </summary>
    public override void Leave()
    {
        // 채널 룸 요청
        SingletonGameObjectBase<ChannelNetClient>.Instance.RequestAllDeny();

        // 채널 나가기
        SingletonGameObjectBase<ChannelNetClient>.Instance.RequestLeaveChannel();

        SingletonBase<CharacterSkillManager>.Instance.RemoveNonHeroSkillAll();
        SingletonGameObjectBase<PetManager>.Instance.StopCoolTime();

        SingletonBase<GameInfo>.Instance.ToggleAutoPlay(AutoPlayType.None);

        SingletonGameObjectBase<StageCommandController>.ReleaseInstance();
        SingletonGameObjectBase<PrefabPoolManager>.ReleaseInstance();
        SingletonGameObjectBase<ItemDropManager>.ReleaseInstance();
        // ModeDailyDungeonManager is not released here; only its play info is reset, so the
        // instance and its TableData remain.
        SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.ResetPlayInfo();

        // TimeScale 복구
        Time.timeScale = 1.0f;

        // ArrangeData runs while FieldPlayManager still exists; FieldPlayManager is released a few
        // lines below, after AsyncCreateManager.
        SingletonGameObjectBase<FieldPlayManager>.Instance.ArrangeData();
        SingletonGameObjectBase<ObjectManager>.ReleaseInstance();
        SingletonGameObjectBase<EffectManager>.ReleaseInstance();
        SingletonGameObjectBase<ParticleManager>.ReleaseInstance();
        SingletonGameObjectBase<AsyncCreateManager>.ReleaseInstance();
        SingletonGameObjectBase<FieldPlayManager>.ReleaseInstance();
        SingletonGameObjectBase<UIControlManager>.Instance.Cleans();
        // The combat value display count goes back to 0 together with the UI cleanup.
        UICtnCombatValueBase._CurShowCount = 0;

        // Unused assets are unloaded after the singletons above have been released.
        SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();

        //던전 통합 AB 언로드
        SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(5, false);

        // The daily dungeon assets are unloaded after bundle 5. The garbage collection below runs
        // last, after every release and unload in this method.
        SingletonGameObjectBase<Assets>.Instance.UnloadDailyDungeonAssets();

        System.GC.Collect();
    }
}
