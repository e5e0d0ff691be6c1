/*
 * Brings up character selection with a StepController chain. The previous scene is cleared through
 * the Empty level, and network registration and scene managers are dropped unless the previous
 * scene was Intro. Most game-wide singletons are then released, asset bundle 2 and the
 * CharacterSelect level are loaded, and character select assets load. The chain then waits for
 * CharacterSelectMain to finish loading. Each step raises _CompleteStep for every completion it
 * awaits, and callbacks or polling raise _CurrentStep. Leave cleans the main component, the UI and
 * the camera mode, and unloads bundle 2.
 */
using UnityEngine;
using OBTARIX;
using Constants;

public class CharacterSelectScene : SceneStateBase
{
    /// <summary>
    /// Assigned by name lookup in the addUi step and null until then, which Leave checks for.
    /// </summary>
    CharacterSelectMain _characterSelectMain;

    public override void InitSteps()
    {
        _uiCtnLoadingScene = UICtnLoadingScene3.Create(SceneType.CharacterSelect);

        _stepController = new StepController();

		AsyncOperation asyc = null;
		// Base 초기화
		Step loadLevelStep = new Step();
		loadLevelStep.EnterAction = delegate
		{
			// 관리중인 어셋 강제 정리
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.DestroyAllManagedGameObjects();

			// Three completions are expected, one for each of the village, square and common actor
			// unload callbacks started after Empty loads.
			loadLevelStep._CompleteStep++;
            loadLevelStep._CompleteStep++;
            loadLevelStep._CompleteStep++;
			asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Empty");
		};
		loadLevelStep.UpdateAction = delegate
		{
			if (asyc != null && true == asyc.isDone)
			{
				// UI 풀 에셋 언로드.  Empty 에 있는 어셋일 수 있어서 이곳에서 시작한다.
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadUIAssets(null);

				// 건물전용
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadVillageAssets(delegate()
				{
					loadLevelStep._CurrentStep++;
				});
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadSquareAssets(delegate()
				{
					loadLevelStep._CurrentStep++;
				});
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadCommonActorAssets(delegate()
				{
					loadLevelStep._CurrentStep++;
				});

				// Clearing asyc keeps the unloads from starting again on later frames and frees it
				// for the CharacterSelect load.
				asyc = null;
			}
		};
		_stepController.AddStep(loadLevelStep);

		// 이전 씬이 Intro가 아니면 종료 패킷을 보내고 매니저들을 정리한다.
		Step unregisterStep = new Step();
		unregisterStep.EnterAction = delegate
		{
			// Coming from Intro skips the unregister request and these releases. Either way one
			// completion is expected, and UpdateAction counts it on its first call.
			if( SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType != SceneType.Intro )
			{
                SingletonGameObjectBase<ChannelNetClient>.Instance.RequestUnRegisterInfo();
				SingletonGameObjectBase<ObjectManager>.ReleaseInstance();
				SingletonGameObjectBase<PrefabPoolManager>.ReleaseInstance();
				SingletonBase<ShadowManager>.ReleaseInstance();
				SingletonGameObjectBase<StageCommandController>.ReleaseInstance();
				SingletonGameObjectBase<StageMissionManager>.ReleaseInstance();
				SingletonGameObjectBase<QuestManager>.Instance.ClearQuests();
				SingletonGameObjectBase<ModeInfoManager>.ReleaseInstance();
			}

			unregisterStep._CompleteStep++;
		};
		unregisterStep.UpdateAction = delegate
		{
			unregisterStep._CurrentStep++;
		};
		_stepController.AddStep( unregisterStep );

		// 싱글톤 매니저들 파괴하고 정리
		Step releaseInstancesStep = new Step();
		releaseInstancesStep.EnterAction = delegate
		{
			// Quests are removed with AllRemoveQuest before QuestManager itself is released. The
			// step expects one completion, which UpdateAction counts on its first call.
			SingletonBase<BlackMarketRegulator>.ReleaseInstance();
            SingletonGameObjectBase<CharacterManager>.ReleaseInstance();
            SingletonBase<CharacterSkillManager>.ReleaseInstance();
            SingletonGameObjectBase<WorldChatNetClient>.ReleaseInstance();
            SingletonGameObjectBase<GuildNetClient>.ReleaseInstance();
            SingletonGameObjectBase<ChatManager>.ReleaseInstance();
            SingletonGameObjectBase<TooltipManager>.ReleaseInstance();
            SingletonGameObjectBase<FriendManager>.ReleaseInstance();
            SingletonBase<PasserManager>.ReleaseInstance();
            SingletonGameObjectBase<ChannelActManager>.ReleaseInstance();
            SingletonGameObjectBase<SquareManager>.ReleaseInstance();
            SingletonGameObjectBase<StageManager>.ReleaseInstance();
            SingletonGameObjectBase<StageReplayManager>.ReleaseInstance();
			// 퀘스트 강제 제거
			SingletonGameObjectBase<QuestManager>.Instance.AllRemoveQuest();

			SingletonGameObjectBase<QuestManager>.ReleaseInstance();
            SingletonGameObjectBase<StageMissionManager>.ReleaseInstance();
            SingletonGameObjectBase<VillageManager>.ReleaseInstance();
            SingletonBase<RuneManager>.ReleaseInstance();
            SingletonBase<InGamePurchaseManager>.ReleaseInstance();
            SingletonBase<GameDefines>.ReleaseInstance();
			releaseInstancesStep._CompleteStep++;
		};
		releaseInstancesStep.UpdateAction = delegate
		{
			releaseInstancesStep._CurrentStep++;
		};
		_stepController.AddStep( releaseInstancesStep );

		Step loadAssetsBundlesStep = new Step();
		loadAssetsBundlesStep.EnterAction = delegate
		{
			loadAssetsBundlesStep._CompleteStep++;
			// Bundle 2 is loaded before the CharacterSelect level and unloaded with false once
			// that level is done; Leave unloads it again with true.
			SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(2, delegate
			{
				loadAssetsBundlesStep._CurrentStep++;
			});
		};
		loadAssetsBundlesStep.UpdateAction = delegate
		{
		};
		_stepController.AddStep( loadAssetsBundlesStep );

		// 캐릭터 선택 레벨을 로드한다.
		Step loadPrepareStep = new Step();
		loadPrepareStep.EnterAction = delegate
		{
			loadPrepareStep._CompleteStep++;
			asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("CharacterSelect");
		};
		loadPrepareStep.UpdateAction = delegate
		{
			if (asyc != null && true == asyc.isDone)
            {
                loadPrepareStep._CurrentStep++;

                asyc = null;
                SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload(2, false);
            }
		};
		_stepController.AddStep( loadPrepareStep );

		// 캐릭터 선택 어셋 로드.
		Step loadAssets = new Step();
		loadAssets.EnterAction = delegate
		{
			loadAssets._CompleteStep++;
			//[주의] 아래 두줄은 한 세트.
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareCharacterSelectAssets();
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadCharacterSelectAssets(delegate
			{
				loadAssets._CurrentStep++;
			});
		};
		loadAssets.UpdateAction = delegate
		{
		};
		_stepController.AddStep( loadAssets );

		Step addUi = new Step();
		addUi.EnterAction = delegate
		{
			addUi._CompleteStep++;
			SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_FTE("JoinCharacterSelect");

			// Requires a GameObject named CharacterSelectMain carrying that component in the
			// loaded level; otherwise GetComponent is called on null and throws.
			_characterSelectMain = UnityEngine.GameObject.Find("CharacterSelectMain").GetComponent<CharacterSelectMain>();
			SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(454104, 4.0f, true);
		};
		addUi.UpdateAction = delegate
		{
			// 레벨, UI 로딩 기다림
            if (_characterSelectMain._loadingComplete == true)
            {
                // Counted on the first frame that CharacterSelectMain reports _loadingComplete.
                addUi._CurrentStep++;
            }
		};
		_stepController.AddStep(addUi);

		Step _transitionAnimationStep = new Step();
		// Has no actions and sets no counts.
		_transitionAnimationStep.EnterAction = delegate
		{
		};
		_transitionAnimationStep.UpdateAction = delegate
		{

		};
		_stepController.AddStep( _transitionAnimationStep );
        
        // Steps start only after all eight have been added.
        _stepController.StartStep();
    }

	public override void Leave()
	{
		// This is null if Leave runs before the addUi step has found the component.
		if( _characterSelectMain != null )
		{
			_characterSelectMain.Cleans();
		}
		SingletonGameObjectBase<UIControlManager>.Instance.Cleans();

		// The camera mode is reset to None only when a main camera exists.
		if( SingletonBase<CameraManager>.Instance._mainCamera != null )
		{
			// 카메라 모드 해제.
			SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode( Constants.CameraModeState.None );
		}

		//[주의] 아래 두줄은 한 세트.
		SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();
        // Bundle 2 is unloaded with true right after unused assets are released.
        SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload(2,true);
	}
}
