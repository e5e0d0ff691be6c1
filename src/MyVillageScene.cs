/*
 * Builds and runs the ordered loading sequence for entering the player's own village, and tears
 * the village down when the scene is left. InitSteps queues Step objects on a StepController and
 * calls StartStep only after every step is queued. The steps clear the previous scene through an
 * empty level, swap asset groups, load the Village level, prepare the village and hero, send
 * server requests, reconnect chat channels, place the camera and open popups. Asynchronous steps
 * raise _CompleteStep and let loader callbacks raise _CurrentStep, and the local asyc carries
 * level loads from one step to the next. InitRequestProtocols chooses requests by the previous
 * scene type, Update keeps the time scale raised, and Leave releases village singletons and
 * channels.
 */
using UnityEngine;
using OBTARIX;
using System.Collections;
using System;
using Protocol.Game;
using PathologicalGames;

public class MyVillageScene : SceneStateBase
{
    /// <summary>
    /// Stage code to open on the world map after returning from a field. It is static, so it
    /// outlives this scene object and can be set before InitSteps runs. A value above zero is used
    /// once by the redirect step, which then resets it to zero.
    /// </summary>
    public static int _RedirectStageCode = 0;

    /// <summary>
    /// Created near the end of InitSteps; the completion callback passed to its constructor sets
    /// this field back to null.
    /// </summary>
    OrderProcessController _orderProcessController = null;

    public override void InitSteps()
    {
        // 기본 변수 초기화
        SingletonBase<GameInfo>.Instance._FieldPlayType = FieldPlayType.Local;
        SingletonBase<GameInfo>.Instance._autoPlayType = AutoPlayType.None;

        System.Action finishAction = null;
        // A guest player sequence above zero, on a return from a field, means a party guest came
        // along; the loading screen's finish action then also offers that guest friendship.
        if (SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType == SceneType.Field && SingletonGameObjectBase<StageManager>.Instance._GuestPlayerSequence > 0)
        {
            // The sequence is copied into a local before SetGuestPlayer(0) clears it below, so the
            // closure still holds the real value when it runs.
            int guestPlayerSeq = SingletonGameObjectBase<StageManager>.Instance._GuestPlayerSequence;
            
                finishAction = () => {
                    // The request is skipped when the guest is already in the friend list or a
                    // request to them is already pending, so no duplicate request is sent. It is
                    // also skipped when the world map container is not found.
                    if(SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.IsExistFriend(guestPlayerSeq) == false &&
                        SingletonGameObjectBase<FriendManager>.Instance._requestedFriendSeqs.Contains(guestPlayerSeq) == false) {
                        UIWorldmap worldMap = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIWorldmap.GetDefaultName()) as UIWorldmap;
                        if(worldMap != null) {
                            worldMap.RequestFriendshipToParty(guestPlayerSeq);
                        }
                    }
                    UIContainerRoot.PlayUISound(UIConstants.UISound.effect_enter);
                };
            // Clearing the guest right away keeps a later village entry from offering friendship
            // to the same guest again.
            SingletonGameObjectBase<StageManager>.Instance.SetGuestPlayer(0);
        }
        else {
            finishAction = () => {
                UIContainerRoot.PlayUISound(UIConstants.UISound.effect_enter);
            };
        }

        // Both branches end by playing the enter sound; the chosen action is handed to the loading
        // screen created here.
        _uiCtnLoadingScene = UICtnLoadingScene3.Create(SceneType.MyVillage, finishAction);

        this._stepController = new StepController();

        // Shared by several steps: the first step stores the empty-level load in it, step0 stores
        // the Village load, and the AsyncLoad step polls that second load. Each poller sets it
        // back to null once the load is done.
        AsyncOperation asyc = null;

