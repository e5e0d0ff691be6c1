/*
 * Brings up the asynchronous PvP arena as a chain of Step objects run by a StepController. Each
 * EnterAction starts work and raises _CompleteStep once for every completion it expects, and
 * callbacks or UpdateAction polling raise _CurrentStep as that work ends. In order, the steps
 * clear the previous scene through the Empty level, load the ingame bundle and the Arena level,
 * load arena and pet assets while the player is set, fetch a challenger, join the match, reconnect
 * the chat channels, build input and music, and move AsyncPvpManager to Ready. Leave releases the
 * scene's managers and unloads its assets.
 */
using UnityEngine;

public class AsyncPvpScene : SceneStateBase
{
	public override void InitSteps()
	{
		// The delegate handed to the loading screen plays the enter sound, starts pet cooldowns,
		// and attaches an auto-battle button to the hero's actor root, set up for async PvP on UI
		// layer Win3.
		_uiCtnLoadingScene = UICtnLoadingScene3.Create(SceneType.AsyncPvp, delegate
		{
			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_enter, 1f, false);
			SingletonGameObjectBase<PetManager>.Instance.StartCoolTime();
			Hero actor = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
			UIBtnAutoBattle uiBtnAutoBattle = UIBtnAutoBattle.Create( actor._ActorRoot );
			uiBtnAutoBattle.AsyncPvpInit();
			uiBtnAutoBattle.SetUILayer(UIConstants.UILayer.Win3);
		});
		
		//StepController
		_stepController = new StepController();
		
