/*
 * Loads and tears down the boss relay mode by registering a chain of steps on a StepController and
 * starting it. The chain runs from the Empty level through asset bundle 11 and the BossRelay
 * level, then arena and pet assets, channel and chat connections, and finally the mode itself.
 * Steps with asynchronous work raise `_CompleteStep` once per call and raise `_CurrentStep` in
 * that call's callback, so the two counters match once every callback has run. Leave undoes the
 * scene's state, releases mode singletons, refreshes quests and unloads bundle 11.
 */
using UnityEngine;

public class ModeBossRelayScene : SceneStateBase
{
    public override void InitSteps()
    {
        // Set before the loading screen and the steps are created, so it already holds when the
        // first step runs.
        SingletonGameObjectBase<StageManager>.Instance.SetPartyPlayState(false);
        // The callback plays the entry sound and starts the pet cool time at 1.0. When it fires is
        // up to the loading screen, not the steps below.
        _uiCtnLoadingScene = UICtnLoadingScene3.Create(SceneType.ModeBossRelay, () =>
        {
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_enter);

            SingletonGameObjectBase<PetManager>.Instance.StartCoolTime(1.0f);
        });
        _stepController = new StepController();

        // Shared by the step1 and step3 closures. Each Enter action stores a level-load operation
        // here, and its Update action polls it. The Update action then sets it back to null so
        // that the completion block runs only once.
        AsyncOperation asyc = null;

        // 스텝1 : Empty
        Step step1 = new Step();
        // Managed game objects are destroyed before the Empty level load is started.
        step1.EnterAction = () =>
        {
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.DestroyAllManagedGameObjects();
            // Two completions are expected, one from each unload callback below. The count is
            // raised before any work starts, so `_CurrentStep` cannot pass `_CompleteStep`.
            step1._CompleteStep += 2;

            asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Empty");
        };
        step1.UpdateAction = () =>
        {
            // Sound, UI, square and player assets are cleared only after Empty has fully loaded.
            // Each of the two unload callbacks raises `_CurrentStep` once, matching the 2 added on
            // enter.
            if (asyc != null && asyc.isDone)
            {
                SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Clear();
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadUIAssets();
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadSquareAssets(() => { step1._CurrentStep++; });
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadPlayerAssets(() => { step1._CurrentStep++; });

                asyc = null;
            }
        };
        _stepController.AddStep(step1);

        // 스텝 2 : AB 로드 - BossRelay
        Step step2 = new Step();
        step2.EnterAction = () =>
        {
            // One completion for the single bundle load. The Update action stays empty because
            // progress comes only from the load callback.
            step2._CompleteStep++;
            SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(
                11,
                () =>
                {
                    step2._CurrentStep++;
                });
        };
        step2.UpdateAction = () =>
        {
        };
        _stepController.AddStep(step2);

        Step step3 = new Step();
        step3.EnterAction = () =>
        {
            // Stage playing info is reset before the BossRelay level load starts.
            SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.Init();

            step3._CompleteStep++;
            asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("BossRelay");
        };
        step3.UpdateAction = () =>
        {
            if (asyc != null && asyc.isDone)
            {
                step3._CurrentStep++;
                asyc = null;

                // Bundle 11 is unloaded with false as soon as the level is loaded. Leave unloads
                // it again with true.
                SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload(11, false);
            }
        };
        _stepController.AddStep(step3);

        //씬
        Step changeSceneStep = new Step();
        // Example, assuming the callbacks run later: on enter, `_CompleteStep` becomes 2 (arena
        // and pets). When the arena callback runs, `_CurrentStep` becomes 1 and `_CompleteStep`
        // becomes 3 for Setup. The Setup and pet callbacks then bring `_CurrentStep` to 3.
        // PrepareAssets runs before any load, and Setup starts only after the arena assets are
        // loaded.
        changeSceneStep.EnterAction = () =>
        {
            changeSceneStep._CompleteStep++;
            SingletonGameObjectBase<ModeBossRelayManager>.Instance.PrepareAssets();
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadArenaAssets(() =>
            {
                changeSceneStep._CurrentStep++;

                changeSceneStep._CompleteStep++;
                SingletonGameObjectBase<ModeBossRelayManager>.Instance.Setup(() =>
                {
                    changeSceneStep._CurrentStep++;
                });
            });
            changeSceneStep._CompleteStep++;
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPetAssets(() =>
            {
                changeSceneStep._CurrentStep++;
            });
        };
        changeSceneStep.UpdateAction = () =>
        {
        };
        _stepController.AddStep(changeSceneStep);

