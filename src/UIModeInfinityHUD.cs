/*
 * Runs the infinity-mode HUD: gold and score counters, a round label, a time bar with an optional
 * skip gauge, a countdown digit and an option button that pauses the game. Create builds the
 * container and calls Setup with the ModeInfinityManager that supplies the round, the totals and
 * the time limit. Callers then set the limits with SetSkipAndLimitTime and push the remaining time
 * through InitTime or SetTime. RunEffect and the time effects tween the public counter fields by
 * name, and UpdateScore and UpdateGold redraw the labels as those tweens advance. The option popup
 * either returns to the village and reopens infinity mode there, or resumes play.
 */
using UnityEngine;
using System;
using System.Text;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;

public class UIModeInfinityHUD : UIContainerBase
{
    protected UnityEngine.Transform _upperRightContainer;
    protected SpriteText _txtGold;
    protected PackedSprite _imgGold;
    protected UIButton _btnOption;
    protected SpriteText _txtScore;
    protected PackedSprite _imgScore;

    protected UnityEngine.Transform _upperCenterContainer;
    protected PackedSprite _imgTimeBg;
    protected SpriteText _txtRound;
    protected UIProgressBar _barSkip;
    protected UIProgressBar _barTime;
    protected PackedSprite _imgSkip;
    protected PackedSprite _imgSecond1;

    /// <summary>
    /// _CurScore, _CurReward and _CurTime are tweened by name through HOTween Prop, so renaming
    /// them breaks RunEffect and the time effects.
    /// </summary>
    public int _CurScore = 0;
    public int _CurReward = 0;
    public int _CurTime = 0;

    private float _calDelay = 0f;

    public readonly Color _SkipGaugeColor = new Color(218.0f / 255.0f, 1.0f, 14.0f / 255.0f);
    public readonly Color _NormalGaugeColor = new Color(13.0f / 255.0f, 132.0f / 255.0f, 215.0f / 255.0f);
    /// <summary>
    /// Time-bar color that CountingToEndState applies in the last seconds; in this class only Setup
    /// sets the bar back to the normal color.
    /// </summary>
    public readonly Color _CountingGaugeColor = new Color(255.0f / 255.0f, 17.0f / 255.0f, 17.0f / 255.0f);

    protected int _limitTime = 0;
    protected int _skipTime = 0;
    protected bool _isSkipAble = false;
    /// <summary>
    /// False means the skip gauge is still shown; SetTime hides it once and then sets this true so
    /// it is not hidden again.
    /// </summary>
    protected bool _isNormalSet = false;
    public ModeInfoManager.ModeType _curMode;
    protected ModeInfinityManager _parent;

    protected bool _isShowPopup = false;
    private float _PrevTimeScale = 1f;

    public static string GetDefaultName()
    {
        return "UIModeInfinityHUD";
    }

    public static UIModeInfinityHUD Create(ModeInfinityManager parent, ModeInfoManager.ModeType curMode)
    {
        UIModeInfinityHUD retVal = UIContainerBase.Create<UIModeInfinityHUD> (GetDefaultName (), 351239, false, null);

        retVal.Setup(parent, curMode);

        return retVal;
    }
	
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

    public override void OnInputBack()
    {
        if (this._btnOption.gameObject.activeInHierarchy == true)
            OnClickOption();
    }

