/*
 * Models the player's hero. It keeps two level tracks, normal and paragon, its currency fields,
 * and the in-world actor built from a per-class prefab. Experience enters through
 * AddDelayUpdateExp and is added to a LevelData's delayed delta. ProcessExp and Levelup then raise
 * the delayed level while accumulated exp meets the table threshold, refresh the UI, queue a
 * level-up popup and notify the servers. ApplyDelayDeltaExp moves delayed deltas into temp deltas,
 * and SetLevel writes the server level and exp into _info and clears the temp deltas. An actor
 * must exist before anything that touches _ActorRoot runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Hero : CharacterBase
{
    /// <summary>
    /// Gold offsets layered over the stored gold in _currentGold; SetProperty resets the temp
    /// offset to zero, while the other offset is left as is.
    /// </summary>
    protected int                _delayDeltaGold = 0;
    protected int                _tempDelayDeltaGold = 0;

	/// <summary>
	/// Created on the first CreateActor and reused by later actors; it receives the exp and level
	/// refreshes.
	/// </summary>
	protected UIPlayerStateBar   _uiPlayerStateBar = null;

	public OffscreenEnemyTracker _enemyTracker = null;

	public int _HeroDeadCount;

    public GameObject[] _HeroGameObjects = new GameObject[9];
    public Hero()
    {
        // One LevelData per track, each with a max level read from the data table as a float;
        // Convert.ToInt32 rounds to nearest, so 60.0 becomes 60.
        _LevelDatas = new Dictionary<LevelType, LevelData>();
        _LevelDatas.Add(LevelType.Normal, new LevelData(this, LevelType.Normal, Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800402001, "value"))));
        _LevelDatas.Add(LevelType.Paragon, new LevelData(this, LevelType.Paragon, Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800402002, "value"))));
    }

	public int _currentDelayDeltaGold { get { return _delayDeltaGold; } }
	/// <summary>
	/// Example: stored 1000, delayed offset 50, temp offset -20 gives 1030.
	/// </summary>
	public int _currentGold { get { return _info._Gold._Value + _delayDeltaGold + _tempDelayDeltaGold; } }
    
    public ZoneGateNavigator     _ZoneGateNavigator { get; protected set; }

    public Dictionary<LevelType, LevelData> _LevelDatas { get; protected set; }
    public LevelType _RecentLevelType { get; protected set; }

	/// <summary>
	/// Reads accumulate_xp for the level's code. Paragon accepts level 0 and up, normal only level
	/// 1 and up, and anything below returns 0, so the previous threshold of normal level 1 or
	/// paragon level 0 is 0.
	/// </summary>
	public int GetAccumulateExp(int level, LevelType type = LevelType.Normal)
	{
        switch (type)
        {
            case LevelType.Paragon:
                 return level >= 0 ? (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(CharacterInfo.GetLevelCode(level, type), "accumulate_xp") : 0;
        }

        return level >= 1 ? (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(CharacterInfo.GetLevelCode(level, type), "accumulate_xp") : 0;
	}
	private void UpdateStageInfo()
	{
		// Stage refresh runs only in the village scene.
		if(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.MyVillage)
			return;

		// A zero time means nothing is scheduled; otherwise wait until Time.time reaches the
		// scheduled moment.
		if(_info._InstantStageTicket._nextUpdateTime == 0f || _info._InstantStageTicket._nextUpdateTime > Time.time)
			return;

		// Cleared before the request so it is sent once per schedule, not on every frame while the
		// response is pending.
		_info._InstantStageTicket._nextUpdateTime = 0f;

        // On success, refreshes the world map and party invite windows only if they are currently
        // open.
        ProtocolManager.Instance.characterProtocol.RequestInformStagesData((isSuccess) =>
		{
			if(isSuccess)
			{
				UIWorldmap worldmap = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIWorldmap.GetDefaultName()) as UIWorldmap;
				if(worldmap != null)
				{
					worldmap.Refresh();
				}
				
				UIPartyInvite partyInvite = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPartyInvite.GetDefaultName()) as UIPartyInvite;
				if(partyInvite != null)
				{
					partyInvite.Refresh();
				}
			}
		});
	}

	public override void Update()
	{
		base.Update();

		// The popup manager is pumped every frame from here, and stage info is checked afterwards.
		SingletonGameObjectBase<PopupManager>.Instance.Update();

        if (SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() || SingletonGameObjectBase<SceneManager>.Instance.IsModeScene() || SingletonGameObjectBase<SceneManager>.Instance.IsBossRaid())
		{
			if(SingletonGameObjectBase<FieldPlayManager>.Instance._IsExpLog) 
			{
			}
		}

		UpdateStageInfo();
	}

	/// <summary>
	/// Does nothing while a spawned actor exists. Otherwise it loads the class prefab, names it
	/// after the hero, runs Setup, gives it to the input controller and refreshes both tracks.
	/// Unlike the overload below, it does not register the actor with ObjectManager or call Spawn.
	/// </summary>
	public override void CreateActor()
	{
		if(_ActorRoot != null && _ActorRoot._IsSpawned)
			return;

		if(_uiPlayerStateBar == null)
		{
			_uiPlayerStateBar = UIPlayerStateBar.Create(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info);
		}

		int prefabFileCode;
		// Class code picks the prefab resource code; a class not listed returns with no actor
		// made.
		switch((Constants.HeroClassCode)_info._CharacterClassCode)
		{
		case Constants.HeroClassCode.Knight:
			prefabFileCode = 250001;
			break;

		case Constants.HeroClassCode.Archer:
            prefabFileCode = 250002;
			break;

		case Constants.HeroClassCode.Wizard:
            prefabFileCode = 250003;
			break;

        case Constants.HeroClassCode.Hammerlin:
            prefabFileCode = 250011;
			break;


        case Constants.HeroClassCode.Assassin:
            prefabFileCode = 250018;
			break;

		default:
			return;
		}
        GameObject playerObject = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(prefabFileCode);
		if(playerObject != null)
		{
			_ActorRoot = playerObject.GetComponent<Player>();
			playerObject.name = _info._Name;

			_ActorRoot.Setup(this);

			_ActorRoot._uiPlayerStateBar = _uiPlayerStateBar;

			SingletonGameObjectBase<InputController>.Instance.SetPlayer(_ActorRoot as Player);

			// Both tracks are refreshed so the bar shows normal and paragon values.
			RefreshPlayerStatUI(LevelType.Normal);
			RefreshPlayerStatUI(LevelType.Paragon);
		}
	}

	/// <summary>
	/// Registers the actor in ObjectManager under the hero sequence, places it and runs
	/// PrepareAssets and Setup. Spawning, rotation, state bar, input and UI refresh wait for the
	/// LoadDontDestroyAssets callback, and completeAction runs last there. If the class is unknown
	/// or the prefab fails to load, completeAction is never invoked.
	/// </summary>
	public override void CreateActor(Vector3 respawnPos, Quaternion rotation, System.Action completeAction)
	{
		if (_ActorRoot != null && _ActorRoot._IsSpawned)
			return;

		if(_uiPlayerStateBar == null)
		{
			_uiPlayerStateBar = UIPlayerStateBar.Create(SingletonGameObjectBase<CharacterManager>.Instance._Hero._info);
		}

		int prefabFileCode;
		switch((Constants.HeroClassCode)_info._CharacterClassCode)
		{
        case Constants.HeroClassCode.Knight:
            prefabFileCode = 250001;
            break;

        case Constants.HeroClassCode.Archer:
            prefabFileCode = 250002;
            break;

        case Constants.HeroClassCode.Wizard:
            prefabFileCode = 250003;
            break;

        case Constants.HeroClassCode.Hammerlin:
            prefabFileCode = 250011;
            break;


        case Constants.HeroClassCode.Assassin:
            prefabFileCode = 250018;
            break;

		default:
			return;
		}

		GameObject playerObject = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(prefabFileCode);
		if(playerObject != null)
		{
			_ActorRoot = playerObject.GetComponent<Player>();

			SingletonGameObjectBase<ObjectManager>.Instance.AddObject(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _ActorRoot);

			playerObject.name = _info._Name;
			_ActorRoot.transform.position = respawnPos;

			_ActorRoot.PrepareAssets();
			_ActorRoot.Setup(this);

			SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadDontDestroyAssets(() =>
			{
				var part = _ActorRoot._PartsController as HeroActorPartsController;

                if(part != null)
                {
                    // The VIP code is written to the parts controller before Spawn, except in test
                    // play.
                    if(SingletonBase<GameInfo>.Instance._GamePlayType != GamePlayType.Test)
                    {
                        part._Vipcode = SingletonGameObjectBase<VipBenefitInfo>.Instance.GetVipCode();
                    }
                }

				_ActorRoot.Spawn();
				_ActorRoot.transform.rotation = rotation;

				_ActorRoot._uiPlayerStateBar = _uiPlayerStateBar;

				SingletonGameObjectBase<InputController>.Instance.SetPlayer(_ActorRoot as Player);

				RefreshPlayerStatUI(LevelType.Normal);
				RefreshPlayerStatUI(LevelType.Paragon);

				if(completeAction != null)
					completeAction();
			});
		}
	}

	/// <summary>
	/// Destroys any previous navigator, so only one follows the actor. _ActorRoot must already
	/// exist, and Setup runs only if Create returned an object.
	/// </summary>
	public void CreateZoneGateNavigator()
	{
		if(_ZoneGateNavigator != null)
		{
			_ZoneGateNavigator.Destroy();
			_ZoneGateNavigator = null;
		}
		_ZoneGateNavigator = ZoneGateNavigator.Create(_ActorRoot.transform);
		if(_ZoneGateNavigator != null)
		{
			_ZoneGateNavigator.Setup();
		}
	}

	/// <summary>
	/// Same replace-then-setup pattern as the zone gate navigator, bound to the actor's transform.
	/// </summary>
	public void CreateOffscreenEnemyTracker()
	{
		if(_enemyTracker != null)
		{
			_enemyTracker.Destroy();
			_enemyTracker = null;
		}

		_enemyTracker = OffscreenEnemyTracker.Create(_ActorRoot.transform);
		if(_enemyTracker != null)
		{
			_enemyTracker.Setup();
		}
	}

	/// <summary>
	/// Applies server-provided level and exp. A non-negative delta, including the same level,
	/// updates achievements: the paragon achievement for paragon, or the level-up achievement plus
	/// a stage info send for normal. Exp is written only when the _Exps array exists.
	/// </summary>
	public void SetLevel(int level, LevelType levelType, int exp)
	{
		int deltaLevel = level - _info._Levels[(int)levelType]._Value;
		if(deltaLevel >= 0)
		{
			if(levelType == LevelType.Paragon)
			{
				SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_ParagonLv, level);	
			}
			else
			{
				SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_LevelUp, level);
				SingletonGameObjectBase<StageManager>.Instance.SendUpdateStageInfo();
			}
		}
		_info._Levels[(int)levelType]._Value = level;
		if (_info._Exps != null)
		{
			_info._Exps[(int)levelType] = exp;
		}
		// Clearing the temp deltas makes _CurrentLevel equal the new stored level plus any delayed
		// delta still pending. Example: stored 10 with temp +2, server sends 12, result 12 plus
		// the delayed delta.
		_LevelDatas[levelType]._TempDelayDeltaExp = 0;
		_LevelDatas[levelType]._TempDelayDeltaLevel = 0;

		_ActorRoot.SetLevel(_LevelDatas[levelType]._CurrentLevel, levelType);
		RefreshPlayerStatUI(levelType);
	}

	private void ProcessExp(LevelType levelType)
	{		
		// Levelup runs only once accumulated exp reaches the threshold of the current level.
		if(_LevelDatas[levelType]._CurrentAccumulateExp >= _LevelDatas[levelType]._CurrentNeedAccumulateExp)
		{
			Levelup(levelType);
		}
	}

	/// <summary>
	/// Ignored at max level. With update true in a field scene, the amount also goes to the stage's
	/// total exp. The exp is added to the delayed delta, level-ups are processed, and the bar's exp
	/// for that track is refreshed.
	/// </summary>
	public void AddDelayUpdateExp(int deltaExp, LevelType levelType, bool update = true)
	{	
		if(_LevelDatas[levelType]._CurrentLevel >= _LevelDatas[levelType]._MaxLevel)
		{
			return;
		}

		if (update)
		{
			if(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field)
			{
				SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.AddTotalExp(deltaExp);
			}
			if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field &&
				SingletonGameObjectBase<FieldPlayManager>.Instance._IsRewardLog)
			{
			}
		}

		_LevelDatas[levelType]._DelayDeltaExp += deltaExp;
		ProcessExp(levelType);

		if(_uiPlayerStateBar != null)
		{
			_uiPlayerStateBar.RefreshExp(_LevelDatas[levelType]._CurrentExp, _LevelDatas[levelType]._CurrentNeedExp, levelType);
		}
	}

    public void AddDelayUpdateExp(ObjectBase objRoot, LevelType levelType)
	{
        if (_LevelDatas[levelType]._CurrentLevel >= _LevelDatas[levelType]._MaxLevel)
		{
			return;
		}

        // The object's exp is cast to int, dropping any fraction.
        AddDelayUpdateExp((int)objRoot._Exp, levelType);
	}

	/// <summary>
	/// The state bar is optional, but _ActorRoot must exist for the HP and MP bar refresh.
	/// </summary>
	public void RefreshPlayerStatUI(LevelType levelType)
	{
		if(_uiPlayerStateBar != null)
		{
			_uiPlayerStateBar.RefreshLevel(_LevelDatas[levelType]._CurrentLevel, levelType);
			_uiPlayerStateBar.RefreshExp(_LevelDatas[levelType]._CurrentExp, _LevelDatas[levelType]._CurrentNeedExp, levelType);
		}

		_ActorRoot.RefreshHpBar();
		_ActorRoot.RefreshMpBar();
	}

	protected void Levelup(LevelType levelType)
	{
		if(_LevelDatas[levelType]._CurrentLevel >= _LevelDatas[levelType]._MaxLevel)
		{
			return;
		}

		// Each increment raises _CurrentLevel and so the threshold. Example: level 5, accumulated
		// 1200, accumulate_xp(5)=1000 and accumulate_xp(6)=1500 gives one step to 6, then stops.
		// The loop also stops at max level.
		while(_LevelDatas[levelType]._CurrentLevel < _LevelDatas[levelType]._MaxLevel)
		{
			if(_LevelDatas[levelType]._CurrentAccumulateExp < _LevelDatas[levelType]._CurrentNeedAccumulateExp)
			{
				break;
			}
			_LevelDatas[levelType]._DelayDeltaLevel++;
		}

		// 종료 레벨이면 여분의 경험치 차감한다.
		if(_LevelDatas[levelType]._CurrentLevel >= _LevelDatas[levelType]._MaxLevel)
		{
			// At max level, exp past the threshold that reached it is removed from the delayed
			// delta. Example: previous threshold 5000, accumulated 5300, so 300 is subtracted and
			// the bar shows 0.
			int excessExp = _LevelDatas[levelType]._CurrentAccumulateExp - _LevelDatas[levelType]._PrevNeedAccumulateExp;
			if(excessExp > 0)
			{
				_LevelDatas[levelType]._DelayDeltaExp -= excessExp;
			}
		}        
		if(_ActorRoot != null)
		{
			_ActorRoot.SetLevel(_LevelDatas[levelType]._CurrentLevel, levelType, false);
		}

		// ShowLevelUnlockPopup reads _RecentLevelType when the queued popup runs, not when it is
		// queued.
		AddLevelupPopup();
		_RecentLevelType = levelType;
		RefreshPlayerStatUI(levelType);

		if(_ActorRoot != null)
		{
			_ActorRoot.Levelup(levelType);
		}

		// This check receives the normal level whichever track leveled.
		SingletonGameObjectBase<IgaworksManager>.Instance.CheckLevelUp_FTE(_LevelDatas[LevelType.Normal]._CurrentLevel);

		// Asks for a character sync, refreshes gs through the manager's hero, and reports both
		// levels to the channel server.
		ProtocolManager.Instance.characterProtocol.RequestSyncCharacterInfo();
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();

		SingletonGameObjectBase<ChannelNetClient>.Instance.RequestHeroLevelUp(_LevelDatas[LevelType.Normal]._CurrentLevel, _LevelDatas[LevelType.Paragon]._CurrentLevel);
    }

	private void AddLevelupPopup()
	{
		// Queues a Levelup popup whose show callback is ShowLevelUnlockPopup.
		PopupInfo info = new PopupInfo(PopupType.Levelup, ShowLevelUnlockPopup);
		SingletonGameObjectBase<PopupManager>.Instance.AddPopupInfo(info);
	}

	protected void ShowLevelUnlockPopup()
	{
		// The level is captured when the popup is shown. Its refresh action updates the level
		// displays and then calls PopupShowEnd on the manager.
		int curLevel = _LevelDatas[_RecentLevelType]._CurrentLevel;
		UILevelUnlockPopup levelUpPopup;

		System.Action refreshActions = () =>
		{
			LevelUpRefreshActions(curLevel);
			SingletonGameObjectBase<PopupManager>.Instance.PopupShowEnd();
		};        

		// An existing unlock popup container is re-initialised; otherwise a new one is created.
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UILevelUnlockPopup.GetDefaultName()))
		{
			levelUpPopup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UILevelUnlockPopup.GetDefaultName()) as UILevelUnlockPopup;
			levelUpPopup.Init(curLevel, _RecentLevelType, refreshActions);
		}
		else
		{
			levelUpPopup = UILevelUnlockPopup.Create(curLevel, _RecentLevelType, refreshActions);
		}
	}

	public bool IsShowLevelUpPopup()
	{
		// Returns false in the field, PvP field, infinity mode, async PvP and boss relay scenes,
		// or while the current scene is still loading.
		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field ||
			!SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene ||
            SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.PvpField ||
		    SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeInfinity ||
            SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.AsyncPvp ||
            SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeBossRelay)
		{
			return false;
		}

		return true;
	}

	private void LevelUpRefreshActions(int curLevel)
	{
		// PlayerStateUI
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPlayerStateBar.GetDefaultName()))
		{
			// Both tracks are refreshed on the open state bar, and the channel name UI gets an
			// array ordered normal then paragon.
			UIContainerBase uiContainer = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPlayerStateBar.GetDefaultName());
			var playerStateBar = uiContainer as UIPlayerStateBar;
			if(playerStateBar != null)
			{
				playerStateBar.RefreshLevel(_LevelDatas[LevelType.Normal]._CurrentLevel, LevelType.Normal);
				playerStateBar.RefreshLevel(_LevelDatas[LevelType.Paragon]._CurrentLevel, LevelType.Paragon);
			}
		}

		// ChannelPlayerName
		if(SingletonGameObjectBase<ChannelActManager>.Instance._myPlayerNameUi != null)
		{
            int[] levels = new int[2] { _LevelDatas[LevelType.Normal]._CurrentLevel, _LevelDatas[LevelType.Paragon]._CurrentLevel };
			SingletonGameObjectBase<ChannelActManager>.Instance._myPlayerNameUi.RefreshLevel(levels);
		}
	}

	/// <summary>
	/// Moves delayed deltas into temp deltas and zeroes the delayed ones; _CurrentLevel and exp are
	/// unchanged because the sums stay equal. Example: delayed +1, temp 0 becomes temp 1, delayed
	/// 0.
	/// </summary>
	public void ApplyDelayDeltaExp(LevelType levelType)
	{
        _LevelDatas[levelType]._TempDelayDeltaLevel += _LevelDatas[levelType]._DelayDeltaLevel;
        _LevelDatas[levelType]._TempDelayDeltaExp += _LevelDatas[levelType]._DelayDeltaExp;

        _LevelDatas[levelType]._DelayDeltaLevel = 0;
        _LevelDatas[levelType]._DelayDeltaExp = 0;
	}

	public void ApplyLevelUp(LevelType levelType)
	{
		// SetLevel clears only the temp deltas, so ApplyDelayDeltaExp must run first. Otherwise a
		// leftover delayed delta would be counted again on top of the newly stored level and exp.
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetLevel(_LevelDatas[levelType]._CurrentLevel, levelType, _LevelDatas[levelType]._CurrentAccumulateExp);
	}

	public void SendProtocolDelayDeltaExp(LevelType levelType)
	{
		// Returns early unless delayed exp is positive.
		if(_LevelDatas[levelType]._DelayDeltaExp <= 0)
		{
			return;
		}
	}

	public void ClearDelayExpUpdater(LevelType levelType)
	{
		SendProtocolDelayDeltaExp(levelType);
	}

	public void SetProperty(int gold, int heroCoin, int powder, int premiumPowder)
	{
		SetProperty_gold(gold);
		SetProperty_herocoin(heroCoin);
		SetProperty_powder(powder);
        SetProperty_premiumPowder(premiumPowder);

		// After the four stored values are set, _currentGold equals stored gold plus the delayed
		// offset.
		_tempDelayDeltaGold = 0;
	}

	public void SetGoldBuyCount(int cnt)
	{
		// Negative counts are ignored and the old value kept.
		if(cnt < 0)
			return;

		_info._Daily_gold_buy_count._Value = cnt;
	}

	public void SetProperty_gold(int gold)
	{
		// Negative values are ignored. A decrease plays the purchase sound, e.g. 500 to 300; an
		// increase, e.g. 300 to 500, stays silent.
		if(gold < 0)
			return;

		if (_info._Gold._Value > gold)
		{
			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_goldbuy);
		}

		_info._Gold._Value = gold;
	}

	public void SetProperty_herocoin(int coin)
	{
		if(coin < 0)
			return;

		if(_info._HeroCoin._Value > coin)
		{
			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_coinbuy);
		}

		_info._HeroCoin._Value = coin;
	}

    public void SetProperty_redticket(int coin)
    {
        if (coin < 0)
            return;

        if (_info._RedTicket._Value > coin)
        {
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_coinbuy);
        }

        _info._RedTicket._Value = coin;
    }

	public void SetGachaCount(int count)
	{
		_info._Gacha_Count._Value = count;
	}

	/// <summary>
	/// These setters, and the Add methods below, take any value, including negatives, with no
	/// sound.
	/// </summary>
	public void SetProperty_powder(int powder)
	{
		_info._Powder._Value = powder;
	}

    public void SetProperty_premiumPowder(int premiumPowder)
    {
        _info._PremiumPowder._Value = premiumPowder;
    }

	public void SetProperty_asyncLeagueCoin(int asyncLeagueCoin)
	{
		_info._AsyncLeagueCoin._Value = asyncLeagueCoin;
	}

	public void SetProperty_syncCoin(int syncCoin)
	{
		_info._SyncCoin._Value = syncCoin;
	}

	public void SetProperty_stealCoin(int stealCoin)
	{
		_info._StealCoin._Value = stealCoin;
	}

	public void SetProperty_guildCoin(int guildCoin)
	{
		_info._GuildCoin._Value = guildCoin;
	}

	public void SetProperty_friendCoin(int friendCoin)
	{
		_info._FriendCoin._Value = friendCoin;
	}

	public void AddProperty_syncCoin(int syncCoindDelta)
	{
		_info._SyncCoin._Value += syncCoindDelta;
	}

	public void AddProperty_heroCoin(int heroCoin)
	{
		_info._HeroCoin._Value += heroCoin;
	}

	public override void DestroyActor()
	{
		// Destroys the actor through ObjectManager by its unique code; _ActorRoot must be set.
		SingletonGameObjectBase<ObjectManager>.Instance.DestroyObject(_ActorRoot._UniqueCode);
	}

	/// <summary>
	/// One track's view: stored values from the hero's _info plus two delta layers. Delayed deltas
	/// are accrued on the client; temp deltas are moved there by ApplyDelayDeltaExp and held until
	/// SetLevel clears them.
	/// </summary>
	public class LevelData
	{
		protected Hero _hero;
		protected LevelType _levelType;

		public int          _DelayDeltaLevel = 0;
		public int          _DelayDeltaExp = 0;

		public int			_TempDelayDeltaLevel = 0;
		public int			_TempDelayDeltaExp = 0;
		
		public LevelData(Hero hero, LevelType levelType, int maxLevel)
		{
			_hero = hero;
			_levelType = levelType;
			_MaxLevel = maxLevel;
		}

		/// <summary>
		/// Example: stored 10, delayed +1, temp 0 gives 11.
		/// </summary>
		public int _CurrentLevel		{get {return _hero._info._Levels[(int)_levelType]._Value + _DelayDeltaLevel + _TempDelayDeltaLevel;}}
		public int _CurrentAccumulateExp		
		{
			get 
			{
				// When the exp array is missing, the getter allocates a two-slot array and reports
				// 0.
				if (_hero._info._Exps != null)
				{
					return _hero._info.GetExp(_levelType) + _DelayDeltaExp + _TempDelayDeltaExp;
				}
				else
				{
					_hero._info._Exps = new int[2];
					return 0;
				}
			}
		}
		/// <summary>
		/// Threshold for leaving the current level; the one below is the threshold that entered it.
		/// Example: level 6 with 1000 and 1500 and accumulated 1200 gives current exp 200, need
		/// 500, ratio 0.4.
		/// </summary>
		public int _CurrentNeedAccumulateExp	{get {return _hero.GetAccumulateExp(_CurrentLevel, _levelType);}}
		public int _PrevNeedAccumulateExp		{get {return _hero.GetAccumulateExp(_CurrentLevel - 1, _levelType);}}
		public int _CurrentExp				{get {return _CurrentAccumulateExp - _PrevNeedAccumulateExp;}}
		public int _CurrentNeedExp			{get {return _CurrentNeedAccumulateExp - _PrevNeedAccumulateExp;}}
		/// <summary>
		/// Float division, so a zero span gives infinity or NaN instead of throwing.
		/// </summary>
		public float _ExpRatio				{get {return (float)_CurrentExp / (float)_CurrentNeedExp;}}
		public int _MaxLevel				{get; protected set;}
	}
}
