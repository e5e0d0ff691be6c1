/*
 * Builds the shared title bar of a screen: a back button, a title text, a full-screen background
 * button and up to four currency widgets in the upper right. Create or CreateFromCode takes the
 * prefab from ResourceManager and runs Setup or SetupCode, then registers the bar with
 * UIControlManager. Close removes it from that list again. Awake caches the child parts first,
 * because Setup depends on them. Setup then parents the bar under the screen named by the TitleUI
 * value, sets the title, places each requested widget in a slot and refreshes the counts.
 */
using OBTARIX;
using System;
using UnityEngine;

public class UICommonBase : UIContainerRoot, IUIProperty
{
  protected const float _FourthPropertyWhenTitlePositionX = -385f;
  protected UIButton _btnBg;
  protected UnityEngine.Transform _upperLeftGroup;
  private UnityEngine.Transform _upperRightGroup;
  public UIButton _btnPre;
  protected SpriteText _txtTitle;
  /// <summary>
  /// Serves two roles: its name string is used to look up the parent screen and to close that
  /// screen, and in Setup its integer value is also the title text code.
  /// </summary>
  protected UIConstants.TitleUI _curUI;
  /// <summary>
  /// When set, the back button runs this instead of closing the container named by _curUI.
  /// </summary>
  protected System.Action _closeAction;
  /// <summary>
  /// Each currency field stays null unless SetProperty created that widget. RefreshProperty,
  /// PlayPropertyAnim and GetPropertyPosition test these fields for null before using them.
  /// </summary>
  protected UIBtnTitleHeroCoin _heroCoin;
  protected UIBtnTitleGem _gem;
  protected UIBtnTitleGold _gold;
  protected UIBtnTitleStamina _stamina;
  protected UIBtnTitleGs _gs;
  protected UIBtnTitlePowder _powder;
  protected UIBtnTitleSoulStone _soulstone;
  protected UIBtnTitlePremiumPowder _premiumPowder;
  protected UIBtnTitleStageInstant _stageInstant;
  protected UIBtnTitleAsyncLeagueCoin _asyncLeagueCoin;
  protected UIBtnTitleSyncCoin _syncCoin;
  /// <summary>
  /// Screen object found in DefaultSetting. It is handed to most widget Create calls and is null if
  /// no screen with that name exists.
  /// </summary>
  protected UnityEngine.GameObject _parentUIObj;

