/*
 * Builds the tutorial field scene as an ordered chain of steps on a StepController, and tears it
 * down again in Leave. InitSteps adds steps that clear the previous level and assets, fetch the
 * inventory and set up pets, start the tutorial stage with the server, load bundles, the scene and
 * assets, start field play, wait for the hero actor, and send the enter-stage event; only then
 * does it start the controller. Within each step, every ++_CompleteStep is matched by exactly one
 * ++_CurrentStep, raised from a load callback, a server reply or an UpdateAction check. Two steps
 * share the local asyc to poll a level load.
 */
using UnityEngine;

public partial class TutorialFieldScene : SceneStateBase
{
    public override void InitSteps()
    {
        // Spawn
        SingletonBase<GameInfo>.Instance._FieldPlayType = FieldPlayType.Local;
        SingletonBase<GameInfo>.Instance._autoPlayType = AutoPlayType.None;
        _uiCtnLoadingScene = UICtnLoadingScene3.Create(SceneType.TutorialField, delegate
        {
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_enter);
        });
        _stepController = new StepController();
        // Shared by the Field Level step and the third Resource Loading step. EnterAction stores a
        // level load and UpdateAction polls it, then sets it back to null so the completion
        // handling runs only once.
        AsyncOperation asyc = null;
        // Field Level
        {
            Step step = new Step();
            step.EnterAction = () =>
            {
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.DestroyAllManagedGameObjects();
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadCharacterSelectAssets();
                SingletonGameObjectBase<StageCommandController>.ReleaseInstance();
                // Two completions are expected, one for each unload callback in UpdateAction. Both
                // counts are raised before any load starts, so _CurrentStep can never run ahead of
                // _CompleteStep.
                ++step._CompleteStep;
                ++step._CompleteStep;
                // The Empty level's completion is not reported by a callback; UpdateAction detects
                // it by polling isDone.
                asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Empty");
            };
            step.UpdateAction = () =>
            {
                if (asyc != null && asyc.isDone == true)
                {
                    // Runs on the first frame after the Empty level finishes. The two unloads
                    // below each supply one of this step's two counts.
                    SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadUIAssets();
                    SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadDontDestroyAssets(() => { ++step._CurrentStep; });
                    SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadPlayerAssets(() => { ++step._CurrentStep; });
                    asyc = null;
                }
            };
            _stepController.AddStep(step);
        }
        // Game Ready
        {
            Step step = new Step();
            step.EnterAction = delegate()
            {
                // InitProtocols adds a count only when the previous scene was character select,
                // and InitPet adds none. Coming from any other scene, this step expects no
                // completions.
                InitProtocols(step);
                InitPet();
            };
            step.UpdateAction = delegate()
            {
            };
            _stepController.AddStep(step);
        }
        // Game Ready2
        {
            Step step = new Step();
            step.EnterAction = delegate()
            {
                ++step._CompleteStep;
                // The same stage code is used for the unlock, for the start request, and for the
                // stage state that is set on success.
                int stageCode = 610010001;
                SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_FTE("TutorialBegin");
                SingletonGameObjectBase<StageMissionManager>.Instance.AddUnLockStage(stageCode);
                SingletonGameObjectBase<StageManager>.Instance.SendStartFieldTutorial(0, 0, stageCode, 0, false, true, 0, false, delegate(bool isStart)
                {
                    // If the server replies false, _CurrentStep is never raised, and this step's
                    // one expected completion stays outstanding.
                    if (isStart)
                    {
                        ++step._CurrentStep;
                        // The stage code is set here. Later steps read _CurrentStageCode to look
                        // up the background, scene, prefab and BGM keys from the DataTable.
                        SingletonGameObjectBase<StageManager>.Instance.SetStageCode(stageCode);
                        SingletonGameObjectBase<StageManager>.Instance.EnterStaminaAply(stageCode);
                        SingletonGameObjectBase<StageManager>.Instance.SetPartyPlayState(false);
                        SingletonGameObjectBase<StageMissionManager>.Instance.StartUpdater(SingletonGameObjectBase<StageManager>.Instance.GetAreaCode(stageCode), stageCode);
                    }
                });
            };
            step.UpdateAction = delegate()
            {
            };
            _stepController.AddStep(step);
        }
        // Resource Loading
        {
            Step step = new Step();
            step.EnterAction = () =>
            {
                // Two bundles load side by side: a fixed bundle id and the stage's background_key
                // bundle. Each callback supplies one of the two counts.
                ++step._CompleteStep;
                ++step._CompleteStep;
                SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(929000, () => { ++step._CurrentStep; });
                SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, "background_key"), delegate() { ++step._CurrentStep; });
            };
            step.UpdateAction = delegate()
            {
            };
            _stepController.AddStep(step);
        }
        // Resource Loading
        {
            Step step = new Step();
            step.EnterAction = () =>
            {
                ++step._CompleteStep;
                // The scene_key bundle loaded here is unloaded, with false, by the next step once
                // its level has finished loading.
                SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, "scene_key"), delegate() { ++step._CurrentStep; });
            };
            step.UpdateAction = delegate()
            {
            };
            _stepController.AddStep(step);
        }
        // Resource Loading
        {
            Step step = new Step();
            step.EnterAction = () =>
            {
                // This step expects five completions: the level load, which UpdateAction polls,
                // and four asset loads. Each count is raised just before the call whose callback
                // matches it.
                ++step._CompleteStep;
                asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync((string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, "scene_name"));
                // The Prepare calls take no callback and add no count.
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareCommonStageAssets();
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareCommonActorAssets();
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareTutorialAssets();
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetAssets();
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetSkillAssets();
                ++step._CompleteStep;
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadDontDestroyAssets(() => { ++step._CurrentStep; });
                ++step._CompleteStep;
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadStaticStageZoneAssets(() => { ++step._CurrentStep; });
                ++step._CompleteStep;
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadCommonAssets(() => { ++step._CurrentStep; });
                ++step._CompleteStep;
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPetAssets(() => { ++step._CurrentStep; });
            };
            step.UpdateAction = delegate()
            {
                // When the stage level finishes loading, its completion is counted and the
                // scene_key bundle from the previous step is unloaded. Setting asyc to null stops
                // this from repeating.
                if (asyc != null && asyc.isDone == true)
                {
                    ++step._CurrentStep;
                    SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, "scene_key"), false);
                    asyc = null;
                }
            };
            _stepController.AddStep(step);
        }
        // Background Loading
        {
            Step step = new Step();
            step.EnterAction = delegate()
            {
                ++step._CompleteStep;
                // The prefab_key value is registered as a static stage zone asset, and its bundle
                // is loaded. The load callback supplies the step's one count.
                int backgroundKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, "prefab_key");
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddStaticStageZoneAsset(backgroundKey);
                SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(backgroundKey, () => { ++step._CurrentStep; });
            };
            step.UpdateAction = delegate()
            {
            };
            _stepController.AddStep(step);
        }
        // Game Start
        {
            Step step = new Step();
            step.EnterAction = delegate()
            {
                // The item pack request, field play setup and BGM run before the count is raised.
                // Only StartFieldPlay's callback completes this step.
                InitCharacterItem();
                SingletonGameObjectBase<FieldPlayManager>.Instance.InitFieldPlay();
                // BGM
                int bgmCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, "bgm_key");
                SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(bgmCode, 4f);
                ++step._CompleteStep;
                SingletonGameObjectBase<FieldPlayManager>.Instance.StartFieldPlay(() =>
                {
                    // The hero's die flag is cleared only if its actor root exists. Input is
                    // opened to all types and the step is counted in either case.
                    if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
                    {
                        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetDieAlbe(false);
                    }
                    SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
                    ++step._CurrentStep;
                });
            };
            step.UpdateAction = delegate()
            {
            };
            _stepController.AddStep(step);
        }
        // Battle
        {
            Step step = new Step();
            bool heroActorCounted = false;
            step.EnterAction = delegate()
            {
                // Two independent completions: the static zone asset load callback, and the first
                // frame on which UpdateAction finds the hero actor created. They may arrive in
                // either order.
                ++step._CompleteStep;
                ++step._CompleteStep;
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadStaticStageZoneAssets(delegate()
                {
                    SingletonGameObjectBase<FieldPlayManager>.Instance.FieldLoadingComplete();
                    SingletonBase<ActorDamageCalculateValue>.Instance.Init();
                    SingletonGameObjectBase<AsyncCreateManager>.Instance.DoNothing();
                    SingletonGameObjectBase<FieldPlayManager>.Instance.AddCombo(true);
                    // init IsInthePlaneStart
                    GameUtil.IsInthePlaneStart(Vector3.zero, Vector3.zero, Vector3.forward, 0.001f, 1f, 0f, 0.05f);
                    ++step._CurrentStep;
                });
            };
            step.UpdateAction = delegate()
            {
                // The hero actor is counted once, on the first frame it is found created.
                if (!heroActorCounted && SingletonGameObjectBase<CharacterManager>.Instance.IsCompleteHeroActorCreate() == true)
                {
                    heroActorCounted = true;
                    ++step._CurrentStep;
                }
            };
            _stepController.AddStep(step);
        }
        // Game Start
        {
            Step step = new Step();
            // This step adds no counts. It sets the play type again, starts the pet cooldown with
            // 1, and tells QuestManager that the stage was entered.
            step.EnterAction = () =>
            {
                SingletonBase<GameInfo>.Instance._FieldPlayType = FieldPlayType.Local;
                SingletonGameObjectBase<PetManager>.Instance.StartCoolTime(1f);
                EnterStageEvent eEvent = new EnterStageEvent(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);
                SingletonGameObjectBase<QuestManager>.Instance.OnMessage(null, eEvent);
            };
            step.UpdateAction = () =>
            {
            };
            _stepController.AddStep(step);
        }
        // Called only after all ten steps have been added.
        _stepController.StartStep();
    }

    /// <summary>
    /// Returns the hero to idle if its actor root exists, and destroys the other characters and
    /// non-hero skills. Then it sends the leave-stage event, clears item drops and the hero's
    /// inventory, releases the field singletons, and unloads the background bundle (with true) and
    /// any unused assets.
    /// </summary>
    public override void Leave()
    {
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.ChangeState(Constants.ObjectState.ActorIdle, true);
        }
        SingletonGameObjectBase<CharacterManager>.Instance.DestroyOtherCharacters();
        SingletonBase<CharacterSkillManager>.Instance.RemoveNonHeroSkillAll();
        SingletonGameObjectBase<StageCommandController>.ReleaseInstance();
        if (SingletonBase<CameraManager>.Instance._mainCamera != null)
        {
            SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
        }
        // The leave event and the background bundle lookup below both use _CurrentStageCode, and
        // both run before the SetStageCode(0) call near the end.
        LeaveStageEvent eEvent = new LeaveStageEvent(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);
        SingletonGameObjectBase<QuestManager>.Instance.OnMessage(null, eEvent);
        SingletonBase<GameInfo>.Instance._ControlTtype = GameControlType.MoveController;
        SingletonGameObjectBase<FieldPlayManager>.Instance.ArrangeData();
        SingletonGameObjectBase<ItemDropManager>.Instance.DeleteItemAll();
        SingletonBase<ItemManager>.Instance.ClearInven(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        SingletonGameObjectBase<ObjectManager>.ReleaseInstance();
        SingletonGameObjectBase<EffectManager>.ReleaseInstance();
        SingletonGameObjectBase<ParticleManager>.ReleaseInstance();
        SingletonGameObjectBase<FieldPlayManager>.ReleaseInstance();
        SingletonGameObjectBase<ItemDropManager>.ReleaseInstance();
        SingletonGameObjectBase<PrefabPoolManager>.ReleaseInstance();
        SingletonGameObjectBase<StageCommandController>.ReleaseInstance();
        SingletonGameObjectBase<PetManager>.ReleaseInstance();
        SingletonGameObjectBase<AsyncCreateManager>.ReleaseInstance();
        SingletonGameObjectBase<UIControlManager>.Instance.Cleans();
        // Resets the shared static count of shown combat values to zero.
        UICtnCombatValueBase._CurShowCount = 0;
        SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, "background_key"), true);
        SingletonGameObjectBase<StageManager>.Instance.SetAutoPlayer();
        SingletonGameObjectBase<StageManager>.Instance.SetStageCode(0);
        SingletonGameObjectBase<StageManager>.Instance.SetHardMode(false);
        // Unused assets are unloaded last, after every singleton and bundle above has been
        // released.
        SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();
    }
}
