/*
 * Shows the boss relay result screen: one HOTween sequence counts up the score, total score,
 * monster kills, revealed reward pockets and reward experience, then a coroutine animates the
 * experience bar level by level. After that the return button appears, and if any pockets were
 * earned a reward screen opens first. Create builds the container and calls Setup, which reads the
 * child references bound in SetChild, so those must be set by then. Setup must mark pockets
 * openable before SetStartupActive hides them and before the tweens run, because UpdateReward
 * reveals only openable, hidden slots. Return closes the screen, runs the caller's callback and
 * switches to the village scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class UIModeResultBossRelay : UIContainerBase
{
    /// <summary>
    /// Used as the duration in seconds of each count-up tween in RunResultTween. The experience bar
    /// segments use their own animTime instead.
    /// </summary>
    private const float HotweenDelay = 1f;
    
    private UIButton _btnReturn;
    private SpriteText _txtReturn;
    private SpriteText _txtScoreValue;
    private SpriteText _txtTotalScoreValue;
    private SpriteText _txtMonsterValue;
    private SpriteText _txtScore;
    private SpriteText _txtTotalScore;
    private SpriteText _txtMonster;
    private SpriteText _txtReward;
    private Transform _rewardContainer;
    private UIPocketInfo[] _uiPockets;
    private int _openablePocket;
    /// <summary>
    /// Localized suffix set in SetText and appended after both score numbers on every tween update.
    /// </summary>
    private string _concatScore;
    private string _concatMonster;
    private OBTARIX.Audio _scoreSound;
    
    protected SpriteText _txtRewardExp;
    protected SpriteText _txtRewardExpValue;
    protected SpriteText _txtLevel;
    protected SpriteText _txtExpPercent;
    protected UIProgressBar _progressExp;
    protected PackedSprite _imgLevelUp;
    
    /// <summary>
    /// HOTween drives these fields through the name strings passed to Prop in RunResultTween, so
    /// renaming any of them also means updating those strings.
    /// </summary>
    public int _tweenScore;
    public int _tweenTotalScore;
    public int _tweenMonster;
    /// <summary>
    /// Counts from 0 up to the number of pocket slots; UpdateReward reveals every openable slot
    /// whose index is below it.
    /// </summary>
    public int _tweenReward;
    public int _RewardExp;

    private Action _protocolCallback;
    /// <summary>
    /// Pocket entries beyond the number of slots in the active container are never shown. A
    /// non-empty list makes OpenPocketTween open the reward screen.
    /// </summary>
    private List<BossRelayPocket> _pockets;
    
    /* Get Name */
    public static string GetDefaultName()
    {
        return ("UIModeResultBossRelay");
    }

    /* Override : By Hierarchy */
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }
    
    /* Override : Ok - Input BackButton(Android) */
    public override void OnInputBack()
    {
        // The return button is hidden until the result animation ends or the reward screen closes,
        // so back input is ignored until then.
        if (_btnReturn.gameObject.activeInHierarchy)
        {
            OnClickReturn();
        }
    }
    
    protected override void CloseProccess()
    {
        base.CloseProccess();
        // After the base close, the container is destroyed by name, so each result needs a fresh
        // Create.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }
    
    /* Create  */
    public static UIModeResultBossRelay Create(List<BossRelayPocket> pockets, Action protocolCallback)
    {
        UIModeResultBossRelay ui = Create<UIModeResultBossRelay>(GetDefaultName(), 351137, false);
        ui.Setup(pockets, protocolCallback);
        return (ui);
    }

    protected override void SetChild()
    {
        base.SetChild();

        Transform resultTrans = UIContainerRoot.FindChildComponent<Transform>(transform, "_btnBg");
        _btnReturn = UIContainerRoot.AddInputDelegate<UIButton>(resultTrans, "_btnReturn", OnClickReturn);
        _txtReturn = UIContainerRoot.FindChildComponent<SpriteText>(_btnReturn.transform, "_txtReturn");
        
        Transform plateInfo = resultTrans.transform.FindChild("_plateBg");
        _txtScore = UIContainerRoot.FindChildComponent<SpriteText>(plateInfo, "_curScore/_txtScore");
        _txtScoreValue = UIContainerRoot.FindChildComponent<SpriteText>(plateInfo, "_curScore/_txtScoreValue");
        _txtTotalScore = UIContainerRoot.FindChildComponent<SpriteText>(plateInfo, "_totalScore/_txtTotalScore");
        _txtTotalScoreValue = UIContainerRoot.FindChildComponent<SpriteText>(plateInfo, "_totalScore/_txtTotalScoreValue");
        _txtMonster = UIContainerRoot.FindChildComponent<SpriteText>(plateInfo, "_killMonster/_txtMonster");
        _txtMonsterValue = UIContainerRoot.FindChildComponent<SpriteText>(plateInfo, "_killMonster/_txtMonsterValue");
        _txtReward = UIContainerRoot.FindChildComponent<SpriteText>(plateInfo, "_reward/_txtReward");
        Transform juniorContainer = UIContainerRoot.FindChildComponent<Transform>(plateInfo, "_reward/_juniorPocketContainer");
        Transform veteranContainer = UIContainerRoot.FindChildComponent<Transform>(plateInfo, "_reward/_veteranPocketContainer");
        Transform masterContainer = UIContainerRoot.FindChildComponent<Transform>(plateInfo, "_reward/_masterPocketContainer");
        // The league decides which of the three pocket layouts is visible and used. Hero and Grand
        // share the veteran layout, Master has its own, and every other league falls back to
        // junior.
        switch (SingletonGameObjectBase<ModeBossRelayManager>.Instance._League)
        {
            case LeagueType.Master:
                juniorContainer.gameObject.SetActive(false);
                veteranContainer.gameObject.SetActive(false);
                masterContainer.gameObject.SetActive(true);
                _rewardContainer = masterContainer;
                break;
            case LeagueType.Hero:
            case LeagueType.Grand:
                juniorContainer.gameObject.SetActive(false);
                veteranContainer.gameObject.SetActive(true);
                masterContainer.gameObject.SetActive(false);
                _rewardContainer = veteranContainer;
                break;
            default:
                juniorContainer.gameObject.SetActive(true);
                veteranContainer.gameObject.SetActive(false);
                masterContainer.gameObject.SetActive(false);
                _rewardContainer = juniorContainer;
                break;
        }

        // There is one slot per child of the chosen container. Children are looked up as
        // _imgPocket0, _imgPocket1 and so on, so three children need _imgPocket0 to _imgPocket2 to
        // exist.
        int count = _rewardContainer.childCount;
        _uiPockets = new UIPocketInfo[count];
        var combineSb = new System.Text.StringBuilder();
        combineSb.Append("_imgPocket");
        int originLength = combineSb.Length;
        for (int i = 0; i < count; i++)
        {
            combineSb.Append(i);
            PackedSprite img = UIContainerRoot.FindChildComponent<PackedSprite>(_rewardContainer, combineSb.ToString());
            PackedSprite level = UIContainerRoot.FindChildComponent<PackedSprite>(img.transform, "_imgPocketLevel");
            _uiPockets[i] = new UIPocketInfo()
            {
                _ImgPocket = img,
                _ImgLevel = level,
            };
            // Trims the builder back to the prefix so each index replaces the previous one;
            // without this the second lookup would be "_imgPocket01".
            combineSb.Length = originLength;
        }
        
        _txtRewardExp = UIContainerRoot.FindChildComponent<SpriteText>(plateInfo.transform, "_rewardExp/_txtRewardExp");
        _txtRewardExpValue = UIContainerRoot.FindChildComponent<SpriteText>(plateInfo.transform, "_rewardExp/_txtRewardExpValue");
        _txtLevel = UIContainerRoot.FindChildComponent<SpriteText>(plateInfo.transform, "_applyLevel/_txtLevel");
        _progressExp = UIContainerRoot.FindChildComponent<UIProgressBar>(plateInfo.transform, "_applyLevel/_imgExpBg/_progressExp");
        _txtExpPercent = UIContainerRoot.FindChildComponent<SpriteText>(_progressExp.transform, "_txtExpPercent");
        _imgLevelUp = UIContainerRoot.FindChildComponent<PackedSprite>(_progressExp.transform, "_imgLevelUp");
    }
    
    public void Setup(List<BossRelayPocket> pockets, Action protocolCallback)
    {
        _pockets = pockets;
        _protocolCallback = protocolCallback;
        // Level label is the localized prefix followed by the hero's current level, taken from
        // _Levels[0].
        _txtLevel.Text = LocalizationUtil.GetMent(920250011) + SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
        SetProgressExp();
        SetText();
        SetPocketInfo();
        SetStartupActive();
        RunResultTween();
        Open();

        // Only the Complete end type switches the background music; other endings keep whatever is
        // playing.
        if (SingletonGameObjectBase<ModeBossRelayManager>.Instance._EndType == ModeBossRelayManager.EndType.Complete)
        {
            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(
                454112, 
                4f, 
                false);
        }
    }

    private void SetProgressExp()
    {
        // 최대 레벨 -> 최대값
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._MaxLevel == SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value)
        {
            _progressExp.Value = 1;
            _txtExpPercent.Text = LocalizationUtil.GetMent(920201002);
        }
        // 최대 레벨이 아니면 차근차근
        else
        {
            // The bar starts from the pre-battle state (_StartLevel, _StartExp) so the coroutine
            // can animate from there. For example, if the accumulated exp is 1000 for the previous
            // level and 1500 for the start level, and start exp is 1200, the span is 500 and
            // progress is 200, giving 0.4 and "40%".
            var totalNeedExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero.GetAccumulateExp(SingletonGameObjectBase<ModeBossRelayManager>.Instance._StartLevel, LevelType.Normal);
            var totalMinusPrevExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero.GetAccumulateExp(SingletonGameObjectBase<ModeBossRelayManager>.Instance._StartLevel - 1, LevelType.Normal);
            var originExp = totalNeedExp - SingletonGameObjectBase<CharacterManager>.Instance._Hero.GetAccumulateExp(SingletonGameObjectBase<ModeBossRelayManager>.Instance._StartLevel - 1, LevelType.Normal);
            var currentExp = SingletonGameObjectBase<ModeBossRelayManager>.Instance._StartExp - totalMinusPrevExp;
            var percent = (float) currentExp / (float) originExp;
            // Truncates, so 0.399 shows as 39%.
            var intPercent = (int) (percent * 100);
            _progressExp.Value = percent;
            _txtExpPercent.Text = intPercent + "%";
        }
    }

    private void SetText()
    {
        _txtScore.Text = LocalizationUtil.GetMent(920235501);
        _txtTotalScore.Text = LocalizationUtil.GetMent(920235502);
        _concatScore = LocalizationUtil.GetMent(920235503);
        _txtMonster.Text = LocalizationUtil.GetMent(920235504);
        _concatMonster = LocalizationUtil.GetMent(920235505);
        _txtReward.Text = LocalizationUtil.GetMent(920235506);
        _txtReturn.Text = LocalizationUtil.GetMent(920235507);
        _txtRewardExp.Text = LocalizationUtil.GetMent(920233511);
    }
    
    private void SetPocketInfo()
    {
        for (int i = 0; i < _uiPockets.Length; i++)
        {
            // Slots with no matching pocket keep _IsOpenable false and so are never revealed.
            if (i < _pockets.Count)
            {
                // A level of zero or less shows frame 0 with no level badge. Otherwise the frames
                // are zero-based: Level 2 with Index 3 plays pocket frame 1 and badge frame 2.
                if (_pockets[i]._Level <= 0)
                {
                    _uiPockets[i]._ImgPocket.PlayAnim(0);
                    _uiPockets[i]._ImgLevel.gameObject.SetActive(false);
                }
                else
                {
                    _uiPockets[i]._ImgPocket.PlayAnim(_pockets[i]._Level - 1);
                    _uiPockets[i]._ImgLevel.PlayAnim(_pockets[i]._Index - 1);
                }

                _uiPockets[i]._IsOpenable = true;
            }
        }
    }

    private void SetStartupActive()
    {
        // Every slot and the return button start hidden; UpdateReward shows the slots and
        // CompleteResultHotween or the reward screen callback shows the button.
        for (int i = 0; i < _uiPockets.Length; i++)
        {
            _uiPockets[i]._ImgPocket.gameObject.SetActive(false);
        }
        _btnReturn.gameObject.SetActive(false);
    }
    
    private void RunResultTween()
    {
        BossRelayResult result = SingletonGameObjectBase<ModeBossRelayManager>.Instance._BossRelayResult;
        int score = result._Score;
        int totalScore = result._TotalScore;
        int killMonster = result._MonsterKillCount;
        int rewardExp = result._RewardExp;

        // The sequence runs score, 0.3 s pause, total score, 0.3 s, monsters, 0.1 s, reward slots,
        // 0.3 s, reward exp, 0.3 s. Each tween is also stored in _hotweenList.
        Sequence s = new Sequence();
        var tween = HOTween.To(this, HotweenDelay, 
            new TweenParms().Prop("_tweenScore", score)
                .OnUpdate(UpdateScore)
                .OnComplete(StopScoreSound)
                .OnStart(PlayScoreSound));
        s.Append(tween);
        s.AppendInterval(0.3f);
        _hotweenList.Add(tween);

        tween = HOTween.To(this, HotweenDelay, 
            new TweenParms().Prop("_tweenTotalScore", totalScore)
                .OnUpdate(UpdateTotalScore)
                .OnComplete(StopScoreSound)
                .OnStart(PlayScoreSound));
        s.Append(tween);
        s.AppendInterval(0.3f);
        _hotweenList.Add(tween);
        
        tween = HOTween.To(this, HotweenDelay, 
            new TweenParms().Prop("_tweenMonster", killMonster)
                .OnUpdate(UpdateMonster)
                .OnComplete(StopScoreSound)
                .OnStart(PlayScoreSound));
        s.Append(tween);
        s.AppendInterval(0.1f);
        _hotweenList.Add(tween);

        // The reward tween has no start or complete callbacks, so no score sound plays while the
        // slots appear.
        tween = HOTween.To(this, HotweenDelay,
            new TweenParms().Prop("_tweenReward", _uiPockets.Length)
                .OnUpdate(UpdateReward));
        s.Append(tween);
        s.AppendInterval(0.3f);
        _hotweenList.Add(tween);
        
        tween = HOTween.To(this, HotweenDelay, 
            new TweenParms().Prop("_RewardExp", rewardExp)
                .OnUpdate(UpdateRewardExp)
                .OnComplete(StopScoreSound)
                .OnStart(PlayScoreSound));
        s.Append(tween);
        s.AppendInterval(0.3f);
        _hotweenList.Add(tween);
        
        s.Play();

        // The coroutine polls every frame and starts the exp bar only once the sequence reports
        // isPaused.
        StartCoroutine(UpdateProgressExpAnim(s, rewardExp, 0.8f));
    }

    public void PlayScoreSound()
    {
        // Stopping the previous loop first leaves at most one looping score sound held in
        // _scoreSound.
        StopScoreSound();

        _scoreSound = UIContainerRoot.PlayUISound(UIConstants.UISound.effect_score, 1f, true);
    }

    public void StopScoreSound()
    {
        if (_scoreSound != null)
        {
            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_scoreSound);
            _scoreSound = null;
        }
    }

    /// <summary>
    /// Called on every update of the score tween. N0 adds group separators with no decimals, so
    /// 12345 becomes "12,345" (culture dependent) followed by a space and the suffix.
    /// </summary>
    public void UpdateScore()
    {
        var sb = new System.Text.StringBuilder();
        sb.Append(_tweenScore.ToString("N0"));
        sb.Append(" ");
        sb.Append(_concatScore);
        _txtScoreValue.Text = sb.ToString();
        sb.Length = 0;
    }

    public void UpdateTotalScore()
    {
        var sb = new System.Text.StringBuilder();
        sb.Append(_tweenTotalScore.ToString("N0"));
        sb.Append(" ");
        sb.Append(_concatScore);
        _txtTotalScoreValue.Text = sb.ToString();
        sb.Length = 0;
    }

    public void UpdateMonster()
    {
        var sb = new System.Text.StringBuilder();
        sb.Append(_tweenMonster.ToString("N0"));
        sb.Append(" ");
        sb.Append(_concatMonster);
        _txtMonsterValue.Text = sb.ToString();
        sb.Length = 0;
    }

    public void UpdateReward()
    {
        // The activeInHierarchy check keeps the click action from replaying on later updates. With
        // 4 slots and 2 pockets, _tweenReward reaching 4 still reveals only slots 0 and 1.
        for (int i = 0; i < _tweenReward; i++)
        {
            if (_uiPockets[i]._IsOpenable && 
                _uiPockets[i]._ImgPocket.gameObject.activeInHierarchy == false)
            {
                _uiPockets[i]._ImgPocket.gameObject.SetActive(true);
                UIContainerRoot.PlayClickAction(_uiPockets[i]._ImgPocket.transform);
            }
        }
    }

    public void UpdateRewardExp()
    {
        // Shows the reward exp number alone, without a suffix.
        _txtRewardExpValue.Text = _RewardExp.ToString("N0");
    }

    public IEnumerator UpdateProgressExpAnim(Sequence sequence, int totalExp, float animTime)
    {
        while(true)
        {
            if (sequence.isPaused)
            {
                // One bar segment for each level from the start level to the current one. Starting
                // at 5 and ending at 7 gives 3 segments: finish level 5, fill level 6, then fill
                // level 7 up to the current fraction.
                var loopCount = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel - SingletonGameObjectBase<ModeBossRelayManager>.Instance._StartLevel + 1;
                for (int i = 0; i < loopCount; i++)
                {
                    // A segment at the maximum level pins the bar full with the localized text
                    // instead of animating.
                    if (SingletonGameObjectBase<ModeBossRelayManager>.Instance._StartLevel + i == SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._MaxLevel)
                    {
                        _progressExp.Value = 1;
                        _txtExpPercent.Text = LocalizationUtil.GetMent(920201002);
                    }
                    else
                    {
                        // The first segment continues from the value SetProgressExp set; later
                        // segments start empty.
                        float start = i == 0 ? _progressExp.Value : 0f;
                        float end = 1f;
                        // Only the last segment stops short of full, at current exp divided by the
                        // exp needed for the current level.
                        if (i == loopCount - 1)
                        {
                            var currentExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentExp;
                            // Negative current exp is clamped so the bar never animates below
                            // empty.
                            if (currentExp < 0)
                            {
                                currentExp = 0;
                            }
                            var needExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentNeedExp;
                            end = (float) currentExp / (float) needExp;
                        }
                        var move = end - start;

                        float currAnimTime = 0;
                        bool playing = true;
                        var expSound = UIContainerRoot.PlayUISound(UIConstants.UISound.effect_score, 1f, true);
                        while (playing)
                        {
                            currAnimTime += UnityEngine.Time.deltaTime;

                            // Elapsed time is clamped to animTime, so the last frame lands exactly
                            // on end and stops this segment's own looping sound.
                            if (animTime < currAnimTime)
                            {
                                currAnimTime = animTime;
                                playing = false;
                                SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(expSound);
                            }
                            move = (end - start) * (currAnimTime / animTime);
                            _txtExpPercent.Text = (int) ((start + move) * 100) + "%";
                            _progressExp.Value = start + move;
                            yield return null;
                        }

                        // Every segment except the last is a level crossed, so it plays the
                        // level-up image and advances the label by one.
                        if (i != loopCount - 1)
                        {
                            PlayLevelUpAnim();
                            SetLevel(SingletonGameObjectBase<ModeBossRelayManager>.Instance._StartLevel + i + 1);
                        }
                    }
                }
                
                // After all segments: stop any score sound, show the return button, then open the
                // reward screen if there are pockets.
                CompleteResultHotween();
                OpenPocketTween();
                
                yield break;
            }
            
            yield return null;
        }
    }

    private void PlayLevelUpAnim()
    {
        _imgLevelUp.gameObject.SetActive(true);
        // The level-up image grows vertically from zero to full height over 0.2 seconds.
        _imgLevelUp.transform.localScale = new UnityEngine.Vector3(1, 0, 1);
        Tweener tween = HOTween.To(_imgLevelUp.transform, 0.2f, 
            new TweenParms().Prop("localScale", new UnityEngine.Vector3(1,1,1)));
        _hotweenList.Add(tween);
    }
    
    private void SetLevel(int level)
    {
        _txtLevel.Text = LocalizationUtil.GetMent(920250011) + level;
    }

    public void OpenPocketTween()
    {
        if (0 < _pockets.Count)
        {
            // The result screen hides while the reward screen is open; the reward screen's
            // callback shows it again along with the return button. With no pockets nothing
            // happens here, since CompleteResultHotween has already shown the button.
            gameObject.SetActive(false);
            UIModeRewardBossRelay.Create(_pockets, delegate
                {
                    gameObject.SetActive(true);
                    _btnReturn.gameObject.SetActive(true);
                }
                );
        }
    }

    public void CompleteResultHotween()
    {
        StopScoreSound();
        _btnReturn.gameObject.SetActive(true);
    }

    private void OnClickReturn(ref POINTER_INFO ptr)
    {
        // Only taps act; other pointers are detargeted before the shared return handler runs.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickReturn();
        }
    }

    private void OnClickReturn()
    {
        UIContainerRoot.PlayClickAction(_btnReturn.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
        
        // Close destroys this container, then the caller's callback runs, then the scene changes
        // to the village.
        Close();
        _protocolCallback?.Invoke();
        
        SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.MyVillage);
    }

    /// <summary>
    /// Being a struct, fields are set through the array element, as with _uiPockets[i]._IsOpenable;
    /// changing a local copy would leave the array unchanged.
    /// </summary>
    private struct UIPocketInfo
    {
        public PackedSprite _ImgPocket;
        public PackedSprite _ImgLevel;
        public bool _IsOpenable;
    }
}