        // 0. 이전 씬의 리소스 삭제
        {
            Step step = new Step();

            step.EnterAction = () =>
                {
                    // Managed game objects are destroyed before the switch to the empty level, and
                    // the asset groups are unloaded only after that level has finished loading.
                    SingletonGameObjectBase<OBTARIX.Assets>.Instance.DestroyAllManagedGameObjects();

                    // Raised by four because four unload calls below each add one to _CurrentStep
                    // in their callbacks. The two counters come level again only after all four
                    // callbacks have run.
                    step._CompleteStep = step._CompleteStep + 4;
                    asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Empty");
                };

            step.UpdateAction = () =>
                {
                    // This block runs once. asyc is nulled at its end, so later updates of this
                    // step skip it even though the four callbacks may still be pending.
                    if (asyc != null && asyc.isDone)
                    {
                        SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Clear();
                        SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadStaticStageZoneAssets();
                        SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadDynamicStageZoneAssets();
                        SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadAllDynamicMapObjectAssets();
                        SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadCommonActorAssets();
                        SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadSharingCombatAssets();
                        SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadUIAssets();
                        SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadCommonStageAssets(() =>
                            {
                                step._CurrentStep = step._CurrentStep + 1;
                            });
                        SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadPlayerAssets(() =>
                        {
                            step._CurrentStep = step._CurrentStep + 1;
                        });
                        SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadPlayerPetAssets(() =>
                        {
                            step._CurrentStep = step._CurrentStep + 1;
                        });
                        SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadCharacterSelectAssets(() =>
                            {
                                step._CurrentStep = step._CurrentStep + 1;
                            });
                        asyc = null;
                    }
                };

            this._stepController.AddStep(step);
        }
        {
            Step step = new Step();

            step.EnterAction = () =>
                {
                    // One pending callback: the square assets unload. UnloadUnusedAssets runs
                    // inside that callback, so it comes after the unload has finished.
                    step._CompleteStep = step._CompleteStep + 1;
                    SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadSquareAssets(() =>
                        {
                            step._CurrentStep = step._CurrentStep + 1;
                            SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();
                        });
                };

            step.UpdateAction = () =>
                {
                };

            this._stepController.AddStep(step);
        }
        {
            Step step = new Step();

            step.EnterAction = () =>
                {
                    step._CompleteStep = step._CompleteStep + 1;
                    // The FB bundle loaded here is unloaded again by the AsyncLoad step once the
                    // Village level is done.
                    SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(AssetBundleManager.eBUNDLE_CODE.FB, () => {
                            step._CurrentStep = step._CurrentStep + 1;
                        });
                };

            step.UpdateAction = () =>
                {
                };

            this._stepController.AddStep(step);
        }


        // 0. 타이틀에서 빌리지 진입인지 이전 화면이 있는지 검사
        Step step0 = new Step();

        step0.EnterAction = () =>
        {
            // 게임 실행시 첫 화면인지 이전 화면이 있는지 확인
            SceneType prevSceneType = SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType;

            // Only an entry from the intro runs these extra requests. The inventory and stage
            // requests also need at least one lobby character. In both cases the inventory reply
            // creates the hero actor if it does not exist yet.
            if (prevSceneType == SceneType.Intro)
            { // 첫 화면일 경우 프로토콜을 좀 더 수행 한다
                if (SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterCount() > 0)
                {
                    ProtocolManager.Instance.itemProtocol.RequestInvenItems((isSuccess) =>
                    {
                        // 이동 직후 hero actor 생성
                        if (SingletonGameObjectBase<CharacterManager>.Instance.IsCompleteHeroActorCreate() == false)
                        {
                            SingletonGameObjectBase<VillageManager>.Instance.CreateHeroActor();
                        }
                    });

        

                    ProtocolManager.Instance.characterProtocol.RequestInformStagesData((a) =>
                    {
                        SingletonGameObjectBase<UI3DTouchManager>.Instance.ExecuteOpenUI(UI3DTouchManager.eTOUCH_TYPE.WorldMap);
                    });
                }

                SingletonGameObjectBase<BillingManager>.Instance.InitCurrencyCode();
            }

            // step0 raises no counters; it only starts the Village level load, and the next step
            // waits on it.
            asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Village");
        };

