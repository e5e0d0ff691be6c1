/*
 * Builds and plays the end-of-run result screen for infinity mode. Create makes the container and
 * calls Setup, which tears down the battle controls and HUD, fills the localized labels and draws
 * the starting experience bar. Setup then reads the run totals from ModeInfinityManager and asks
 * the infinity controller to end the run. When that reports success, a HOTween sequence counts
 * each number up one after another. A coroutine waits for that sequence, then fills the experience
 * bar across every level gained and finally shows the return button. Leaving, by button tap or
 * back input, releases the mode manager and changes the scene to the village.
 */
using System.Collections;
using UnityEngine;
using System.Text;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Result panel; the public int fields below are animated by HOTween, and the Update methods copy
/// them into the labels.
/// </summary>
public class UIModeResultInfinity : UIContainerBase{
	protected BTButton _btnBg;//接触Return
		protected PackedSprite _imgBattleResult;//Bg_Win背景
		protected UIButton _btnReturn;//按下回城
			protected SpriteText _txtReturn;

		protected SpriteText _txtMonsterValue;
		protected SpriteText _txtRoundValue;
		protected SpriteText _txtTotalScoreValue;
		protected SpriteText _txtRewardGoldValue;
		
		//Reward
		protected PackedSprite _imgGold;//Icon
		
		protected SpriteText _txtMonster;
		protected SpriteText _txtReward;
		protected SpriteText _txtRound;
		protected SpriteText _txtTotalScore;
		protected SpriteText _txtCurScore;
		protected SpriteText _txtCurScoreValue;
		
		protected SpriteText _txtRewardExp;
		protected SpriteText _txtRewardExpValue;
		protected SpriteText _txtLevel;
		protected SpriteText _txtExpPercent;
		protected UIProgressBar _progressExp;
		protected PackedSprite _imgLevelUp;

		protected string _concatScore;
		protected string _concatRound;
		protected string _concatMonster;

		protected OBTARIX.Audio _scoreSound;

		/// <summary>
		/// Tween targets. HOTween finds them through the string names passed to Prop in
		/// RunResultHotween, so renaming a field without changing its string breaks that tween.
		/// Each tween starts from the field's current value.
		/// </summary>
		public int _Score;	
		public int _TotalScore;	
		public int _Round;	
		public int _Monster;	
		public int _Reward;
		public int _RewardExp;
		public int _CurScore;
		public int _CurReward;
		public int _CurRewardExp;

		/// <summary>
		/// Despite the name, this is the length in seconds of each counting tween, not a wait
		/// before it.
		/// </summary>
		public float _hotweenDelay = 1.0f;
	
		public static string GetDefaultName()
		{
			return "UIModeResultInfinity";
		}
		
		public static UIModeResultInfinity Create()
		{
			// Sorts the container above the bottom GUI layer by a fixed offset, then runs Setup at
			// once so the panel is filled before it is returned.
			UIModeResultInfinity a_uiModeResultInfinity = UIContainerBase.Create<UIModeResultInfinity>(GetDefaultName(), (int)UIPanelManager.eGUIDepth.BOTTOM + UIConstants.CreateContainerGUIDepth.MODE_RESULT_INFINITY, false, null);
			a_uiModeResultInfinity.Setup();
			return a_uiModeResultInfinity;
		}
		
		protected override void SetActivatedInputBack()
		{
			// Turns on back-input handling, so the base class routes back input to OnInputBack.
			_IsActivatedInputBack = true;
		}
		
		public override void OnInputBack()
		{
			// Back input runs the same exit as the button, even while the return button is still
			// hidden.
			OnClickReturn();
		}
	
