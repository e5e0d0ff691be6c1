using Facebook.Unity;
using OBTARIX;
using UnityEngine;
using System;

/// <summary>
/// Single entry point that every feature button goes through: it checks the feature's status row
/// and unlock level in the data table before opening the feature's screen.
/// </summary>
public class ContentsExcuteManager : SingletonGameObjectBase<ContentsExcuteManager>
{
	/// <summary>
	/// Each value is also the data table code of the feature's row, so a renumbered member no
	/// longer finds its status, unlock level or popup text.
	/// </summary>
	public enum ContentsType
	{
		// 권한
		AppSecure_DetectProcess = 830110001,

		// 보스레이드
		Square = 830110002,
		Infinity = 830110003,
		PVP = 830110004,

		// 보스러쉬 중으로 변경됨
		BossRelay = 830110005,

		// 97에서 잠금 해제됨
		BossRaid = 830110006,

		// 클릭 연출 액션(레벨업 연출 끝나고), 프로필 액션, 전투력 조회 UIPlayerInfo의 새로고침용 버튼 액션, 전투력조회 히든버튼 AddBtn 액션
		ShowUserInfo = 830110007,

		// 길드 생성 UI의 첫글자 색깔 클릭
		GuildCreateChat = 830110008,

		// 프로필 친구 비교, 길드맴버 친구비교
		FriendPvpPlatformCheck = 830110009,

		// 스킬learn
		LearnSkill = 830110010,

		// 스킬equip
		EquipSkill = 830110011,

		// 장비 소환
		EquipTransfer = 830110012,

		// 장비 갈려내기
		EquipExtract = 830110013,




		// 우편
		PostWindow = 830110014,

		// 장비 옵션 변경
		ChangeOptionItem = 830110015,

		// 장비 연금(연금스톤)
		AlchemisticItem = 830110016,

		// 장비 강화[마법부여]
		EnchantItem = 830110017,

		// 장비 진화
		EvolutionItem = 830110018,

		// 임시
		Temp = 830110019,

		// 장비 강화[레벨업]
		LevelUpItem = 830110020,

		// 장비상점
		GachaShop = 830110021,

		// 일일상점
		DailyShop = 830110022,

		// 캐릭터창
		CharecterWindow = 830110023,

		// 월드맵창
		WorldMapWindow = 830110024,

		// 펫창
		PetWindow = 830110025,

		// 받습니다. 지각하지 마세요.
		AttendenceWindow = 830110026,

		// 누적 하지 마세요.
		SpecialAttendence = 830110027,

		// 룬관리
		ManageRune = 830110028,

		// 룬구매(룬뽑기)
		BuyRun = 830110029,

		// 룬 조합(재료에 룬에 비법서)
		ComposeRune = 830110030,

		// 낚시
		Fishing = 830110031,

		// 낚시상점
		FishingShop = 830110032,

		// 일반 특수 상점,  [상점에서 판매되는 타로]
		AsyncPvp = 830110033,

		// 아이템 디자인 
		CreateItemDesign = 830110034,

		// 길드 생성
		FoundingGuild = 830110035,

		// 길드 랭킹
		GuildRanking = 830110036,

		// 주간 이벤트 (날개던전[입장하기]
		WeeklyDungeon = 830110037,

		// 연습 결투
		FriendlyPvp = 830110038,

		// 파티 던전
		PartyPlayDungeon = 830110039,

		// 혼자서 던전
		SinglePlayDungeon = 830110040,

		// 친구창
		FriendWindow = 830110041,

		// 퀘스트창
		QuestWindow = 830110042,

		// 업적창
		AchieveWindow = 830110043,

		// 퀵무브,[멜두리를 부릅니다.]
		QuickMove = 830110044,

		// 유료상점
		GemShop = 830110045,

		// 소비아이템상점
		ConsumableItemShop = 830110046,

		// 골드상점
		GoldShop = 830110047,

		// 보급상점
		PremiumShop = 830110048,

		// 캐릭터창의 보관함
		Storage = 830110049,

		// 코스튬창
		Costume = 830110050,

		// 일일임무
		DailyMission = 830110051,

