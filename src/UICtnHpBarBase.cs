/*
 * Base for HP bars that follow an Actor in world space. Each LateUpdate projects the actor's
 * position, raised by its height and the offset, into the UI layer, and hides the bar when it may
 * not show. Refresh sets the fill from current and max HP, makes the bar visible and restarts a 10
 * s window held in _delayed. Unless a subclass sets fixed visibility in SetFixedVisible, the bar
 * hides once that window runs out or the actor is inactive. Setup assigns the actor before Refresh
 * and UpdatePosition, which both do nothing while the actor is null.
 */
using UnityEngine;

public abstract class UICtnHpBarBase : UIContainerBase
{
    private const float VisibleTime = 10.0f;

    protected Actor _actor;
    protected Vector3 _offSet;

    protected UIProgressBar _uiProgressBar;
    protected PackedSprite _uiPackedSpriteProgressBarBg;

    protected bool _isFixedVisible = false;

    /// <summary>
    /// Seconds left in the visibility window; Refresh sets it to VisibleTime.
    /// </summary>
    private float _delayed = 0.0f;

    protected abstract void SetFixedVisible();

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
    }

    public virtual void Setup(Actor actor, Vector3 offSet)
    {
        _actor = actor;
        _offSet = offSet;
        Refresh();
        UpdatePosition();
        SetVisibleOption();
        // Overrides the visibility that Refresh just set, so the bar starts hidden when the HUD
        // flag is off.
        IsVisible = SingletonGameObjectBase<UIControlManager>.Instance._IsVisibleHUD;
    }

    public virtual void Setup(Actor actor, Vector3 offSet, float ratio)
    {
        _actor = actor;
        _offSet = offSet;
        Refresh();

        // Clears the window Refresh just opened, so a non-fixed bar set up this way hides on its
        // first LateUpdate.
        _delayed = 0.0f;
        UpdatePosition();
        SetVisibleOption();
    }

    protected void SetVisibleOption()
    {
        SetFixedVisible();
    }

    protected virtual void LateUpdate()
    {
        if (_actor == null)
        {
            IsVisible = false;
            return;
        }

        UpdatePosition();

        // Nothing here shows the bar again; only Refresh sets IsVisible back to true.
        if (IsPossibleVisible() == false)
        {
            IsVisible = false;
        }
        else
        {
            _delayed -= Time.deltaTime;
        }
    }

    protected void UpdatePosition()
    {
        if (_actor == null)
        {
            return;
        }

        Vector3 Offset = _offSet;
        Offset.y += _actor._Height;

        Vector3 pos = UIControlManager.PositionToUICoordinate(_actor.transform.position + Offset, _UIConainerInfo._UILayer);
        transform.position = pos;
    }

    public override void Refresh()
    {
        if (_actor == null)
        {
            return;
        }

        if (IsVisible == false)
        {
            IsVisible = true;
        }

        // Restarting the window here keeps the bar up until 10 s after the most recent Refresh.
        _delayed = VisibleTime;
        _uiProgressBar.Value = _actor._CurrentHp / _actor._MaxHp;
    }

    public virtual void SetActor(Actor actor)
    {
    }

    public void Hide()
    {
        IsVisible = false;
        // The bar stays hidden until the next Refresh, including fixed-visible bars, since
        // LateUpdate never shows one.
        _delayed = 0.0f;
    }

    public bool IsPossibleVisible()
    {
        // Fixed-visible bars skip the timer test but still need a live, active actor.
        if (_isFixedVisible == false && _delayed <= 0.0f)
        {
            return false;
        }

        // The gameObject null test uses Unity's equality, which is also true for a destroyed
        // object.
        if (_actor == null || _actor.gameObject == null || !_actor.gameObject.activeInHierarchy)
        {
            return false;
        }

        return true;
    }
}
