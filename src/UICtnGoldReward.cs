/*
 * Shows a floating "+amount" label with a gold icon, anchored to a world position plus an offset,
 * and animates it through fade-in, wait and fade-out phases. Create names the container, then
 * Setup sizes the icon and text and places the label once. Update runs the current phase, and
 * LateUpdate projects the position again each frame. The phase methods share _state and their own
 * timers, and UpdatePosition moves the state to End once the text alpha reaches zero. Apart from
 * the phases, _lifeTime asks UIControlManager once to destroy the container by name after 3
 * seconds.
 */
using UnityEngine;

/// <summary>
/// 골드 획득시 표시.
/// </summary>
public class UICtnGoldReward : UIContainerBase
{
    private Vector3 _startPosition; //표시 시작 지점.
    /// <summary>
    /// Added to _startPosition before projection; during fade-out its y is raised by up to
    /// fadeOutDestLength more.
    /// </summary>
    private Vector3 _offSet;

    //UIObject
    private SpriteText _uiSpriteTextReward;
    private SimpleSprite _uiSimpleSpriteGoldIcon;
    /// <summary>
    /// Ensures the destroy request goes out once, since Update keeps running after it has been
    /// sent.
    /// </summary>
    private bool _isDestroy;

    /// <summary>
    /// Update dispatches on this; End matches no branch there, so the animation stops when
    /// UpdatePosition sets it.
    /// </summary>
    private UIConstants.RewardDirectionState _state = UIConstants.RewardDirectionState.FadeIn;

    //애니메이션 변수
    private float _lifeTime = 3.0f;             //생명 시간.

    /// <summary>
    /// True while the label scales up; cleared when fadeInTickTime reaches fadeInScaleUpTime, which
    /// switches fade-in to scaling down.
    /// </summary>
    private bool _isScaleUpDown = true;

    /// <summary>
    /// Fade-in grows the label from 0.8 to 1.3 over 0.06 s, then shrinks it back to 1.0 over 0.04
    /// s.
    /// </summary>
    private float fadeInScaleLow = 0.8f;
    private float fadeInScaleUpTime = 0.06f;
    private float fadeInScaleHigh = 1.3f;
    private float fadeInScaleDownTime = 0.04f;
    /// <summary>
    /// Left at its default 0, so the alpha during scale-up ramps from 0 to 1.
    /// </summary>
    private float startFadeInAlpha;
    private float fadeInTotalTime;
    private float fadeInTickTime;

    /// <summary>
    /// Counted down in place rather than reset, so the wait lasts 0.5 s for each instance.
    /// </summary>
    private float waitTotalTime = 0.5f;

    private float fadeOutTotalTime = 0.5f;
    private float fadeOutTickTime;
    /// <summary>
    /// Extra world-space rise in y, reached at the end of the 0.5 s fade-out.
    /// </summary>
    private float fadeOutDestLength = 0.01f;

    //---------------------------------------------------------------------------------------------

    protected override void SetChild()
    {
        _uiSpriteTextReward = FindChildComponent<SpriteText>(transform, "UISpriteTextReward");
        _uiSimpleSpriteGoldIcon = FindChildComponent<SimpleSprite>(transform, "UISimpleSpriteGoldIcon");
    }

    //---------------------------------------------------------------------------------------------

    public static UICtnGoldReward Create(Vector3 startPosition, Vector3 offSet, int amount, int nameNumber)
    {
        string name_ = "UICtnGoldReward_" + nameNumber.ToString();
        // nameNumber is appended so rewards shown at the same time get distinct container names.
        UICtnGoldReward go = Create<UICtnGoldReward>(name_, 351087, false, null);
        go.Setup(startPosition, offSet, amount);
        return go;
    }

    //---------------------------------------------------------------------------------------------

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    //---------------------------------------------------------------------------------------------

    public virtual void Setup(Vector3 startPosition, Vector3 offSet, int amount)
    {
        // 0.06 + 0.04 gives a 0.1 s fade-in. This must be set before Update runs the fade-in,
        // which compares against it.
        fadeInTotalTime = fadeInScaleUpTime + fadeInScaleDownTime;
        _startPosition = startPosition;
        _offSet = offSet;

        UIContainerRoot.SetSpriteTexture(_uiSimpleSpriteGoldIcon, 0);
        // Scales whatever size the texture gave to 60%, so calling Setup twice would shrink the
        // icon twice.
        _uiSimpleSpriteGoldIcon.SetSize(_uiSimpleSpriteGoldIcon.width * 0.6f, _uiSimpleSpriteGoldIcon.height * 0.6f);

        _uiSpriteTextReward.SetCharacterSize(40);
        _uiSpriteTextReward.Text = "+" + amount.ToString();

        //강제로 위치설정.
        UpdatePosition();
    }

    //---------------------------------------------------------------------------------------------