		// 게임환경 설정창은 누구도 잠글수 없다.
		EnvironmentSetting = 830110052,

		// VIP
		Vip = 830110053,


		// 아이템 재료
		MakeShardeItem = 830110054,

		// 던전 리플레이
		ReplayDungeon = 830110055,

		// 스태미나 채우기
		ConsumeStamina = 830110056,

		// 우정 포인트
		RequestFriendship = 830110057,

		// 룬조각 결합
		DesignComposeRune = 830110058,
		
		// 소환물 스킨 구매
		SummonShop = 830110059,


		// 시간제 트레이닝
		HeroTraining = 830110060,

		// 영웅 이벤트
		HeroEvent = 830110061,

		// 영웅 이벤트 구매
		HeroPackage = 830110062,

		// 소모품 상점
		ExpendShop = 830110063,
    }


	/// <summary>
	/// The numeric values must match the "status" column in the data table; any value outside 0..2
	/// is treated as Error.
	/// </summary>
	public enum ContentStatus
	{
		UnAvailable = 0,
		Available,
		NotReady,
		Error
    }

	/// <summary>
	/// A feature with no row in the data table counts as Available, so a missing row opens the
	/// feature and never blocks it.
	/// </summary>
	public int _GetContentsStatus(ContentsType contentsType)
	{
		if(false == SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode((int)contentsType))
		{
			return (int)ContentStatus.Available;
		}

		//###### [버그수정] < 당시 패치는 수령받지 못한 상태의 동층 Patch가 존재하지 않아 예외처리 코드가 추가됨 > 2020-04-14 #[Patch][Vol.0.17] #[패치전달시 1회성 예외코드 수정] 
		int statusValue = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData((int)contentsType, "status");
		return statusValue;
	}

	/// <summary>
	/// Clamps the raw table value into the enum; for example a status of 3 or -1 becomes Error,
	/// which TryExcuteContents refuses without showing any popup.
	/// </summary>
	public ContentStatus GetContentsStatus(ContentsType contentsType)
	{
		int status = this._GetContentsStatus(contentsType);
		if (status >= (int)ContentStatus.UnAvailable && status < (int)ContentStatus.Error)
		{
			return (ContentStatus)status;
		}
		return ContentStatus.Error;
	}

	/// <summary>
	/// Returns true only when a positive unlock level is set and the hero is below it. With no hero
	/// or no level list the hero counts as level 0, so any feature that has an unlock level stays
	/// locked.
	/// </summary>
	public bool IsLevelLock(ContentsType t)
	{
		int l = 0;
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
        {
			if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels != null) 
			{
				l = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
			}
		}

		//###### [언어패치] < 해당 컨텐츠를 특정 레벨에 잠궈야한다면 #[20_07_03] #[2019_12]2차_언어번역_Vol.01_클라이언트ALL > 2020-08-12 #[Patch][Vol.0.17] #[Patch][Vol.0.19]
		int lv = this.GetContentUnlockLevel(t);
		// An unlock level of 0 or less means the feature has no level gate at all.
		if (lv <= 0)
        {
			return false;
        }

		if (l < lv)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shows the locked notice with the unlock level filled in. It stays silent when the feature
	/// row, its level row or its popup code is missing.
	/// </summary>
	public void ShowLevelLockPopup(ContentsType t)
	{
		if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode((int)t))
		{
			return;
		} 

