/*
 * HP bar for allied actors, with one container named per actor unique code. It marks itself
 * fixed-visible, and while _alwaysOn is true LateUpdate only follows the actor, skipping the base
 * hiding logic. Escort NPCs get their vertical offset from EscortNpcUtil, and the bar background
 * is scaled by the ratio given to Create.
 */
using UnityEngine;
using System;

public class UICtnHpBarAlliance : UICtnHpBarBase
{
    protected SpriteText _uiTextName;
    /// <summary>
    /// Defaults to true, so the base LateUpdate, with its hide checks, runs only if this is set to
    /// false.
    /// </summary>
    protected bool _alwaysOn = true;

    public static string GetDefaultName()
    {
        return "UICtnHpBarAlliance";
    }

    protected override void SetFixedVisible()
    {
        _isFixedVisible = true;
    }

    protected override void SetChild()
    {
        _uiPackedSpriteProgressBarBg = FindChildComponent<PackedSprite>(transform, "_imgHpBarBg");
        _uiTextName = FindChildComponent<SpriteText>(transform, "_uiTextName");
        _uiTextName.Text = string.Empty;
        _uiTextName.gameObject.SetActive(false);
        // The bar is found under the background, so the ratio scale applied to the background in
        // Setup also scales the bar.
        _uiProgressBar = FindChildComponent<UIProgressBar>(_uiPackedSpriteProgressBarBg.transform, "_pbHpBar");
    }

    public override void Setup(Actor actor, Vector3 offSet, float ratio)
    {
        // Uses the two-argument base Setup, which also takes its visibility from the HUD flag.
        base.Setup(actor, offSet);

        int objectCode = actor._ObjectCode % 1000;
        // For an _ObjectCode of 12345 these give 345 and 12. Convert.ToInt32 rounds, so 12600
        // gives 13 rather than 12.
        int objectHeadCode = Convert.ToInt32(actor._ObjectCode * 0.001);

        if (actor is EscortNpc)
        {
            // Only y is replaced, after the base Setup has already placed the bar once, so the
            // escort height takes effect on the next UpdatePosition.
            SetEscortNpcHpBar();
        }
        _uiPackedSpriteProgressBarBg.transform.localScale = Vector3.one * ratio;
    }

    private void SetEscortNpcHpBar()
    {
        _offSet.y = EscortNpcUtil._EscortOffset;
    }

    public static UICtnHpBarAlliance Create(Actor actor, Vector3 offSet, float ratio)
    {
        if (actor == null)
        {
            return null;
        }

        // Appending the actor's unique code gives each actor its own container name.
        string _name = GetDefaultName() + actor._UniqueCode;
        UICtnHpBarAlliance go = Create<UICtnHpBarAlliance>(_name, 351279, false, null);
        go.Setup(actor, offSet, ratio);
        return go;
    }

    protected override void LateUpdate()
    {
        if(_alwaysOn == false)
        {
            base.LateUpdate();
        }
        else
        {
            UpdatePosition();
        }
    }
}
