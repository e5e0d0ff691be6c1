/*
 * Brings up the boss raid level with the same Step and StepController counting. The steps clear
 * the previous scene through Empty and load the boss ingame bundle and the BossRaid level. They
 * then load boss raid and pet assets while waiting for three BossRaidManager readiness flags,
 * reconnect the chat channels, set music, input and chat, and move BossRaidManager to Ready. Party
 * play is switched off before the loading screen is created. Leave releases the raid managers,
 * resets the time scale and unloads the boss bundle.
 */
using UnityEngine;

public class BossRidScene : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

public class BossRaidScene : SceneStateBase
{
	public override void InitSteps ()
	{
		SingletonGameObjectBase<StageManager>.Instance.SetPartyPlayState(false);
		// No completion delegate is given to the loading screen here; pet cooldowns are started in
		// the last step.
		_uiCtnLoadingScene = UICtnLoadingScene3.Create(SceneType.BossRaid);
		
		//StepController
		_stepController = new StepController();
		
		//	Prev Scene Clean up Step
		AsyncOperation asyc = null;
		{
			// Two completions are expected, from the square and player unload callbacks that run
			// once the Empty level is done. asyc is shared with the Load Level step.
			Step step = new Step();
			step.EnterAction = delegate
			{
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.DestroyAllManagedGameObjects();
				step._CompleteStep++;
				
				step._CompleteStep++;
				asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Empty");				
			};
			step.UpdateAction = delegate
			{
				if( asyc != null && asyc.isDone == true )
				{
					SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Clear();
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadUIAssets();
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadSquareAssets(delegate
					{
						step._CurrentStep++;
					});
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadPlayerAssets(delegate
					{
						step._CurrentStep++;
					});					
					asyc = null;
				}
			};
			_stepController.AddStep(step);
		}
		
		// Load AssetBundle Async
		{
			Step step = new Step();
			step.EnterAction = delegate
			{
				// One completion, supplied by the BossIngameAssetBundle load callback.
				step._CompleteStep++;
				
				//IngameAssetBundle
				SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle((int)OBTARIX.AssetBundleManager.LobbyAssetBundle.BossIngameAssetBundle, delegate
				{
					step._CurrentStep++;
				});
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
				step._CompleteStep++;
				asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("BossRaid");				
			};
			step.UpdateAction = delegate
			{
				// The boss bundle is unloaded as soon as BossRaid has loaded, and asyc is cleared
				// so this block runs once.
				if( asyc != null && asyc.isDone == true )
				{
					step._CurrentStep++;	
					asyc = null;
					
					//Unload IngameAssetBundle
					SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload((int)OBTARIX.AssetBundleManager.LobbyAssetBundle.BossIngameAssetBundle);
				}
			};
			_stepController.AddStep(step);
		}
		
		// Load Actors, GroundItems
		{
			// These locals latch each readiness flag, so UpdateAction adds to _CurrentStep only
			// once per flag even though it polls every frame.
			bool isReadyAIPlayer = false;
			bool isSetInit = false;
			bool isSpawnComplete = false;
			
			Step step = new Step();
			step.EnterAction = delegate
			{
				// Five completions in all: three for the latched readiness flags polled below, one
				// for the boss raid asset callback, and one for the pet asset callback.
				step._CompleteStep++;
				step._CompleteStep++;
				step._CompleteStep++;
				// SetBossRaid and PrepareAssets both run before the asset load starts.
				SingletonGameObjectBase<BossRaidManager>.Instance.SetBossRaid();
				step._CompleteStep++;

				SingletonGameObjectBase<BossRaidManager>.Instance.PrepareAssets();
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadBossRaidAssets(delegate
				{
					step._CurrentStep++;
					// BossRaidManager enters Init only once its assets have loaded.
					SingletonGameObjectBase<BossRaidManager>.Instance.ChangeState(BossRaidStateType.Init);
				});	
				
				step._CompleteStep++;
				
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPetAssets(delegate
				{
					step._CurrentStep++;
				});	
			};
			step.UpdateAction = delegate
			{
				if(!isReadyAIPlayer && SingletonGameObjectBase<BossRaidManager>.Instance._IsReadyAIPlayers)
				{
					step._CurrentStep++;
					isReadyAIPlayer = true;
				}
				
				if(!isSetInit && SingletonGameObjectBase<BossRaidManager>.Instance._SetInitComplete)
				{
					step._CurrentStep++;
					isSetInit = true;
				}
				
				if(!isSpawnComplete && SingletonGameObjectBase<BossRaidManager>.Instance._SetSpawnComplete)
				{
					step._CurrentStep++;
					isSpawnComplete = true;
				}
				
				
			};
			_stepController.AddStep(step);
		}		
		
		{
			Step step = new Step();
			step.EnterAction = delegate
			{
				// Each chat client asks for a server URL when disconnected, or for a channel join
				// when connected but not joined. This step sets no counts.
				SingletonGameObjectBase<InterectionObjectSelecter>.Instance.Clear();				
				if( !SingletonGameObjectBase<ChannelNetClient>.Instance._IsConnected )
				{
					ProtocolManager.Instance.channelUrlProtocol.RequestChannelUrl();
				}
				else if( SingletonGameObjectBase<ChannelNetClient>.Instance._IsJoinedChannel == false )
				{
					SingletonGameObjectBase<ChannelNetClient>.Instance.RequestJoinChannel();
				}
				if( !SingletonGameObjectBase<WorldChatNetClient>.Instance._IsConnected )
				{
					ProtocolManager.Instance.channelUrlProtocol.RequestWorldChatUrl();
				}
				else if( SingletonGameObjectBase<WorldChatNetClient>.Instance._IsJoinedChannel == false )
				{
					SingletonGameObjectBase<WorldChatNetClient>.Instance.RequestJoinChannel();
				}
			};
			step.UpdateAction = delegate
			{
				
			};
			_stepController.AddStep(step);
		}		
		
		{
			Step step = new Step();
			step.EnterAction = delegate
			{
				// Starts the raid BGM, resets pet cooldowns and allows every input type; no counts
				// are set.
				SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(457521, 4f, true);				
				SingletonGameObjectBase<PetManager>.Instance.ResetCoolTime();
				SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
			};
			step.UpdateAction = delegate
			{
				
			};
			_stepController.AddStep(step);
		}	
		
		{
			Step step = new Step();
			step.EnterAction = delegate
			{
				SingletonBase<ActorDamageCalculateValue>.Instance.Init();
				SingletonGameObjectBase<AsyncCreateManager>.Instance.DoNothing();
				SingletonGameObjectBase<FieldPlayManager>.Instance.AddCombo(true);
				GameUtil.IsInthePlaneStart(Vector3.zero, Vector3.zero, Vector3.forward, 0.001f, 1f, 0f, 0.05f);
				SingletonGameObjectBase<ChatManager>.Instance.Enter(SceneType.BossRaid);
				SingletonGameObjectBase<ChatManager>.Instance.CreateUI(Chat.ChatSize.Small);
				// BossRaidManager moves to Ready after damage values, combo and chat are set up,
				// and pet cooldowns start only after that.
				SingletonGameObjectBase<BossRaidManager>.Instance.ChangeState(BossRaidStateType.Ready);	
				SingletonGameObjectBase<PetManager>.Instance.StartCoolTime();
			};
			step.UpdateAction = delegate
			{
				
			};
			_stepController.AddStep(step);
		}		
		_stepController.StartStep();
	}
	