        this._stepController.AddStep(step0);

        // 0. AsyncLoad
        {
            Step step = new Step();

            step.EnterAction = () =>
            {
                // One pending unit, which the update below clears when the Village load reports
                // done. That step then unloads FB.
                step._CompleteStep = step._CompleteStep + 1;
            };

            step.UpdateAction = () =>
            {
                if (asyc != null && asyc.isDone)
                {
                    step._CurrentStep = step._CurrentStep + 1;
                    asyc = null;

                    SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload(AssetBundleManager.eBUNDLE_CODE.FB); // Field -> MyVillage 진입 전에 이전 씬은 Awake 순서를 알 수 없기 때문에 Field 진입 이후 FB 번들을 해제함
                }
            };

            this._stepController.AddStep(step);
        }

        {
            Step step = new Step();

            step.EnterAction = () =>
            {
                step._CompleteStep = step._CompleteStep + 1;

                // PrepareVillageAssets is called before LoadVillageAssets, and only the load's
                // callback completes this step.
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareVillageAssets();
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadVillageAssets(() =>
                {
                    step._CurrentStep = step._CurrentStep + 1;
                });
            };

            step.UpdateAction = () =>
            {
            };

            this._stepController.AddStep(step);
        }

        // 1. 빌리지 준비
        Step step1 = new Step();

        step1.EnterAction = () =>
        {
            // The village is set up for the MyVillage scene type after the level and village
            // assets have loaded in earlier steps.
            SingletonGameObjectBase<VillageManager>.Instance.InitVillage(VillageManager.VillageSceneType.MyVillage);
        };

        step1.UpdateAction = () =>
        {
        };

        this._stepController.AddStep(step1);

        // 1.5 data 요청 (스트리밍?)
        {

            Step step = new Step();

            step.EnterAction = () =>
                {
                    // The step is passed along, but InitRequestProtocols changes none of its
                    // counters, so this step does not wait for any server reply.
                    InitRequestProtocols(step);
                };

            step.UpdateAction = () =>
                {
                };

            this._stepController.AddStep(step);
        }

        {
            Step step = new Step();

            step.EnterAction = () =>
            {
                step._CompleteStep = step._CompleteStep + 1;
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadDontDestroyAssets(() =>
                {
                    step._CurrentStep = step._CurrentStep + 1;
                });
            };

            step.UpdateAction = () =>
            {
            };

            this._stepController.AddStep(step);
        }

        {
            Step step = new Step();

            step.EnterAction = () =>
            {
                step._CompleteStep = step._CompleteStep + 1;
            };

            step.UpdateAction = () =>
            {
                // Polled every update until the hero actor exists. Creation is started from
                // request callbacks or directly in InitRequestProtocols, depending on the previous
                // scene. Later steps that read _Hero come after this wait.
                if(SingletonGameObjectBase<CharacterManager>.Instance.IsCompleteHeroActorCreate()) step._CurrentStep = step._CurrentStep + 1;
            };

            this._stepController.AddStep(step);
        }

        Step step3 = new Step();

        step3.EnterAction = () =>
        {
            // The stage code is reset right after use, so the redirect to the world map happens on
            // this entry only.
            if ( _RedirectStageCode > 0 )
            {
                SingletonGameObjectBase<StageManager>.Instance.OpenWorldMap(_RedirectStageCode);
                _RedirectStageCode = 0;

                SingletonBase<EquipChangeManager>.Instance.CanShow();
            }
        };

        step3.UpdateAction = () =>
        {
        };

        // Checked while the steps are built, not when step3 runs. With any other previous scene,
        // or a code of zero, step3 is never queued and the static code keeps its value.
        if ( SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType == SceneType.Field && _RedirectStageCode > 0 )
            this._stepController.AddStep(step3);

        // 타이틀에서 빌리지 진입인지 체크
        Step step4 = new Step();

        step4.EnterAction = () =>
        {
            SingletonGameObjectBase<ChatManager>.Instance.InsertDefaultMessage();
        };