    protected virtual void Update()
    {
        // Lifetime counts down in every state, independent of the animation phases.
        _lifeTime -= Time.deltaTime;

        if (_isDestroy == false && _lifeTime <= 0.0f)
        {
            UIControlManager.Instance.DestroyUIContainer(_name);
            _isDestroy = true;
        }

        if (_state == UIConstants.RewardDirectionState.FadeIn)
        {
            UpdateFadeIn();
        }
        else if (_state == UIConstants.RewardDirectionState.Wait)
        {
            UpdateWait();
        }
        else if (_state == UIConstants.RewardDirectionState.FadeOut)
        {
            UpdateFadeOut();
        }
    }
    //---------------------------------------------------------------------------------------------
    private void UpdateFadeIn()
    {
        if (_isScaleUpDown)
        {
            // Checked before this frame's deltaTime is added, so each branch uses the time reached
            // by the previous frame.
            if (fadeInTickTime >= fadeInScaleUpTime)
            {
                transform.localScale = new Vector3(fadeInScaleHigh, fadeInScaleHigh, 1.0f);
                _uiSpriteTextReward.Color = new Color(_uiSpriteTextReward.Color.r, _uiSpriteTextReward.Color.g, _uiSpriteTextReward.Color.b, 1);
                _uiSimpleSpriteGoldIcon.Color = new Color(_uiSimpleSpriteGoldIcon.Color.r, _uiSimpleSpriteGoldIcon.Color.g, _uiSimpleSpriteGoldIcon.Color.b, 1);

                _isScaleUpDown = false;
            }
            else
            {
                // For example, a tick of 0.03 gives a scale of 0.8 + 0.5 × 0.5 = 1.05 and an alpha
                // of 0.5.
                float scale = Mathf.Clamp(fadeInScaleLow + ((fadeInScaleHigh - fadeInScaleLow) * (fadeInTickTime / fadeInScaleUpTime)), 0.0f, fadeInScaleHigh);
                transform.localScale = new Vector3(scale, scale, 1.0f);

                float af = Mathf.Clamp((1.0f - startFadeInAlpha) * (fadeInTickTime / fadeInScaleUpTime), 0.0f, 1);
                _uiSpriteTextReward.Color = new Color(_uiSpriteTextReward.Color.r, _uiSpriteTextReward.Color.g, _uiSpriteTextReward.Color.b, af);
                _uiSimpleSpriteGoldIcon.Color = new Color(_uiSimpleSpriteGoldIcon.Color.r, _uiSimpleSpriteGoldIcon.Color.g, _uiSimpleSpriteGoldIcon.Color.b, af);
            }
        }
        else
        {
            // For example, a tick of 0.08 gives 1.3 − 0.3 × (0.02 / 0.04) = 1.15. The clamp keeps
            // the scale within 1.0 to 1.3.
            float scale = Mathf.Clamp(fadeInScaleHigh + ((1.0f - fadeInScaleHigh) * ((fadeInTickTime - fadeInScaleUpTime) / fadeInScaleDownTime)), 1.0f, fadeInScaleHigh);
            transform.localScale = new Vector3(scale, scale, 1.0f);
        }

        fadeInTickTime = fadeInTickTime + Time.deltaTime;

        // Snaps the scale and alpha to their final values, so a large frame step that skips part
        // of the ramp still ends cleanly.
        if (fadeInTickTime >= fadeInTotalTime)
        {
            transform.localScale = Vector3.one;
            _uiSpriteTextReward.Color = new Color(_uiSpriteTextReward.Color.r, _uiSpriteTextReward.Color.g, _uiSpriteTextReward.Color.b, 1);
            _uiSimpleSpriteGoldIcon.Color = new Color(_uiSimpleSpriteGoldIcon.Color.r, _uiSimpleSpriteGoldIcon.Color.g, _uiSimpleSpriteGoldIcon.Color.b, 1);
            _state = UIConstants.RewardDirectionState.Wait;
        }
    }

    //---------------------------------------------------------------------------------------------

    private void UpdateWait()
    {
        waitTotalTime = waitTotalTime - Time.deltaTime;

        if (waitTotalTime < 0.0f)
        {
            _state = UIConstants.RewardDirectionState.FadeOut;
        }
    }
    //---------------------------------------------------------------------------------------------

    private void UpdateFadeOut()
    {
        fadeOutTickTime = fadeOutTickTime + Time.deltaTime;

        // Alpha falls linearly from 1 to 0 over 0.5 s; a tick of 0.25 gives 0.5.
        float alpha = Mathf.Clamp(1.0f - (1.0f * (fadeOutTickTime / fadeOutTotalTime)), 0.0f, 1);
        // The icon follows the text's alpha check, so both stop changing once the text is fully
        // transparent.
        if (_uiSpriteTextReward.Color.a > 0.0f)
        {
            _uiSpriteTextReward.Color = new Color(_uiSpriteTextReward.Color.r, _uiSpriteTextReward.Color.g, _uiSpriteTextReward.Color.b, alpha);
            _uiSimpleSpriteGoldIcon.Color = new Color(_uiSimpleSpriteGoldIcon.Color.r, _uiSimpleSpriteGoldIcon.Color.g, _uiSimpleSpriteGoldIcon.Color.b, alpha);
        }
    }

    //---------------------------------------------------------------------------------------------

    protected virtual void LateUpdate()
    {
        // Repositions after every Update, so the label tracks the projection of its world point
        // each frame.
        UpdatePosition();
    }

    //---------------------------------------------------------------------------------------------

    protected void UpdatePosition()
    {
        Vector3 Offset = _offSet;

        if (_state == UIConstants.RewardDirectionState.FadeOut)
        {
            // For example, a tick of 0.25 adds 0.01 × 0.5 = 0.005 to y.
            Offset.y = Offset.y + Mathf.Clamp(fadeOutDestLength * (fadeOutTickTime / fadeOutTotalTime), 0.0f, fadeOutDestLength);

            // The change to End happens here on the LateUpdate path, not in UpdateFadeOut.
            if (_uiSpriteTextReward.Color.a <= 0.0f)
            {
                _state = UIConstants.RewardDirectionState.End;
            }
        }

        // Converts the world point into the coordinates of this container's UI layer.
        Vector3 pos = UIControlManager.PositionToUICoordinate(_startPosition + Offset, _UIConainerInfo._UILayer);
        transform.position = pos;
    }

    //---------------------------------------------------------------------------------------------
}