	#region IScene implementation
	public override void Leave ()
	{
		// Leaves the chat channel first, then stops timers and auto play before the managers are
		// released.
		SingletonGameObjectBase<ChannelNetClient>.Instance.RequestAllDeny();
		SingletonGameObjectBase<ChannelNetClient>.Instance.RequestLeaveChannel();
		
		SingletonBase<CharacterSkillManager>.Instance.RemoveNonHeroSkillAll();
		SingletonGameObjectBase<PetManager>.Instance.StopCoolTime();
		SingletonBase<GameInfo>.Instance.ToggleAutoPlay( AutoPlayType.None );
		
		SingletonGameObjectBase<ItemDropManager>.ReleaseInstance();
		SingletonGameObjectBase<BossRaidManager>.ReleaseInstance();
		// Resets the time scale to 1 so a raid game speed does not carry into the next scene.
		Time.timeScale = 1f;
		
		// ArrangeData runs while FieldPlayManager still exists; its instance is released a few
		// lines below.
		SingletonGameObjectBase<FieldPlayManager>.Instance.ArrangeData();
		
		SingletonGameObjectBase<ObjectManager>.ReleaseInstance();
		SingletonGameObjectBase<EffectManager>.ReleaseInstance();
		SingletonGameObjectBase<ParticleManager>.ReleaseInstance();
		SingletonGameObjectBase<AsyncCreateManager>.ReleaseInstance();
		SingletonGameObjectBase<FieldPlayManager>.ReleaseInstance();
		SingletonGameObjectBase<UIControlManager>.Instance.Cleans();
		UICtnCombatValueBase._CurShowCount = 0;

		SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();

		SingletonGameObjectBase<QuestManager>.Instance.ClearCurrentSceneCompleteQuest();
		SingletonGameObjectBase<QuestManager>.Instance.UpdateQuests();
		
		// The boss bundle is unloaded last, after UnloadUnusedAssets and the quest updates, with
		// true as the second argument.
		SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload((int)OBTARIX.AssetBundleManager.LobbyAssetBundle.BossIngameAssetBundle, true);
	}
	#endregion
}
