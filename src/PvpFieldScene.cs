using UnityEngine;

/// <summary>
/// Scene state for a realtime PvP match. The wait room has already matched the two players through
/// PVPNetManager, which keeps the chosen map. The steps clear the previous scene, load the map
/// level and the arena assets, place both players (each side waiting until the other has placed its
/// hero), exchange ready skills, and wait until both sides have reported that loading is complete
/// before the match is started.
/// </summary>
public class PvpFieldScene : SceneStateBase
{
	public override void InitSteps()
	{
		SingletonBase<GameInfo>.Instance._autoPlayType = AutoPlayType.None;

		_uiCtnLoadingScene = UICtnLoadingScene3.Create(SceneType.PvpField, delegate
		{
			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_enter);
		});

		_stepController = new StepController();

		AsyncOperation asyc = null;

		// Prev Scene Clean up
		{
			Step step = new Step();
			step.EnterAction = delegate
			{
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.DestroyAllManagedGameObjects();
				SingletonGameObjectBase<StageCommandController>.ReleaseInstance();

				step._CompleteStep++;
				step._CompleteStep++;

				asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Empty");
			};
			step.UpdateAction = delegate
			{
				if (asyc != null && asyc.isDone)
				{
					SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Clear();
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadUIAssets();
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadSquareAssets(delegate { step._CurrentStep++; });
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadPlayerAssets(delegate { step._CurrentStep++; });
					asyc = null;
				}
			};
			_stepController.AddStep(step);
		}

		// Load the map bundle
		{
			Step step = new Step();
			step.EnterAction = delegate
			{
				step._CompleteStep++;

				SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(
					SingletonGameObjectBase<PVPNetManager>.Instance.CurMapInfo._mapPathKey, delegate { step._CurrentStep++; });
			};
			step.UpdateAction = delegate
			{
			};
			_stepController.AddStep(step);
		}

		// Load Level
		{
			Step step = new Step();
			step.EnterAction = delegate
			{
				SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.Init();
				SingletonGameObjectBase<FieldPlayManager>.Instance.SetStartTypes(Constants.StagePlayingInfo.StartRemoteType.Puppet, Constants.StagePlayingInfo.StartMatchingType.Random);

				step._CompleteStep++;

				asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync(SingletonGameObjectBase<PVPNetManager>.Instance.CurMapInfo._mapName);
			};
			step.UpdateAction = delegate
			{
				if (asyc != null && asyc.isDone)
				{
					step._CurrentStep++;
					asyc = null;

					SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload(SingletonGameObjectBase<PVPNetManager>.Instance.CurMapInfo._mapPathKey, false);
				}
			};
			_stepController.AddStep(step);
		}

		// Load Assets
		{
			Step step = new Step();
			step.EnterAction = delegate
			{
				SingletonGameObjectBase<ObjectManager>.Instance.InitUniqueCode();

				step._CompleteStep++;
				step._CompleteStep++;

				SingletonGameObjectBase<PVPNetManager>.Instance.PrepareAssets();
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadArenaAssets(delegate { step._CurrentStep++; });
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPetAssets(delegate { step._CurrentStep++; });
			};
			step.UpdateAction = delegate
			{
			};
			_stepController.AddStep(step);
		}

		// Hero and remote puppet
		{
			Step step = new Step();
			step.EnterAction = delegate
			{
				PVPNetManager pvpNetManager = SingletonGameObjectBase<PVPNetManager>.Instance;

				pvpNetManager.SetStageObjectSetup();
				pvpNetManager.SetTrap();

				step._CompleteStep++;
				step._CompleteStep++;

				pvpNetManager.SetActors(delegate
				{
					pvpNetManager.SendHeroCompletePuppet();
					step._CurrentStep++;
				}, pvpNetManager.HasServerConnection);
			};
			step.UpdateAction = delegate
			{
				PVPNetManager pvpNetManager = SingletonGameObjectBase<PVPNetManager>.Instance;

				// Then the other side's puppet of this hero (HeroCompletePuppet): until it stands, that game drops
				// this side's loading complete (ReceivedLoadingComplete), and a master never starts the match.
				if (step._CurrentStep == 1 && (pvpNetManager.HasServerConnection == false || pvpNetManager._CompletePuppet))
				{
					step._CurrentStep++;
				}
			};
			_stepController.AddStep(step);
		}