		int buttonTextSeq = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData((int)t, "button_unlock_level");
		if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(buttonTextSeq))
		{
			return;
		}

		int buttomPopupCode = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData((int)t, "button_lock_popup");
		// The level is stored as a float in the table, so it is cast to float first and then
		// truncated to int; for example 97.0 becomes 97.
		int lv = (int)(float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buttonTextSeq, "value");

		// A popup code of zero or less means this feature has no lock message.
		if (buttomPopupCode <= 0) 
		{
			return;
		}

		string msg = GameUtil.InsertName(LocalizationUtil.GetMent(buttomPopupCode), lv.ToString());
		UISystemFadeOutPopUp.Warning(msg);
	}

	/// <summary>
	/// Returns 1 when the feature row or its level row is missing, so that level-1 heroes pass and
	/// IsLevelLock still treats the feature as gated.
	/// </summary>
	public int GetContentUnlockLevel(ContentsType t)
	{
		if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode((int)t))
		{
			return 1;
		}

		int buttonTextSeq = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData((int)t, "button_unlock_level");
		if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(buttonTextSeq))
		{
			return 1;
		}

		int lv = (int)(float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buttonTextSeq, "value");
		return lv;
	}
	
	public bool GetContentsAvailable(ContentsType contentsType)
	{
		return this.GetContentsStatus(contentsType) == ContentStatus.Available;
	}

	/// <summary>
	/// Checks the status first and the level lock second, then opens the feature. excuteAction runs
	/// only when the method returns true; disableAction is passed only to the Unavailable and
	/// NotReady popups.
	/// </summary>
	public bool TryExcuteContents(ContentsType contentsType, Action excuteAction = null, Action disableAction = null, params object[] args)
	{
		ContentStatus status = this.GetContentsStatus(contentsType);
		switch (status)
		{
			case ContentStatus.UnAvailable:
				{
					UISystemPopUp.Show( new SystemPopupInfo(920801007, disableAction, UISystemPopUp.ButtonTextCode.OK), false);
					return false;
				}
			case ContentStatus.Available:
				{
					
				}
				break;
			case ContentStatus.NotReady:
				{
					UISystemPopUp.Show( new SystemPopupInfo(920101001, disableAction, UISystemPopUp.ButtonTextCode.OK), false);
					return false;
				}
			// Error and unknown statuses fail silently without showing a popup.
			case ContentStatus.Error:
			default:
				{
					return false;
				}
		}

		// The level lock is checked only after the status check passes, so a disabled feature
		// shows the status popup and never the level notice.
		if (false == this.IsLevelLock(contentsType))
		{
			// Cases with empty bodies still count as success and run excuteAction. Only the
			// default case returns false.
			switch (contentsType)
			{
				// 권한
				case ContentsType.AppSecure_DetectProcess:
					{
					}
					break;

				// 보스레이드
				case ContentsType.Square:
					{
					}
					break;

				case ContentsType.Infinity:
					{
						this.Infinity();
					}
					break;

				case ContentsType.PVP:
					{
						this.Pvp();
					}
					break;

				case ContentsType.BossRelay:
					{
						// 보스 러쉬
						this.BossRelay();
					}
					break;

				case ContentsType.BossRaid:
					{
						this.BossRaid();
					}
					break;

				case ContentsType.ShowUserInfo:
					{
					}
					break;

				case ContentsType.GuildCreateChat:
					{
					}
					break;

				case ContentsType.FriendPvpPlatformCheck:
					{
					}
					break;

				// 스킬learn
				case ContentsType.LearnSkill:
				// 스킬 장착
				case ContentsType.EquipSkill:
					{
						this.EquipSkill();
					}
					break;

				// 우편
				case ContentsType.PostWindow:
					{
						SingletonGameObjectBase<PostManager>.Instance.EnterPostBox();
					}
					break;

				// 장비 옵션 변경
				case ContentsType.ChangeOptionItem:
					{
						this.ItemOptionChange(args);
					}
					break;

				// 장비 묶음(연성연금스톤)
				case ContentsType.AlchemisticItem:
					{
						UIEquipAlchemy.Create();
					}
					break;

				// 장비 강화[마법부여]
				case ContentsType.EnchantItem:
					{
						this.ItemEnchant(args);
					}
					break;

				// 장비 진화
				case ContentsType.EvolutionItem:
					{
						this.EvolutionItem(args);
					}
					break;

				// 장비 강화[레벨업]
				case ContentsType.LevelUpItem:
					{
						this.ComposeItem(args);
					}
					break;

				
				// 장비 상점
				case ContentsType.GachaShop:
					{
						UICashShop.Create(UICashShop.CashShopTabType.EquipMent);
					}
					break;

				// 일일 상점
				case ContentsType.DailyShop:
					{
						this.DailyShop(args);
					}
					break;

				// 캐릭터창
				case ContentsType.CharecterWindow:
					{
						UICharacterState.Create(UICharacterState.LeftState.None, InventoryCategory.Equip);
					}
					break;

				// 세계지도 창
				case ContentsType.WorldMapWindow:
					{
						SingletonGameObjectBase<StageManager>.Instance.OpenWorldMap(SingletonGameObjectBase<StageManager>.Instance.GetMaxStageCode());
					}
					break;

				// 소환물 창
				case ContentsType.PetWindow:
					{
                        UIPetInfo.Create();
                    }
					break;

				// 출석체크
				case ContentsType.AttendenceWindow:
					{
						// The attendance screen opens even if the request fails, because isSuccess
						// is ignored here.
						ProtocolManager.Instance.eventProtocol.RequestInformAttendance((bool isSuccess) =>
						{
							AttendanceManager.Instance.CreateUIAttendance(AttendanceType.Month);
						});
					}
					break;

				//특별 출석체크
				case ContentsType.SpecialAttendence:
					{
						ProtocolManager.Instance.eventProtocol.RequestInformAttendance((bool isSuccess) =>
						{
							AttendanceManager.Instance.CreateUIAttendance(AttendanceType.Continuous);
						});
					}
					break;

				// 룬관리
				case ContentsType.ManageRune:
					{
						this.RuneManage();
					}
					break;

				// 룬구매(룬소환)
				case ContentsType.BuyRun:
					{
						this.BuyRune();
					}
					break;

				// 룬 조합(제작샘에서 제조)
				case ContentsType.ComposeRune:
					{
						this.RuneCompose();
					}
					break;

				// 낚시
				case ContentsType.Fishing:
					{
						this.FishingArea(args);
					}
					break;

				// 낚시상점
				case ContentsType.FishingShop:
					{
					}
					break;

				// 일반 특수상점/ 상점에서 판매되는 타로
				case ContentsType.AsyncPvp:
					{
						this.AsyncPvp();
					}
					break;

				// 아이템 디자인	// 아이템 제작 합성
				case ContentsType.CreateItemDesign:
					{
						// The break only leaves the switch, so an already open screen still counts
						// as success and excuteAction runs.
						if(true == SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneCreateShop.GetDefaultName()))
						{
							break;
						}
						UIRuneCreateShop.Create();
					}
					break;

				// 길드 생성
				case ContentsType.FoundingGuild:
					{
						this.GuildFounding();
					}
					break;
						
				// 길드 랭킹
				case ContentsType.GuildRanking:
					{
						this.GuildRanking();
					}
					break;

				// 일일 던전
				case ContentsType.WeeklyDungeon:
					{
						this.AsyncWeeklyDungeon();
					}
					break;

				// 연습 결투
				case ContentsType.FriendlyPvp:
					{
						this.FriendlyPvp();
					}
					break;

				// 파티 던전
				case ContentsType.PartyPlayDungeon:
					{

					}
					break;

				// 혼자서 던전
				case ContentsType.SinglePlayDungeon:
					{
						
					}
					break;

				// 친구창
				case ContentsType.FriendWindow:
					{
						// When dummy AI friends were injected, the friend list is refreshed first
						// and the screen opens only if that refresh succeeds.
						if (SingletonGameObjectBase<FriendManager>.Instance._IsSetDummyAIData == true)
						{
							//더미 ai정보를 set 했으면 업데이트 해준다.
							ProtocolManager.Instance.friendProtocol.RequestGetFriendList((bool isSuccess) =>
							{
								if (isSuccess)
								{
									UIFriend.Create(UIFriend.FriendState.Friend);
								}
							});
						}
						else
						{
							UIFriend.Create(UIFriend.FriendState.Friend);
						}
					}
					break;

				// 퀘스트창
				case ContentsType.QuestWindow:
					{
						SingletonGameObjectBase<QuestManager>.Instance.RequestQuestList(false, (bool isSuccess) =>
						{
							if (SingletonGameObjectBase<QuestManager>.Instance.IsExistShowUI())
							{
								UIQuest.Create();
							}
							else
							{
								UISystemFadeOutPopUp.Warning(920803001);
							}
						});
					}
					break;

				// 업적창
				case ContentsType.AchieveWindow:
					{
						ProtocolManager.Instance.achievementProtocol.RequestAchiveInform((bool isSuccess) =>
						{
							UIAchieve.Create();
						});
					}
					break;
				
				// 퀵무브[마을 던전 이동]
				case ContentsType.QuickMove:
					{
						SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.QuickMove);
					}
					break;

				// 코스튬창
				case ContentsType.Costume:
					{
						this.OpenCostume();
					}
					break;

				// 일일 임무
				case ContentsType.DailyMission:
					{
						ProtocolManager.Instance.achievementProtocol.RequestDailyInform((bool isSuccess) =>
						{
							UIDailyMission.Create();
						});
					}
					break;

				// Vip
				case ContentsType.Vip:
					{
						this.Vip(args);
					}
					break;

				// 유료상점
				case ContentsType.GemShop:
					{
						ProtocolManager.Instance.shopProtocol.RequestShopItemStatusList((bool isSuccess) =>
						{
							UICashShop.Create(UICashShop.CashShopTabType.Gem);
						});
					}
					break;

				case ContentsType.SummonShop:
					{
						this.BuySummon();
					}
					break;

				// 소비아이템상점
				case ContentsType.ConsumableItemShop:
					{
						UICashShop.Create(UICashShop.CashShopTabType.Expend);
					}
					break;

				// 골드상점
				case ContentsType.GoldShop:
					{
						UICashShop.Create(UICashShop.CashShopTabType.Gold);
					}
					break;

				// 보급상점
				case ContentsType.PremiumShop:
					{
					}
					break;

				// 보관함
				case ContentsType.Storage:
					{
						UICharacterState.Create(UICharacterState.LeftState.ShowStorage, InventoryCategory.Equip);
					}
					break;

				case ContentsType.EnvironmentSetting:
					{
					}
					break;

				// 아이템 제조
				case ContentsType.MakeShardeItem:
					{
						this.MakeShardeItem(args);
					}
					break;

				// 던전리플레이
				case ContentsType.ReplayDungeon:
					{
						this.ReplayDungeon();
					}
					break;

				// 스테미나 채우기
				case ContentsType.ConsumeStamina:
					{
						this.BuyStamina();
					}
					break;

				// 우정포인트
				case ContentsType.RequestFriendship:
					{
						this.RequestFriendship();
					}
					break;

				// 룬 결합 시도
				case ContentsType.DesignComposeRune:
					{
						this.RuneDesignCompose();
					}
					break;

				case ContentsType.EquipTransfer:
					{
						this.EquipTransfer(args);
					}
					break;

				case ContentsType.EquipExtract:
					{
						this.EquipExtract(args);
					}
					break;

				case ContentsType.HeroTraining:
					{
						this.HeroTraining(args);
					}
					break;

				case ContentsType.HeroEvent:
					{
						OpenHeroEvent();
					}
					break;
				case ContentsType.HeroPackage:
					{
						OpenHeroPackage();
					}
					break;
					

				// 소모품 상점
				case ContentsType.ExpendShop:
					{
						UICashShop.Create(UICashShop.CashShopTabType.Expend);
					}
					break;

				default:
					{
						return false;
					}
			}
		}
		else
        {
			//잠겨있음.
			ShowLevelLockPopup(contentsType);
			return false;
        }
		// For the features that wait on a server reply, this runs before the requested screen has
		// actually opened.
		GameUtil.SafeCallAction(ref excuteAction);
		return true;
	}


	#region d
	void ComposeItem(params object[] args)
	{
		// Level-up needs this stage cleared as well as the level unlock. The warning shows the
		// table's unlock level for LevelUpItem.
		if(SingletonGameObjectBase<StageManager>.Instance.IsClearStage(611010004) == false)
        {
			//언어패치 고정값아니지만 공통으로 사용가능하며 언어파일 캡쳐쪽에 설명 첨부했음 #[20_09_03] #[2019_09]1차_언어번역_Vol.01_클라이언트ALL
			int level = this.GetContentUnlockLevel(ContentsType.LevelUpItem);
			string msg = GameUtil.InsertName(LocalizationUtil.GetMent(920818005), level.ToString());
			UISystemFadeOutPopUp.Warning(msg);
			return;
		}

		// A null args opens the empty level-up screen. Empty args or an empty sequence string do
		// nothing.
		if (args == null)
		{
			UIEquipLevelUp.Create(null);
			return;
		}
		if (args.Length <= 0) return;

		// args[0] must be the item sequence string; any other type throws an InvalidCastException.
		string seq = (string)args[0];
		if (seq == string.Empty) return;

		EquipmentItem item = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, seq) as EquipmentItem;
		if (item == null) return;

		if (item._ItemTableInfo.ComposeAble == false)
		{
            UISystemFadeOutPopUp.Warning(920848001);
			return;
		}
		else if (item._Level < item._ItemTableInfo.MaxLevel)
		{
			UISystemFadeOutPopUp.Confirm(920852101); // 레벨업 하도록 해주세요.
			UIEquipLevelUp.Create(item);
		}
		else
		{
            UISystemFadeOutPopUp.Warning(920848002);//최대 레벨입니다/조합하실 수 없습니다
		}
	}

	/// <summary>
	/// An empty sequence string still opens the evolve screen, unlike ComposeItem, which returns
	/// without doing anything.
	/// </summary>
	void EvolutionItem(params object[] args)
	{
		if (args == null)
		{
			UIEquipEvolve.Create(null);
			return;
		}
		if (args.Length <= 0) return;

		string itemSeq = (string)args[0];
		if (itemSeq == string.Empty)
		{
			UIEquipEvolve.Create(itemSeq);
			return;
		}

		EquipmentItem item = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemSeq) as EquipmentItem;
		if (item == null) return;

		// Any open evolve screen is closed first so the new one starts on this item.
		if (item._ItemTableInfo.GetEvolveItemCode > 0)
		{
			// 발생가능한 컨텐츠가 남아 있을때 스택에 남아 있다면 직접 지우고 새로 만들도록 유도
			if (SingletonGameObjectBase<UIControlManager>.Instance.RemoveBackStepUI(UIEquipEvolve.GetDefaultName()) == true)
			{
				SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIEquipEvolve.GetDefaultName());
			}
			UIEquipEvolve.Create(item._ItemSerialCode, false);
		}
		else
		{
			UISystemFadeOutPopUp.Warning(920848003);
		}
	}

	/// <summary>
	/// 스킬장착
	/// </summary>
	void EquipSkill()
	{
		// 스킬정보를 받는다.
		ProtocolManager.Instance.skillProtocol.RequestInformSkills(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, (bool isSuccess) =>
		{
			if (isSuccess)
			{
				UISkillMain.Create(UISkillMain.Tap.Equip);
			}
		});
	}

	/// <summary>
	/// Needs the character screen to already be open because the new screen is parented under it;
	/// otherwise nothing happens.
	/// </summary>
	void MakeShardeItem(object[] args)
	{
		// 이미 있다면 중복생성 하지 않는다.
		bool isExistChk = SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(
		   UIPieceProducedItem.GetDefaultName());
		if (isExistChk == true)
		{
			return;
		}
		
		Transform controlTransform = SingletonGameObjectBase<UIControlManager>.Instance.transform;
		if ((UnityEngine.Object)controlTransform == (UnityEngine.Object)null)
		{
			return;
		}

		UICharacterState characterState = SingletonGameObjectBase<UIControlManager>.Instance.
			GetUIContainerBase(UICharacterState.GetDefaultName())
			as UICharacterState;

		if ((UnityEngine.Object)characterState == (UnityEngine.Object)null)
		{
			return;
		}

		ItemBase targetInfo = null;
		if (args != null && args.Length > 0)
		{
			targetInfo = args[0] as ItemBase;
		}
		
		//Quality[N]#재료/제조목록 창을 열때 신규제조기능(아이템) 뱃지 초기화#[GUI][알림배지][중] #[v1.15]
		//Quality[D]#재료/제조목록 창을 열때 신규제조기능(아이템) 뱃지 초기화#[GUI][알림배지][중] #[v1.15] > 2019-11-13 #[Issue][Vol.0.15] #[재화/아이템] 재료/제조목록 창을 열때 신규제조기능(아이템) 뱃지 초기화-S07
		SingletonGameObjectBase<ItemEquipCraft>.Instance._newBadge = false;
		UIPieceProducedItem.Create(characterState.transform, targetInfo);
	}

	/// <summary>
	/// Leaves the stage first because the next floor may already be open; RetryStage must come
	/// after LeaveStage.
	/// </summary>
	void ReplayDungeon()
	{
		// 리플레이를 실행시켰는데 이미 다음 층이 열려있는 경우가 있기 때문에 현재 나가주어야 한다.
		SingletonGameObjectBase<FieldPlayManager>.Instance.LeaveStage();

		// 그 이후에 리플레이를 실행시킨다.
		SingletonGameObjectBase<FieldPlayManager>.Instance.RetryStage();
	}

	void BuyStamina()
	{
	}

	void RequestFriendship()
	{
	}
	#endregion

	#region p_parform
	void FriendlyPvp()
	{
		if (SingletonBase<OtherPlayerManager>.Instance._OtherPlayer == null) return;
		Player targetPlayer = SingletonBase<OtherPlayerManager>.Instance._OtherPlayer;

		Puppet targetPuppet = SingletonGameObjectBase<ChannelActManager>.Instance.GetPuppet(targetPlayer);
		if (targetPuppet == null)
		{
			return;
		}
		
		ProtocolManager.Instance.channelUrlProtocol.RequestPvpUrl((isSuccessURLReceive) =>
		{
			if (isSuccessURLReceive)
			{
				PVPSystem.FriendPVPReceiver.OnPVPInvite(targetPlayer.name, targetPuppet._Info._Sequence);
			}
		});
	}

	void Pvp()
	{
		ProtocolManager.Instance.modeProtocol.RequestInformPVP((isSuccess) =>
		{
			if (isSuccess)
			{
				UIPvp.Create();
			}
		});
	}

	void AsyncPvp()
	{
		UIAsyncPvp.Create(AsyncPvpInfo.InfoType.Challenge);
	}

	void AsyncWeeklyDungeon()
	{
		SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.RequestDailyDungeonInform((isSuccess)=>
		{
			UIDailyDungeon.Create(UIDailyDungeon.UIType.DungeonSelect);
		});
	}
	

	// 무한의 탑을 실행합니다.
	void Infinity()
	{
		SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController.EnterInfinity();
	}

	void BossRelay()
	{
		SingletonGameObjectBase<ModeBossRelayManager>.Instance._UIBossRelayController.EnterBossRelay();
	}

	void BossRaid()
	{
		SingletonGameObjectBase<BossRaidManager>.Instance.RequestInforms((isSuccess) =>
		{
			if (isSuccess)
			{
				UIBossRaid.Create();
			}
		});
	}

	void RuneManage()
    {
		UIRuneInven inven = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneInven>(UIRuneInven.GetDefaultName());
		if(inven == null)
        {
			inven = UIRuneInven.Create();
        }
		inven.OpenEquipInfo();
	}

	void RuneCompose()
    {
		UIRuneInven inven = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneInven>(UIRuneInven.GetDefaultName());
		if (inven == null)
		{
			inven = UIRuneInven.Create();
		}
		inven.OpenCompose();
	}

	void RuneDesignCompose()
    {
		UIRuneInven inven = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneInven>(UIRuneInven.GetDefaultName());
		if (inven == null)
		{
			inven = UIRuneInven.Create();

		}
		inven.OpenDesignCompose();
	}

	void BuyRune()
	{
		UICashShop.Create(UICashShop.CashShopTabType.Rune);
	}
	void BuySummon()
	{
		UICashShop.Create(UICashShop.CashShopTabType.Pet);
	}

	/// <summary>
	/// args must not be null here, since Length is read directly. An empty sequence string opens
	/// the screen in its no-item mode.
	/// </summary>
	void ItemEnchant(object[] args)
	{
		string seq = string.Empty;
		if (args.Length > 0)
		{
			seq = (string)args[0];
		}
		UIEquipEnchant.Create(seq, seq.Length <= 0);
	}
	

	/// <summary>
	/// args must not be null, and args[0] must be a non-null string.
	/// </summary>
	void ItemOptionChange(object[] args)
	{
		if (args.Length <= 0) return;

		string seq = (string)args[0];

		if (seq.Length <= 0) return;

		UIItemOptionChange.Create(seq);
	}

	void EquipTransfer(object[] args)
    {
		UIEquipTransfer.Create();
    }

	/// <summary>
	/// args[0] must be the map object; it is stored as the interaction target before the confirm
	/// popup is shown.
	/// </summary>
	void FishingArea(object[] args)
	{
		if (args.Length <= 0) return;

		ObjectBase mapObj = args[0] as ObjectBase;
		if (mapObj == null) return;

		SingletonGameObjectBase<VillageManager>.Instance.SetInterectionObject(mapObj);

		UISystemPopUp.Show(
			new SystemPopupInfo(920877008, () => {

				// Joining the fishing area requires the hero to own this item, which is looked up
				// by its code.
				ItemBase prod = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, 100210017);
				if(prod != null)
                {
					SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIBuildingEntrance.GetDefaultName());

					// The hero actor stays inactive until the server join completes. The cancel
					// and missing-item paths turn it back on.
					SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetActivity(false);

					SingletonGameObjectBase<ChannelNetClient>.Instance.RequestFishingJoin(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, SingletonGameObjectBase<FishingManager>.Instance._rod_code);
				}
				else
				{
					UISystemPopUp.Show(
						new SystemPopupInfo(920877002, () => {

							SingletonGameObjectBase<FishingManager>.Instance._uiFishLog.CloseUI();
							SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetActivity(true);
						}
						, UISystemPopUp.ButtonTextCode.OK), false);
				}
			},
			() => {
				SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetActivity(true);					
			}
			, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel), false);
	}

	void DailyShop(object[] args)
	{
		DailyShopManager.eSHOP_TYPE shopType = DailyShopManager.eSHOP_TYPE.Luxury;

		if (args != null && args.Length > 0)
		{
			// args[0] must be a boxed int; a boxed enum value or any other type throws an
			// InvalidCastException during unboxing. With no args the Luxury shop opens.
			shopType = (DailyShopManager.eSHOP_TYPE)((int)args[0]);
		}

		UIDailyShop.Create(shopType);
	}

	void Vip(object[] args)
	{
		ProtocolManager.Instance.userProtocol.ReqInformVIP((res) =>
		{
			if (res)
			{
				UIVip.Create();
			}
		});

	}
	#endregion


	void EquipExtract(object[] args)
	{
		UIEquipExtract.Create();
	}

	void HeroTraining(object[] args)
	{
		ProtocolManager.Instance.questProtocol.RequestInfoTraining((res) =>
		{
			UITrainingAssignment.Create();
		});
	}

	void GuildRanking()
	{
		GuildManager.Instance._guildManagement.CheckGuildRanking((isSuccess) =>
		{
			if (isSuccess)
			{
				UIGuild.Create();
			}
		});
	}

	void GuildFounding()
	{
		GuildManager.Instance._guildManagement.CheckGuildFounding((isSuccess) =>
		{
			if (isSuccess)
			{
				UIGuildInfoManagement.Create(GuildUtil.GuildInfoManagementType.Founding);
			}
		});
	}

	void OpenCostume()
    {
		ProtocolManager.Instance.itemProtocol.RequestCostumeInformList((res) => 
		{
			if (!res) return;

			UICostume.Create();
		});
    }

	void OpenHeroPackage()
	{
		SingletonGameObjectBase<EventManager>.Instance.SendEventList((int)EventType.Pkg, (res) =>
		{
			if (!res) return;
            UIEventPackage.Create(null);
        });
	}

	void  OpenHeroEvent()
    {
        SingletonGameObjectBase<EventManager>.Instance.SendEventList((int)EventType.Hero, (res) =>
        {
            if (!res) return;
            UIHeroEvent.Create(null);
        });
    }
}
