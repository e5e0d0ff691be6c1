/*
 * Drives a timed color tween on materials that expose _Color. The materials come either from a
 * GameObject's renderers or from a given list, and each one's starting color is recorded. A Fade
 * call loads the durations, target color and channel mask and sets the phase. The owner must then
 * call ManualUpdate every frame, which steps FadeIn, Keep and FadeOut in that order, each timed by
 * Time.deltaTime. When FadeOut ends, colors can return to the recorded originals, the completion
 * callback runs and all fade state is cleared for reuse. Stop restores and clears at once without
 * the callback.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

// Renderer 들의 material 컬러 페이드 및 리셋 복귀
public class ColorFader
{
    /// <summary>
    /// Whether finishing FadeOut writes the recorded colors back; ClearValues leaves it untouched,
    /// so each accepted Fade call sets it again.
    /// </summary>
    protected bool _isReturn = false;

    // 페이드..
    protected FadeState _state = FadeState.None;
    protected FadeColor _fadeColor = FadeColor.None;
    /// <summary>
    /// Null while idle; the phase methods read .Value, so they can only run after a Fade call has
    /// set it.
    /// </summary>
    protected Nullable<Color> _targetColor = null;
    protected float _elapsedTime = 0;
    protected float _fadeInTime = 0;
    protected float _keepTime = 0;
    protected float _fadeOutTime = 0;

    protected Action _completeAction = null;

    protected List<Material> _materials = new List<Material>();
    /// <summary>
    /// Colors the materials had when captured; SetColor blends from these, not from the current
    /// color, so a fade started mid-way begins from the originals.
    /// </summary>
    protected Dictionary<int, Color> _oriColors = new Dictionary<int, Color>();

    /// <summary>
    /// Priority lock, where -1 means no fade holds the fader. The first Fade stores its level, and
    /// later calls with a higher level are dropped until ClearValues sets this back to -1.
    /// </summary>
    protected int _currentOrderLevel = -1;

    public ColorFader(GameObject Obj)
    {
        ClearValues();

        // The true argument includes inactive children, so hidden parts are captured too.
        Renderer[] rendererList = Obj.GetComponentsInChildren<Renderer>(true);
        if (rendererList != null)
        {
            for (int i = 0; i < rendererList.Length; i++)
            {
                if (rendererList[i].materials != null)
                {
                    for (int j = 0; j < rendererList[i].materials.Length; j++)
                    {
                        // Materials without a _Color property are skipped, so they are never
                        // tinted or restored.
                        if (rendererList[i].materials[j].HasProperty("_Color"))
                        {
                            _materials.Add(rendererList[i].materials[j]);
                            _oriColors.Add(rendererList[i].materials[j].GetInstanceID(), rendererList[i].materials[j].GetColor("_Color"));
                        }
                    }
                }
                else if (rendererList[i].material != null)
                {
                    if (rendererList[i].material.HasProperty("_Color"))
                    {
                        _materials.Add(rendererList[i].material);
                        _oriColors.Add(rendererList[i].material.GetInstanceID(), rendererList[i].material.GetColor("_Color"));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same capture as the GameObject constructor, but over a caller-given list; only the materials
    /// that have _Color are kept.
    /// </summary>
    public ColorFader(List<Material> materials)
    {
        ClearValues();

        for (int i = 0; i < materials.Count; i++)
        {
            if (materials[i].HasProperty("_Color"))
            {
                _materials.Add(materials[i]);
                _oriColors.Add(materials[i].GetInstanceID(), materials[i].GetColor("_Color"));
            }
        }
    }

    /// <summary>
    /// True from an accepted Fade call until FadeOut finishes or Stop runs; ManualUpdate does
    /// nothing while it is false.
    /// </summary>
    public bool _IsFading { get; protected set; }

    // 값 초기화 (다음에 또 사용하기 위해서)
    protected void ClearValues()
    {
        // _materials, _oriColors and _isReturn survive this reset, so the same fader can fade
        // again.
        _IsFading = false;
        _state = FadeState.None;
        _fadeColor = FadeColor.None;
        _targetColor = null;
        _elapsedTime = 0;
        _fadeInTime = 0;
        _keepTime = 0;
        _fadeOutTime = 0;
        _currentOrderLevel = -1;

        _completeAction = null;
    }

    // tWeapon 변경되면 값을 재세팅해주자.
    public void ChangeOriginalColor(Color color)
    {
        // Replaces every material's recorded original with one color and applies it now, so later
        // fades start from this color and restores return to it.
        for (int i = 0; i < _materials.Count; i++)
        {
            _oriColors[_materials[i].GetHashCode()] = color;
            _materials[i].color = _oriColors[_materials[i].GetHashCode()];
        }
    }

    // totalTime Fade
    public void Fade(float totalTime, Color targetColor, int orderLevel, FadeColor fadeColor = FadeColor.R | FadeColor.G | FadeColor.B, FadeState targetState = FadeState.FadeOut, bool isReturn = true)
    {
        // With no captured materials the call does nothing. Only the chosen phase gets totalTime
        // and the others get zero. Example: Fade(1, red, 0) with the default FadeOut state tweens
        // from red back to the original over 1 s.
        if (_materials.Count > 0)
        {
            // A call at the same or a lower level replaces the running fade, but the stored level
            // keeps the first caller's value.
            if (_currentOrderLevel == -1)
                _currentOrderLevel = orderLevel;
            else if (_currentOrderLevel < orderLevel)
                return;

            _IsFading = true;
            _isReturn = isReturn;

            _state = targetState;
            _fadeColor = fadeColor;
            _elapsedTime = 0;

            switch (_state)
            {
                case FadeState.FadeIn:
                    _fadeInTime = totalTime;
                    _keepTime = 0;
                    _fadeOutTime = 0;
                    break;
                // Keep changes no color, so a fade started here leaves the materials as they are
                // until FadeOut begins, and then they jump toward the target.
                case FadeState.Keep:
                    _fadeInTime = 0;
                    _keepTime = totalTime;
                    _fadeOutTime = 0;
                    break;
                case FadeState.FadeOut:
                    _fadeInTime = 0;
                    _keepTime = 0;
                    _fadeOutTime = totalTime;
                    break;
            }

            _targetColor = targetColor;
        }
        else
        {
        }
    }

    // fadeInTime keepTime fadeOutTime Fade
    public void Fade(float fadeInTime, float keepTime, float fadeOutTime, Color targetColor, int orderLevel = 0, FadeColor fadeColor = FadeColor.R | FadeColor.G | FadeColor.B, bool isReturn = true)
    {
        if (_materials.Count > 0)
        {
            // Same priority rule as the single-phase Fade; orderLevel defaults to 0 here.
            if (_currentOrderLevel == -1)
                _currentOrderLevel = orderLevel;
            else if (_currentOrderLevel < orderLevel)
                return;

            _IsFading = true;
            _isReturn = isReturn;

            // Runs all three phases: original to target over fadeInTime, a hold for keepTime, then
            // target back toward original over fadeOutTime. Example: (0.2, 1, 0.5) takes about 1.7
            // s.
            _state = FadeState.FadeIn;
            _fadeColor = fadeColor;
            _elapsedTime = 0;
            _fadeInTime = fadeInTime;
            _keepTime = keepTime;
            _fadeOutTime = fadeOutTime;

            _targetColor = targetColor;
        }
        else
        {
        }
    }

    // Update
    public void ManualUpdate()
    {
        // ColorFader is not a MonoBehaviour, so nothing advances unless the owner calls this once
        // per frame.
        if (_IsFading)
        {
            switch (_state)
            {
                case FadeState.FadeIn:
                    FadeIn();
                    break;
                case FadeState.Keep:
                    Keep();
                    break;
                case FadeState.FadeOut:
                    FadeOut();
                    break;
            }
        }
    }

    // Fade 완료 콜백 등록
    public void SetCompleteAction(Action completeAction)
    {
        // Only one callback is held; a new one replaces the old, and ClearValues drops it after it
        // fires or on Stop.
        _completeAction = completeAction;
    }

    // 동적으로 시간 설정
    public void SetTime(float time, FadeState targetState = FadeState.Keep, bool reset = true)
    {
        // Changes a phase's duration without changing the current phase; with reset the running
        // phase restarts its clock. For example, SetTime(3) while in Keep holds for 3 s from now.
        if (reset)
            _elapsedTime = 0;

        switch (targetState)
        {
            case FadeState.FadeIn:
                _fadeInTime = time;
                break;
            case FadeState.Keep:
                _keepTime = time;
                break;
            case FadeState.FadeOut:
                _fadeOutTime = time;
                break;
        }
    }

    // Fade In
    protected void FadeIn()
    {
        _elapsedTime += Time.deltaTime;
        // The strict comparison ends the phase on the first frame whose total passes fadeInTime.
        // The exact target is then written, and any time past the limit is dropped because
        // _elapsedTime restarts at 0.
        if (_elapsedTime > _fadeInTime)
        {
            _state = FadeState.Keep;
            _elapsedTime = 0;
            for (int i = 0; i < _materials.Count; i++)
            {
                _materials[i].color = _targetColor.Value;
            }
        }
        else
        {
            SetColor(_elapsedTime / _fadeInTime);
        }
    }

    // Keep
    protected void Keep()
    {
        // Only the timer moves here; the materials hold whatever colors they already have.
        _elapsedTime += Time.deltaTime;
        if (_elapsedTime > _keepTime)
        {
            _state = FadeState.FadeOut;
            _elapsedTime = 0;
        }
    }

    // Fade Out
    protected void FadeOut()
    {
        _elapsedTime += Time.deltaTime;
        if (_elapsedTime > _fadeOutTime)
        {
            // The restore happens before the callback, so the callback sees the original colors.
            if (_isReturn)
            {
                for(int i=0; i<_materials.Count;i++)
                {
                    _materials[i].color = _oriColors[_materials[i].GetHashCode()];
                }
            }

            // The callback runs before ClearValues, so a Fade or callback set from inside it is
            // wiped by the reset that follows.
            if (_completeAction != null)
                _completeAction();      // Fade 완료

            ClearValues();
        }
        else
        {
            // The ratio runs from 1 down to 0, so colors move from the target back toward the
            // originals. Example: halfway through, ratio 0.5 with original 0.2 and target 1.0
            // gives a red of 0.6.
            SetColor(1 - (_elapsedTime / _fadeOutTime));
        }
    }

    // Fade 컬러 설정 [0 , 1]
    protected void SetColor(float ratio)
    {
        // Each enabled channel is the blend original + (target - original) * ratio, and disabled
        // channels keep the original. Example: original r 1.0, target r 0.0 and ratio 0.25 give
        // 0.75.
        for (int i = 0; i < _materials.Count; i++)
        {
            float r, g, b, a;

            if ((_fadeColor & FadeColor.R) != 0)
                r = _oriColors[_materials[i].GetHashCode()].r + (_targetColor.Value.r - _oriColors[_materials[i].GetHashCode()].r) * ratio;
            else
                r = _oriColors[_materials[i].GetHashCode()].r;
            if ((_fadeColor & FadeColor.G) != 0)
                g = _oriColors[_materials[i].GetHashCode()].g + (_targetColor.Value.g - _oriColors[_materials[i].GetHashCode()].g) * ratio;
            else
                g = _oriColors[_materials[i].GetHashCode()].g;
            if ((_fadeColor & FadeColor.B) != 0)
                b = _oriColors[_materials[i].GetHashCode()].b + (_targetColor.Value.b - _oriColors[_materials[i].GetHashCode()].b) * ratio;
            else
                b = _oriColors[_materials[i].GetHashCode()].b;
            if ((_fadeColor & FadeColor.A) != 0)
                a = _oriColors[_materials[i].GetHashCode()].a + (_targetColor.Value.a - _oriColors[_materials[i].GetHashCode()].a) * ratio;
            else
                a = _oriColors[_materials[i].GetHashCode()].a;
            // RGB are only floored at -1 and have no upper limit; alpha is clamped to [0, 1].
            _materials[i].color = new Color(Mathf.Max(r, -1), Mathf.Max(g, -1), Mathf.Max(b, -1), Mathf.Clamp(a, 0.0f, 1.0f));
        }
    }

    // Fade 중지
    public void Stop()
    {
        // Restores every recorded color and resets state at once; the completion callback is not
        // invoked and is discarded.
        for (int i = 0; i < _materials.Count; i++)
        {
            _materials[i].color = _oriColors[_materials[i].GetHashCode()];
        }
        ClearValues();
    }

    // FadeColor
    public enum FadeColor
    {
        /// <summary>
        /// Bit flags combined with |; the Fade default R|G|B leaves alpha at its original value.
        /// </summary>
        None = 0x0,
        R = 0x1,
        G = 0x2,
        B = 0x4,
        A = 0x8,
    }

    // FadeState
    public enum FadeState
    {
        /// <summary>
        /// None marks an idle fader, and ManualUpdate's switch acts only on the other three.
        /// </summary>
        None,
        FadeIn,
        Keep,
        FadeOut,
    }
}