		/// <summary>
		/// Looks up every widget by its path in the prefab hierarchy. Setup and the animations read
		/// these fields, so a renamed or moved child leaves a null field that fails later.
		/// </summary>
		protected override void SetChild()
		{
			base.SetChild();

			_btnBg = UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_btnBg");
			_imgBattleResult = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgBattleResult");
			_btnReturn = UIContainerRoot.AddInputDelegate<UIButton>(_btnBg.transform, "_btnReturn", OnClickReturn);
			_txtReturn = UIContainerRoot.FindChildComponent<SpriteText>(_btnReturn.transform, "_txtReturn");

			Transform plateBgTransform = _btnBg.transform.FindChild("_plateBg");
			_txtCurScore = UIContainerRoot.FindChildComponent<SpriteText>(plateBgTransform, "_curScore/_txtCurScore");
			_txtCurScoreValue = UIContainerRoot.FindChildComponent<SpriteText>(plateBgTransform, "_curScore/_txtCurScoreValue");

			_txtTotalScore = UIContainerRoot.FindChildComponent<SpriteText>(plateBgTransform, "_totalScore/_txtTotalScore");
			_txtTotalScoreValue = UIContainerRoot.FindChildComponent<SpriteText>(plateBgTransform, "_totalScore/_txtTotalScoreValue");
			
			_txtRound = UIContainerRoot.FindChildComponent<SpriteText>(plateBgTransform, "_round/_txtRound");
			_txtRoundValue = UIContainerRoot.FindChildComponent<SpriteText>(plateBgTransform, "_round/_txtRoundValue");

			_txtMonster = UIContainerRoot.FindChildComponent<SpriteText>(plateBgTransform, "_killMonster/_txtMonster");
			_txtMonsterValue = UIContainerRoot.FindChildComponent<SpriteText>(plateBgTransform, "_killMonster/_txtMonsterValue");
			
			_txtReward = UIContainerRoot.FindChildComponent<SpriteText>(plateBgTransform, "_reward/_txtReward");
			_txtRewardGoldValue = UIContainerRoot.FindChildComponent<SpriteText>(plateBgTransform, "_reward/_txtRewardGoldValue");
			// The gold icon, percent text and level-up image sit under other widgets, not under
			// the plate, so their lookups start from those transforms.
			_imgGold = UIContainerRoot.FindChildComponent<PackedSprite>(_txtRewardGoldValue.transform, "_imgGold");

			_txtRewardExp = UIContainerRoot.FindChildComponent<SpriteText>(plateBgTransform, "_rewardExp/_txtRewardExp");
			_txtRewardExpValue = UIContainerRoot.FindChildComponent<SpriteText>(plateBgTransform, "_rewardExp/_txtRewardExpValue");

			_txtLevel = UIContainerRoot.FindChildComponent<SpriteText>(plateBgTransform, "_applyLevel/_txtLevel");
			_progressExp = UIContainerRoot.FindChildComponent<UIProgressBar>(plateBgTransform, "_applyLevel/_imgExpBg/_progressExp");
			_txtExpPercent = UIContainerRoot.FindChildComponent<SpriteText>(_progressExp.transform, "_txtExpPercent");
			_imgLevelUp = UIContainerRoot.FindChildComponent<PackedSprite>(_progressExp.transform, "_imgLevelUp");
		}
		
