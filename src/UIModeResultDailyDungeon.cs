/*
 * Shows the result screen of a daily dungeon run. SetChild binds child widgets by fixed paths, and
 * Setup clears the battle controls and shows a mode-end banner for three seconds. Callers then
 * pass the results through the setter methods and call SetResultUI. On success, SetResultUI counts
 * each number up from zero with a HOTween sequence, then fills the EXP bar across any level-ups;
 * on failure it shows a fail panel. The tweens read the stored targets when SetResultUI builds
 * them, so the setters must run first. The return buttons and back input all close the screen and
 * load the village, where the daily dungeon menu reopens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween;
using OBTARIX;

public class UIModeResultDailyDungeon : UIContainerBase
{
	public const string DefaultName = "UIModeResultDailyDungeon";

	private Transform _trResult;
	private Transform _trModeEnd;
	private UIText _txtModeEnd;
	private Transform _trModeFail;
	private UIText _txtModeFail;
	private UIButton _btnReturnFail;

	private BTButton _btnBgResultDetail;

	private PackedSprite _imgBattleResult;
	private UIButton _btnReturn;
	private SpriteText _txtReturn;

	private Transform _trResultDetail;
	//거치형 던전 결과
	private Transform _trGoldFairyPlayResult;

	private Transform _KillNormalMonster;
	private SpriteText _KillNormalMonsterTitle;
	private SpriteText _KillNormalMonsterCount;

	private Transform _KillEliteMonster;
	private SpriteText _KillEliteMonsterTitle;
	private SpriteText _KillEliteMonsterCount;

	private Transform _KillBossMonster;
	private SpriteText _KillBossMonsterTitle;
	private SpriteText _KillBossMonsterCount;

	private Transform _NormalScore;
	private SpriteText _NormalScoreTitle;
	private SpriteText _NormalScoreCount;

	private Transform _BonusScore;
	private SpriteText _BonusScoreTitle;
	private SpriteText _BonusScoreCount;

	private Transform _CommonReward;
	private SpriteText _CommonRewardTitle;
	private SpriteText _CommonRewardCount;
	private PackedSprite _CommonRewardIcon;

	//유물형 던전 결과
	private Transform _trMaterialPlayResult;

	private Transform _RemainDefenseObjectHP;
	private SpriteText _RemainDefenseObjectHPTitle;
	private SpriteText _RemainDefenseObjectHPValue;

	private Transform _BattleReward;
	private SpriteText _txtBattleRewardTitle;
	/// <summary>
	/// Sizes both reward-slot arrays; SetChild binds children named _RewardItem_1 up to
	/// _RewardItem_3 to match, and ShowRewardItem fills slots by index in this range.
	/// </summary>
	private static int MaxRewardItemCount = 3;
	private Transform[] _RewardItem = new Transform[MaxRewardItemCount];
	private UIItem[] _rewardItems = new UIItem[MaxRewardItemCount];

	private Transform _RewardExp;
	private SpriteText _txtRewardExpTitle;
	private SpriteText _txtRewardExpValue;

	private PackedSprite _imgExp;
	private SpriteText _txtLevel;
	private SpriteText _txtExpPercent;
	private UIProgressBar _progressExp;
	private PackedSprite _imgLevelUp;

	private Audio _scoreSound;

	// 결과창 정보
	public float _hotweenDelay = 0.2f;

	/// <summary>
	/// Maps the first argument of UIItem.SetData to the second, one entry per reward slot;
	/// SetResultItem replaces it by reference.
	/// </summary>
	public Dictionary<int, int> _RewardItemTable = new Dictionary<int, int>();

	/// <summary>
	/// Final values the tweens count up to, stored by the setter methods before SetResultUI runs.
	/// </summary>
	public int _normalMonsterKillCount = 0;
	public int _eliteMonsterKillCount = 0;
	public int _bossMonsterKillCount = 0;

	public int _normalScore = 0;
	public int _bonusScore = 0;

	public int _commonReward = 0;

	public int _rewardExp = 0;

	public int _defenseObjectHP = 0;

	/// <summary>
	/// Values the tweens animate from zero toward the matching final values; HOTween finds them by
	/// the strings passed to Prop, so a rename must also change those strings, and the Update
	/// callbacks print them.
	/// </summary>
	public int _updateNormalMonsterKillCount = 0;
	public int _updateEliteMonsterKillCount = 0;
	public int _updateBossMonsterKillCount = 0;

	public int _updateNormalScore = 0;
	public int _updateBonusScore = 0;

	public int _updateCommonReward = 0;

	public int _updateRewardExp = 0;

	public int _updateDefenseObjectHP = 0;

	/// <summary>
	/// Builds the container, then runs Setup so widgets are bound and reset before the caller sets
	/// any results.
	/// </summary>
	public static UIModeResultDailyDungeon Create(int descCode)
	{
		UIModeResultDailyDungeon cont = Create<UIModeResultDailyDungeon>(DefaultName, 580003, false);
		cont.Setup(descCode);

		return cont;
	}

	/// <summary>
	/// Turns on back-input handling, so OnInputBack takes the same return path as the buttons.
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	public override void OnInputBack()
	{
		OnClickReturn();
	}

	/// <summary>
	/// Order matters here, because later lookups search under widgets found earlier, such as the
	/// reward icon under _CommonRewardCount and the percent text under _progressExp.
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();

		SetChildComponent(transform, ref _trResult, "_trResult");

		SetChildComponent(_trResult, ref _trModeEnd, "_imgModeEnd");
		{
			SetChildComponent(_trModeEnd, ref _txtModeEnd, "_txt");
		}

		SetChildComponent(_trResult, ref _trModeFail, "_imgModeFail");
		{
			SetChildComponent(_trModeFail, ref _txtModeFail, "_trBgDesc/_txt");
			SetChildComponent(_trModeFail, ref _btnReturnFail, "_btnReturn");
			// Both return buttons use the ref POINTER_INFO overload, which acts only on taps.
			_btnReturnFail.SetInputDelegate(OnClickReturn);
		}

		SetChildComponent(transform, ref _btnBgResultDetail, "_btnBgResultDetail");
		{
			SetChildComponent(_btnBgResultDetail.transform, ref _imgBattleResult, "_imgBattleResult");
			SetChildComponent(_btnBgResultDetail.transform, ref _btnReturn, "_btnReturn");
			_btnReturn.SetInputDelegate(OnClickReturn);
			_txtReturn = _btnReturn.spriteText;
		}

		SetChildComponent(_btnBgResultDetail.transform, ref _trResultDetail, "_trResultDetail");
		{
			//거치형 던전 결과
			SetChildComponent(_trResultDetail, ref _trGoldFairyPlayResult, "_trGoldFairyPlayResult");
			{
				SetChildComponent(_trGoldFairyPlayResult, ref _KillNormalMonster, "_KillNormalMonster");
				SetChildComponent(_KillNormalMonster, ref _KillNormalMonsterTitle, "_txtTitle");
				SetChildComponent(_KillNormalMonster, ref _KillNormalMonsterCount, "_txtValue");

				SetChildComponent(_trGoldFairyPlayResult, ref _KillEliteMonster, "_KillEliteMonster");
				SetChildComponent(_KillEliteMonster, ref _KillEliteMonsterTitle, "_txtTitle");
				SetChildComponent(_KillEliteMonster, ref _KillEliteMonsterCount, "_txtValue");

				SetChildComponent(_trGoldFairyPlayResult, ref _KillBossMonster, "_KillBossMonster");
				SetChildComponent(_KillBossMonster, ref _KillBossMonsterTitle, "_txtTitle");
				SetChildComponent(_KillBossMonster, ref _KillBossMonsterCount, "_txtValue");

				SetChildComponent(_trGoldFairyPlayResult, ref _NormalScore, "_NormalScore");
				SetChildComponent(_NormalScore, ref _NormalScoreTitle, "_txtTitle");
				SetChildComponent(_NormalScore, ref _NormalScoreCount, "_txtValue");

				SetChildComponent(_trGoldFairyPlayResult, ref _BonusScore, "_BonusScore");
				SetChildComponent(_BonusScore, ref _BonusScoreTitle, "_txtTitle");
				SetChildComponent(_BonusScore, ref _BonusScoreCount, "_txtValue");

				SetChildComponent(_trGoldFairyPlayResult, ref _CommonReward, "_CommonReward");
				SetChildComponent(_CommonReward, ref _CommonRewardTitle, "_txtTitle");
				SetChildComponent(_CommonReward, ref _CommonRewardCount, "_txtValue");
				SetChildComponent(_CommonRewardCount.transform, ref _CommonRewardIcon, "_imgRewardIcon");
			}
			//유물형 던전 결과
			SetChildComponent(_trResultDetail, ref _trMaterialPlayResult, "_trMaterialPlayResult");
			{
				SetChildComponent(_trMaterialPlayResult, ref _RemainDefenseObjectHP, "_RemainDefenseObjectHP");
				SetChildComponent(_RemainDefenseObjectHP, ref _RemainDefenseObjectHPTitle, "_txtTitle");
				SetChildComponent(_RemainDefenseObjectHP, ref _RemainDefenseObjectHPValue, "_txtValue");

				SetChildComponent(_trMaterialPlayResult, ref _BattleReward, "_BattleReward");
				SetChildComponent(_BattleReward, ref _txtBattleRewardTitle, "_txtTitle");

				for (int i = 0; i < MaxRewardItemCount; ++i)
				{
					SetChildComponent(_BattleReward, ref _RewardItem[i], "_RewardItem_" + (i + 1));
					// Each slot gets a UIItem built at the slot's origin, which ShowRewardItem
					// fills in later.
					_rewardItems[i] = UIItem.Create(_RewardItem[i], Vector2.zero);
				}
			}
			//공통
			SetChildComponent(_trResultDetail, ref _RewardExp, "_RewardExp");
			{
				SetChildComponent(_RewardExp, ref _txtRewardExpTitle, "_txtTitle");
				SetChildComponent(_RewardExp, ref _txtRewardExpValue, "_txtValue");
				SetChildComponent(_txtRewardExpValue.transform, ref _imgExp, "_imgExp");
			}
			// These lookups use slash-separated paths to reach widgets nested under _applyLevel.
			_txtLevel = FindChildComponent<SpriteText>(_trResultDetail.transform, "_applyLevel/_txtLevel");
			_progressExp = FindChildComponent<UIProgressBar>(_trResultDetail.transform, "_applyLevel/_imgExpBg/_progressExp");
			_txtExpPercent = FindChildComponent<SpriteText>(_progressExp.transform, "_txtExpPercent");
			_imgLevelUp = FindChildComponent<PackedSprite>(_progressExp.transform, "_imgLevelUp");
		}
	}

	/// <summary>
	/// Sets the bar to the share of the starting level that the hero had filled at the start of the
	/// run. For example, if accumulated EXP is 1000 at the level below and 1500 at the start level,
	/// with a start total of 1200, the bar shows 200/500 = 0.4, or "40%".
	/// </summary>
	private void SetProgressExp()
	{			
		// Checks the hero's current level, not the start level, against the maximum; at the cap
		// the bar is full and a localized text replaces the percent.
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._MaxLevel == SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value)
		{
			_progressExp.Value = 1f;
			_txtExpPercent.Text = LocalizationUtil.GetMent(920201002);
		}
		else
		{
			int curLevelAccumulateExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero.GetAccumulateExp(SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.HeroStartLevel, LevelType.Normal);
			int prevLevelAccumulateExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero.GetAccumulateExp(SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.HeroStartLevel - 1, LevelType.Normal);
			// Gives the EXP span of the starting level, the denominator of the fraction.
			int deltaLevelAccumulateExp = curLevelAccumulateExp - SingletonGameObjectBase<CharacterManager>.Instance._Hero.GetAccumulateExp(SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.HeroStartLevel - 1, LevelType.Normal);

			int nCurExp = SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.HeroStartAccumExp - prevLevelAccumulateExp;

			float fPercent = (float)(nCurExp) / (float)(deltaLevelAccumulateExp);
			int nPercent =(int)(fPercent * 100);

			_progressExp.Value = fPercent;
			_txtExpPercent.Text = nPercent + "%";
		}
	}

	/// <summary>
	/// Resets the screen for a fresh result: it removes the battle input and HUD, sets the
	/// localized titles, and shows only the banner.
	/// </summary>
	public void Setup(int descCode)
	{
		SingletonGameObjectBase<InputController>.Instance.DestroyMoveController();
		SingletonGameObjectBase<InputController>.Instance.DestroySkillBar();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer("UIBtnAutoBattle");
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyHud();

		_KillNormalMonsterTitle.Text = LocalizationUtil.GetMent(920294037);
		_KillEliteMonsterTitle.Text = LocalizationUtil.GetMent(920294038);
		_KillBossMonsterTitle.Text = LocalizationUtil.GetMent(920294039);

		_NormalScoreTitle.Text = LocalizationUtil.GetMent(920294022);
		_BonusScoreTitle.Text = LocalizationUtil.GetMent(920294023);

		_txtRewardExpTitle.Text = LocalizationUtil.GetMent(920294033);

		_btnReturnFail.spriteText.Text = LocalizationUtil.GetMent(920294028);
		_txtReturn.Text = LocalizationUtil.GetMent(920294028);
		// The return button stays hidden until CompleteResultHotween shows it at the end of the
		// animation.
		_btnReturn.gameObject.SetActive(false);

		_CommonRewardTitle.Text = LocalizationUtil.GetMent(920294030);
		_txtBattleRewardTitle.Text = LocalizationUtil.GetMent(920294030);
		_RemainDefenseObjectHPTitle.Text = LocalizationUtil.GetMent(920294040);

		_trResult.gameObject.SetActive(true);
		_trModeEnd.gameObject.SetActive(true);
		_trModeFail.gameObject.SetActive(false);

		// The detail panel stays hidden until a success result arrives.
		_btnBgResultDetail.gameObject.SetActive(false);

		if (descCode > 0)
		{
			_txtModeEnd.Text = LocalizationUtil.GetMent(descCode);
		}
		else
		{
			_trModeEnd.gameObject.SetActive(false);
		}

		// Reads the defense object's remaining HP once, here, so later changes to it are not
		// shown.
		SetDefenseObjectHP();

		int curExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentExp;
		int curNeedExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentNeedExp;
		// Starts the bar at the hero's current-level fraction; the material path later replaces
		// this with the start-of-run fraction in SetProgressExp.
		_progressExp.Value = (float)curExp / (float)curNeedExp;

		Open();

		TransformEffect(transform);
		if (descCode > 0)
		{
			// A descCode of zero or less shows no banner, so no timer is started.
			StartCoroutine("PopupWaitTime");
		}
		else
		{
			_trModeEnd.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Hides the banner after three seconds; a fail result hides it at once instead.
	/// </summary>
	private IEnumerator PopupWaitTime()
	{
		yield return new WaitForSeconds(3.0f);
		_trModeEnd.gameObject.SetActive(false);
		yield break;
	}
	public void SetNormalMonsterKillCount(int killCount)
	{
		_normalMonsterKillCount = killCount;
	}
	public void SetEliteMonsterKillCount(int killCount)
	{
		_eliteMonsterKillCount = killCount;
	}
	public void SetBossMonsterKillCount(int killCount)
	{
		_bossMonsterKillCount = killCount;
	}
	public void SetNormalScore(int normalScore)
	{
		_normalScore = normalScore;
	}
	public void SetBonusScore(int bonusScore)
	{
		_bonusScore = bonusScore;
	}
	public void SetDefenseObjectHP()
	{
		_defenseObjectHP =(int)SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.DefenseObjectRemainHP;
	}
	public void SetCommonReward(int reward)
	{
		_commonReward = reward;
	}
	public void SetRewardExp(int exp)
	{
		_rewardExp = exp;
	}
	/// <summary>
	/// Clears the table held now, then keeps the caller's dictionary itself rather than a copy.
	/// Passing the same dictionary that is already held leaves it empty.
	/// </summary>
	public void SetResultItem(Dictionary<int, int> rewardItemTable)
	{
		_RewardItemTable.Clear();
		_RewardItemTable = rewardItemTable;
	}
	/// <summary>
	/// Result types other than these two change nothing.
	/// </summary>
	public void SetResultUI(ModeDailyDungeonConstants.ResultType resultType)
	{
		switch (resultType)
		{
			case ModeDailyDungeonConstants.ResultType.GameSuccess:
				// Stopping by name first means repeat success calls restart the animation instead
				// of running two copies at once.
				StopCoroutine("ResultAction");
				StartCoroutine("ResultAction");
				break;
			case ModeDailyDungeonConstants.ResultType.GameFail:
				_trResult.gameObject.SetActive(true);
				_trModeEnd.gameObject.SetActive(false);
				_trModeFail.gameObject.SetActive(true);
				_btnBgResultDetail.gameObject.SetActive(false);
				_txtModeFail.Text = LocalizationUtil.GetMent(920294035);
				break;
		}
	}			
	/// <summary>
	/// Runs to its end in the same frame it starts, since it has no waiting yield; the timing comes
	/// from the tweens and coroutines it launches.
	/// </summary>
	private IEnumerator ResultAction()
	{
		_trResult.gameObject.SetActive(false);				
		_btnBgResultDetail.gameObject.SetActive(true);

		// Shows the hero's current level at first; UpdateProgressExpAnim rewrites it during
		// level-ups.
		_txtLevel.Text = LocalizationUtil.GetMent(920250011) + SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;		
		switch (SingletonGameObjectBase<ModeDailyDungeonManager>.Instance._dungeonType)
		{ 
			case ModeDailyDungeonConstants.DungeonType.Gold:
			case ModeDailyDungeonConstants.DungeonType.Powder:
				{
					_trGoldFairyPlayResult.gameObject.SetActive(true);
					_trMaterialPlayResult.gameObject.SetActive(false);					
					RunResultTween_GoldFairy();
					// A gold dungeon gives the icon frame true; a powder dungeon gives false.
					SetRewardIcon(SingletonGameObjectBase<ModeDailyDungeonManager>.Instance._dungeonType == ModeDailyDungeonConstants.DungeonType.Gold ? true : false);
					break;
				}
			case ModeDailyDungeonConstants.DungeonType.Material_1:
			case ModeDailyDungeonConstants.DungeonType.Material_2:
				{
					_trGoldFairyPlayResult.gameObject.SetActive(false);
					_trMaterialPlayResult.gameObject.SetActive(true);					
					RunResultTween_Material();

					// Reward slots appear alongside the tweens. ShowRewardItem and
					// UpdateProgressExpAnim both call CompleteResultHotween, so the return button
					// shows up as soon as either one finishes.
					StartCoroutine(ShowRewardItem());
					
					// The bar coroutine reads _progressExp.Value only after the sequence pauses,
					// so this start-of-run value is already in place. The gold path skips this
					// call and keeps the value set in Setup.
					SetProgressExp();
					break;
				}
		}
		yield break;
	}

	/// <summary>
	/// Chains six count-up tweens with 0.3 s gaps, then RunTween adds the EXP tween. With the
	/// default 0.2 s delay the sequence lasts 6×0.2 + 6×0.3 + 0.2 = 3.2 s. Each tween starts the
	/// score sound and stops it on completion.
	/// </summary>
	private void RunResultTween_GoldFairy()
	{
		Sequence sequence = new Sequence();
		Tweener tweener = HOTween.To(this, _hotweenDelay, new TweenParms().Prop("_updateNormalMonsterKillCount", _normalMonsterKillCount).OnUpdate(UpdateNormalMonsterKillCount).OnComplete(CompleteScore).OnStart(PlayScoreSound));
		sequence.Append(tweener);
		sequence.AppendInterval(0.3f);
		_hotweenList.Add(tweener);

		tweener = HOTween.To(this, _hotweenDelay, new TweenParms().Prop("_updateEliteMonsterKillCount", _eliteMonsterKillCount).OnUpdate(UpdateEliteMonsterKillCount).OnComplete(CompleteScore).OnStart(PlayScoreSound));
		sequence.Append(tweener);
		sequence.AppendInterval(0.3f);
		_hotweenList.Add(tweener);

		tweener = HOTween.To(this, _hotweenDelay, new TweenParms().Prop("_updateBossMonsterKillCount", _bossMonsterKillCount).OnUpdate(UpdateBossMonsterKillCount).OnComplete(CompleteScore).OnStart(PlayScoreSound));
		sequence.Append(tweener);
		sequence.AppendInterval(0.3f);
		_hotweenList.Add(tweener);

		tweener = HOTween.To(this, _hotweenDelay, new TweenParms().Prop("_updateNormalScore", _normalScore).OnUpdate(UpdateNormalScore).OnComplete(CompleteScore).OnStart(PlayScoreSound));
		sequence.Append(tweener);
		sequence.AppendInterval(0.3f);
		_hotweenList.Add(tweener);

		tweener = HOTween.To(this, _hotweenDelay, new TweenParms().Prop("_updateBonusScore", _bonusScore).OnUpdate(UpdateBonusScore).OnComplete(CompleteScore).OnStart(PlayScoreSound));
		sequence.Append(tweener);
		sequence.AppendInterval(0.3f);
		_hotweenList.Add(tweener);

		tweener = HOTween.To(this, _hotweenDelay, new TweenParms().Prop("_updateCommonReward", _commonReward).OnUpdate(UpdateCommonReward).OnComplete(CompleteScore).OnStart(PlayScoreSound));
		sequence.Append(tweener);
		sequence.AppendInterval(0.3f);
		_hotweenList.Add(tweener);

		RunTween(sequence, tweener);
	}
	/// <summary>
	/// Uses one HP tween and a 0.3 s gap before the EXP tween, so the sequence lasts 0.2 + 0.3 +
	/// 0.2 = 0.7 s by default.
	/// </summary>
	private void RunResultTween_Material()
	{		
		Sequence sequence = new Sequence();
		Tweener tweener = HOTween.To(this, _hotweenDelay, new TweenParms().Prop("_updateDefenseObjectHP", _defenseObjectHP).OnUpdate(UpdateRemainDefenseObjectHP).OnComplete(CompleteScore).OnStart(PlayScoreSound));
		sequence.Append(tweener);
		sequence.AppendInterval(0.3f);
		_hotweenList.Add(tweener);

		RunTween(sequence, tweener);		
	}
	/// <summary>
	/// Adds the EXP count-up with no gap after it, plays the sequence, and starts the bar coroutine
	/// with 0.8 s for each level segment.
	/// </summary>
	private void RunTween(Sequence sequence, Tweener tweener)
	{
		tweener = HOTween.To(this, _hotweenDelay, new TweenParms().Prop("_updateRewardExp", _rewardExp).OnUpdate(UpdateRewardExp).OnComplete(CompleteScore).OnStart(PlayScoreSound));
		sequence.Append(tweener);
		_hotweenList.Add(tweener);

		sequence.Play();		
		StartCoroutine(UpdateProgressExpAnim(sequence, 0.8f));
	}
	/// <summary>
	/// Stops any score sound still playing before starting a new one, and keeps the returned handle
	/// so CompleteScore can stop it later.
	/// </summary>
	void PlayScoreSound()
	{
		CompleteScore();
		_scoreSound = PlayUISound(UIConstants.UISound.effect_score, 1f, true);
	}
	/// <summary>
	/// Does nothing if no score sound is stored, so calling it twice is harmless.
	/// </summary>
	void CompleteScore()
	{
		if (_scoreSound != null)
		{
			SingletonGameObjectBase<SoundManager>.Instance.Stop(_scoreSound);
			_scoreSound = null;
		}
	}
	void UpdateNormalMonsterKillCount()
	{
		// "N0" adds group separators with no decimals, following the current culture; for example
		// 12345 becomes "12,345" in English.
		_KillNormalMonsterCount.Text = _updateNormalMonsterKillCount.ToString("N0");
	}
	void UpdateEliteMonsterKillCount()
	{
		_KillEliteMonsterCount.Text = _updateEliteMonsterKillCount.ToString("N0");
	}
	void UpdateBossMonsterKillCount()
	{
		_KillBossMonsterCount.Text = _updateBossMonsterKillCount.ToString("N0");
	}
	void UpdateNormalScore()
	{
		_NormalScoreCount.Text = _updateNormalScore.ToString("N0");
	}
	void UpdateBonusScore()
	{
		_BonusScoreCount.Text = _updateBonusScore.ToString("N0");
	}
	void UpdateCommonReward()
	{
		_CommonRewardCount.Text = _updateCommonReward.ToString("N0");
	}
	void UpdateRemainDefenseObjectHP()
	{		
		// Adds a percent sign to the HP value, so 75 is shown as "75%".
		_RemainDefenseObjectHPValue.Text = string.Format("{0}%", _updateDefenseObjectHP.ToString("N0"));
	}
	void UpdateRewardExp()
	{
		_txtRewardExpValue.Text = _updateRewardExp.ToString("N0");
	}

	/// <summary>
	/// Checks each frame until sequence.isPaused is true, the point taken as the end of the
	/// count-up, and then fills the bar in one segment per level. For example, start level 5 and
	/// current level 7 gives 7 − 5 + 1 = 3 segments: level 5 runs from the bar's value to full,
	/// level 6 from 0 to full, and level 7 from 0 to curExp/needExp.
	/// </summary>
	public IEnumerator UpdateProgressExpAnim(Sequence sequence, float animTime)
	{
		while (true)
		{
			if (sequence.isPaused == false)
			{
				yield return null;
				continue;
			}
			else
			{
				int heroStartLevel = SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.HeroStartLevel;
				int loopCount = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel - heroStartLevel + 1;
				for (int i = 0; i < loopCount; i++)
				{
					// A segment at the level cap jumps straight to full with the cap text, with no
					// animation and no level-up effect.
					if (heroStartLevel + i == SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._MaxLevel)
					{
						_progressExp.Value = 1f;
						_txtExpPercent.Text = LocalizationUtil.GetMent(920201002);
					}
					else
					{
						// Only the first segment continues from the bar's current value; later
						// levels start empty.
						float start = (i == 0) ? _progressExp.Value : 0f;
						float end = 1f;
						if (i == loopCount - 1)
						{
							int curExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentExp;
							// Negative current EXP is raised to 0, so the last segment never ends
							// below empty.
							if (curExp < 0)
								curExp = 0;
							int needExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentNeedExp;

							end = (float)curExp / (float)needExp;
						}

						float move = end - start;      // 총 이동 거리

						float currAnimTime = 0f;
						bool playing = true;
						// Each segment plays its own sound, which stops once the segment's time
						// runs out.
						Audio expSound = PlayUISound(UIConstants.UISound.effect_score, 1f, true);
						while (playing)
						{
							currAnimTime += Time.deltaTime;
							if (animTime < currAnimTime)
							{
								// Clamping to animTime makes the last frame land exactly on end.
								currAnimTime = animTime;
								playing = false;
								SingletonGameObjectBase<SoundManager>.Instance.Stop(expSound);
							}

							// Linear interpolation. For example, start 0.4, end 1 and animTime 0.8
							// give 0.4 + 0.6 × (0.4/0.8) = 0.7 after 0.4 s, shown as "70%".
							move = (end - start) * (currAnimTime / animTime);
							_txtExpPercent.Text = ((int)((start + move) * 100)) + "%";
							_progressExp.Value = start + move;

							yield return null;
						}
						// Every segment except the last ends in a level-up, so the label moves to
						// the next level.
						if (i != loopCount - 1)
						{
							//레벨업 애니
							PlayLevelUpAnim();
							SetLevel(heroStartLevel + i + 1);
						}
					}
				}
				CompleteResultHotween();
				break;
			}
		}
	}

	/// <summary>
	/// Shows the level-up image and stretches its height from 0 to full over 0.2 s; nothing here
	/// hides it again.
	/// </summary>
	private void PlayLevelUpAnim()
	{
		_imgLevelUp.gameObject.SetActive(true);
		_imgLevelUp.transform.localScale = new Vector3(1f, 0f, 1f);
		var tweener = HOTween.To(_imgLevelUp.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)));
		_hotweenList.Add(tweener);
	}

	private void SetLevel(int level)
	{
		_txtLevel.Text = LocalizationUtil.GetMent(920250011) + level;
	}

	/// <summary>
	/// Ends the result sequence by stopping any score sound and showing the return button. A second
	/// call only shows the already visible button again.
	/// </summary>
	protected void CompleteResultHotween()
	{
		CompleteScore();

		_btnReturn.gameObject.SetActive(true);
	}

	/// <summary>
	/// Fills slots in the dictionary's enumeration order, one every 0.8 s. An empty table goes
	/// straight to CompleteResultHotween.
	/// </summary>
	protected IEnumerator ShowRewardItem()
	{
		var e = _RewardItemTable.GetEnumerator();
		int index = 0;
		while (e.MoveNext())
		{
			_rewardItems[index].SetData(e.Current.Key, e.Current.Value);
			index++;
			yield return new WaitForSeconds(0.8f);
		}
		CompleteResultHotween();
	}

	/***
	 * 재화 결과창 타입 변경
	 * 골드 나는 0, 정령석 가루나는 1이다.
	 **/ 
	protected void SetRewardIcon(bool isGold)
	{
		_CommonRewardIcon.gameObject.SetActive(true);
		_CommonRewardIcon.PlayAnim(isGold ? 0 : 1);
	}

	#region UI Manager Main Scene
	/// <summary>
	/// Ignores every event except a tap. It clears targeting for all pointers other than this one
	/// before leaving.
	/// </summary>
	protected void OnClickReturn(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		OnClickReturn();
	}
	/// <summary>
	/// Shared by both buttons and back input: it plays click feedback, closes the container, and
	/// moves to the village.
	/// </summary>
	private void OnClickReturn()
	{
		PlayClickAction(_btnReturn.transform);
		PlayUISound(UIConstants.UISound.button_basic, 1f);
		Close();
		// 마을 신으로 넘어가는 설정
		SingletonGameObjectBase<SceneManager>.Instance.AddSceneLoadCompleteAction((SceneType sceneType) =>
		{
			if (sceneType == SceneType.MyVillage)
			{
				// The difficulty-select menu opens whatever isSuccess reports.
				SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.RequestDailyDungeonInform((isSuccess) =>
				{
					UIDailyDungeon.Create(UIDailyDungeon.UIType.DifficultySelect);
				});
			}
		});

		SingletonGameObjectBase<SceneManager>.Instance
				.ChangeState(SceneType.MyVillage);
	}
	#endregion
}