		//	Prev Scene Clean up Step
		AsyncOperation asyc = null;
		{
			// asyc, declared just above, is captured by this step and by the Load Level step. Each
			// one polls it in UpdateAction and sets it back to null once it is done, so its
			// follow-up work runs a single time.
			Step step = new Step();
			step.EnterAction = delegate
			{
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.DestroyAllManagedGameObjects();
				// Two completions are expected, one for each of the square and player asset unload
				// callbacks started below.
				step._CompleteStep++;
				
				step._CompleteStep++;
				asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Empty");				
			};
			step.UpdateAction = delegate
			{
				if( asyc != null && asyc.isDone == true )
				{
					// This runs only after the Empty level has loaded; clearing asyc at the end
					// keeps later frames from starting these unloads again.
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
				// One completion, supplied by the bundle load callback, so UpdateAction has
				// nothing to poll.
				step._CompleteStep++;
				
				//IngameAssetBundle
				SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle((int)OBTARIX.AssetBundleManager.LobbyAssetBundle.IngameAssetBundle, delegate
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
				// Resets the stage playing info and sets a Puppet remote start with Random
				// matching before the Arena level starts loading.
				SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.Init();
				SingletonGameObjectBase<FieldPlayManager>.Instance.SetStartTypes( Constants.StagePlayingInfo.StartRemoteType.Puppet, Constants.StagePlayingInfo.StartMatchingType.Random );
				step._CompleteStep++;
				asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Arena");				
			};
			step.UpdateAction = delegate
			{
				if( asyc != null && asyc.isDone == true )
				{
					// The bundle loaded in the previous step is unloaded right after Arena
					// finishes loading.
					step._CurrentStep++;	
					asyc = null;
					
					
					//Unload IngameAssetBundle
					SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload((int)OBTARIX.AssetBundleManager.LobbyAssetBundle.IngameAssetBundle);
				}
			};
			_stepController.AddStep(step);
		}
		
		// Load Actors, GroundItems
		{
			Step step = new Step();
			step.EnterAction = delegate
			{
				SingletonGameObjectBase<ObjectManager>.Instance.InitUniqueCode();
				// Three completions are expected: the arena asset callback, the pet asset
				// callback, and the latched _SetPlayer check in UpdateAction.
				step._CompleteStep++;
				SingletonGameObjectBase<AsyncPvpManager>.Instance.PrepareAssets();
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadArenaAssets(delegate
				{
					step._CurrentStep++;
					// AsyncPvpManager enters Init only after arena assets have arrived, in the
					// same callback that counts them.
					SingletonGameObjectBase<AsyncPvpManager>.Instance.ChangeState(AsyncPvpStateType.Init);
				});	
				
				step._CompleteStep++;
				
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPetAssets(delegate
				{
					step._CurrentStep++;
				});	
				
				step._CompleteStep++;
			};
			bool playerCounted = false;
			step.UpdateAction = delegate
			{
				// This check is latched, so _SetPlayer adds to _CurrentStep only once; the step
				// ends when the count reaches _CompleteStep.
				if(!playerCounted && SingletonGameObjectBase<AsyncPvpManager>.Instance._SetPlayer)
				{
					playerCounted = true;
					step._CurrentStep++;
				}
			};
			_stepController.AddStep(step);
		}
		
		// Request Challenger
		{
			Step step = new Step();
			step.EnterAction = delegate
			{
				// One completion, counted in UpdateAction while AsyncPvpManager reports
				// _SetAsyncHero after the challenger request.
				step._CompleteStep++;
				
				SingletonGameObjectBase<AsyncPvpManager>.Instance.RequestAsyncPvpChallenger();
			};
			step.UpdateAction = delegate
			{
				if(SingletonGameObjectBase<AsyncPvpManager>.Instance._SetAsyncHero == true)
					step._CurrentStep++;
			};
			_stepController.AddStep(step);
		}
		
		// Request StageJoin
		{
			Step step = new Step();
			step.EnterAction = delegate
			{
				// One completion, counted once AsyncPvpManager reports _JoingComplete after the
				// join request.
				step._CompleteStep++;
				
				SingletonGameObjectBase<AsyncPvpManager>.Instance.RequestJoinAsyncPvp();
			};
			step.UpdateAction = delegate
			{
				if( SingletonGameObjectBase<AsyncPvpManager>.Instance._JoingComplete )
					++step._CurrentStep;	
			};
			_stepController.AddStep(step);
		}		
		
		{
			Step step = new Step();
			step.EnterAction = delegate
			{
				// For each chat client, a disconnected client asks for its server URL, a connected
				// client outside a channel requests a join, and a joined client sends nothing.
				// This step sets no counts.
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
				// Removes the player state bar UI, starts the BGM, and creates the input buttons
				// and move controller; no counts are set.
				SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( UIPlayerStateBar.GetDefaultName() );
				SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(454100, 4f, true);				
                SingletonGameObjectBase<InputController>.Instance.CreateInputButtons();
				SingletonGameObjectBase<InputController>.Instance.CreateMoveController();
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
				SingletonGameObjectBase<ChatManager>.Instance.Enter(SceneType.AsyncPvp);
				SingletonGameObjectBase<ChatManager>.Instance.CreateUI(Chat.ChatSize.Small);
				SingletonBase<ActorDamageCalculateValue>.Instance.Init();
				SingletonGameObjectBase<AsyncCreateManager>.Instance.DoNothing();
				SingletonGameObjectBase<FieldPlayManager>.Instance.AddCombo(true);
				SingletonGameObjectBase<AsyncPvpManager>.Instance.SetCharacterInfoToHud( UIAsyncPvpHud.InfoConatinerIdx.AsyncHero );	
				GameUtil.IsInthePlaneStart(Vector3.zero, Vector3.zero, Vector3.forward, 0.001f, 1f, 0f, 0.05f);
				// Chat, damage values, combo, and the async hero's HUD info are set up first, so
				// AsyncPvpManager switches to Ready only as the last call.
				SingletonGameObjectBase<AsyncPvpManager>.Instance.ChangeState(AsyncPvpStateType.Ready);				
			};
			step.UpdateAction = delegate
			{
				
			};
			_stepController.AddStep(step);
		}		
		// Steps start only after all nine have been added.
		_stepController.StartStep();
	}
	
	#region IScene implementation
	public override void Leave ()
	{
		// The chat channel is left first, then skill, pet timers and auto play are stopped before
		// any manager is released.
		SingletonGameObjectBase<ChannelNetClient>.Instance.RequestAllDeny();
		SingletonGameObjectBase<ChannelNetClient>.Instance.RequestLeaveChannel();
		
		SingletonBase<CharacterSkillManager>.Instance.RemoveNonHeroSkillAll();
		SingletonGameObjectBase<PetManager>.Instance.StopCoolTime();
		SingletonBase<GameInfo>.Instance.ToggleAutoPlay( AutoPlayType.None );
		
		SingletonGameObjectBase<ItemDropManager>.ReleaseInstance();
		SingletonGameObjectBase<AsyncPvpManager>.ReleaseInstance();
		// Resets the time scale to 1 so a changed game speed does not carry into the next scene.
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
		
		SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload((int)OBTARIX.AssetBundleManager.LobbyAssetBundle.IngameAssetBundle);
	}
	#endregion
}
