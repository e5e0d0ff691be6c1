/*
 * Shows the end-of-match PvP result screen and then returns the player to the village. Create
 * builds the container and calls Setup, which tears down the match HUD, snapshots the hero's level
 * and experience, and either waits for the server result (synced PvP) or runs the animations at
 * once. RunResultHotween plays three chained tweens for battle points, coins and experience. The
 * last tween starts the experience-bar coroutine, and the return button is shown only when that
 * finishes. The tweens read _myElo, _deltaElo, _rewardCoin and _rewardExp, which SetPVPResultValue
 * fills and also applies to the hero.
 */
using UnityEngine;
using System.Collections;
using static ProudNetClient;
using OBTARIX;

public class UIModeResultPvp : UIContainerBase
{		
#region Member Variables
	// UI Element
	private BTButton			_btnBg;
	private UIButton			_btnReturn;
	private SpriteText			_txtReturn;
	private PackedSprite		_imgResultStateBg;
	private PackedSprite		_imgResultState;

	private BTButton			_btResultBg;

	private SpriteText			_txtBattlePointValue;
	private PackedSprite		_imgPoint;

	private SpriteText			_txtLevel;

	private SpriteText			_txtRewardHeroCoin;
	private PackedSprite		_imgHeroCoin;

	private SpriteText			_txtExpValue;
	private PackedSprite		_imgExp;

	private PackedSprite		_imgBattlePointState;

	private PackedSprite		_imgExpBg;
	private UIProgressBar		_progressExp;
	private SpriteText			_txtExpPercent;
	private PackedSprite		_imgLevelUp;

	private PackedSprite		_imgPointTxtBg;
	private SpriteText			_txtBattlePoint;

	private PackedSprite		_imgRewardTxtBg;
	private SpriteText			_txtReward;

	private PackedSprite		_imgExpTxtBg;
	private SpriteText			_txtExp;

	private PackedSprite		_imgBattleResult;
	
	/// <summary>
	/// Duration in seconds of each of the three result tweens, so the whole sequence lasts three
	/// times this value.
	/// </summary>
	public float				_hotweenDelay = 1.0f;
	
	/// <summary>
	/// Tweened by HOTween through its field name "_ELO", so renaming it breaks the battle-point
	/// count-up.
	/// </summary>
	public int					_ELO;
	public int					_Reward;
	/// <summary>
	/// Final battle points to count up to: the hero's stored score, plus deltaScore when
	/// SetPVPResultValue runs.
	/// </summary>
	public int					_myElo;
	public int					_myReward;
	/// <summary>
	/// Sign picks the rise or fall arrow in CompleteELO; zero hides the arrow.
	/// </summary>
	public int					_deltaElo;
	/// <summary>
	/// Frame index for the battle-point icon, taken from GameUtil.ELOIndex of _myElo.
	/// </summary>
	protected int _eloIndex = 1;
	
	/// <summary>
	/// Target of the experience tween; only SetPVPResultValue assigns it here, so it stays 0
	/// otherwise.
	/// </summary>
	protected int _rewardExp;
	/// <summary>
	/// Tweened by field name from 0 toward _rewardExp; UpdateRewardExp shows its current value.
	/// </summary>
	public int					_UpdateRewardExp;
	
	/// <summary>
	/// Target of the coin tween; like _rewardExp, only SetPVPResultValue sets it.
	/// </summary>
	protected int _rewardCoin;
	public int					_UpdateRewardCoin;
	
	protected float _maxEloFormula;
	
	/// <summary>
	/// Level and experience captured in Setup, before any reward is shown, so the bar animation can
	/// run from the old state to the hero's current state.
	/// </summary>
	protected int _prevLevel;
	protected int _prevExp;
#endregion

	public static string GetDefaultName()
	{
		return "UIModeResultPvp";
	}
	
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	
	public override void OnInputBack()
	{
		OnClickReturn();
	}
	
