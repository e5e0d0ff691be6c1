/*
 * Builds and runs the loading sequence for entering a field stage, and tears the field down again
 * in Leave. InitSteps queues steps on a StepController, from the empty scene, asset unloads and
 * bundle loads keyed by the current stage code's table row, through the stage scene, field play
 * start, character and combat assets and warm-up, to chat joins and readiness checks. Each step's
 * EnterAction raises _CompleteStep by the completions it awaits, and callbacks or UpdateAction
 * raise _CurrentStep as each finishes. Steps share the captured asyc operation.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace OBTARIX
{
	public class FieldScene : SceneStateBase
	{
		/// <summary>
		/// Called from the Request Protocols step. Only when the previous scene type is
		/// RestartField does it register one completion and ask the server to start the current
		/// stage; on any other entry it returns without adding a completion.
		/// </summary>
		public void InitRequestProtocols(Step step)
		{
			// 캠페인 일 때, 최초 입장이 아닐 경우에만 동작하도록 처리. (포탈 패킷)
			if (SceneManager.Instance._PrevSceneType != SceneType.RestartField)
			{
				return;
			}
			
			step._CompleteStep++;

			int stageCode = StageManager.Instance._CurrentStageCode;

			// The last callback receives whether the start was accepted: a refusal returns the
			// player to the village, otherwise stamina is applied, solo play starts the mission
			// updater for the stage's area, and the completion is answered.
			StageManager.Instance.SendStartStage(0,
																					0,
																					stageCode,
																					0,
																					false,
																					true,
																					0,
																					false,
																					((isStart) =>
																						{
																							if (isStart == false)
																							{
																								StageManager.Instance.ReturnVillage();
																								return;
																							}

																							StageManager.Instance.EnterStaminaAply(stageCode);
	
																							if( StageManager.Instance._IsPartyPlay == false )
																							{
																								StageMissionManager.Instance.StartUpdater(StageManager.Instance.GetAreaCode(stageCode), stageCode);
																							}

																							step._CurrentStep++;
																						}));
		}

		public override void InitSteps()
		{
			// Times the whole field loading under this label.
			FlowSSTimer.StartWatch("FieldScene_loading_cost");

			_uiCtnLoadingScene = UICtnLoadingScene3.Create(SceneType.Field, () => { UIContainerRoot.PlayUISound(UIConstants.UISound.effect_enter); });

			_stepController = new StepController();
			
			// Shared by the empty-scene and stage-scene steps: each stores its level load here,
			// polls isDone, then sets it back to null so a finished operation is not seen again.
			AsyncOperation asyc = null;

			// Common Scene Loading
			{
				Step step = new Step();

				step.EnterAction = () =>
				{
					// Managed objects and the stage command controller are released before the
					// switch to the empty level.
					Assets.Instance.DestroyAllManagedGameObjects();

					StageCommandController.ReleaseInstance();

					// Current Scene Complete
					step._CompleteStep++;

					// Set Empty Scene.
					asyc = ResourceManager.Instance.LoadLevelAsync("Empty");
				};

				step.UpdateAction = () =>
				{
					// Advances only after the empty level has finished loading and Assets reports
					// no lock, checked every frame until both hold.
					if (asyc != null && asyc.isDone)
					{
						if (Assets.Instance.IsLocked() == false)
						{
							step._CurrentStep++;
							asyc = null;
						}
					}

				};

				_stepController.AddStep(step);
			}

			// Request Protocols
			{
				Step step = new Step();

				step.EnterAction = () =>
				{
					InitRequestProtocols(step);
				};

				step.UpdateAction = () =>
				{
				};

				_stepController.AddStep(step);
			}
			
			// Unload first before resource loading
			{
				Step step = new Step();

				step.EnterAction = () =>
				{
					// Sound and UI assets are cleared synchronously, before the three asynchronous
					// unloads below are started.
					SoundManager.Instance.Clear();

					Assets.Instance.UnloadUIAssets();

					// Current Step Complete
					step._CompleteStep++;
					step._CompleteStep++;
					step._CompleteStep++;

					// Three completion callbacks match the three targets set above; the step
					// ends once all three unloads have finished.
					Assets.Instance.UnloadVillageAssets(() => step._CurrentStep++);
					Assets.Instance.UnloadSquareAssets(() => step._CurrentStep++);
					Assets.Instance.UnloadPlayerAssets(() => step._CurrentStep++);
				};

				step.UpdateAction = () =>
				{
				};

				_stepController.AddStep(step);
			}

			// Loading Assets from server
			{
				Step step = new Step();

				step.EnterAction = () =>
				{
					// Current Step Complete
					step._CompleteStep++;
					// Together with the line above, four completions are registered, one for each
					// load below: common assets, pet assets, and the stage's scene and background
					// bundles.
					step._CompleteStep++;
					step._CompleteStep++;
					step._CompleteStep++;

					// Prepare Common Stage, Actor and Pet Assets
					Assets.Instance.PrepareCommonStageAssets();
					Assets.Instance.PrepareCommonActorAssets();
					Assets.Instance.PreparePetAssets();
					Assets.Instance.PreparePetSkillAssets();

					// Load Common Assets
					Assets.Instance.LoadCommonAssets(() => step._CurrentStep++);

					// Load Pet Assets
					Assets.Instance.LoadPetAssets(() => step._CurrentStep++);

					// First Current Scene Load
					AssetBundleManager.Instance.LoadAssetBundle((int)DataTable.Instance.GetData(StageManager.Instance._CurrentStageCode, "scene_key"),
																					() => { step._CurrentStep++; });

					// First Current BG Load
					AssetBundleManager.Instance.LoadAssetBundle((int)DataTable.Instance.GetData(StageManager.Instance._CurrentStageCode, "background_key"),
																					() => { step._CurrentStep++; });
				};

				step.UpdateAction = () =>
				{
				};

				_stepController.AddStep(step);
			}

			// Loading Assets from server
			{
				Step step = new Step();

				step.EnterAction = () =>
				{
					// Current Step Complete
					step._CompleteStep++;
					// Two completions, answered by the repeated scene and background bundle loads
					// below, which use the same table keys as the previous step.
					step._CompleteStep++;

					// Second Current Scene Load
					AssetBundleManager.Instance.LoadAssetBundle(
						(int)DataTable.Instance.GetData(StageManager.Instance._CurrentStageCode, "scene_key"),
						() => { step._CurrentStep++; });

					// Second Current BG Load
					AssetBundleManager.Instance.LoadAssetBundle(
						(int)DataTable.Instance.GetData(StageManager.Instance._CurrentStageCode, "background_key"),
						() => { step._CurrentStep++; });
				};

				step.UpdateAction = () =>
				{
				};

				_stepController.AddStep(step);
			}

			// Load Scene
			{
				Step step = new Step();

				step.EnterAction = () =>
				{
					// Current Step Complete
					step._CompleteStep++;

					// Load Current Scene
					asyc= ResourceManager.Instance.LoadLevelAsync(
						(string)DataTable.Instance.GetData(StageManager.Instance._CurrentStageCode, "scene_name"));
				};

				step.UpdateAction = () =>
				{
					if (asyc != null)
					{
						if (asyc.isDone)
						{
							// The step starts with one completion; once the level is loaded a
							// second one is added for the zone prefab bundle, so the level load
							// alone cannot finish the step.
							step._CurrentStep++;
							// Clearing asyc makes later updates skip this block, so the unload and
							// prefab load run only once.
							asyc = null;

							// Unload Scene Asset Bundle
							AssetBundleManager.Instance.Unload(
								(int)DataTable.Instance.GetData(StageManager.Instance._CurrentStageCode, "scene_key"), false);

							// Current Step Complete
							step._CompleteStep++;

							// Current Prefab Loading
							var currentPrefabHash = (int)DataTable.Instance.GetData(StageManager.Instance._CurrentStageCode, "prefab_key");

							// The prefab key is registered with Assets before its bundle is
							// loaded.
							Assets.Instance.AddStaticStageZoneAsset(currentPrefabHash);

							AssetBundleManager.Instance.LoadAssetBundle(currentPrefabHash,
								() => { step._CurrentStep++; });
						}
					}
				};

				_stepController.AddStep(step);
			}

			// Load Zone Prefabs
			{
				Step step = new Step();

				step.EnterAction = () =>
				{
					// Party play sets the Party type and every other case sets Local, before
					// InitFieldPlay runs.
					if (StageManager.Instance._IsPartyPlay)
					{
						GameInfo.Instance._FieldPlayType = FieldPlayType.Party;
					}
					else if (StageManager.Instance._AutoPlayerSequence > 0)
					{
						GameInfo.Instance._FieldPlayType = FieldPlayType.Local;
					}
					else
					{
						GameInfo.Instance._FieldPlayType = FieldPlayType.Local;
					}
					
					// FieldPlayManager 초기화
					FieldPlayManager.Instance.InitFieldPlay();

					// Current Step Complete
					step._CompleteStep++;

					Assets.Instance.LoadStaticStageZoneAssets(() =>
						{
							step._CurrentStep++;
						});
				};

				step.UpdateAction = () =>
				{
				};

				_stepController.AddStep(step);
			}

			// before playing BGM load server Data(bg BG Unload )
			{
				Step step = new Step();
				step.EnterAction = () =>
				{
					// The background bundle loaded in the earlier steps is unloaded here, and the
					// BGM key is read from the same stage row.
					AssetBundleManager.Instance.Unload(
						(int)DataTable.Instance.GetData(StageManager.Instance._CurrentStageCode, "background_key"), false);
					int currentBgmKey = (int)DataTable.Instance.GetData(StageManager.Instance._CurrentStageCode, "bgm_key");

					SoundManager.Instance.PlayBGM(currentBgmKey);

					PetManager.Instance.ResetCoolTime();

					step._CompleteStep++;
					
					// In auto play each field entry adds one to the stage play count.
					if (StageReplayManager.Instance.IsAutoPlay)
					{
						StageReplayManager.Instance.AddStagePlayCount();
					}

					// The start callback picks remote and matching types: party uses Puppet with
					// the party's matching type, an auto player sequence above zero uses FakeHero
					// with Random, and otherwise both are None; the step's completion is answered
					// inside it.
					FieldPlayManager.Instance.StartFieldPlay(() =>
					{

						if (StageManager.Instance._IsPartyPlay)
						{
							FieldPlayManager.Instance.SetStartTypes(Constants.StagePlayingInfo.StartRemoteType.Puppet, PartyNetManager.Instance.MatchingType);
						}
						else if (StageManager.Instance._AutoPlayerSequence > 0)
						{
							// AutoPlayer 등장
							FieldPlayManager.Instance.SetStartTypes(Constants.StagePlayingInfo.StartRemoteType.FakeHero, Constants.StagePlayingInfo.StartMatchingType.Random);
						}
						else
						{
							FieldPlayManager.Instance.SetStartTypes(Constants.StagePlayingInfo.StartRemoteType.None, Constants.StagePlayingInfo.StartMatchingType.None);
						}

						step._CurrentStep++;
					});


				};
				
				step.UpdateAction = () =>
				{
				};

				_stepController.AddStep(step);
			}

			// 캐릭터 로드
			{
				Step step = new Step();

				step.EnterAction = () =>
				{
					UIClearTime.Create();

					Player heroPlayer = CharacterManager.Instance._Hero._ActorRoot;

					// 파티 플레이
					if (FieldPlayManager.Instance._IsFakeParty == true)
					{
						FieldPlayManager.Instance.SetPartyFieldHeroInfo(heroPlayer);
					}

					// Only party play registers a completion here; in solo play this step waits on
					// nothing.
					if (StageManager.Instance._IsPartyPlay)
					{
						step._CompleteStep++;

						Transform tr = CharacterManager.Instance._Hero._ActorRoot.transform;

						List<Vector3> posList = new List<Vector3>();

						List<Vector3> dirList = new List<Vector3>();

						// Each party user gets the hero's own position and facing, so with three
						// users both lists hold three copies of the same vector.
						for (int i = 0; i < PartyNetManager.Instance._UserCount; ++i)
						{
							posList.Add(tr.position);
							dirList.Add(tr.forward);
						}

						PartyNetManager.Instance.Load(heroPlayer,
																					posList,
																					dirList,
																					() =>
																					{
																						// The completion is answered before the seed request
																						// is sent.
																						step._CurrentStep++;

																						if (StageManager.Instance._IsPartyPlay)
																						{
																							// 서버에 스폰 시드 요청
																							PartyNetManager.Instance.SetSeed();
																						}
																						else
																						{
																							// 로컬에서 시드를 만들어 요청을 던짐.
																							int seed = UnityEngine.Random.Range(1, 10000);
																							// Random.Range with integers excludes the maximum,
																							// so the local seed lies between 1 and 9999.
																							FieldPlayManager.Instance.SetSpawnSeed(seed);
																						}
																					});
					}
				};

				step.UpdateAction = () =>
				{
				};

				_stepController.AddStep(step);
			}

			// Load Sharing Combat Assets
			{
				Step step = new Step();

				step.EnterAction = () =>
				{
					// Current Step Complete
					step._CompleteStep++;

					// One completion, answered when the sharing combat assets finish loading.
					Assets.Instance.LoadSharingCombatAssets(() =>
					{
						step._CurrentStep++;
					});
				};

				step.UpdateAction = () =>
				{
				};
				
				_stepController.AddStep(step);
			}

			// 이팩트 Warming up
			{
				Step step = new Step();

				step.EnterAction = () =>
				{
					step._CompleteStep++;
				};

				// The work is done in a single update, and the step's one completion is answered
				// at its end.
				step.UpdateAction = () =>
				{
					List<SimpleParticle> effList = new List<SimpleParticle>();

					Constants.CommonActorEffectPrefab[] effectList = new Constants.CommonActorEffectPrefab[]
					{
						Constants.CommonActorEffectPrefab.NorAtkHit,
						Constants.CommonActorEffectPrefab.CriAtkHit,
						Constants.CommonActorEffectPrefab.NormalDamage
					};

					// Each effect with a positive path gets three particles created and then
					// deleted; with all three effects valid that is nine particles.
					for (int i = 0; i < effectList.Length; ++i)
					{
						if (Constants.CommonActorEffectPath.EffectPath(effectList[i]) > 0)
						{
							for (int j = 0; j < 3; ++j)
							{
								effList.Add(ParticleManager.Instance.CreateParticle(Constants.CommonActorEffectPath.EffectPath(effectList[i]), "AssetBundleCacheNoDelete", Vector3.zero));
							}
						}
					}

					for (int i = 0; i < effList.Count; ++i)
					{
						// Null results from creation are skipped when deleting.
						if (effList[i] == null)
						{
							continue;
						}

						ParticleManager.Instance.DeleteParticle(effList[i].GetHashCode());
					}

					effList.Clear();

					// The combo UI is shown with 1000 and hidden again when it was created.
					UICtnCombo uiCtnCombo = UICtnCombo.Show(1000, false);
					if(uiCtnCombo != null)
					{
						uiCtnCombo.HideUI();
					}

					// The show cap is raised to 1000 so all fifty popups below, ten for each of
					// five types, can be created; it is restored from bakUiMax afterwards.
					int bakUiMax = UICtnCombatValueBase._MaxShowCount;
					UICtnCombatValueBase._MaxShowCount = 1000;

					List<UICtnCombatValueBase>uiCtnCombatValueList = new List<UICtnCombatValueBase>();

					UICtnCombatValueBase.UIType[] combatValueTypeList = new UICtnCombatValueBase.UIType[]
					{
						UICtnCombatValueBase.UIType.SkillAtk,
						UICtnCombatValueBase.UIType.CriticalAtk,
						UICtnCombatValueBase.UIType.NormalAtk,
						UICtnCombatValueBase.UIType.Damage,
						UICtnCombatValueBase.UIType.CriticalSkill,
					};
					for (int i = 0; i < combatValueTypeList.Length; ++i)
					{
						for (int j = 0; j < 10; ++j)
						{
							var moveType = UICtnCombatValueBase.MoveType.None;

							// Damage and Recovery popups move linearly; every other type uses
							// animation.
							switch (combatValueTypeList[i])
							{
								case UICtnCombatValueBase.UIType.Damage:
								case UICtnCombatValueBase.UIType.Recovery:
									moveType = UICtnCombatValueBase.MoveType.Linear;
									break;
								default:
									moveType = UICtnCombatValueBase.MoveType.Animation;
									break;
							}

							uiCtnCombatValueList.Add(UICtnCombatValueBase.Create(combatValueTypeList[i], 1f, Vector3.zero, 0, moveType, 0));
						}
					}

					for (int i = 0; i < uiCtnCombatValueList.Count; ++i)
					{
						uiCtnCombatValueList[i].DestroyCombatValue();
					}
					uiCtnCombatValueList.Clear();

					UICtnCombatValueBase._MaxShowCount = bakUiMax;

					// Skills of every player registered in ObjectManager at this point preload
					// their effects.
					var playerEnum = ObjectManager.Instance._PlayerList.GetEnumerator();

					while(playerEnum.MoveNext())
					{
						var skillEnum = playerEnum.Current.Value._MySkills.GetEnumerator();

						while(skillEnum.MoveNext())
						{
							skillEnum.Current.Value.PreLoadEffects();
						}
					}

					step._CurrentStep++;
				};

				_stepController.AddStep(step);
			}
			
			// Register Zone Gates Last
			{
				Step step = new Step();

				step.EnterAction = () =>
				{
					// For channel and world chat alike, no connection requests the server URL, and
					// a connection without a joined channel requests joining; this step registers
					// no completion.
					InterectionObjectSelecter.Instance.Clear();

						// Login Sequence
						if (ChannelNetClient.Instance._IsConnected == false)
						{
							ProtocolManager.Instance.channelUrlProtocol.RequestChannelUrl();
						}
						else if (ChannelNetClient.Instance._IsJoinedChannel == false)
						{
							ChannelNetClient.Instance.RequestJoinChannel();
						}

						if (WorldChatNetClient.Instance._IsConnected == false)
						{
							ProtocolManager.Instance.channelUrlProtocol.RequestWorldChatUrl();
						}
						else if (WorldChatNetClient.Instance._IsJoinedChannel == false)
						{
							WorldChatNetClient.Instance.RequestJoinChannel();
						}
				};

				step.UpdateAction = () =>
				{
				};

				_stepController.AddStep(step);
			}

			// Chat Login
			{
				Step step = new Step();

				step.EnterAction = () =>
				{
					// Login Sequence
					ChatManager.Instance.Enter(SceneType.Field);

					// Use Scene Chat Only
					ChatManager.Instance.CreateUI(Chat.ChatSize.Small, true);

					// 캐릭터 등장
					ActorDamageCalculateValue.Instance.Init();

					AsyncCreateManager.Instance.DoNothing();

					FieldPlayManager.Instance.AddCombo(true);

					FieldPlayManager.Instance.InitEliteSpawnManager();

					GameUtil.IsInthePlaneStart(Vector3.zero, Vector3.zero, Vector3.forward, 0.001f, 1.0f, 0f, 0.05f);

					// 게이트에 처음 등장할 타켓 재조정
					if (CharacterManager.Instance._Hero != null)
					{
						// Retargeting needs both the hero and its zone gate navigator; if either
						// is null it is skipped.
						if (CharacterManager.Instance._Hero._ZoneGateNavigator != null)
						{
							CharacterManager.Instance._Hero._ZoneGateNavigator.SetNextTarget();
						}
					}
				};

				step.UpdateAction = () =>
				{
					// Being in UpdateAction, these calls repeat on every update this step
					// receives.
					FieldPlayManager.Instance.FieldLoadingComplete();
					PetManager.Instance.StartCoolTime(1f);
				};

				_stepController.AddStep(step);
			}

			// 맵
			{
				Step step = new Step();

				step.EnterAction = () =>
				{
					// Loading Complete
					step._CompleteStep++;
				};

				step.UpdateAction = () =>
				{
					// Polls each update until the current stage controller reports its first map
					// object loaded.
					if (FieldPlayManager.Instance._currentStageController._IsLoadingCompleteFistMapObject == true)
					{
						step._CurrentStep++;
					}
				};

				_stepController.AddStep(step);
			}
			
 			// 로딩 완료 확인
 			{
 				Step step = new Step();

 				step.EnterAction = () =>
 				{
					 // Party play tells the server this hero has loaded, then the update waits
					 // until the party reports all members loaded before enabling UDP sending;
					 // solo play completes on the first update.
					 if(StageManager.Instance._IsPartyPlay)
					 {
						PartyNetManager.Instance.SendSystemLoadComplete(CharacterManager.Instance._HeroSeq);
					 }

					 step._CompleteStep++;
				};

 				step.UpdateAction = () =>
 				{
					 if(StageManager.Instance._IsPartyPlay == false)
 					{
 						step._CurrentStep ++;
 					}
 					else if(PartyNetManager.Instance.AllLoadComplete)
 					{
 						CharacterManager.Instance._Hero._ActorRoot.SetUdpSend(true);

 						step._CurrentStep ++;
 					}
 				};

 				_stepController.AddStep(step);
 			}


			// Last
			{
				Step step = new Step();

				step.EnterAction = () =>
				{
					FieldPlayManager.Instance.Enter();

					InputController.Instance.SetAllowedInput(AllowInputType.All);


					// 스테이지 입장 관련 퀘스트 처리를 위해 메세지를 보낸다
					EnterStageEvent stageEvent = new EnterStageEvent(StageManager.Instance._CurrentStageCode);
					QuestManager.Instance.OnMessage(null, stageEvent);
				};

				step.UpdateAction = () =>
				{
					// Stops the watch started at the beginning of InitSteps.
					FlowSSTimer.StopWatch();
				};

				_stepController.AddStep(step);
			}

			// InitSteps only builds the steps; this call starts them.
			_stepController.StartStep();
		}

		/// <summary>
		/// Undoes field entry: channel, auto play, party network, other characters, skills, camera,
		/// pets and quests are reset, field managers are released, and the stage's background
		/// bundle is unloaded when the table has it.
		/// </summary>
		public override void Leave()
		{
			// Stage Play
			ChannelNetClient.Instance.RequestAllDeny();

			ChannelNetClient.Instance.RequestLeaveChannel();
			
			// Auto play is switched off only outside party play, and the hero returns to idle when
			// its actor exists.
			if(GameInfo.Instance._FieldPlayType != FieldPlayType.Party)
			{
				if(GameInfo.Instance._autoPlayType == AutoPlayType.Auto)
				{
					GameInfo.Instance.ToggleAutoPlay(AutoPlayType.None);

					if(CharacterManager.Instance._Hero._ActorRoot != null)
					{ 
						CharacterManager.Instance._Hero._ActorRoot.ChangeState(Constants.ObjectState.ActorIdle);
					}
				}
			}

			PartyNetManager.ReleaseInstance();
			
			// 파티원 RemoteHero 삭제
			CharacterManager.Instance.DestroyOtherCharacters();

			// Hero스킬이외의 모든 스킬을 삭제한다.Delete all skills other than hero skill.
			CharacterSkillManager.Instance.RemoveNonHeroSkillAll();
			
			// Stop StageCommandController
			StageCommandController.ReleaseInstance();
			
			// Set Default CameraView
			if (CameraManager.Instance._mainCamera != null)
			{
				CameraManager.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
			}

			PetManager.Instance.StopCoolTime();

			LeaveStageEvent stageEvent = new LeaveStageEvent(StageManager.Instance._CurrentStageCode);
			QuestManager.Instance.OnMessage(null, stageEvent);

			GameInfo.Instance._ControlTtype = GameControlType.MoveController;

			FieldPlayManager.Instance.ArrangeData();

			// DropItem
			ItemDropManager.Instance.DeleteItemAll();

			// Field Play
			ObjectManager.ReleaseInstance();
			EffectManager.ReleaseInstance();
			ParticleManager.ReleaseInstance();
			FieldPlayManager.ReleaseInstance();
			ItemDropManager.ReleaseInstance();
			PrefabPoolManager.ReleaseInstance();

			AsyncCreateManager.ReleaseInstance();
			UIControlManager.Instance.Cleans();
			UICtnCombatValueBase._CurShowCount = 0;

			// A missing stage code or background_key column is logged as an error and the
			// background unload is skipped.
			if (DataTable.Instance.HasCode(StageManager.Instance._CurrentStageCode))
			{
				if (DataTable.Instance.HasData(StageManager.Instance._CurrentStageCode, "background_key"))
				{
					AssetBundleManager.Instance.Unload(
						(int)DataTable.Instance.GetData(StageManager.Instance._CurrentStageCode, "background_key"));
				}
				else
				{
					Debug.LogError("StageCode Colum background_key Not Found");
				}
			}
			else
			{
				Debug.LogError("StageCode Not Found Table");
			}

			// Stage manager state is reset only after the unload above, which still reads the
			// current stage code.
			StageManager.Instance.SetAutoPlayer();
			StageManager.Instance.SetStageCode();
			StageManager.Instance.SetHardMode(false);

			ResourceManager.Instance.UnloadUnusedAssets();

			QuestManager.Instance.ClearCurrentSceneCompleteQuest();
			QuestManager.Instance.UpdateQuests();

            UICtnHpBarBoss.Clear();
            UICtnHpBarNoDefBoss.Clear();

            // Time scale returns to 1 so the next scene runs at normal speed.
            Time.timeScale = 1f;
		}
	} // class FieldScene
} // namespace HS