  /// <summary>
  /// Unused trailing slots default to Property.None, which creates no widget. The bar is registered
  /// with UIControlManager as an IUIProperty here, and Close undoes that.
  /// </summary>
  public static UICommonBase Create(UIConstants.TitleUI curUI, UIConstants.Property lastFirst = UIConstants.Property.None, UIConstants.Property lastSecond = UIConstants.Property.None, UIConstants.Property lastThird = UIConstants.Property.None, UIConstants.Property lastFourth = UIConstants.Property.None, System.Action closeAction = null)
  {
    UnityEngine.GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351038, null, true) as UnityEngine.GameObject;
    UICommonBase ui = prefab.GetComponent<UICommonBase>();
    ui.Setup(curUI, lastFirst, lastSecond, lastThird, lastFourth, closeAction);
    SingletonGameObjectBase<UIControlManager>.Instance.AddPropertyList((IUIProperty) ui);
    return ui;
  }

  /// <summary>
  /// Same as Create, except that the title comes from titleCode instead of the TitleUI value.
  /// </summary>
  public static UICommonBase CreateFromCode(UIConstants.TitleUI curUI, int titleCode, UIConstants.Property lastFirst, UIConstants.Property lastSecond, UIConstants.Property lastThird = UIConstants.Property.None, UIConstants.Property lastFourth = UIConstants.Property.None, System.Action closeAction = null)
  {
    UnityEngine.GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351038, null, true) as UnityEngine.GameObject;
    UICommonBase ui = prefab.GetComponent<UICommonBase>();
    ui.SetupCode(curUI, titleCode, lastFirst, lastSecond, lastThird, lastFourth, closeAction);
    SingletonGameObjectBase<UIControlManager>.Instance.AddPropertyList((IUIProperty) ui);
    return ui;
  }

  public static string GetDefaultName()
  {
    return "UICommonBase";
  }

  /// <summary>
  /// Caches the children at Awake, so the fields are filled before any Setup call reaches
  /// DefaultSetting or SetTitle.
  /// </summary>
  private void Awake()
  {
    this.SetChild();
  }

  /// <summary>
  /// Runs the base close first, then unregisters the bar from the property list that Create and
  /// CreateFromCode added it to.
  /// </summary>
  public override void Close()
  {
    base.Close();
    SingletonGameObjectBase<UIControlManager>.Instance.RemovePropertyList((IUIProperty) this);
  }

  private void SetChild()
  {
    this._btnBg = UIContainerRoot.FindChildComponent<UIButton>(((UnityEngine.Component) this).transform, "_btnBg");
    this._upperLeftGroup = ((UnityEngine.Component) this).transform.FindChild("_upperLeftGroup");
    this._upperRightGroup = ((UnityEngine.Component) this).transform.FindChild("_upperRightGroup");
    // The back button sits under the upper-left group and sends its input to OnClickPre.
    this._btnPre = UIContainerRoot.AddInputDelegate<UIButton>(this._upperLeftGroup, "_btnPre", new EZInputDelegate(this.OnClickPre));
    this._txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(this._upperLeftGroup, "_txtTitle");
  }

  /// <summary>
  /// The order of steps matters. _curUI must be set before DefaultSetting, which finds the parent
  /// by that name. DefaultSetting must run before SetProperty, which passes _parentUIObj to the
  /// widgets. Widgets are created in slot order 1 to 4 because slot-4 placement reads earlier
  /// fields. RefreshProperty then fills the new widgets before Open shows the bar.
  /// </summary>
  public void Setup(UIConstants.TitleUI curUI, UIConstants.Property lastFirst, UIConstants.Property lastSecond, UIConstants.Property lastThird, UIConstants.Property lastFourth, System.Action closeAction)
  {
    this._closeAction = closeAction;
    this._curUI = curUI;
    this.DefaultSetting();
    // Casts the TitleUI enum to int, so the enum value itself serves as the text code. A value of
    // 0 or less clears the title.
    this.SetTitle((int) this._curUI, "description");
    this.SetProperty(lastFirst, 1);
    this.SetProperty(lastSecond, 2);
    this.SetProperty(lastThird, 3);
    this.SetProperty(lastFourth, 4);
    this.RefreshProperty();
    this.Open();
  }

  public void SetupCode(UIConstants.TitleUI curUI, int titleCode, UIConstants.Property lastFirst, UIConstants.Property lastSecond, UIConstants.Property lastThird, UIConstants.Property lastFourth, System.Action closeAction)
  {
    this._closeAction = closeAction;
    this._curUI = curUI;
    this.DefaultSetting();
    this.SetTitle(titleCode, "description");
    this.SetProperty(lastFirst, 1);
    this.SetProperty(lastSecond, 2);
    this.SetProperty(lastThird, 3);
    this.SetProperty(lastFourth, 4);
    this.RefreshProperty();
    this.Open();
  }

  /// <summary>
  /// Looks for a registered UIContainerBase first and falls back to a scene search by the same
  /// name. If neither finds an object, the method returns early. In that case the bar is not
  /// reparented, the background is not resized and nothing is anchored.
  /// </summary>
  private void DefaultSetting()
  {
    UIContainerBase parentContainer = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(this._curUI.ToString());
    if ((UnityEngine.Object) parentContainer != (UnityEngine.Object) null)
    {
      this._parentUIObj = ((UnityEngine.Component) parentContainer).gameObject;
    }
    else
    {
      this._parentUIObj = UnityEngine.GameObject.Find(this._curUI.ToString());
    }
    if (!((UnityEngine.Object) this._parentUIObj != (UnityEngine.Object) null))
      return;
    ((UnityEngine.Component) this).transform.parent = this._parentUIObj.transform;
    ((UnityEngine.Component) this).transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
    ((UnityEngine.Component) this).transform.localPosition = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
    // The two extra units cover the edges. On a 1280x720 screen, for example, the background
    // becomes 1282x722.
    this._btnBg.SetSize((float) (SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth + 2), (float) (SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight + 2));
    // The inverse of the parent scale cancels it out. With a parent scale of 2, the background
    // gets 0.5, so its world size stays at the screen size.
    UnityEngine.Vector3 localScale = this._parentUIObj.transform.localScale;
    ((UnityEngine.Component) this._btnBg).transform.localScale = new UnityEngine.Vector3(1f / localScale.x, 1f / localScale.y, 1f / localScale.z);
    UIContainerBase.SetAnchorPosition(((UnityEngine.Component) this._btnBg).transform, UIConstants.Anchor.Middle_Center);
    UIContainerBase.SetAnchorPosition(this._upperLeftGroup, UIConstants.Anchor.Upper_Left);
    UIContainerBase.SetAnchorPosition(this._upperRightGroup, UIConstants.Anchor.Upper_Right);
  }

  /// <summary>
  /// A public wrapper that runs the same refresh as RefreshProperty.
  /// </summary>
  public void IRefreshProperty()
  {
    this.RefreshProperty();
  }

  /// <summary>
  /// Refreshes only the widgets that exist. Fields left null by SetProperty, or nulled by
  /// ReSetupProperty, are skipped.
  /// </summary>
  public void RefreshProperty()
  {
    if ((UnityEngine.Object) this._heroCoin != (UnityEngine.Object) null)
      this._heroCoin.Refresh();
    if ((UnityEngine.Object) this._gem != (UnityEngine.Object) null)
      this._gem.Refresh();
    if ((UnityEngine.Object) this._gold != (UnityEngine.Object) null)
      this._gold.Refresh();
    if ((UnityEngine.Object) this._stamina != (UnityEngine.Object) null)
      this._stamina.Refresh();
    if ((UnityEngine.Object) this._gs != (UnityEngine.Object) null)
      this._gs.Refresh();
    if ((UnityEngine.Object) this._powder != (UnityEngine.Object) null)
      this._powder.Refresh();
    if ((UnityEngine.Object) this._soulstone != (UnityEngine.Object) null)
      this._soulstone.Refresh();
    if ((UnityEngine.Object) this._premiumPowder != (UnityEngine.Object) null)
      this._premiumPowder.Refresh();
    if ((UnityEngine.Object) this._stageInstant != (UnityEngine.Object) null)
      this._stageInstant.Refresh();
    if ((UnityEngine.Object) this._asyncLeagueCoin != (UnityEngine.Object) null)
      this._asyncLeagueCoin.Refresh();
    if (!((UnityEngine.Object) this._syncCoin != (UnityEngine.Object) null))
      return;
    this._syncCoin.Refresh();
  }

  /// <summary>
  /// A titleCode of 0 or less empties the text. Otherwise the column string picks the source.
  /// "description" is checked first, so a column containing both words goes to GetMent.
  /// </summary>
  public void SetTitle(int titleCode, string column = "description")
  {
    if (titleCode > 0)
    {
      if (column.Contains("description"))
        this._txtTitle.Text = LocalizationUtil.GetMent(titleCode);
      else if (column.Contains("title"))
        this._txtTitle.Text = LocalizationUtil.GetName(titleCode);
      else
        this._txtTitle.Text = (string) SingletonGameObjectBase<DataTable>.Instance.GetData(titleCode, column);
    }
    else
      this._txtTitle.Text = string.Empty;
  }

  /// <summary>
  /// The position is computed before the switch, even for Property.None, which matches no case and
  /// creates nothing. If the same property is given for two slots, the field keeps only the widget
  /// created last.
  /// </summary>
  public void SetProperty(UIConstants.Property property, int index)
  {
    UnityEngine.Vector3 position = this.GetPropertyPosition(property, index);
    switch (property)
    {
      case UIConstants.Property.HeroCoin:
        this._heroCoin = UIBtnTitleHeroCoin.Create(this._upperRightGroup, position, this._parentUIObj);
        break;
      case UIConstants.Property.Gem:
        this._gem = UIBtnTitleGem.Create(this._upperRightGroup, position, this._parentUIObj);
        break;
      case UIConstants.Property.Gold:
        this._gold = UIBtnTitleGold.Create(this._upperRightGroup, position, this._parentUIObj);
        break;
      case UIConstants.Property.Stamina:
        this._stamina = UIBtnTitleStamina.Create(this._upperRightGroup, position, this._parentUIObj);
        break;
      case UIConstants.Property.Gs:
        this._gs = UIBtnTitleGs.Create(this._upperRightGroup, position, this._parentUIObj);
        break;
      case UIConstants.Property.Powder:
        this._powder = UIBtnTitlePowder.Create(this._upperRightGroup, position, this._parentUIObj);
        break;
      case UIConstants.Property.SoulStone:
        // SoulStone, AsyncLeagueCoin and SyncCoin are created without the parent screen object,
        // unlike the other widgets.
        this._soulstone = UIBtnTitleSoulStone.Create(this._upperRightGroup, position);
        break;
      case UIConstants.Property.PremiumPowder:
        this._premiumPowder = UIBtnTitlePremiumPowder.Create(this._upperRightGroup, position, this._parentUIObj);
        break;
      case UIConstants.Property.StageInstant:
        this._stageInstant = UIBtnTitleStageInstant.Create(this._upperRightGroup, position, this._parentUIObj);
        break;
      case UIConstants.Property.AsyncLeagueCoin:
        this._asyncLeagueCoin = UIBtnTitleAsyncLeagueCoin.Create(this._upperRightGroup, position);
        break;
      case UIConstants.Property.SyncCoin:
        this._syncCoin = UIBtnTitleSyncCoin.Create(this._upperRightGroup, position);
        break;
    }
  }

  /// <summary>
  /// Returns the local offset inside the upper-right group, counted leftward from the right edge.
  /// Every slot shares y -35 and z -10. Slot 1 is at x -124 and slot 2 at x -359. Any index outside
  /// 1 to 4 gives Vector3.zero.
  /// </summary>
  public UnityEngine.Vector3 GetPropertyPosition(UIConstants.Property property, int index)
  {
    switch (index)
    {
      case 1:
        return new UnityEngine.Vector3(-124f, -35f, -10f);
      case 2:
        switch (property)
        {
          case UIConstants.Property.Stamina:
            return new UnityEngine.Vector3(-359f, -35f, -10f);
          default:
            return new UnityEngine.Vector3(-359f, -35f, -10f);
        }
      // Slot 3 is at x -571 for most properties. Stamina and Gs leave the switch and get x -600
      // instead.
      case 3:
        switch (property)
        {
          case UIConstants.Property.Stamina:
            break;
          case UIConstants.Property.Gold:
            return new UnityEngine.Vector3(-571f, -35f, -10f);
          case UIConstants.Property.Gem:
            return new UnityEngine.Vector3((UnityEngine.Object) this._stamina != (UnityEngine.Object) null && (UnityEngine.Object) this._stageInstant != (UnityEngine.Object) null ? -571f : -571f, -35f, -10f);
          case UIConstants.Property.Gs:
            break;
          case UIConstants.Property.SyncCoin:
            return new UnityEngine.Vector3(-571f, -35f, -10f);
          default:
            return new UnityEngine.Vector3(-571f, -35f, -10f);
        }
        return new UnityEngine.Vector3(-600f, -35f, -10f);
      // Gs in slot 4 is placed at x -776 only when stamina, stage-instant and gem widgets already
      // exist from earlier slots. Otherwise it falls through to Vector3.zero. Every other property
      // is placed at x -776.
      case 4:
        switch (property)
        {
          case UIConstants.Property.Gs:
            if ((UnityEngine.Object) this._stamina != (UnityEngine.Object) null && (UnityEngine.Object) this._stageInstant != (UnityEngine.Object) null && (UnityEngine.Object) this._gem != (UnityEngine.Object) null)
            {
              return new UnityEngine.Vector3(-776f, -35f, -10f);
            }
            else
              break;
          default:
            return new UnityEngine.Vector3(-776f, -35f, -10f);
        }
        break;
      default:
        return UnityEngine.Vector3.zero;
    }
    return UnityEngine.Vector3.zero;
  }

  /// <summary>
  /// Reacts only to TAP. It clears targeting on every other pointer, plays the click tween and
  /// sound, and then either runs the custom close action or closes the screen registered under
  /// _curUI.
  /// </summary>
  protected void OnClickPre(ref POINTER_INFO ptr)
  {
    if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
      return;
    SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
    UIContainerRoot.PlayClickAction(ptr.targetObj.transform, (Holoville.HOTween.Core.TweenDelegate.TweenCallback) null);
    UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
    if (this._closeAction != null)
      this._closeAction();
    else
      SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(this._curUI.ToString());
  }

  /// <summary>
  /// Replaces the handler chosen at Setup, so a later back tap runs this action instead. Passing
  /// null restores the default container close.
  /// </summary>
  public void SetCloseAction(System.Action closeAction)
  {
    this._closeAction = closeAction;
  }

  /// <summary>
  /// Does nothing if the background button was not found in SetChild.
  /// </summary>
  public void SetBackground(bool isOn)
  {
    if (!((UnityEngine.Object) this._btnBg != (UnityEngine.Object) null))
      return;
    ((UnityEngine.Component) this._btnBg).gameObject.SetActive(isOn);
  }

  /// <summary>
  /// Applies the named layer to this bar and its children. LayerMask.NameToLayer returns -1 for an
  /// unknown name.
  /// </summary>
  public void SetLayer(string layerName)
  {
    GameUtil.SetTransformChildrenLayer(((UnityEngine.Component) this).transform, UnityEngine.LayerMask.NameToLayer(layerName));
  }

  /// <summary>
  /// Gem, gold, hero coin, stamina, powder and premium powder animate when their flag is true and
  /// their widget exists. The Unity bool conversion is false for a null or destroyed object.
  /// </summary>
  public void PlayPropertyAnim(bool playGem, bool playGold, bool playCoin, bool playStamina, bool playPowder, bool playPremiumPowder, bool playAsyncLeagueCoin, bool playSyncCoin)
  {
    if (playGem && (bool) ((UnityEngine.Object) this._gem))
      this._gem.PlayAnim();
    if (playGold && (bool) ((UnityEngine.Object) this._gold))
      this._gold.PlayAnim();
    if (playCoin && (bool) ((UnityEngine.Object) this._heroCoin))
      this._heroCoin.PlayAnim();
    if (playStamina && (bool) ((UnityEngine.Object) this._stamina))
      this._stamina.PlayAnim();
    if (playPowder && (bool) ((UnityEngine.Object) this._powder))
      this._powder.PlayAnim();
    if (!playPremiumPowder || !(bool) ((UnityEngine.Object) this._premiumPowder))
      return;
    this._premiumPowder.PlayAnim();
  }

  /// <summary>
  /// Destroys the hero coin, gem, gold, stamina, Gs, powder and premium powder widgets and nulls
  /// their fields, so the slot-4 checks in GetPropertyPosition see only the new set. Then it
  /// recreates the widgets in slot order. Unlike Setup, it does not call RefreshProperty afterward.
  /// </summary>
  public void ReSetupProperty(UIConstants.Property lastFirst, UIConstants.Property lastSecond, UIConstants.Property lastThird, UIConstants.Property lastFourth)
  {
    if ((UnityEngine.Object) this._heroCoin != (UnityEngine.Object) null)
    {
      SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(((UnityEngine.Component) this._heroCoin).gameObject, 0.0f);
      this._heroCoin = (UIBtnTitleHeroCoin) null;
    }
    if ((UnityEngine.Object) this._gem != (UnityEngine.Object) null)
    {
      SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(((UnityEngine.Component) this._gem).gameObject, 0.0f);
      this._gem = (UIBtnTitleGem) null;
    }
    if ((UnityEngine.Object) this._gold != (UnityEngine.Object) null)
    {
      SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(((UnityEngine.Component) this._gold).gameObject, 0.0f);
      this._gold = (UIBtnTitleGold) null;
    }
    if ((UnityEngine.Object) this._stamina != (UnityEngine.Object) null)
    {
      SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(((UnityEngine.Component) this._stamina).gameObject, 0.0f);
      this._stamina = (UIBtnTitleStamina) null;
    }
    if ((UnityEngine.Object) this._gs != (UnityEngine.Object) null)
    {
      SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(((UnityEngine.Component) this._gs).gameObject, 0.0f);
      this._gs = (UIBtnTitleGs) null;
    }
    if ((UnityEngine.Object) this._powder != (UnityEngine.Object) null)
    {
      SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(((UnityEngine.Component) this._powder).gameObject, 0.0f);
      this._powder = (UIBtnTitlePowder) null;
    }
    if ((UnityEngine.Object) this._premiumPowder != (UnityEngine.Object) null)
    {
      SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(((UnityEngine.Component) this._premiumPowder).gameObject, 0.0f);
      this._premiumPowder = (UIBtnTitlePremiumPowder) null;
    }
    this.SetProperty(lastFirst, 1);
    this.SetProperty(lastSecond, 2);
    this.SetProperty(lastThird, 3);
    this.SetProperty(lastFourth, 4);
  }
}