    protected override void SetChild()
    {
        base.SetChild ();

        _upperRightContainer = transform.FindChild("_upperRightContainer");
        _txtGold = UIContainerRoot.FindChildComponent<SpriteText>(_upperRightContainer, "_txtGold");
        _imgGold = UIContainerRoot.FindChildComponent<PackedSprite>(_txtGold.transform, "_imgGold");
        _btnOption = UIContainerRoot.AddInputDelegate<UIButton>(_upperRightContainer, "_btnOption", OnClickOption);
        _txtScore = UIContainerRoot.FindChildComponent<SpriteText>(_upperRightContainer, "_txtScore");
        _imgScore = UIContainerRoot.FindChildComponent<PackedSprite>(_txtScore.transform, "_imgScore");

        _upperCenterContainer = transform.FindChild("_upperCenterContainer");
        _imgTimeBg = UIContainerRoot.FindChildComponent<PackedSprite>(_upperCenterContainer, "_imgTimeBg");
        _txtRound = UIContainerRoot.FindChildComponent<SpriteText>(_imgTimeBg.transform, "_txtRound");
        _barSkip = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgTimeBg.transform, "_barSkip");
        _imgSkip = UIContainerRoot.FindChildComponent<PackedSprite>(_barSkip.transform, "_imgSkip");
        _barTime = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgTimeBg.transform, "_barTime");
        _imgSecond1 = UIContainerRoot.FindChildComponent<PackedSprite>(_imgTimeBg.transform, "_imgSecond1");
    }

    public void Setup(ModeInfinityManager parent, ModeInfoManager.ModeType curMode)
    {
        _isShowPopup = false;
        _parent = parent;
        UIContainerBase.SetAnchorPosition(_upperCenterContainer, UIConstants.Anchor.Upper_Center);
        UIContainerBase.SetAnchorPosition(_upperRightContainer, UIConstants.Anchor.Upper_Right);
        _curMode = curMode;
        //= 스킵 게이지 색상은 인터넷의 정보를 참고하시면 됩니다. RGB코드 그대로 입력하시면 됩니다.
        _barSkip.SetColor(_SkipGaugeColor);
        _barTime.SetColor(_NormalGaugeColor);
        
        // The labels are drawn from the counter fields, which start at 0, so a fresh HUD shows 0
        // score and 0 gold until RunEffect tweens them.
        UpdateGold();
        UpdateScore();
        SetRound();
    }

    public void SetSkipAndLimitTime(int skipTime, int limitTime)
    {
        _skipTime = skipTime;
        _limitTime = limitTime; //= 진행시간(Second.)

        if (_skipTime > 0) //= 스킵 게이지를 사용하는 상황.
        {
            _barSkip.gameObject.SetActive(true);
            // With a skip time the skip bar starts full and the time bar shows the skip share,
            // e.g. skipTime 10 and limitTime 60 give 10 / 60 ≈ 0.167.
            _barSkip.Value = 1f;
            _imgSkip.gameObject.SetActive(true);

            UpdateSkipImg();
            this._barTime.Value = Convert.ToSingle(skipTime) / Convert.ToSingle(limitTime);
            _isSkipAble = true;
            _isNormalSet = false;
        }
        else
        {
            _barTime.Value = 1f;
            _barSkip.gameObject.SetActive(false);
            _isSkipAble = false;
            _isNormalSet = true;
        }
    }

    public void InitTime(int time)
    {
        _CurTime = time;

        SetTime(_CurTime);
    }
	
	public void SetRound()
	{
		StringBuilder builder = new StringBuilder ();
		builder.Append (LocalizationUtil.GetMent (920234304));
		builder.Append (_parent.GetCurRound ());

        _txtRound.Text = builder.ToString();

        builder.Length = 0;
	}

    public void SetTime(float time)
    {
        // Negative times are ignored. With limit 60 and skip 10, time 30 puts 0.5 on the skip bar
        // and moves its marker; time 8 hides the skip bar once and sets the time bar to 8 / 60 ≈
        // 0.133.
        if (time >= 0)
        {
            CountingToEndState(time);

            //= Time The progressbar updates regardless of the skip.
            float value = time / Convert.ToSingle(_limitTime);
            
            if (_isSkipAble)
            {
                if(time >= this._skipTime)
                {
                    _barSkip.Value = value;
                    UpdateSkipImg();
                }
                else
                {
                    if(_isNormalSet == false)
                    {
                        _barSkip.gameObject.SetActive(false);
                        _isNormalSet = true;
                    }

                    _barTime.Value = value;
                }
            }
            else
            {
                _barTime.Value = value;
            }
        }
    }

	public void CountingToEndState(float time)
    {
        // The countdown shows only under 5 seconds and never while ModeInfinityManager is in its
        // Init state.
        if (time < 5 && (SingletonGameObjectBase<ModeInfinityManager>.Instance._CurStateType != ModeInfinityStateType.Init))
        {
            if (!_imgSecond1.isActiveAndEnabled)
                _imgSecond1.gameObject.SetActive(true);

            // Convert.ToInt32 rounds to nearest with ties to even, so 4.6 plays "5", 4.5 plays "4"
            // and 3.2 plays "3".
            _imgSecond1.PlayAnim((Convert.ToInt32(time) % 10).ToString());

            _barTime.SetColor(_CountingGaugeColor);
        }
        else
        {
            if (_imgSecond1.isActiveAndEnabled)
                _imgSecond1.gameObject.SetActive(false);
        }
    }

    public void UpdateSkipImg()
    {
        // The marker moves only while it is active in the hierarchy, so it stays put while the
        // skip bar is hidden.
        if (this._imgSkip != null && _imgSkip.transform.gameObject.activeInHierarchy)
            _imgSkip.transform.localPosition = CalculateProgressbarPosition();
    }

    public Vector3 CalculateProgressbarPosition()
    {
        //= Get the current position of a progressbar
        float halfWidth = _barSkip.width * 0.5f * _barSkip.transform.localScale.x;
        // All three components of this world position are then overwritten, so the result depends
        // only on the bar's width, x scale and value.
        Vector3 pos = _barSkip.transform.position;
        // Mathf.Lerp clamps the value to 0..1. With width 200 and scale 1, value 0 gives x -100,
        // 0.5 gives 0 and 1 gives 100, relative to the bar since the marker is its child.
        pos.x = Mathf.Lerp(-halfWidth, halfWidth, this._barSkip.Value);
        pos.y = 0.0f;
        pos.z = -20.0f;

        return pos;
    }

    public void RunEffect(bool isScore, bool isGold)
    {
        // Killing every tween on this HUD first stops earlier counter or time tweens from fighting
        // the new ones.
        HOTween.Kill(this);

        if (isScore == true)
        {
            // Score counts up over 0.2 s to the total plus this round's score truncated to int,
            // and the label is redrawn on every update.
            Tweener t = HOTween.To(
                this,
                0.2f,
                new TweenParms()
                .Prop("_CurScore", (_parent._TotalScore + (int)_parent._CurRoundScore))
                .OnUpdate( new TweenDelegate.TweenCallback(UpdateScore) ) );
            _hotweenList.Add(t);
        }
        if (isGold == true)
        {
            // Gold counts up over 0.1 s to the total plus this round's hero coins.
            Tweener t = HOTween.To(
                this,
                0.1f,
                new TweenParms()
                .Prop("_CurReward", this._parent._TotalRewardHeroCoin + _parent._CurRoundRewardHeroCoin)
                .OnUpdate( new TweenDelegate.TweenCallback(UpdateGold) ) );
            _hotweenList.Add(t);
        }
    }

    public void UpdateScore()
    {
        // N0 adds group separators for the current culture, e.g. 12345 becomes "12,345" in English
        // cultures.
        _txtScore.Text = _CurScore.ToString("N0");
        _txtScore.transform.localPosition = new Vector3(-100, -20, -10);
        // The icon sits left of the text by the text's width: text 80 wide puts the icon at x
        // -100.
        _imgScore.transform.localPosition = new Vector3(-20 - _txtScore.TotalWidth, -5, -10);
    }

    public void UpdateGold()
    {
        _txtGold.Text = this._CurReward.ToString("N0");
        _txtGold.transform.localPosition = new Vector3(-100, -63, -10);
        _imgGold.transform.localPosition = new Vector3(-20 - _txtGold.TotalWidth, -5, -10);
    }

    public void RunTimeUpEffect()
    {
        HOTween.Kill(this);
        // Only the score tween is restarted; then _CurTime rises to the table's time limit over
        // 0.1 s.
        RunEffect(true, false);

        Tweener t = HOTween.To(
            this,
            0.1f,
            new TweenParms()
            .Prop("_CurTime", _parent._TableInfo._TimeLimit)
            );
        _hotweenList.Add(t);
    }

    public void RunTimeDownEffect()
    {
        // Unlike RunTimeUpEffect, this does not kill earlier tweens first.
        Tweener t = HOTween.To(
        	this,
        	0.3f,
        	new TweenParms()
        	.Prop( "_CurTime", 0 )
        );

        _hotweenList.Add(t);
    }

    protected void OnClickOption(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickOption();
        }
    }

    protected void SetTimeScale(bool onoff)
    {
        if (onoff == true)
        {
            Time.timeScale = _PrevTimeScale;
            
            return;
        }

        // A 0 scale is never saved, so a pause while already paused keeps the last nonzero scale
        // for resume. Unlike the daily dungeon HUD, no manager is paused here.
        if (Time.timeScale > 0)
            _PrevTimeScale = Time.timeScale;

        Time.timeScale = 0;
    }

    public void OnClickOption(bool pauseState = false)
    {
        if (_isShowPopup == true)
            return;

        // With pauseState true, time stops but no popup opens, so nothing here restores it.
        SetTimeScale(false);

        if (!pauseState)
        {
            UIContainerRoot.PlayClickAction(_btnOption.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            _isShowPopup = true;
            // OK resumes time, releases ModeInfinityManager and registers the village-load action
            // before ChangeState, so the infinity entry UI opens once the village has loaded.
            UISystemPopUp.Show(new SystemPopupInfo(
            		okEvent: () => {_isShowPopup = false; SetTimeScale(true); SingletonGameObjectBase<ModeInfinityManager>.Instance.Release();
                                    SingletonGameObjectBase<SceneManager>.Instance.AddSceneLoadCompleteAction((SceneType sceneType) =>
                                    {
                                        if (sceneType == SceneType.MyVillage)
                                        {
                                            SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController.EnterInfinity();
                                        }
                                    });
                                    SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.MyVillage);
            											},
            cancelEvent: () => {_isShowPopup = false; SetTimeScale(true);},
            okTextCode: UISystemPopUp.ButtonTextCode.OK,
            cancelTextCode: UISystemPopUp.ButtonTextCode.Cancel,
            mentCode: 920867003
            ), false);
        }
    }
}
