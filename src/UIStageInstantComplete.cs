/*
 * Shows the result popup after an instant stage completion: gold and exp gained, items received
 * and an animated exp bar. Create builds the container and calls Setup, which stores the exp
 * figures, picks the normal or paragon palette, shows the matching stage-event icon, adds one slot
 * per item to the scroll list and opens the popup. After that, Update drives a one-second bar
 * animation each frame through UpdateProgress, looping the score sound and raising the shown level
 * whenever the bar wraps. OK or the back key closes the popup; the once-more button spends an
 * instant-stage ticket for the same stage and then closes.
 */
using Holoville.HOTween;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIStageInstantComplete : UIContainerBase
{
    ////////////////////////////////////////////////////////////////////////////////
    // constant

    private const float ExpAnimTime = 1.0f;
    /// <summary>
    /// Channels are written as 0-255 values divided by 255 to give Unity's 0-1 range.
    /// </summary>
    private readonly static Color _normalExpColor = new Color(255.0f / 255.0f, 204.0f / 255.0f, 0);
    private readonly static Color _paragonExpColor = new Color(219.0f / 255.0f, 52.0f / 255.0f, 1);
    private readonly static Color _normalMentExpTextColor = new Color(255.0f / 255.0f, 251.0f / 255.0f, 146.0f / 255.0f);
    private readonly static Color _paragonMentExpTextColor = new Color(222.0f / 255.0f, 98.0f / 255.0f, 244.0f / 255.0f);
    private readonly static Color _normalGetExpTextColor = new Color(255.0f / 255.0f, 248.0f / 255.0f, 70.0f / 255.0f);
    private readonly static Color _paragonGetExpTextColor = new Color(222.0f / 255.0f, 98.0f / 255.0f, 244.0f / 255.0f);

    ////////////////////////////////////////////////////////////////////////////////
    // variable

    // sound
    private OBTARIX.Audio _scoreSound = null;

    // child component
    private BTButton _imgPopup = null;
    private UIText _txtTitle = null;
    private BTButton _imgGetItemFrame = null;
    private UIText _txtGetItem = null;
    private BTButton _imgGetItemBg = null;
    private UIScrollList _scrList = null;
    private BTButton _imgResultFrame = null;
    private UIText _txtResult = null;
    private BTButton _imgResultBg = null;
    private UIText _txtMentGold = null;
    private UIText _txtMentExp = null;
    private UIText _txtGetGold = null;
    private UIText _txtGetExp = null;
    private PackedSprite _imgGold = null;
    private PackedSprite _imgExp = null;
    private PackedSprite _imgExpBg = null;
    private UIProgressBar _progressExp = null;
    private PackedSprite _imgLevelUp = null;
    private UIText _txtExp = null;
    private UIText _txtLevel = null;
    private UIButton _btnOK = null;
    private UIButton _btnOnceMore = null;

    // 이벤트 이미지
    private SimpleSprite _imgExpUp = null;
    private SimpleSprite _imgGoldUp = null;
    private SimpleSprite _imgStaminaDecrease = null;

    // 직전 획득시 획득했던 이벤트 정보
    private StageEvent _stageEvent;

    /// <summary>
    /// Exp gained; zero makes Update end at once without any bar animation.
    /// </summary>
    private int _exp;
    private int _beforeLevel;

    // anim variable
    private float _currentAnimTime;
    private int _startExpPercent;
    /// <summary>
    /// Cumulative percent that can pass 100 when levels are gained, e.g. 80 before plus 50 added
    /// gives 130, meaning one level up with 30% shown.
    /// </summary>
    private int _currentExpPercent;
    private int _beforeExpPercent;
    private int _addExpPercent;
    /// <summary>
    /// Level shown in the label, starting at the before-level and raised by one each time the bar
    /// wraps.
    /// </summary>
    private int _currentLevel;
    private int _stageCode;

    // operation variable
    private bool _end = false;

    ////////////////////////////////////////////////////////////////////////////////
    // UIContainer implementation

    public static string GetDefaultName()
    {
        return "UIStageInstantComplete";
    }

    protected override void SetActivatedInputBack()
    {
        // The back key is enabled here and OnInputBack routes it to the same path as the OK
        // button.
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        OnClickOK();
    }

    protected override void CloseProccess()
    {
        base.CloseProccess();
        // The container is destroyed only after the base close process has run.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    ////////////////////////////////////////////////////////////////////////////////
    // define

    public static UIStageInstantComplete Create(
        LevelType levelType,
        List<ItemBase> items,
        List<bool> isLocks,
        int gold,
        int exp,
        int beforeLevel,
        int beforeExpPercnet,
        int addExpPercent,
        int stageCode
        )
    {
        // ui
        UIStageInstantComplete container = UIContainerBase.Create<UIStageInstantComplete>(GetDefaultName(), 4670, false);

        // setup
        container.Setup(levelType, items, isLocks, gold, exp, beforeLevel, beforeExpPercnet, addExpPercent, stageCode);

        // Setup has already opened the popup by the time the container is returned.
        return container;
    }

    ////////////////////////////////////////////////////////////////////////////////
    // behaviour

    protected override void SetChild()
    {
        // Each lookup below searches under a parent found earlier in this method, so the order of
        // these lines matters.
        base.SetChild();

        _imgPopup = UIContainerRoot.FindChildComponent<BTButton>(transform, "_imgPopup");
        _txtTitle = UIContainerRoot.FindChildComponent<UIText>(_imgPopup.transform, "_txtTitle");
        _imgGetItemFrame = UIContainerRoot.FindChildComponent<BTButton>(_imgPopup.transform, "_imgGetItemFrame");
        _txtGetItem = UIContainerRoot.FindChildComponent<UIText>(_imgGetItemFrame.transform, "_txtGetItem");
        _imgGetItemBg = UIContainerRoot.FindChildComponent<BTButton>(_imgGetItemFrame.transform, "_imgGetItemBg");
        _scrList = UIContainerRoot.FindChildComponent<UIScrollList>(_imgGetItemBg.transform, "_scrList");
        _imgResultFrame = UIContainerRoot.FindChildComponent<BTButton>(_imgPopup.transform, "_imgResultFrame");
        _txtResult = UIContainerRoot.FindChildComponent<UIText>(_imgResultFrame.transform, "_txtResult");
        _imgResultBg = UIContainerRoot.FindChildComponent<BTButton>(_imgResultFrame.transform, "_imgResultBg");
        _txtMentGold = UIContainerRoot.FindChildComponent<UIText>(_imgResultBg.transform, "_txtMentGold");
        _txtMentExp = UIContainerRoot.FindChildComponent<UIText>(_imgResultBg.transform, "_txtMentExp");
        _txtGetGold = UIContainerRoot.FindChildComponent<UIText>(_imgResultBg.transform, "_txtGetGold");
        _txtGetExp = UIContainerRoot.FindChildComponent<UIText>(_imgResultBg.transform, "_txtGetExp");

        _imgGold = UIContainerRoot.FindChildComponent<PackedSprite>(_imgResultBg.transform, "_imgGold");
        _imgExp = UIContainerRoot.FindChildComponent<PackedSprite>(_imgResultBg.transform, "_imgExp");

        _imgExpBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgResultBg.transform, "_imgExpBg");
        _progressExp = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgExpBg.transform, "_progressExp");
        _imgLevelUp = UIContainerRoot.FindChildComponent<PackedSprite>(_imgExpBg.transform, "_imgLevelUp");
        _txtExp = UIContainerRoot.FindChildComponent<UIText>(_imgExpBg.transform, "_txtExp");
        _txtLevel = UIContainerRoot.FindChildComponent<UIText>(_imgResultBg.transform, "_txtLevel");

        // Both buttons get tap handlers here, and the stamina event icon is later looked up under
        // _btnOnceMore.
        _btnOK = UIContainerRoot.AddInputDelegate<UIButton>(_imgPopup.transform, "_btnOK", OnClickOK);
        _btnOnceMore = UIContainerRoot.AddInputDelegate<UIButton>(_imgPopup.transform, "_btnOnceMore", OnClickOnceMore);

        // 이벤트 이미지
        _imgGoldUp = UIContainerRoot.FindChildComponent<SimpleSprite>(_txtGetGold.transform, "_imgGoldUpEvent");
        // Event icons sit under different parents and may be missing, which is why SetEventStage
        // null-checks each one.
        _imgExpUp = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgExpBg.transform, "_imgExpUpEvent");
        _imgStaminaDecrease = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnOnceMore.transform, "_imgStaminaEvent");
    }

    ////////////////////////////////////////////////////////////////////////////////
    // implementation

    public void Setup(LevelType levelType, List<ItemBase> items, List<bool> isLocks, int gold, int exp, int beforeLevel, int beforeExpPercent, int addExpPercent, int stageCode)
    {
        // ui sound
        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal);

        // These values are what Update and UpdateProgress animate from after the popup opens.
        _exp = exp;
        _beforeLevel = beforeLevel;
        _beforeExpPercent = beforeExpPercent;
        _addExpPercent = addExpPercent;
        _stageCode = stageCode;

        _txtGetExp.Text = exp.ToString();
        _txtGetGold.Text = gold.ToString();
        // The label starts at the level held before the reward, and UpdateProgress raises it as
        // the bar wraps.
        SetLevel(_beforeLevel);

        // Any level type other than NORAML, including unknown values, falls through to the paragon
        // icon frame and colors.
        switch (levelType)
        {
        case LevelType.NORAML:
            _imgExp.PlayAnim(0);
            _progressExp.SetColor(_normalExpColor);
            _txtMentExp.SetColor(_normalMentExpTextColor);
            _txtGetExp.SetColor(_normalGetExpTextColor);
            break;

        case LevelType.PARAGON:
        default:
            _imgExp.PlayAnim(1);
            _progressExp.SetColor(_paragonExpColor);
            _txtMentExp.SetColor(_paragonMentExpTextColor);
            _txtGetExp.SetColor(_paragonGetExpTextColor);
            break;
        }

        // 이벤트 스테이지 체크
        SetEventStage();

        // 획득아이템
        if (items != null)
        {
            // A count mismatch logs an error and shows no items at all, not even the matching
            // ones.
            if (items.Count != isLocks.Count)
            {
                Debug.LogError("items.Count != isLocks.Count");
            }
            else
            {
                for (int i = 0; i < items.Count; i++)
                {
                    // Each item creates its own slot root in the scroll list and fills the first
                    // empty slot of that root.
                    UIStageInstantCompleteItemSlotRoot container = UIStageInstantCompleteItemSlotRoot.Create(_scrList);
                    UIStageInstantCompleteItemSlotBase slot = container.GetEmptySlot();
                    slot.InsertSlot(items[i], isLocks[i]);
                }
            }
        }
        // Open is called last so the popup appears with all text, colors and items already set.
        Open();
    }

    private void Update()
    {
        // Once _end is set, nothing here runs again, so the animation plays at most once per
        // popup.
        if (_end)
        {
            return;
        }

        // With no exp there is nothing to animate, so the sound is stopped and the bar and label
        // are not updated.
        if (_exp == 0)
        {
            _end = true;
            StopScoreSound();
            return;
        }

        // After the full animation time, one final UpdateProgress call with t clamped to 1 makes
        // sure the bar lands on the exact target percent.
        if (ExpAnimTime <= _currentAnimTime)
        {
            _end = true;
            StopScoreSound();
            UpdateProgress();
            return;
        }

        // The score sound starts on the first animating frame and keeps its handle until
        // StopScoreSound releases it.
        if (CheckScoreSound() == false)
        {
            PlayScoreSound();
        }

        // Time is advanced before the progress update, so the first frame already shows some
        // movement.
        _currentAnimTime += Time.deltaTime;
        UpdateProgress();
    }

    private void UpdateProgress()
    {
        // Once the cumulative percent reaches the target, later calls change nothing.
        if (_currentExpPercent < (_beforeExpPercent + _addExpPercent))
        {
            // Fraction of the animation done, clamped to 1 because the final call can come after
            // ExpAnimTime has passed.
            float t = _currentAnimTime / ExpAnimTime;
            if (1.0f < t)
            {
                t = 1.0f;
            }

            // Example: before 80, added 50, t 0.5 gives 80 + 25 = 105.
            _currentExpPercent = _beforeExpPercent + (int)((float)_addExpPercent * t);

            // Only the part within the current level is shown, e.g. 105 % 100 = 5, so the bar
            // shows 5%.
            float percent = (float)(_currentExpPercent % 100);

            float lastValue = _progressExp.Value;
            _progressExp.Value = percent * 0.01f;
            float currentValue = _progressExp.Value;

            _txtExp.Text = ((int)percent).ToString() + "%";

            // A drop in bar value from the previous frame means the percent passed a multiple of
            // 100, e.g. 0.98 to 0.05, which counts as one level up.
            if (currentValue < lastValue)
            {// level up
                SetLevel(_currentLevel + 1);
                PlayLevelUpAnim();
            }
        }
    }

    private void SetLevel(int level)
    {
        _currentLevel = level;
        // The label is a localized prefix followed by the level number.
        _txtLevel.Text = LocalizationUtil.GetMent(920250011) + level.ToString();
    }

    private void PlayLevelUpAnim()
    {
        _imgLevelUp.gameObject.SetActive(true);
        // Y scale starts at 0 so the badge grows vertically to full size over 0.2 seconds.
        _imgLevelUp.transform.localScale = new Vector3(1.0f, 0, 1.0f);
        Tweener tweener = HOTween.To(_imgLevelUp.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)) );
        _hotweenList.Add(tweener);
    }

    private void SetEventStage()
    {
        // A null result means the stage has no event, and every event icon keeps its current
        // state.
        _stageEvent = SingletonGameObjectBase<StageManager>.Instance.GetStageEventInfo(_stageCode);

        if (_stageEvent != null)
        {
            // Only the icon matching the event type is shown; other event types show nothing.
            switch((StageEvent.StageEventType)_stageEvent.EventType)
            {
            case StageEvent.StageEventType.GoldUp:
                if(_imgGoldUp != null)
                {
                    _imgGoldUp.gameObject.SetActive(true);
                    ChangeSimpleSprite(_imgGoldUp, _stageEvent.GetEventIconPathKey());
                }
                break;

            case StageEvent.StageEventType.ExpUp:
                if(_imgExpUp != null)
                {
                    _imgExpUp.gameObject.SetActive(true);
                    ChangeSimpleSprite(_imgExpUp, _stageEvent.GetEventIconPathKey());
                }
                break; 

            case StageEvent.StageEventType.StaminaDecrease:
                if(_imgStaminaDecrease != null)
                {
                    _imgStaminaDecrease.gameObject.SetActive(true);
                    ChangeSimpleSprite(_imgStaminaDecrease, _stageEvent.GetEventIconPathKey());
                }
                break;
            }
        }
    }

    ////////////////////////////////////////////////////////////////////////////////
    // callback

    private void OnClickOK()
    {
        // Shared by the OK tap and the back key. The looping score sound is stopped before closing
        // so it does not keep playing after the popup is gone.
        UIContainerRoot.PlayClickAction(_btnOK.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
        StopScoreSound();
        Close();
    }

    protected void OnClickOK(ref POINTER_INFO ptr)
    {
        // Only a tap triggers the action; other pointer events on the button are ignored.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            OnClickOK();
        }
    }

    protected void OnClickOnceMore(ref POINTER_INFO ptr)
    {
        // Spends an instant-stage ticket for the same stage code, then closes this popup the same
        // way OK does.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // 즉시완료 입장권 사용
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._InstantStageTicket.Use(_stageCode, transform);

            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
            StopScoreSound();
            Close();
        }
    }

    ////////////////////////////////////////////////////////////////////////////////
    // sound

    public void PlayScoreSound()
    {
        // Stopping first keeps at most one score sound handle alive at a time.
        StopScoreSound();
        _scoreSound = UIContainerRoot.PlayUISound(UIConstants.UISound.effect_score, 1f, true);
    }

    public void StopScoreSound()
    {
        if (_scoreSound != null)
        {
            // The handle is cleared after stopping, so repeated calls do nothing.
            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_scoreSound);
            _scoreSound = null;
        }
    }

    private bool CheckScoreSound()
    {
        // This only checks whether a handle is held, not whether the audio is still audible.
        if (_scoreSound == null)
        {
            return false;
        }

        return true;
    }
}