        step4.UpdateAction = () =>
        {
        };

        // The default chat messages are inserted only on the first village entry after the intro.
        if (SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType == SceneType.Intro)
            this._stepController.AddStep(step4);

        // Created while the steps are built, not inside a step; its callback clears the field when
        // it finishes.
        _orderProcessController = new OrderProcessController(() =>
            {
                _orderProcessController = null;
            });


        Step step6 = new Step();
        
        step6.EnterAction = () =>
        {
        };
        
        step6.UpdateAction = () =>
        {
        };
        
        this._stepController.AddStep(step6);

        Step step7 = new Step();

        step7.EnterAction = () =>
        {
            // The hero's death count starts again from zero on each village entry.
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroDeadCount = 0;
        };

        step7.UpdateAction = () =>
        {
        };

        this._stepController.AddStep(step7);
        
        Step step9 = new Step();
        
        step9.EnterAction = () =>
        {
            // Rune, mail, skill and pet requests are sent together and raise no counters, so the
            // sequence goes on without waiting. Runes are captured and the mail UI opens only when
            // the replies arrive.
            ProtocolManager.Instance.runeProtocol.RequestInformRunes((a) =>
            {
                SingletonBase<RuneManager>.Instance.CaptuerMyRuneList();
            });

            // 메일 요청
            ProtocolManager.Instance.postProtocol.RequestInforms(PostProtocol.ListType.Game, (a) =>
                {
                    SingletonGameObjectBase<UI3DTouchManager>.Instance.ExecuteOpenUI(UI3DTouchManager.eTOUCH_TYPE.Mail);
                });
            
            ProtocolManager.Instance.skillProtocol.RequestInformSkills(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, (a) =>
                {
                });
            
            ProtocolManager.Instance.petProtocol.RequestPetInvenList();
        };

        this._stepController.AddStep(step9);

        Step step10 = new Step();

        step10.EnterAction = () =>
        {

            // Marks the village load as finished, enters village chat and starts the background
            // music, with 4f and true passed to PlayBGM.
            SingletonGameObjectBase<VillageManager>.Instance.LoadingComplete();

            SingletonGameObjectBase<ChatManager>.Instance.Enter(SceneType.MyVillage);

            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(454111, 4f, true);
        };

        step10.UpdateAction = () =>
        {
        };

        this._stepController.AddStep(step10);


        {
            Step step = new Step();

            step.EnterAction = () =>
            {
                // 채널 등록이 날라갈 수 있음 : 증상 - 넓에 NPC가 채팅으로 호명하는데 화면에 No Image
                SingletonGameObjectBase<InterectionObjectSelecter>.Instance.Clear();
                        
                // Each client is handled the same way. If it is not connected, its URL is
                // requested; if it is connected but has not joined, it joins; if it has done both,
                // nothing is sent.
                if(SingletonGameObjectBase<ChannelNetClient>.Instance._IsConnected == false)
                {
                    ProtocolManager.Instance.channelUrlProtocol.RequestChannelUrl();
                }
                else if(SingletonGameObjectBase<ChannelNetClient>.Instance._IsJoinedChannel == false)
                {
                    SingletonGameObjectBase<ChannelNetClient>.Instance.RequestJoinChannel();
                }

                if(SingletonGameObjectBase<WorldChatNetClient>.Instance._IsConnected == false)
                {
                    ProtocolManager.Instance.channelUrlProtocol.RequestWorldChatUrl();
                }
                else if(SingletonGameObjectBase<WorldChatNetClient>.Instance._IsJoinedChannel == false)
                {
                    SingletonGameObjectBase<WorldChatNetClient>.Instance.RequestJoinChannel();
                }
            };

            step.UpdateAction = () =>
                {
                };

            this._stepController.AddStep(step);
        }

        // 5. 알림 갱신
        step10 = new Step();