	public static UIModeResultPvp Create(int resultState, PVPNetManager.PlayType playType)
	{
		// Builds the container from its resource key and fills it right away; Setup opens it only
		// if all four PvP info objects exist.
		UIModeResultPvp pvpWin = UIContainerBase.Create<UIModeResultPvp>(UIModeResultPvp.GetDefaultName(), 351139, false, null );
		pvpWin.Setup(resultState, playType);
		
		return pvpWin;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnBg						= UIContainerRoot.FindChildComponent<BTButton>		(transform,			"_btnBg");
		// The return button gets a tap delegate here but is hidden by Setup until
		// CompleteResultHotween runs.
		_btnReturn					= UIContainerRoot.AddInputDelegate<UIButton>		(_btnBg.transform,	"_btnReturn", 			new EZInputDelegate(OnClickReturn));
		_txtReturn					= UIContainerRoot.FindChildComponent<SpriteText>	(_btnReturn.transform,	"_txtReturn");
		_imgResultStateBg			= UIContainerRoot.FindChildComponent<PackedSprite>	(_btnBg.transform,	"_imgResultStateBg");
		_imgResultState				= UIContainerRoot.FindChildComponent<PackedSprite>	(_imgResultStateBg.transform,	"_imgResultState");

		_btResultBg					= UIContainerRoot.FindChildComponent<BTButton>		(_btnBg.transform,		"_btResultBg");

		_txtBattlePointValue		= UIContainerRoot.FindChildComponent<SpriteText>	(_btResultBg.transform,	"_txtBattlePointValue");
		_imgPoint					= UIContainerRoot.FindChildComponent<PackedSprite>	(_txtBattlePointValue.transform,	"_imgPoint");

		_txtLevel					= UIContainerRoot.FindChildComponent<SpriteText>	(_btResultBg.transform,	"_txtLevel");

		_txtRewardHeroCoin			= UIContainerRoot.FindChildComponent<SpriteText>	(_btResultBg.transform,	"_txtRewardHeroCoin");
		_imgHeroCoin				= UIContainerRoot.FindChildComponent<PackedSprite>	(_txtRewardHeroCoin.transform, "_imgHeroCoin");

		_txtExpValue				= UIContainerRoot.FindChildComponent<SpriteText>	(_btResultBg.transform,	"_txtExpValue");
		_imgExp						= UIContainerRoot.FindChildComponent<PackedSprite>	(_txtExpValue.transform,	"_imgExp");

		_imgBattlePointState		= UIContainerRoot.FindChildComponent<PackedSprite>	(_btResultBg.transform,	"_imgBattlePointState");

		_imgExpBg					= UIContainerRoot.FindChildComponent<PackedSprite>	(_btResultBg.transform,	"_imgExpBg");
		_progressExp				= UIContainerRoot.FindChildComponent<UIProgressBar>	(_imgExpBg.transform,	"_progressExp");
		_txtExpPercent				= UIContainerRoot.FindChildComponent<SpriteText>	(_progressExp.transform,	"_txtExpPercent");
		_imgLevelUp					= UIContainerRoot.FindChildComponent<PackedSprite>	(_progressExp.transform,	"_imgLevelUp");

		_imgPointTxtBg				= UIContainerRoot.FindChildComponent<PackedSprite>	(_btResultBg.transform,	"_imgPointTxtBg");
		_txtBattlePoint				= UIContainerRoot.FindChildComponent<SpriteText>	(_imgPointTxtBg.transform,	"_txtBattlePoint");

		_imgRewardTxtBg				= UIContainerRoot.FindChildComponent<PackedSprite>	(_btResultBg.transform,	"_imgRewardTxtBg");
		_txtReward					= UIContainerRoot.FindChildComponent<SpriteText>	(_imgRewardTxtBg.transform,	"_txtReward");

		_imgExpTxtBg				= UIContainerRoot.FindChildComponent<PackedSprite>	(_btResultBg.transform,	"_imgExpTxtBg");
		_txtExp						= UIContainerRoot.FindChildComponent<SpriteText>	(_imgExpTxtBg.transform,	"_txtExp");

		_imgBattleResult			= UIContainerRoot.FindChildComponent<PackedSprite>	(_btnBg.transform,		"_imgBattleResult");
	}