        Step step4 = new Step();
        step4.EnterAction = () =>
        {
            SingletonGameObjectBase<InterectionObjectSelecter>.Instance.Clear();

            // The same pattern is used for the channel client and the world chat client. With no
            // connection, a URL is requested. When connected but not joined, a join is requested.
            // When already joined, nothing is sent.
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
        step4.UpdateAction = () =>
        {
        };
        _stepController.AddStep(step4);

        Step step5 = new Step();
        step5.EnterAction = () =>
        {
            // The pet cool time is reset here and started again at the end of the last step. Input
            // is opened to every type only in this step.
            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(454100, 4.0f);
            SingletonGameObjectBase<PetManager>.Instance.ResetCoolTime();
    		SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
        };
        step5.UpdateAction = () =>
        {
        };
        _stepController.AddStep(step5);

        Step step6 = new Step();
        step6.EnterAction = () =>
        {
            // Chat, damage values and combo are set up before `ModeBossRelayManager.Enter`, and
            // the pet cool time starts last.
            SingletonGameObjectBase<ChatManager>.Instance.Enter(SceneType.ModeBossRelay);
            SingletonGameObjectBase<ChatManager>.Instance.CreateUI();
            SingletonBase<ActorDamageCalculateValue>.Instance.Init();
            SingletonGameObjectBase<AsyncCreateManager>.Instance.DoNothing();
            SingletonGameObjectBase<FieldPlayManager>.Instance.AddCombo();

            Vector3 cameraPosition = Vector3.zero;
            Vector3 fromPosition = Vector3.zero;
            Vector3 fromDirection = Vector3.forward;
            float fadeValue = 0.001f;
            float screenHeightRate = 1.0f;
            var whether = GameUtil.IsInthePlaneStart(cameraPosition, fromPosition, fromDirection, fadeValue, screenHeightRate);

            SingletonGameObjectBase<ModeBossRelayManager>.Instance.Enter();

           	SingletonGameObjectBase<PetManager>.Instance.StartCoolTime(1.0f);
        };
        step6.UpdateAction = () =>
        {
        };
        _stepController.AddStep(step6);

        // Steps are registered in the order above; none runs until StartStep is called.
        _stepController.StartStep();
    }

    /// <summary>
    /// The channel is left first, then skills, pet cool time and auto play are stopped before the
    /// mode singletons are released.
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

        SingletonGameObjectBase<ItemDropManager>.ReleaseInstance();

        SingletonGameObjectBase<ModeBossRelayManager>.ReleaseInstance();

        UICtnHpBarBossRelay.Clear();

        // TimeScale 복구
        Time.timeScale = 1.0f;

        // ArrangeData is called while FieldPlayManager still exists; its instance is released a
        // few lines below.
        SingletonGameObjectBase<FieldPlayManager>.Instance.ArrangeData();
        SingletonGameObjectBase<ObjectManager>.ReleaseInstance();
        SingletonGameObjectBase<EffectManager>.ReleaseInstance();
        SingletonGameObjectBase<ParticleManager>.ReleaseInstance();
        SingletonGameObjectBase<FieldPlayManager>.ReleaseInstance();
        SingletonGameObjectBase<AsyncCreateManager>.ReleaseInstance();
        SingletonGameObjectBase<UIControlManager>.Instance.Cleans();
        // The combat value display count is set back to 0 together with the UI cleanup.
        UICtnCombatValueBase._CurShowCount = 0;

        // Unused assets are unloaded only after the singletons above have been released.
        SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();

        // 퀘스트 갱신
        SingletonGameObjectBase<QuestManager>.Instance.ClearCurrentSceneCompleteQuest();
        SingletonGameObjectBase<QuestManager>.Instance.UpdateQuests();

        // The final unload of bundle 11, this time passing true.
        SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload(11, true);
    }
}