        // The variable step10 is reused safely: the first object was already queued, and neither
        // action reads the variable.
        step10.EnterAction = () =>
        {
            // Alerts are initialised first. The camera is then placed at the hero root position
            // plus VillageFollowLookAtPos, which needs the hero that the earlier wait step checked
            // for. Last, the village is switched to Active and the buildings are spawned.
            SingletonGameObjectBase<AlertManager>.Instance.Initialize();
            
            // 카메라 셋팅
            SingletonBase<CameraManager>.Instance._mainCamera.transform.localPosition = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject.transform.position + Constants.GameCamera.VillageFollowLookAtPos;
            SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.Active);
            
            // 따로 뺄 필요성이 있는지 살펴봐서 빼는게 나을거 같음
            SingletonGameObjectBase<VillageManager>.Instance._VillageController.SpawnBuildings();
        };

        this._stepController.AddStep(step10);

        Step step11 = new Step();

        step11.EnterAction = () =>
        {
            SceneType prevSceneType = SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType;

            // An entry from character select issues the guild action at once. Any other entry
            // first requests guild information and issues the action only if that request
            // succeeds.
            if (prevSceneType == SceneType.CharacterSelect)
            {
                SingletonBase<GuildManager>.Instance._guildManagement.IssueAction();
            }
            else
            {
                SingletonBase<GuildManager>.Instance.RequestGuildInform((isSuccess) =>
                {
                    if (isSuccess)
                    {
                        SingletonBase<GuildManager>.Instance._guildManagement.IssueAction();
                    }
                });
            }
        };

        this._stepController.AddStep(step11);

        Step step12 = new Step();

        step12.EnterAction = () =>
        {
            // The notice popup opens only when no attendance container is open, no compulsory
            // tutorial exists and the flag is still false.
            if (!SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIAttendance.GetDefaultName())
                && SingletonGameObjectBase<QuestManager>.Instance.IsExistCompulsionTutorial() == false
                && SingletonBase<GameInfo>.Instance._IsOpenNoticePopup == false)
            {
                // The flag is set before the popup is shown, so later entries skip it until
                // something resets the flag.
                SingletonBase<GameInfo>.Instance._IsOpenNoticePopup = true;
                SingletonGameObjectBase<IgaworksManager>.Instance.ShowPopup(IgaworksManager.eNOTICE_POPUP_TYPE.SKYISLAND);
            }
        };

        this._stepController.AddStep(step12);

        // Finish
        this._stepController.StartStep();
    }

    /// <summary>
    /// Sends the server requests for the current entry path. It chooses inventory, friend, stage,
    /// stat, skill and currency requests by the previous scene type, then always requests quests,
    /// display data and the daily mission.
    /// </summary>
    public void InitRequestProtocols(Step step)
    {
        ArrayList displayCodeList = new ArrayList();

        SceneType prevSceneType = SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType;

        // From character select, hero creation waits for a successful inventory reply, and the
        // friend list, stage data and currency code are requested again.
        if (prevSceneType == SceneType.CharacterSelect)
        {
            // 캐릭터 창으로부터 진입
            ProtocolManager.Instance.itemProtocol.RequestInvenItems((isSuccess) =>
            {
                // 이동 직후 hero actor 생성
                if (isSuccess && SingletonGameObjectBase<CharacterManager>.Instance.IsCompleteHeroActorCreate() == false)
                {
                    SingletonGameObjectBase<VillageManager>.Instance.CreateHeroActor();
                }
            });

            // # 14.07.28 친구 목록을 불러오지 못한다는 오류보가 있었습니다 (12:56)
            // # 캐릭터창에서 빌리지로 들어왔을때 친구목록을 확인하기위해 요청하는 코드입니다.
            ProtocolManager.Instance.friendProtocol.RequestGetFriendList();

            ProtocolManager.Instance.characterProtocol.RequestInformStagesData((a) =>
                {
                    SingletonGameObjectBase<UI3DTouchManager>.Instance.ExecuteOpenUI(UI3DTouchManager.eTOUCH_TYPE.WorldMap);
                });

            // The store currency the cash shop's prices are read in, as the entries from the intro and the tutorial set it.
            SingletonGameObjectBase<BillingManager>.Instance.InitCurrencyCode();
        }
        else if(prevSceneType == SceneType.TutorialField){
            // 스태미나 값을 최신으로 업데이트
            ProtocolManager.Instance.characterProtocol.RequestCharStatSync();

            // 튜토리얼 스테이지를 깬 상태에서 Village 진입
            ProtocolManager.Instance.itemProtocol.RequestInvenItems((isSuccess) =>
                {
                    // 이동 직후 hero actor 생성
                    if (isSuccess && SingletonGameObjectBase<CharacterManager>.Instance.IsCompleteHeroActorCreate() == false)
                    {
                        SingletonGameObjectBase<VillageManager>.Instance.CreateHeroActor();
                    }
                });

            // The skill list is requested with no callback here, unlike the step9 request.
            ProtocolManager.Instance.skillProtocol.RequestInformSkills(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

            SingletonGameObjectBase<BillingManager>.Instance.InitCurrencyCode();
        }
        else
        {
            // 힐데나 등 마을 근처 마대륙 스테이지에서 진입
            if(SingletonGameObjectBase<CharacterManager>.Instance.IsCompleteHeroActorCreate() == false)
            {
                // From any other scene the hero is created at once, with no inventory request
                // first, if it does not already exist.
                SingletonGameObjectBase<VillageManager>.Instance.CreateHeroActor();
            }

            // # 14.07.28 친구 목록을 불러오지 못한다는 오류보가 있었습니다 (12:56)
            // # 캐릭터창에서 빌리지로 들어왔을때 친구목록을 확인하기위해 요청하는 코드입니다.
            ProtocolManager.Instance.friendProtocol.RequestGetFriendList();
        }

        // 퀘스트 요청은 기존 방식과 동일함
        SingletonGameObjectBase<QuestManager>.Instance.RequestQuestList(false, (isTakeListSuccess) => {
            
            // When a tutorial exists, a pending Quest touch is cleared rather than opened.
            // Otherwise a pending Quest touch opens the quest UI.
            if(SingletonGameObjectBase<QuestManager>.Instance.IsExistTutorial()) {
                if (SingletonGameObjectBase<UI3DTouchManager>.Instance._touchType == UI3DTouchManager.eTOUCH_TYPE.Quest) {
                    SingletonGameObjectBase<UI3DTouchManager>.Instance._touchType = UI3DTouchManager.eTOUCH_TYPE.None;
                }
            } else {
                if (SingletonGameObjectBase<UI3DTouchManager>.Instance._touchType == UI3DTouchManager.eTOUCH_TYPE.Quest) {
                    SingletonGameObjectBase<UI3DTouchManager>.Instance.ExecuteOpenUI(UI3DTouchManager.eTOUCH_TYPE.Quest);
                }
            }
        });

        // 스태미너 획득 정보
        displayCodeList.Add("stamina");
        
        // 최고기록
        displayCodeList.Add("best");
        
        // 격파왕 기록
        displayCodeList.Add("raid");
        
        // 메일
        displayCodeList.Add("post");
        
        // 뽑기
        displayCodeList.Add("gacha");

        // 퀘스트
        displayCodeList.Add("quest");

        // 업적
        displayCodeList.Add("achieve");

        // 일일 숙제
        displayCodeList.Add("daily_mission");

        // 에드 모험단
        displayCodeList.Add("guild");
        
        // 선생님
        displayCodeList.Add("training");
        
        // 이벤트
        displayCodeList.Add("event");

        // 패키지
        displayCodeList.Add("package");

        // 스케쥴
        displayCodeList.Add("schedule");

        // The server is sent 13 fixed display codes, plus "attend" when attendance is available,
        // for 14 in all.
        bool isAvailableAttendance = SingletonGameObjectBase<AttendanceManager>.Instance.IsUseAbleDisplayAttandance();
        if (isAvailableAttendance)
        {
            // 출석
            displayCodeList.Add("attend");
        }

        // Nothing here runs on a failed reply. On success the pending Store touch opens, and the
        // village menu is refreshed if its container exists.
        ProtocolManager.Instance.characterProtocol.RequestDisplayData(displayCodeList, (isSuccess) => {
            if (isSuccess) {
                SingletonGameObjectBase<UI3DTouchManager>.Instance.ExecuteOpenUI(UI3DTouchManager.eTOUCH_TYPE.Store);

                // Attendance availability is checked again when the reply arrives rather than
                // reusing isAvailableAttendance.
                if (SingletonGameObjectBase<AttendanceManager>.Instance.IsUseAbleDisplayAttandance())
                {
                    SingletonGameObjectBase<AttendanceManager>.Instance.DisplayAttendance();
                }

                UIVillageMenu uiVillageMenu = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIVillageMenu.GetDefaultName()) as UIVillageMenu;
                if (uiVillageMenu != null) {
                    uiVillageMenu.Refresh();
                }

                // 표시할 정보가 채워진 이후에 그 정보로 NGUI 컴포넌트화 할 수 있는 UI를 잡을 수 있기 때문에 이 부분에서 호출해야 될 수 있음
                if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage 
                    && SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.Active) {
                    // Village mode becomes Active only in the later camera step, so a reply that
                    // arrives before that step, or after the scene has changed, skips RefreshAll
                    // here.
                    SingletonGameObjectBase<AlertManager>.Instance.RefreshAll();
                }
            }
        });
        
        // 일일 숙제
        ProtocolManager.Instance.achievementProtocol.RequestDailyInform((isSuccess) => {
            // The daily mission UI opens only after a successful reply.
            if (isSuccess) {
                SingletonGameObjectBase<UI3DTouchManager>.Instance.ExecuteOpenUI(UI3DTouchManager.eTOUCH_TYPE.DailyMission);
            }
        });
    }

    public override void Update()
    {
        // Time.timeScale is written on every frame while this scene runs, so another change to it
        // lasts only until the next Update.
        base.Update();

        // 패스트 모션
        UnityEngine.Time.timeScale = 1.2f;
    }

    public override void Leave()
    {
        // The channel is left before the other characters and the channel act manager are cleared.
        SingletonGameObjectBase<ChannelNetClient>.Instance.RequestAllDeny();
        SingletonGameObjectBase<ChannelNetClient>.Instance.RequestLeaveChannel();

        SingletonGameObjectBase<CharacterManager>.Instance.DestroyOtherCharacters();
        SingletonGameObjectBase<ChannelActManager>.Instance.Clear();
        SingletonGameObjectBase<ChannelActManager>.ReleaseInstance();

        // Checked for null because the main camera may already be gone when the scene is left.
        if (SingletonBase<CameraManager>.Instance._mainCamera != null)
            SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
        SingletonGameObjectBase<InputController>.Instance.DisableUIInterectionObject();

        SingletonBase<ShadowManager>.ReleaseInstance();
        SingletonGameObjectBase<VillageManager>.ReleaseInstance();
        SingletonGameObjectBase<ObjectManager>.ReleaseInstance();
        SingletonGameObjectBase<PrefabPoolManager>.ReleaseInstance();
        SingletonGameObjectBase<UIControlManager>.Instance.Cleans();
        SingletonGameObjectBase<TooltipManager>.ReleaseInstance();
        SingletonGameObjectBase<EffectManager>.ReleaseInstance();
        SingletonGameObjectBase<ParticleManager>.ReleaseInstance();

        SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();

        SingletonGameObjectBase<QuestManager>.Instance.ClearCurrentSceneCompleteQuest();

        // FB is unloaded again on leave, with true as the second argument this time.
        SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload(AssetBundleManager.eBUNDLE_CODE.FB, true);

        SingletonBase<AutomaticMovingManager>.ReleaseInstance();
        SingletonBase<StatueManager>.ReleaseInstance();

        // The stage listener is cleaned last, after the village singletons have been released.
        SingletonGameObjectBase<StageManager>.Instance._Listener.Clean();
    }
}
