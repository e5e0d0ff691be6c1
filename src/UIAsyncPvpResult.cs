/*
 * Shows the result of an async PvP match: a win or lose banner, then battle points, rank, coin
 * reward and experience counting up one after another, then an experience bar that plays through
 * any level-ups before the return button appears. Create builds the container and calls Setup,
 * which stores the previous values and deltas in fields, draws the starting bar and starts a
 * HOTween Sequence. Each tween writes one public _Update* field by name, and its OnUpdate callback
 * copies that field into a text. When the exp tween completes, the bar coroutines start. Closing
 * resets the hero's actor root, releases the object manager and moves AsyncPvpManager to its End
 * state.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIAsyncPvpResult : UIContainerBase
{
#region Kit Variables
	private BTButton _btnBg;
	private UIButton _btnReturn;
	private SpriteText _txtReturn;
	private PackedSprite _imgResultStateBg;
	private PackedSprite _imgResultState;
	private PackedSprite _imgBattleResult;
	private BTButton _btBg;
	private PackedSprite _imgExpBg;
	private UIProgressBar _progressExp;
	private SpriteText _txtExpPercent;
	private PackedSprite _imgLevelUp;
	private SpriteText _txtLevel;
	private PackedSprite _imgExp;
	private SpriteText _txtBattlePointValue;
	private SpriteText _txtBattlePointDelta;
	private SpriteText _txtRankValue;
	private SimpleSprite _imgRank;
	private SpriteText _txtRewardCoin;
	private PackedSprite _imgPointTxtBg;
	private SpriteText _txtBattlePoint;
	private PackedSprite _imgExpTxtBg;
	private SpriteText _txtExp;
	private PackedSprite _imgRewardTxtBg;
	private SpriteText _txtReward;
	private PackedSprite _imgRankingTxtBg;
	private SpriteText _txtRank;
	private SpriteText _txtExpValue;
	private SimpleSprite _imgRewardCoin;
	private PackedSprite _imgRankState;
#endregion

	public static string GetDefaultName()
	{
		return "UIAsyncPvpResult";
	}

	/// <summary>
	/// Length in seconds of each of the four count-up tweens; with the default of 1, the sequence
	/// takes about 4 seconds before the exp bar starts.
	/// </summary>
	public float _hotweenDelay = 1f;

	/// <summary>
	/// Values captured in Setup and read by the tweens, the completion callbacks and the exp bar
	/// coroutines; the public _Update* fields are the ones HOTween animates.
	/// </summary>
	protected int _prevLevel;
	protected int _prevExp;
	protected int _rewardExp;
	/// <summary>
	/// The _Update* field names are passed as strings to TweenParms.Prop in RunResultHotween, so
	/// renaming a field means changing that string as well.
	/// </summary>
	public int _UpdateRewardExp;
	protected int _rewardCoin;
	public int _UpdateRewardCoin;
	protected int _prevPoint;
	public int _UpdateBattlePoint;
	protected int _prevRank;
	public int _UpdateRank;
	protected int _deltaPoint;
	protected int _deltaRank;

	/// <summary>
	/// Marks back input as active for this container; OnInputBack then takes the same close path as
	/// the return button, even while the tweens are still running.
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickClose();
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();

		// The container is destroyed after the base close, so every result screen is built anew
		// through Create.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public static UIAsyncPvpResult Create(AsyncPvpManager.ResultType resultType, int prevPoint, int deltapoint, int prevRank, int deltaRank, int coin, int exp)
	{
		// Setup runs right away and opens the screen itself, so callers receive an instance that
		// is already open and animating.
		var inst = Create<UIAsyncPvpResult>(GetDefaultName(), 4682, false);
		inst.Setup(resultType, prevPoint, deltapoint, prevRank, deltaRank, coin, exp);

		return inst;
	}

	/// <summary>
	/// Each lookup below uses a component found on an earlier line as its parent, so the order of
	/// these lines follows the prefab hierarchy.
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();

		_btnBg = FindChildComponent<BTButton>(transform, "_btnBg");
		_btnReturn = AddInputDelegate<UIButton>(_btnBg.transform, "_btnReturn", new EZInputDelegate(OnClickReturn));
		_txtReturn = FindChildComponent<SpriteText>(_btnReturn.transform, "_txtReturn");
		_imgResultStateBg = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgResultStateBg");
		_imgResultState = FindChildComponent<PackedSprite>(_imgResultStateBg.transform, "_imgResultState");
		_imgBattleResult = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgBattleResult");
		_btBg = FindChildComponent<BTButton>(_btnBg.transform, "_btBg");
		_imgExpBg = FindChildComponent<PackedSprite>(_btBg.transform, "_imgExpBg");
		_progressExp = FindChildComponent<UIProgressBar>(_imgExpBg.transform, "_progressExp");
		_txtExpPercent = FindChildComponent<SpriteText>(_progressExp.transform, "_txtExpPercent");
		_imgLevelUp = FindChildComponent<PackedSprite>(_progressExp.transform, "_imgLevelUp");
		_txtLevel = FindChildComponent<SpriteText>(_btBg.transform, "_txtLevel");
		_imgExp = FindChildComponent<PackedSprite>(_btBg.transform, "_imgExp");
		_txtBattlePointValue = FindChildComponent<SpriteText>(_btBg.transform, "_txtBattlePointValue");
		_txtBattlePointDelta = FindChildComponent<SpriteText>(_txtBattlePointValue.transform, "_txtBattlePointDelta");
		_txtRankValue = FindChildComponent<SpriteText>(_btBg.transform, "_txtRankValue");
		_imgRank = FindChildComponent<SimpleSprite>(_txtRankValue.transform, "_imgRank");
		_txtRewardCoin = FindChildComponent<SpriteText>(_btBg.transform, "_txtRewardCoin");
		_imgPointTxtBg = FindChildComponent<PackedSprite>(_btBg.transform, "_imgPointTxtBg");
		_txtBattlePoint = FindChildComponent<SpriteText>(_imgPointTxtBg.transform, "_txtBattlePoint");
		_imgExpTxtBg = FindChildComponent<PackedSprite>(_btBg.transform, "_imgExpTxtBg");
		_txtExp = FindChildComponent<SpriteText>(_imgExpTxtBg.transform, "_txtExp");
		_imgRewardTxtBg = FindChildComponent<PackedSprite>(_btBg.transform, "_imgRewardTxtBg");
		_txtReward = FindChildComponent<SpriteText>(_imgRewardTxtBg.transform, "_txtReward");
		_imgRankingTxtBg = FindChildComponent<PackedSprite>(_btBg.transform, "_imgRankingTxtBg");
		_txtRank = FindChildComponent<SpriteText>(_imgRankingTxtBg.transform, "_txtRank");
		_txtExpValue = FindChildComponent<SpriteText>(_btBg.transform, "_txtExpValue");
		_imgRewardCoin = FindChildComponent<SimpleSprite>(_btBg.transform, "_imgRewardCoin");
		_imgRankState = FindChildComponent<PackedSprite>(_btBg.transform, "_imgRankState");
	}

	public void Setup(AsyncPvpManager.ResultType resultType, int prevPoint, int deltapoint, int prevRank, int deltaRank, int coin, int exp)
	{
		// The rank icon, the return button and the rank state image start hidden; CompleteRank and
		// CompleteResultHotween show the first two later.
		_imgRank.gameObject.SetActive(false);

		_txtReturn.Text = LocalizationUtil.GetMent(920234308);
		_btnReturn.gameObject.SetActive(false);
		_imgRankState.gameObject.SetActive(false);

		// Animation "1" is used only for Win; every other ResultType value plays "2".
		if (resultType == AsyncPvpManager.ResultType.Win)
		{
			_imgResultState.PlayAnim("1");
		}
		else
		{
			_imgResultState.PlayAnim("2");
		}
		_txtBattlePoint.Text = LocalizationUtil.GetMent(920291049);
		_txtRank.Text = LocalizationUtil.GetMent(920291050);
		_txtReward.Text = LocalizationUtil.GetMent(920291051);
		_txtExp.Text = LocalizationUtil.GetMent(920233511);

		// 저장해 둔 경험치
		_prevLevel = SingletonGameObjectBase<AsyncPvpManager>.Instance._PrevLv;
		_prevExp = SingletonGameObjectBase<AsyncPvpManager>.Instance._PrevExp;

		// These become the tween targets, e.g. prevPoint 1200 and deltapoint -30 make the point
		// text count toward 1170.
		_prevPoint = prevPoint;
		_deltaPoint = deltapoint;
		_prevRank = prevRank;
		_deltaRank = deltaRank;
		_rewardExp = exp;
		_rewardCoin = coin;

		// Left empty until CompleteBattlePoint writes the coloured delta after the point count-up.
		_txtBattlePointDelta.Text = string.Empty;

		ChangeSimpleSprite(_imgRewardCoin, 880031, 40, 40);

		// The bar is drawn at its pre-match value before the tweens start, because
		// PlayProgressExpAnim takes _progressExp.Value as the start of its first pass.
		SetupExpProgress();
		RunResultHotween();
		Open();
		TransformEffect(transform);
	}

	private void SetupExpProgress()
	{
		SetLevel(_prevLevel);
		_imgLevelUp.gameObject.SetActive(false);
		_progressExp.SetColor(new Color(1f, 0.8f, 0f));

		// The test compares the hero's current level, not _prevLevel, with the maximum level.
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._MaxLevel == SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value)
		{
			// Max Level 일 경우
			_progressExp.Value = 1f;
			_txtExpPercent.Text = LocalizationUtil.GetMent(920201002);
		}
		else
		{
			// Setup Rate
			int nextExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero.GetAccumulateExp(_prevLevel, LevelType.Normal);
			// The bar spans the level: the accumulated values for _prevLevel and _prevLevel - 1
			// are 300 and 100, and _prevExp is 150, so needExp is 200, getExp is 50, rate is 0.25
			// and the text reads 25%.
			int currExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero.GetAccumulateExp(_prevLevel - 1, LevelType.Normal);
			int needExp = nextExp - currExp;
			int getExp = _prevExp - currExp;
			// Clamps so that an exp value below the level's start shows 0% instead of a negative
			// fill.
			if (getExp < 0)
			{
				getExp = 0;
			}
			float rate = (float)getExp / (float)needExp;
			// The cast truncates, so a rate of 0.999 shows as 99%.
			int rateIntPart = (int)(rate * 100f);
			_progressExp.Value = rate;
			_txtExpPercent.Text = rateIntPart + "%";
		}
	}

	public void RunResultHotween()
	{
		// Appending to the Sequence makes the four tweens play one after another; each is also
		// kept in _hotweenList.
		Sequence seq = new Sequence();

		ABSTweenComponent component;

		// HOTween tweens from the field's current value, and nothing here sets _UpdateBattlePoint
		// first, so on a new instance the text counts from 0 up to prevPoint + deltaPoint.
		component = HOTween.To(this, _hotweenDelay, new TweenParms().Prop("_UpdateBattlePoint", _prevPoint + _deltaPoint).OnUpdate(UpdateBattlePoint).OnComplete(CompleteBattlePoint));
		seq.Append(component);
		_hotweenList.Add((Tweener)component);

		component = HOTween.To(this, _hotweenDelay, new TweenParms().Prop("_UpdateRank", _prevRank + _deltaRank).OnUpdate(UpdateRank).OnComplete(CompleteRank));
		seq.Append(component);
		_hotweenList.Add((Tweener)component);

		// The coin tween has no completion callback; the exp tween that follows it is the one that
		// starts the bar animation.
		component = HOTween.To(this, _hotweenDelay, new TweenParms().Prop("_UpdateRewardCoin", _rewardCoin).OnUpdate(UpdateReward));
		seq.Append(component);
		_hotweenList.Add((Tweener)component);

		// OnCompleteExpTween starts PlayExpAnim, so the level-up animation begins only after all
		// four counts have finished.
		component = HOTween.To(this, _hotweenDelay, new TweenParms().Prop("_UpdateRewardExp", _rewardExp).OnUpdate(UpdateRewardExp).OnComplete(OnCompleteExpTween));
		seq.Append(component);
		_hotweenList.Add((Tweener)component);

		seq.Play();
	}
	
	public void UpdateBattlePoint()
	{
		// "N0" gives an integer with group separators and no decimals, e.g. 12345 becomes "12,345"
		// under a culture that uses commas.
		_txtBattlePointValue.Text = _UpdateBattlePoint.ToString("N0");
		
	}

	/// <summary>
	/// Writes a coloured delta: 25 gives "[#06FF00](+25)", -25 gives "[#FF2929](-25)" with the sign
	/// coming from the number, and 0 leaves the text empty.
	/// </summary>
	public void CompleteBattlePoint()
	{
		StringBuilder strBd = new StringBuilder();
		
		if (_deltaPoint > 0)
		{
			strBd.Append("[#06FF00]");
			strBd.Append("(+");
			strBd.Append(_deltaPoint);
			strBd.Append(")");
		}
		else if (_deltaPoint < 0)
		{
			strBd.Append("[#FF2929]");
			strBd.Append("(");
			strBd.Append(_deltaPoint);
			strBd.Append(")");
		}
		
		_txtBattlePointDelta.Text = strBd.ToString();
		
		strBd.Length = 0;
	}

	public void UpdateRank()
	{
		_txtRankValue.Text = _UpdateRank.ToString("N0");
		// The icon is moved on every update because the text width changes as digits are added,
		// e.g. a width of 80 puts it at x = -85.
		_imgRank.transform.localPosition = new Vector3(-5f - _txtRankValue.TotalWidth, 0f, -10f);
	}

	public void CompleteRank()
	{
		_imgRank.gameObject.SetActive(true);

		// The grade is found from the final point and rank totals; a code of 0 or below, or a tier
		// image key of 0 or below, clears the icon.
		int targetAsyncGradeCode = SingletonGameObjectBase<AsyncPvpManager>.Instance.GetAsyncGradeCode(_prevPoint+_deltaPoint, _prevRank+_deltaRank);
		if (targetAsyncGradeCode > 0)
		{
			int tierImageKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(targetAsyncGradeCode, "tier_img_key");
			if (tierImageKey > 0)
			{
				ChangeSimpleSprite(_imgRank, tierImageKey, 60, 60);
			}
			else
			{
				ClearSimpleSprite(_imgRank);
			}
		}
		else
		{
			ClearSimpleSprite(_imgRank);
		}

		_imgRankState.gameObject.SetActive(false);
	}

	public void UpdateReward()
	{
		_txtRewardCoin.Text = _UpdateRewardCoin.ToString("N0");
	}

	public void UpdateRewardExp()
	{
		_txtExpValue.Text = _UpdateRewardExp.ToString("N0");
	}

	public void OnCompleteExpTween()
	{
		StartCoroutine(PlayExpAnim());
	}

	private IEnumerator PlayExpAnim()
	{
		// One pass per level touched, e.g. previous level 10 and current level 12 gives 3 passes:
		// fill 10, fill 11, then a partial fill of 12.
		int loopCount = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel - _prevLevel + 1;

		StartCoroutine(PlayProgressExpAnim(loopCount, 0.8f));

		// The wait is fixed from loopCount rather than from the end of the bar coroutine: 3 passes
		// wait 3.4 seconds before the return button is shown.
		yield return new WaitForSeconds(loopCount * 0.8f + 1f);
		CompleteResultHotween();
	}

	private IEnumerator PlayProgressExpAnim(int loopCount, float animTime)
	{
		for (int i = 0; i < loopCount; i++)
		{
			// A pass at the maximum level sets a full bar and the max text at once, without
			// animating or yielding.
			if (_prevLevel + i == SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._MaxLevel)
			{
				_progressExp.Value = 1f;
				_txtExpPercent.Text = LocalizationUtil.GetMent(920201002);
			}
			else
			{
				float start = 0f;
				float end = 1f;
				float move;
				float currAnimTime = 0f;
				bool playing = true;

				// Only the first pass starts from the bar's current value; later passes start
				// empty.
				if (i == 0)
				{
					start = _progressExp.Value;
				}

				// Only the last pass stops short of full, at the hero's live current exp divided
				// by the exp needed, with negative exp clamped to 0.
				if (i == loopCount - 1)
				{
					int curExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentExp;
					if (curExp < 0)
					{
						curExp = 0;
					}
					int needExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentNeedExp;
					end = (float)curExp / (float)needExp;
				}
				
				move = end - start;
				
				OBTARIX.Audio expSound = PlayUISound(UIConstants.UISound.effect_score, 1f, true);

				// Linear fill over animTime with elapsed time clamped, e.g. from 0.25 to 1 at 0.4
				// of 0.8 seconds gives 0.625, shown as 62%; the looping sound is stopped on the
				// final frame.
				while (playing)
				{
					currAnimTime += Time.deltaTime;

					if (animTime < currAnimTime)
					{
						currAnimTime = animTime;
						playing = false;

						SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(expSound);
					}

					move = (end - start) * (currAnimTime / animTime);

					_txtExpPercent.Text = (int)((start + move) * 100f) + "%";
					_progressExp.Value = start + move;

					yield return null;
				}

				// Every pass except the last ends a level, so it pops the level-up image and moves
				// the level text to the next level.
				if (i != loopCount - 1)
				{
					PlayLevelUpAnim();
					SetLevel(_prevLevel + i + 1);
				}
			}
		}
	}

	/// <summary>
	/// Scales the image from zero height to full over 0.2 seconds; it stays visible afterward.
	/// </summary>
	private void PlayLevelUpAnim()
	{
		_imgLevelUp.gameObject.SetActive(true);
		_imgLevelUp.transform.localScale = new Vector3(1f, 0f, 1f);
		Tweener tween = HOTween.To(_imgLevelUp.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)));
		_hotweenList.Add(tween);
	}

	private void SetLevel(int level)
	{
		_txtLevel.Text = LocalizationUtil.GetMent(920250011) + level;
	}

	/// <summary>
	/// Called only from PlayExpAnim, so the return button cannot be tapped before the exp
	/// animation's wait has run out.
	/// </summary>
	public void CompleteResultHotween()
	{
		_btnReturn.gameObject.SetActive(true);
	}

	#region Actions
	protected void OnClickReturn(ref POINTER_INFO ptr)
	{
		// Only taps act; other pointer events on the button are ignored.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			PlayUISound(UIConstants.UISound.button_basic);
			
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			OnClickClose();
		}
	}

	/// <summary>
	/// Shared by the return button and back input: after closing, it resets the hero's actor root,
	/// releases the object manager and ends the async PvP state.
	/// </summary>
	public void OnClickClose()
	{
		Close();
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.Reset();
		SingletonGameObjectBase<ObjectManager>.Instance.Release();
		SingletonGameObjectBase<AsyncPvpManager>.Instance.ChangeState(AsyncPvpStateType.End);
	}
	#endregion
}