	public void Setup(int resultState, PVPNetManager.PlayType playType)
	{
		// pvp특유의 컨테이너는 로비로 갈때 destroy
		float curtime        = 0.0f;
		// Read from the HUD before it is destroyed; they stay 0 when no PvP HUD exists.
		int herolife         = 0;
		int remotelife        = 0;
		// Skill bar and move controller are removed before the HUD so no match input stays live
		// under the result screen.
		if ( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIModePVPHUD.GetDefaultName() ) == true )
		{
			SingletonGameObjectBase<InputController>.Instance.DestroySkillBar();
			SingletonGameObjectBase<InputController>.Instance.DestroyMoveController();
			
			UIModePVPHUD hud = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIModePVPHUD.GetDefaultName() ) as UIModePVPHUD;
			curtime        = hud._CurTime;
			herolife         = hud._heroLife;
			remotelife       = hud._remoteLife;

			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIModePVPHUD.GetDefaultName());
		}

		// 점수계산공식
		_maxEloFormula = (PVPNetManager.PlayType.SyncPvP == playType) ? (float) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800305007, "value") : 0.0f;
		
		PVPNetManager.PVPUserInfo heroInfo  = GetHeroInfo();
		PVPNetManager.PVPUserInfo remoteInfo = GetRemoteInfo();

		PvpRewardInfo hero = GetHeroPvpRewardInfo();
		PvpRewardInfo remote = GetRemotePvpRewardInfo();
		
		// Any missing info logs an error and returns before Open, so the screen stays closed and
		// no animation runs.
		if ((heroInfo == null) || (remoteInfo == null) || (hero == null) || (remote == null))
		{
			Debug.LogError ("PVPUserInfo null or PVPRewardInfo null");
			return;
		}
		
		// 히어로 죽은 이펙트 트랜스파렌트 파기
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyHud();
		
		int pvpResult = resultState;

		// The loading indicator stays up until the server reply in synced PvP; the other branch
		// hides it a few lines later.
		UILoadingIndicator.Show(0.0f);

		// Snapshot taken before the experience reward is applied, so the bar starts from the
		// pre-match level and exp.
		_prevLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
		_prevExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[ LevelType.Normal ]._CurrentExp;

		// UI init
		_txtBattlePoint.Text = LocalizationUtil.GetMent(920236301);
		_txtReward.Text = LocalizationUtil.GetMent(920236303);
		_txtExp.Text = LocalizationUtil.GetMent(920207004);

		_txtReturn.Text				= LocalizationUtil.GetMent(920236304); // "돌아가기";

		_imgResultState.PlayAnim(pvpResult.ToString());

		int baseCoin = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(801000003, "value"));
		// Overwrites the reward label set above with a formatted text that includes the base coin
		// value from the data table.
		_txtReward.Text = GameUtil.InsertName(LocalizationUtil.GetMent(920817203), new string[]{ System.Convert.ToString(baseCoin) });

		// Point icon, return button and rise/fall arrow stay hidden until their tweens or the exp
		// animation reveal them.
		_imgPoint.gameObject.SetActive(false);
		_btnReturn.gameObject.SetActive(false);
		_imgBattlePointState.gameObject.SetActive(false);

		if ( PVPNetManager.PlayType.SyncPvP == playType )
		{
			SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo( AchieveCheckType.Achieve_SyncPvp_Play, 1, false );
			
			// The success flag is ignored; the callback always hides the indicator and starts the
			// tweens.
			ProtocolManager.Instance.modeProtocol.RequestPVPResult( delegate( bool isSuccess ) { this.ResultAfterCallback( pvpResult ); } );
		}
		else
		{
			_imgBattlePointState.gameObject.SetActive(false);
			UILoadingIndicator.Hide();
			
			// Only result state 1 switches the camera to the win pose in this branch.
			if (pvpResult == 1)
			{
				SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode( Constants.CameraModeState.WinPose );
			}
			
			// 승패상관없이 명예의 전당 BGM 재생
			SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(454112, 4.0f, false);

			// Without a server result the score is shown unchanged, with no reward and no arrow.
			_myElo					= hero._Score;
			_myReward				= 0;
			_deltaElo				= 0;
			_eloIndex				= GameUtil.ELOIndex( _myElo );
			
			RunResultHotween();
		}

		// Runs in both branches right after the request or tween start, so the bar shows the old
		// values while the tweens play.
		SetupExpProgress();

		Open();
	}
	
	/// <summary>
	/// Sets the level label and fills the bar with the snapshot taken in Setup; at max level the
	/// bar is full and shows a fixed text instead of a percentage.
	/// </summary>
	private void SetupExpProgress()
	{
		SetLevel( _prevLevel );
		_imgLevelUp.gameObject.SetActive( false );
		
		_progressExp.SetColor( new Color(1.0f, 0.8f, 0.0f) );			

		// 최종 레벨 체크
		if( SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._MaxLevel == SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value )
		{
			_progressExp.Value = 1.0f;
			_txtExpPercent.Text = LocalizationUtil.GetMent( 920201002 );
		}
		else
		{
			int curAccumulateExp	= SingletonGameObjectBase<CharacterManager>.Instance._Hero.GetAccumulateExp( _prevLevel );
			int prevAccumulateExp	= SingletonGameObjectBase<CharacterManager>.Instance._Hero.GetAccumulateExp( _prevLevel - 1 );
			// Exp needed for the snapshot level is the difference of two cumulative totals; e.g.
			// totals 300 and 180 give 120, and _prevExp 30 gives t = 0.25, shown as "25%".
			int needExp				= curAccumulateExp - prevAccumulateExp;
			
			float t					= (float)_prevExp / (float)needExp;
			
			int per					= (int)(t * 100.0f);
			_progressExp.Value = t;
			_txtExpPercent.Text	= per.ToString() + "%";
		}
	}
	
	private void ResultAfterCallback(int pvpResult)
	{
		UILoadingIndicator.Hide();
		
		// Any result other than 2 gets the win pose and the hall-of-fame BGM.
		if (pvpResult != 2)
		{
			SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode( Constants.CameraModeState.WinPose );
			SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(454112, 4.0f, false);
		}

		RunResultHotween();
	}
	
	/// <summary>
	/// Appending makes the tweens run one after another: battle points, then coins, then
	/// experience, each lasting _hotweenDelay seconds. Each tween is also added to _hotweenList.
	/// </summary>
	public void RunResultHotween()
	{
		Holoville.HOTween.Sequence seq	= new Holoville.HOTween.Sequence();
		Holoville.HOTween.Tweener twn	= null;

		// Prop uses field names as strings, so these three fields must keep their names and stay
		// public for HOTween to find them.
		twn						= Holoville.HOTween.HOTween.To( this, _hotweenDelay, new Holoville.HOTween.TweenParms().Prop( "_ELO", _myElo ).OnUpdate( this.UpdateELO ).OnComplete( this.CompleteELO ) );
		seq.Append( twn );
		_hotweenList.Add(twn);

		twn						= Holoville.HOTween.HOTween.To( this, _hotweenDelay, new Holoville.HOTween.TweenParms().Prop( "_UpdateRewardCoin", _rewardCoin ).OnUpdate( this.UpdateReward ).OnComplete( this.OnCompleteRewardTween ) );
		seq.Append( twn );
		_hotweenList.Add(twn);
		
		twn						= Holoville.HOTween.HOTween.To( this, _hotweenDelay, new Holoville.HOTween.TweenParms().Prop( "_UpdateRewardExp", _rewardExp ).OnUpdate( this.UpdateRewardExp ).OnComplete( this.OnCompleteExpTween ) );
		seq.Append( twn );
		_hotweenList.Add(twn);
		
		seq.Play();
	}
	
	public void UpdateELO()
	{
		_txtBattlePointValue.Text		= _ELO.ToString("N0");
	}

	/// <summary>
	/// Places the icon 30 units left of the text's rendered width so it never overlaps the digits,
	/// then picks its frame from _eloIndex.
	/// </summary>
	public void CompleteELO()
	{
		_imgPoint.gameObject.SetActive(true);
		_imgPoint.transform.localPosition	= new Vector3(-30 - _txtBattlePointValue.TotalWidth, 0, -10.0f);
		_imgPoint.PlayAnim( _eloIndex.ToString() );

		// ELO 상승 or 하락 아이콘
		if (_deltaElo == 0)
			_imgBattlePointState.gameObject.SetActive(false);
		else
		{
			_imgBattlePointState.gameObject.SetActive(true);
			// Frame "0" is the rise arrow and "1" the fall arrow.
			if (_deltaElo > 0)
				_imgBattlePointState.PlayAnim("0");
			else
				_imgBattlePointState.PlayAnim("1");
		}
	}
	
	public void UpdateReward()
	{
		_txtRewardHeroCoin.Text			= _UpdateRewardCoin.ToString("N0");
		// Re-placed on every update because the width of the text grows as the number counts up.
		_imgHeroCoin.transform.localPosition	= new Vector3(-30 - _txtRewardHeroCoin.TotalWidth, 0, -10.0f);
	}
	
	public void OnCompleteRewardTween()
	{

	}

	public void UpdateRewardExp()
	{
		_txtExpValue.Text				= _UpdateRewardExp.ToString("N0");
		_imgExp.transform.localPosition			= new Vector3(-30 - _txtExpValue.TotalWidth, 0, -10.0f);
	}

	public void OnCompleteExpTween()
	{
		StartCoroutine(PlayExpAnim());
	}

	/// <summary>
	/// Fills the bar once per level gained, then shows the return button. E.g. levels 5 to 7 give 3
	/// passes; the wait is 3 × 0.8 + 1 = 3.4 seconds.
	/// </summary>
	IEnumerator PlayExpAnim()
	{		
		// Reads the hero's current level, so the reward must already be applied for a level-up to
		// show.
		int loopCount = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel - _prevLevel + 1;

		StartCoroutine(PlayProgressExpAnim(loopCount, 0.8f));
		yield return new WaitForSeconds(loopCount * 0.8f + 1.0f);

		CompleteResultHotween();
	}
	
	/// <summary>
	/// Each pass lerps the bar over animTime seconds with a looping score sound; passes before the
	/// last fill to 1 and then show the level-up badge and the next level.
	/// </summary>
	IEnumerator PlayProgressExpAnim(int loopCount, float animTime)
	{
		for(int i = 0; i < loopCount; i++)
		{
			// 최대레벨
			if( _prevLevel + i == SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._MaxLevel )
			{
				_progressExp.Value = 1.0f;
				_txtExpPercent.Text = LocalizationUtil.GetMent( 920201002 );
			}
			else
			{
				// Only the first pass continues from the bar as SetupExpProgress left it; later
				// passes start empty.
				float start		= (i == 0) ? _progressExp.Value : 0.0f;
				float end		= 0.0f;
				if(i == loopCount - 1)
				{
					int curExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentExp;
					// Negative exp is clamped to 0 so the final bar never starts below empty.
					if(curExp < 0)
						curExp = 0;
                    int needExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentNeedExp;
					end = (float)curExp / (float)needExp;
				}
				else
					end = 1.0f;

				float move		= end - start;
				float currAnimTime	= 0.0f;
				bool playing		= true;

				OBTARIX.Audio expSound	= UIContainerRoot.PlayUISound(global::UIConstants.UISound.effect_score, 1.0f, true);
				while(playing)
				{
					currAnimTime += Time.deltaTime;
					// Clamps to animTime on the frame that overshoots so the bar lands exactly on
					// end, and stops the looped sound there.
					if(animTime < currAnimTime)
					{
						currAnimTime = animTime;
						playing = false;

						SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(expSound);
					}
					// Linear progress; e.g. start 0.25, end 1.0, halfway through 0.8 s gives
					// 0.625, shown as "62%".
					move = (end - start) * (currAnimTime / animTime);
					_txtExpPercent.Text = ((int)((start + move) * 100.0f)) + "%";
					_progressExp.Value = start + move;
					yield return null;
				}

				// The last pass ends at the current exp without a level-up, since that level is
				// already shown.
				if( i != loopCount -1)
				{
					PlayLevelUpAnim();
					SetLevel( _prevLevel + i + 1 );
				}
			}
		}
	}

	/// <summary>
	/// Shows the level-up badge and grows it from zero height to full over 0.2 seconds.
	/// </summary>
	private void PlayLevelUpAnim()
	{
		_imgLevelUp.gameObject.SetActive( true );
		_imgLevelUp.transform.localScale = new Vector3( 1.0f, 0.0f, 1.0f );

		Holoville.HOTween.Tweener twn = Holoville.HOTween.HOTween.To( _imgLevelUp.transform , 0.2f, new Holoville.HOTween.TweenParms().Prop( "localScale", new Vector3( 1.0f, 1.0f, 1.0f ) ) );
		_hotweenList.Add( twn );
	}
	
	private void SetLevel( int level )
	{
		_txtLevel.Text = LocalizationUtil.GetMent( 920250011 ) + level;
	}

	public void CompleteResultHotween()
	{
		_btnReturn.gameObject.SetActive(true);
	}

	/// <summary>
	/// Only a tap acts; other pointers are released from targeting before the shared close path
	/// runs.
	/// </summary>
	protected void OnClickReturn( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickReturn();
		}
	}
	
	/// <summary>
	/// Also reached from the back key through OnInputBack. Closes the screen, resets the hero
	/// actor, releases scene objects and the PvP network singleton, then loads the village scene.
	/// </summary>
	private void OnClickReturn()
	{
		UIContainerRoot.PlayClickAction(_btnReturn.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);

		Close();
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.Reset();
		SingletonGameObjectBase<ObjectManager>.Instance.Release();
		SingletonGameObjectBase<PVPNetManager>.ReleaseInstance();
		SingletonGameObjectBase<SceneManager>.Instance.ChangeState ( SceneType.MyVillage );
	}

	private PVPNetManager.PVPUserInfo GetRemoteInfo()
	{
		return SingletonGameObjectBase<PVPNetManager>.Instance.RemotePvpUserInfo;
	}

	private PVPNetManager.PVPUserInfo GetHeroInfo()
	{
		PVPNetManager.PVPUserInfo heroInfo = SingletonGameObjectBase<PVPNetManager>.Instance.HeroPvpUserInfo;
		if (heroInfo == null)
		{
			Debug.LogError ("heroInfo is null");
			return null;
		}
		
		return heroInfo;
	}
	
	private PvpRewardInfo GetHeroPvpRewardInfo()
	{
		return SingletonGameObjectBase<PVPNetManager>.Instance._HeroPvpRewardInfo;
	}

	private PvpRewardInfo GetRemotePvpRewardInfo()
	{
		return SingletonGameObjectBase<PVPNetManager>.Instance._RemotePvpRewardInfo;
	}

	/// <summary>
	/// Stores the server result for the tweens and applies the rewards to the hero. E.g. stored
	/// score 1200 and deltaScore -15 give _myElo 1185 and the fall arrow.
	/// </summary>
	public void SetPVPResultValue(int deltaScore, int gold, int coin, int exp)
	{
		UILoadingIndicator.Hide();
		
		_myElo							= GetHeroPvpRewardInfo()._Score + deltaScore;
		_deltaElo						= deltaScore;
		_eloIndex						= GameUtil.ELOIndex( _myElo );
		
		_myReward						= gold;
		
		// 경험치
		_rewardExp					= exp;
		// 기사단 코인
		_rewardCoin					= coin;
		
		//경험치 획득
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp( _rewardExp, LevelType.Normal, true );
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyDelayDeltaExp( LevelType.Normal );
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyLevelUp( LevelType.Normal );

		// 코인 변경
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddProperty_syncCoin(_rewardCoin);
	}
}