		/// <summary>
		/// Draws the bar as it stood when the run began, using the start level and start experience
		/// saved by ModeInfinityManager.
		/// </summary>
		void SetProgressExp()
		{
			// 마지막 레벨
			if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._MaxLevel == SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value)
			{
				// Already at the level cap: the bar is full and the percent text shows the
				// end-of-level string.
				_progressExp.Value = 1;
				_txtExpPercent.Text = LocalizationUtil.GetMent((int)StringMent.lv_end);
			}
			else
			{
				// 현재 경험치
				int expEnd = SingletonGameObjectBase<CharacterManager>.Instance._Hero.GetAccumulateExp(SingletonGameObjectBase<ModeInfinityManager>.Instance._StartLevel, LevelType.Normal);
				// 지난 레벨까지 총 경험치
				int expStart = SingletonGameObjectBase<CharacterManager>.Instance._Hero.GetAccumulateExp(SingletonGameObjectBase<ModeInfinityManager>.Instance._StartLevel - 1, LevelType.Normal);
				// 현재 레벨에서 성장하는 경험치 구하기
				int expMax = expEnd - SingletonGameObjectBase<CharacterManager>.Instance._Hero.GetAccumulateExp(SingletonGameObjectBase<ModeInfinityManager>.Instance._StartLevel - 1, LevelType.Normal);
				// 지난 레벨경험치와 현재 경험치와의 차이
				int expCur = SingletonGameObjectBase<ModeInfinityManager>.Instance._StartExp - expStart;
				// 퍼센트
				float percent = (float)expCur / (float)expMax;
				// Example: accumulated experience of 1000 up to level 4 and 1500 up to level 5,
				// with start level 5 and start experience 1200, gives expMax 500 and expCur 200,
				// so the bar is 0.4 and the text is "40%". The cast truncates, so 0.999 shows as
				// 99%.
				int percentInt = (int)(percent * 100);
				_progressExp.Value = percent;
				_txtExpPercent.Text = percentInt.ToString() + "%";
			}
		}
	
		public void Setup()
		{
			// Removes the movement and skill controls so battle input stops while the result is on
			// screen.
			SingletonGameObjectBase<InputController>.Instance.DestroyMoveController();			// 키보드 움직임
			SingletonGameObjectBase<InputController>.Instance.DestroySkillBar();					// 스킬바 생성
			
			// Hud
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer("UIBtnAutoBattle", null);
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyHud();

			_txtTotalScore.Text = LocalizationUtil.GetMent((int)StringMent.ui_infinitymoderesult_TotalScore);
			_txtCurScore.Text = LocalizationUtil.GetMent((int)StringMent.ui_infinitymoderesult_CurScore);
			_concatScore = LocalizationUtil.GetMent((int)StringMent.ui_infinitymoderesult_Score);
			_txtRound.Text = LocalizationUtil.GetMent((int)StringMent.ui_infinitymoderesult_Round);
			_concatRound= LocalizationUtil.GetMent((int)StringMent.ui_infinitymoderesult_RoundResult);
			_txtMonster.Text = LocalizationUtil.GetMent((int)StringMent.ui_infinitymoderesult_Monster);
			_concatMonster = LocalizationUtil.GetMent((int)StringMent.ui_infinitymoderesult_MonsterResult);
			_txtReward.Text = LocalizationUtil.GetMent((int)StringMent.ui_infinitymoderesult_Reward);
			_txtRewardExp.Text = LocalizationUtil.GetMent((int)StringMent.ui_weeklydungeonclear_Exp);
			_txtReturn.Text = LocalizationUtil.GetMent((int)StringMent.ui_infinitymoderesult_Comp);
			// Stays hidden until CompleteResultHotween, so the button cannot be used
			// mid-animation.
			_btnReturn.gameObject.SetActive(false);
			_txtLevel.Text = LocalizationUtil.GetMent((int)StringMent.ui_npcstat_level) + SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value.ToString();

			// 경험치 bar
			SetProgressExp();

			// The score is the banked total plus the round in progress, floored to an int; for
			// example 1200.7 + 300.5 = 1501.2 becomes 1501.
			_CurScore = Mathf.FloorToInt(SingletonGameObjectBase<ModeInfinityManager>.Instance._TotalScore + SingletonGameObjectBase<ModeInfinityManager>.Instance._CurRoundScore);
			_CurRewardExp = SingletonGameObjectBase<ModeInfinityManager>.Instance._TotalRewardExp;
			_CurReward = SingletonGameObjectBase<ModeInfinityManager>.Instance._TotalRewardHeroCoin + SingletonGameObjectBase<ModeInfinityManager>.Instance._CurRoundRewardHeroCoin;

		   // The count-up starts only if ending the run succeeds. Open is called right after the
		   // callback is registered, whether or not it has fired.
		   SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController.EndInfinity((isSuccess)=>
		   {
				if (true == isSuccess)
				{					
					// Only a time-over result switches the camera to the win pose; the animation
					// runs for any successful end.
					if (SingletonGameObjectBase<ModeInfinityManager>.Instance._roundResult == ModeInfinityManager.RoundResult.TimeOver)
					{
					  SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.WinPose);
					}


					RunResultHotween();
				}
		   });


			Open();
		}

		/// <summary>
		/// Chains six count-ups (score, best score, round, kills, gold, experience). With the
		/// default duration of 1 second and 0.3-second gaps after all but the last, the sequence
		/// runs 7.5 seconds.
		/// </summary>
		public void RunResultHotween()
		{
			int score = _CurScore;
			int totalScore = SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._MyRankInfo._Score;
			// The best score shown is never below this run's score; a ranked 900 with a run of
			// 1200 shows 1200.
			totalScore = totalScore < score ? score : totalScore;
			int round = SingletonGameObjectBase<ModeInfinityManager>.Instance.GetCurRound();
			// Kills are the banked total plus the main and sub monster kills of the current round.
			int curMonsterKillCount = SingletonGameObjectBase<ModeInfinityManager>.Instance._TotalMonsterKillCount
									+ SingletonGameObjectBase<ModeInfinityManager>.Instance.GetMonsterKillCount()
									+ SingletonGameObjectBase<ModeInfinityManager>.Instance.GetSubMonsterKillCount();
			int reward = _CurReward;
			int rewardExp = _CurRewardExp;
			Sequence seq = new Sequence();

			//point
			Tweener resultHotween = HOTween.To(this, _hotweenDelay,
					new TweenParms().Prop("_Score", score)
					.OnUpdate(UpdateScore).OnComplete(CompleteScore).OnStart(PlayScoreSound));
			seq.Append(resultHotween);				
			seq.AppendInterval(0.3f);
			// Each tween is also stored in _hotweenList, the base-class list where this class
			// keeps its tweens.
			_hotweenList.Add(resultHotween);

			resultHotween = HOTween.To(this, _hotweenDelay,
					new TweenParms().Prop("_TotalScore", totalScore)
					.OnUpdate(UpdateTotalScore).OnComplete(CompleteScore).OnStart(PlayScoreSound));
			seq.Append(resultHotween);				
			seq.AppendInterval(0.3f);
			_hotweenList.Add(resultHotween);

			//round
			resultHotween = HOTween.To(this, _hotweenDelay,
					new TweenParms().Prop("_Round", round)
					.OnUpdate(UpdateRound).OnComplete(CompleteScore).OnStart(PlayScoreSound));
			seq.Append(resultHotween);				
			seq.AppendInterval(0.3f);
			_hotweenList.Add(resultHotween);

			//monster
			resultHotween = HOTween.To(this, _hotweenDelay,
					new TweenParms().Prop("_Monster", curMonsterKillCount)
					.OnUpdate(UpdateMonster).OnComplete(CompleteScore).OnStart(PlayScoreSound));
			seq.Append(resultHotween);				
			seq.AppendInterval(0.3f);
			_hotweenList.Add(resultHotween);

			//reward
			resultHotween = HOTween.To(this, _hotweenDelay,
					new TweenParms().Prop("_Reward", reward)
					.OnUpdate(UpdateReward).OnComplete(CompleteScore).OnStart(PlayScoreSound));
			seq.Append(resultHotween);				
			seq.AppendInterval(0.3f);
			_hotweenList.Add(resultHotween);

			//reward exp
			resultHotween = HOTween.To(this, _hotweenDelay,
					new TweenParms().Prop("_RewardExp", rewardExp)
					.OnUpdate(UpdateRewardExp).OnComplete(CompleteScore).OnStart(PlayScoreSound));
			seq.Append(resultHotween);				
			_hotweenList.Add(resultHotween);

			seq.Play();

			// The coroutine waits for the sequence, then animates the experience bar over 0.8
			// seconds per level segment.
			StartCoroutine(UpdateProgressExpAnim(seq, rewardExp, 0.8f));

		}
		
		public void UpdateScore()
		{
			StringBuilder str = new StringBuilder();
			// "N0" adds digit-group separators and no decimals in the current culture, for example
			// 12345 becomes "12,345".
			str.Append(_Score.ToString("N0"));
			str.Append(" ");
			str.Append(_concatScore);
			
			_txtCurScoreValue.Text = str.ToString();
			// Resets the builder after its text has been taken; the builder is local and a new one
			// is made on each call.
			str.Length = 0;
		}

		public void UpdateTotalScore()
		{
			StringBuilder str = new StringBuilder();
			str.Append(_TotalScore.ToString("N0"));
			str.Append(" ");
			str.Append(_concatScore);
			
			_txtTotalScoreValue.Text = str.ToString();
			str.Length = 0;
		}

		public void PlayScoreSound()
		{
			// Each tween's OnStart stops the previous looping sound first, so only one score loop
			// is tracked in _scoreSound at a time.
			CompleteScore();
			// Starts the score sound with the third argument true, and keeps a handle to it so
			// CompleteScore can stop it.
			_scoreSound = PlayUISound(UIConstants.UISound.effect_score, 1f, true);
		}
		
		public void CompleteScore()
		{
			if(_scoreSound != null)
			{
				SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_scoreSound);
				_scoreSound = null;
			}
		}

		public void UpdateRound()
		{
			StringBuilder str = new StringBuilder();
			// The round count is appended without "N0", so it gets no group separators.
			str.Append(_Round);
			str.Append(" ");
			str.Append(_concatRound);
			
			_txtRoundValue.Text = str.ToString();
			str.Length = 0;
		}

		public void UpdateMonster()
		{
			StringBuilder str = new StringBuilder();
			str.Append(_Monster.ToString("N0"));
			str.Append(" ");
			str.Append(_concatMonster);
			
			_txtMonsterValue.Text = str.ToString();
			str.Length = 0;
		}

		public void UpdateReward()
		{
			_txtRewardGoldValue.Text = _Reward.ToString("N0");
		}

		public void UpdateRewardExp()
		{
			_txtRewardExpValue.Text = _RewardExp.ToString("N0");
		}
		
		/// <summary>
		/// Polls every frame until the sequence reports isPaused, then fills the bar level by
		/// level. It must not begin earlier, because the bar's first segment starts from whatever
		/// value SetProgressExp left.
		/// </summary>
		public IEnumerator UpdateProgressExpAnim(Sequence sequence, int totalExp, float animTime)
		{
			while (true)
			{
				if (sequence.isPaused)
				{
					// One segment for each level from the start level up to the current one; for
					// example start level 5 and current level 7 give three segments. If the
					// current level is below the start level the loop is skipped and the result
					// completes at once.
					int loopCount = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel 
						- SingletonGameObjectBase<ModeInfinityManager>.Instance._StartLevel + 1;

					for (int i = 0; i < loopCount; ++i)
					{
						// A segment at the cap level shows a full bar and the end string at once,
						// with no animation and no level-up.
						if(SingletonGameObjectBase<ModeInfinityManager>.Instance._StartLevel + i == 
							SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._MaxLevel)
						{
							_progressExp.Value = 1;
							_txtExpPercent.Text = LocalizationUtil.GetMent((int)StringMent.lv_end);
						}
						else
						{
							// 시작 프로그래스 바 값	end = 1
							float start = 0;
							if (0 == i)
							{
								// Only the first segment continues from the bar's current value;
								// later segments start from an empty bar.
								start = _progressExp.Value;
							}
							// 끝 프로그래스바 값을 계산
							float end = 1;
							// Only the last segment stops partway, at current experience over the
							// experience needed for the level. Earlier segments fill to 1, and
							// negative current experience counts as 0.
							if (i == loopCount - 1)
							{
								int curExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentExp;
								if(curExp < 0)
									curExp = 0;
								int needExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentNeedExp; 
								end = (float)curExp / (float)needExp;
							}

							float move = end - start;

							// 프로그래스 바 addr 하기
							float currAnimTime = 0;
							bool playing = true;			
							OBTARIX.Audio expSound = PlayUISound(UIConstants.UISound.effect_score, 1f, true);
							while (playing)
							{
								currAnimTime += Time.deltaTime;
								// On the last frame the elapsed time is clamped to animTime, so
								// the bar lands exactly on end, and the looping sound is stopped.
								if(animTime < currAnimTime)
								{
									currAnimTime = animTime;
									playing = false;
									SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(expSound);
								}

								// Linear fill; halfway through a 0.8-second segment from 0.4 to 1,
								// the bar is at 0.7 and the text shows "70%".
								move = (end - start) * (currAnimTime / animTime);
								_txtExpPercent.Text = ((int)((start + move) * 100)).ToString() + "%";
								_progressExp.Value = start + move;
								
								yield return null;
							}
							

							// 레벨업했다.
							if(i != loopCount - 1)
							{
								PlayLevelUpAnim();
								SetLevel(SingletonGameObjectBase<ModeInfinityManager>.Instance._StartLevel + i + 1);
							}	
						}
					}					
					// 결과 정보 표시 완료
					CompleteResultHotween();
					
					yield break;
				}
			
				yield return null;
			}
		}
	
		private void PlayLevelUpAnim()
		{
			_imgLevelUp.gameObject.SetActive(true);
			
			// Scales the image from zero height to full height over 0.2 seconds.
			_imgLevelUp.transform.localScale = new Vector3(1, 0, 1);
			Tweener resultHotween = HOTween.To(_imgLevelUp.transform, 0.2f,
				new TweenParms().Prop("localScale", new Vector3(1, 1, 1)));
			
			_hotweenList.Add(resultHotween);
		}

		private void SetLevel(int level)
		{
			_txtLevel.Text = LocalizationUtil.GetMent((int)StringMent.ui_npcstat_level) + level;
		}

		/// <summary>
		/// Stops any score sound still playing and shows the return button, which ends the result
		/// flow.
		/// </summary>
		public void CompleteResultHotween()
		{
			CompleteScore();
			_btnReturn.gameObject.SetActive(true);
		}

		protected void OnClickReturn( ref POINTER_INFO ptr )
		{
			if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
			{
				// Only a tap counts. Other pointers are released from targeting before the shared
				// exit runs.
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
				OnClickReturn();		
			}
		}
		
		private void OnClickReturn()
		{
			PlayClickAction(_btnReturn.transform, null);
			PlayUISound(UIConstants.UISound.button_basic, 1f, false);

			// The panel closes before the mode manager is released and the scene changes to the
			// village.
			Close();
			
			SingletonGameObjectBase<ModeInfinityManager>.Instance.Release();
			SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.MyVillage);
		}
}