		// Ready skills of both sides
		{
			Step step = new Step();
			step.EnterAction = delegate
			{
				step._CompleteStep++;

				SingletonGameObjectBase<PVPNetManager>.Instance.SendHeroReadySkills();
			};
			step.UpdateAction = delegate
			{
				PVPNetManager pvpNetManager = SingletonGameObjectBase<PVPNetManager>.Instance;

				// Without a server connection there is no remote side to wait for.
				if (pvpNetManager.HasServerConnection == false
					|| (pvpNetManager._CompleteRemoteReadySkills && pvpNetManager._CompleteReadyPuppetSkills))
				{
					step._CurrentStep++;
				}
			};
			_stepController.AddStep(step);
		}

		// UI, input, chat
		{
			Step step = new Step();
			step.EnterAction = delegate
			{
				SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIPlayerStateBar.GetDefaultName());
				SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(454100, 4f, true);
				SingletonGameObjectBase<InputController>.Instance.CreateInputButtons();
				SingletonGameObjectBase<InputController>.Instance.CreateMoveController();

				SingletonGameObjectBase<ChatManager>.Instance.Enter(SceneType.PvpField);
				SingletonGameObjectBase<ChatManager>.Instance.CreateUI(Chat.ChatSize.Small, true);
				SingletonBase<ActorDamageCalculateValue>.Instance.Init();
				SingletonGameObjectBase<AsyncCreateManager>.Instance.DoNothing();
				GameUtil.IsInthePlaneStart(Vector3.zero, Vector3.zero, Vector3.forward, 0.001f, 1f, 0f, 0.05f);
			};
			step.UpdateAction = delegate
			{
			};
			_stepController.AddStep(step);
		}

		// Loading complete on both sides, then start
		{
			Step step = new Step();
			step.EnterAction = delegate
			{
				step._CompleteStep++;

				SingletonGameObjectBase<PVPNetManager>.Instance.LoadingComplete();
			};
			step.UpdateAction = delegate
			{
				PVPNetManager pvpNetManager = SingletonGameObjectBase<PVPNetManager>.Instance;

				if (pvpNetManager.HasServerConnection == false || pvpNetManager.CheckLoadingComplete())
				{
					pvpNetManager.SendSystemStart();
					step._CurrentStep++;
				}
			};
			_stepController.AddStep(step);
		}

		_stepController.StartStep();
	}

	/// <summary>
	/// PVPNetManager is not released here: the result screen releases it when it closes.
	/// </summary>
	public override void Leave()
	{
		SingletonBase<CharacterSkillManager>.Instance.RemoveNonHeroSkillAll();
		SingletonBase<GameInfo>.Instance._FieldPlayType = FieldPlayType.Local;
		Time.timeScale = 1f;

		SingletonGameObjectBase<FieldPlayManager>.Instance.ArrangeData();

		SingletonGameObjectBase<ObjectManager>.ReleaseInstance();
		SingletonGameObjectBase<EffectManager>.ReleaseInstance();
		SingletonGameObjectBase<ParticleManager>.ReleaseInstance();
		SingletonGameObjectBase<AsyncCreateManager>.ReleaseInstance();
		SingletonGameObjectBase<FieldPlayManager>.ReleaseInstance();
		SingletonGameObjectBase<StageCommandController>.ReleaseInstance();
		SingletonGameObjectBase<UIControlManager>.Instance.Cleans();
		UICtnCombatValueBase._CurShowCount = 0;

		SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();

		SingletonGameObjectBase<QuestManager>.Instance.ClearCurrentSceneCompleteQuest();
		SingletonGameObjectBase<QuestManager>.Instance.UpdateQuests();
	}
}
