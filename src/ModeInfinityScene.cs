/*
 * Loads and tears down the infinity mode through a StepController chain. The chain goes from the
 * Empty level, through bundle 5 and the Arena level, to arena and pet assets. It then connects
 * channel and chat, starts music and input, and finally sets the mode's Ready state. The mode's
 * Init state is set inside the step that loads arena assets, after they finish, so it comes before
 * Ready. Each counted asynchronous call raises `_CompleteStep`, and its callback raises
 * `_CurrentStep`. Leave releases the mode and field singletons, refreshes quests and unloads
 * bundle 5.
 */
using UnityEngine;
using OBTARIX;

public class ModeInfinityScene : SceneStateBase
{
    public override void InitSteps()
    {
        // Set before the loading screen and the steps exist, so every step runs with it already
        // off.
        SingletonGameObjectBase<StageManager>.Instance.SetPartyPlayState(false);
        // The callback plays the entry sound and starts the pet cool time at 1.0; when it fires
        // depends on the loading screen.
        _uiCtnLoadingScene = UICtnLoadingScene3.Create(SceneType.ModeInfinity, () =>
        {
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_enter);

            SingletonGameObjectBase<PetManager>.Instance.StartCoolTime(1.0f);
        });
        _stepController = new StepController();

        // Shared by step1 and step3. Each Enter action stores a level-load operation here, and its
        // Update action clears it once done, so the completion block runs only once.
        AsyncOperation asyc = null;

        // 스텝1 : Empty
        Step step1 = new Step();
        step1.EnterAction = () =>
        {
            SingletonGameObjectBase<Assets>.Instance.DestroyAllManagedGameObjects();
            // Two completions are expected, one from each unload callback that starts after Empty
            // is loaded.
            step1._CompleteStep += 2;

            asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Empty");
        };
        step1.UpdateAction = () =>
        {
            // Sound, UI, square and player assets are cleared only once the Empty level has
            // finished loading.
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

        // 스텝 2 : AB 로드 - 던전
        Step step2 = new Step();
        step2.EnterAction = () =>
        {
            // One completion for bundle 5; progress comes only from the load callback, so the
            // Update action is empty.
            step2._CompleteStep++;
            SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(
                5,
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
            // Stage playing info is reset before the Arena level load starts.
            SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.Init();

            step3._CompleteStep++;
            asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Arena");
        };
        step3.UpdateAction = () =>
        {
            if (asyc != null && asyc.isDone)
            {
                step3._CurrentStep++;
                asyc = null;

                // Bundle 5 is unloaded with false once the Arena level is loaded, and Leave
                // unloads it again.
                SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(5, false); //던전 통합 AB
            }
        };
        _stepController.AddStep(step3);

        //씬 및 초기상태
        Step step4 = new Step();
        // Example, assuming the callbacks run later: on enter, `_CompleteStep` becomes 2 (arena
        // and pets). The arena callback raises `_CurrentStep` to 1 and `_CompleteStep` to 3. The
        // Init state callback and the pet callback then bring `_CurrentStep` to 3.
        step4.EnterAction = () =>
        {
            step4._CompleteStep++;
            SingletonGameObjectBase<ModeInfinityManager>.Instance.PrepareAssets();
            SingletonGameObjectBase<Assets>.Instance.LoadArenaAssets(() =>
            {
                step4._CurrentStep++;

                step4._CompleteStep++;
                // 초기 상태 셋업 - 몬스터 생성오류 해소를 위해
                SingletonGameObjectBase<ModeInfinityManager>.Instance.ChangeState(ModeInfinityStateType.Init, () =>
                {
                    step4._CurrentStep++;
                });
            });
            step4._CompleteStep++;
            SingletonGameObjectBase<Assets>.Instance.LoadPetAssets(() =>
            {
                step4._CurrentStep++;
            });
        };
        step4.UpdateAction = () =>
        {
        };
        _stepController.AddStep(step4);

        Step step5 = new Step();
        step5.EnterAction = () =>
        {
            SingletonGameObjectBase<InterectionObjectSelecter>.Instance.Clear();

            // Channel and world chat are handled the same way. A URL is requested when not
            // connected, a join when connected but not joined, and nothing when already joined.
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
        step5.UpdateAction = () =>
        {
        };
        _stepController.AddStep(step5);

        Step step6 = new Step();
        step6.EnterAction = () =>
        {
            // The pet cool time is reset here and started again at the end of step7.
            SingletonGameObjectBase<SoundManager>.Instance.PlayBGM(454100, 4.0f);
            SingletonGameObjectBase<PetManager>.Instance.ResetCoolTime();
            SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
        };
        step6.UpdateAction = () =>
        {
        };
        _stepController.AddStep(step6);

        Step step7 = new Step();
        step7.EnterAction = () =>
        {
            // 채팅 입장
            SingletonGameObjectBase<ChatManager>.Instance.Enter(SceneType.ModeInfinity);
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

            // Ready is passed a null callback and is not counted, so this step does not wait for
            // the state change.
            SingletonGameObjectBase<ModeInfinityManager>.Instance.ChangeState(ModeInfinityStateType.Ready, null);

            SingletonGameObjectBase<PetManager>.Instance.StartCoolTime(1.0f);
        };
        step7.UpdateAction = () =>
        {
        };
        _stepController.AddStep(step7);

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

        SingletonGameObjectBase<ModeInfinityManager>.ReleaseInstance();

        // TimeScale 복구
        Time.timeScale = 1.0f;

        // ArrangeData runs while FieldPlayManager still exists; the instance is released a few
        // lines below.
        SingletonGameObjectBase<FieldPlayManager>.Instance.ArrangeData();
        SingletonGameObjectBase<ObjectManager>.ReleaseInstance();
        SingletonGameObjectBase<EffectManager>.ReleaseInstance();
        SingletonGameObjectBase<ParticleManager>.ReleaseInstance();
        SingletonGameObjectBase<AsyncCreateManager>.ReleaseInstance();
        SingletonGameObjectBase<FieldPlayManager>.ReleaseInstance();
        SingletonGameObjectBase<UIControlManager>.Instance.Cleans();
        UICtnCombatValueBase._CurShowCount = 0;

        // Unused assets are unloaded only after the singletons above have been released.
        SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();

        // 퀘스트 갱신
        SingletonGameObjectBase<QuestManager>.Instance.ClearCurrentSceneCompleteQuest();
        SingletonGameObjectBase<QuestManager>.Instance.UpdateQuests();

        SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(5, false);
    }
}
