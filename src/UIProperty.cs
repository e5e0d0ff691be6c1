/*
 * Holds the title-bar currency buttons for hero coin, gem, gold and stamina, and keeps them
 * registered with UIControlManager's property list while open. Create opens the container before
 * Setup builds the four buttons, so OpenProccess registers the container before its buttons exist.
 * Other code can refresh the buttons, play their animations or lock them; the static
 * CallPropertyLock finds the open instance by name.
 */
using UnityEngine;
using Holoville.HOTween.Core;

public class UIProperty : UIContainerBase, IUIProperty
{
	protected UIBtnTitleHeroCoin _heroCoin;
	protected UIBtnTitleGem _gem;
	protected UIBtnTitleGold _gold;
	protected UIBtnTitleStamina _stamina;
	protected GameObject _parentUIObj;

    public static string GetDefaultName()
    {
        return "UIProperty";
    }

    #region Init
    public static UIProperty Create()
    {
        // Open runs before Setup, so registration in OpenProccess happens while the button fields
        // are still null, and Refresh skips them.
        var ui = Create<UIProperty>(GetDefaultName(), 351158);
        ui.Open();
        ui.Setup();
        return ui;
    }
    #endregion Init

    #region Setup
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void OpenProccess()
    {
        // Overrides without calling the base, so only the list registration runs on open.
        SingletonGameObjectBase<UIControlManager>.Instance.AddPropertyList(this);
    }

    public void Setup()
    {
        _heroCoin = UIBtnTitleHeroCoin.Create(transform, new Vector3(-611, -35, -10), _parentUIObj);
        _gem = UIBtnTitleGem.Create(transform, new Vector3(-406, -35, -10), _parentUIObj);
        _gold = UIBtnTitleGold.Create(transform, new Vector3(-180, -35, -10), _parentUIObj);
        // Each button sits at a fixed local x along the same row; stamina is leftmost at -813.
        _stamina = UIBtnTitleStamina.Create(transform, new Vector3(-813, -35, -10), _parentUIObj);
        Refresh();
    }
    #endregion Setup

    public override void Refresh()
    {
        // Each button is checked for null, because Refresh can run before Setup has created them.
        if (_heroCoin != null)
        {
            _heroCoin.Refresh();
        }
        if (_gem != null)
        {
            _gem.Refresh();
        }
        if (_gold != null)
        {
            _gold.Refresh();
        }
        if (_stamina != null)
        {
            _stamina.Refresh();
        }
    }

    /// <summary>
    /// Interface entry point; it forwards to Refresh.
    /// </summary>
    public void IRefreshProperty()
    {
        Refresh();
    }

    public void PlayPropertyAnim(bool playGem, bool playGold, bool playCoin, bool playStamina, bool playPowder, bool playPremiumPowder, bool playAsyncLeagueCoin, bool playSyncCoin)
    {
        // Uses Unity's bool conversion, so a button that was destroyed is skipped as well as a
        // null one.
        if (playGem && _gem)
        {
            _gem.PlayAnim();
        }

        if (playGold && _gold)
        {
            _gold.PlayAnim();
        }

        if (playCoin && _heroCoin)
        {
            _heroCoin.PlayAnim();
        }

        if (playStamina && _stamina)
        {
            _stamina.PlayAnim();
        }
    }
    #region Lock
    public static void CallPropertyLock(bool isLock)
    {
        // Does nothing when no UIProperty container is open.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            var uiProperty = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIProperty;
            if (uiProperty != null)
            {
                uiProperty.PropertyLock(isLock);
            }
        }
    }

    /// <summary> 실제 락 동작 </summary>
    public void PropertyLock(bool isLock)
    {
        if (_heroCoin != null)
        {
            _heroCoin.BlockState(isLock);
        }
        if (_gem != null)
        {
            _gem.BlockState(isLock);
        }
        if (_gold != null)
        {
            _gold.BlockState(isLock);
        }
        if (_stamina != null)
        {
            _stamina.BlockState(isLock);
        }
    }
    #endregion Lock

    protected override void CloseProccess()
    {
        // Unregisters before destroying, and skips the base close step.
        SingletonGameObjectBase<UIControlManager>.Instance.RemovePropertyList(this);
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }
}
