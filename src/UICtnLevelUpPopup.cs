/*
 * Shows queued level-up notices one at a time in a single popup that scales in, waits, scales out
 * and then shows the next notice. Show appends to the static _gamePopupList and starts the chain
 * only when no popup container exists. Popup takes the next entry, reuses or recreates the
 * container, fills it in Init and opens it. OpenProccess ends by starting CloseTimer, and
 * CloseProccess ends by calling Popup again. The loop therefore runs until the list is empty, and
 * then Popup destroys the container.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using OBTARIX;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class UICtnLevelUpPopup : UIContainerBase
{
    private SpriteText      _txtMessage;
    private SpriteText      _txtLevel;

    private PackedSprite    _imgBg;

    protected LevelupPopupInfo   _popupInfo;

    protected Transform _container;

    private readonly int _levelupMentCode = 920101012; // 레벨이 상승 되었습니다.

    public UICtnLevelUpPopup()
    {
    }

    /// <summary>
    /// Static queue shared by all instances. It stays in place while containers are destroyed and
    /// recreated.
    /// </summary>
    protected static List< LevelupPopupInfo > _gamePopupList = new List< LevelupPopupInfo >();	

    public static void Show(LevelupPopupInfo popupInfo)
    {
        _gamePopupList.Add(popupInfo);

        // If a popup is already showing, its close calls Popup, which picks up this entry.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == false)
        {
            Popup();
        }
    }
	
	protected static LevelupPopupInfo DeQueueGamePopupInfo()
	{
		if (_gamePopupList.Count > 0)
		{
			LevelupPopupInfo popupInfo = _gamePopupList[0];
			
			_gamePopupList.RemoveAt(0);
			
			return popupInfo;
		}
		
		return null;
	}

    protected static void Popup()
    {
        LevelupPopupInfo popupInfo = DeQueueGamePopupInfo();

        // An empty queue ends the chain by destroying the container.
        if (popupInfo == null)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName());
            return;
        }

        UICtnLevelUpPopup levelupContainer = null;

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true)
        {
            levelupContainer = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UICtnLevelUpPopup;

            // The container is reused only when the queued info has the same path key. Otherwise
            // it is destroyed and rebuilt from the new key.
            if (levelupContainer._popupInfo._PathKey != popupInfo._PathKey)
            {
                SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName());

                levelupContainer = Create< UICtnLevelUpPopup >(GetDefaultName(), popupInfo._PathKey, false);
            }
        }
        else
        {
            levelupContainer = Create< UICtnLevelUpPopup >(GetDefaultName(), popupInfo._PathKey, false);
        }
        
        levelupContainer._popupInfo = popupInfo;

        levelupContainer.Init();
        levelupContainer.Open();

        PlayUISound(UIConstants.UISound.effect_lvup, 1.0f);
    }

    public static string GetDefaultName()
    {
        return "UICtnLevelUpPopup";
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _container = transform.Find("Container");
        _txtMessage = FindChildComponent<SpriteText>(_container, "_txtMessage");
        _txtLevel = FindChildComponent<SpriteText>(_container, "_txtLevel");
        _imgBg = FindChildComponent<PackedSprite>(_container, "_imgBg");
    }

    protected void Init()
    {
        LevelupPopupInfo popupInfo = _popupInfo;

        // Without info, the container destroys itself under its own name.
        if (popupInfo == null)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
            return;
        }

        _txtMessage.Text = LocalizationUtil.GetMent( _levelupMentCode );
        _txtLevel.Text = _popupInfo._Level;

        // Paragon levels are tinted purple, and every other level type is white.
        switch (_popupInfo._LevelType)
        {
            case LevelType.Paragon:
                _txtLevel.SetColor(new Color(222.0f/255.0f, 98.0f/255.0f, 244.0f/255.0f, 1));
                break;
            default:
                _txtLevel.SetColor(new Color(1, 1, 1, 1));
                break;
        }
    }

    protected override void OpenProccess()
    {
        // Scales from 0.6 to full size over 0.1 seconds with an overshoot ease. When it finishes,
        // the 1.5 second close timer starts.
        _container.localScale = new Vector3(0.6f, 0.6f, 0.6f);

        Tweener tween = HOTween.To(_container, 0.1f, new TweenParms().Prop("localScale", new PlugVector3(Vector3.one)).Ease(EaseType.EaseOutBack)
            .OnComplete(() => StartCloseTimer()));

        _hotweenList.Add(tween);
    }

    protected void StartCloseTimer()
    {
        StartCoroutine(CloseTimer());
    }

    protected IEnumerator CloseTimer()
    {
        yield return new WaitForSeconds(1.5f);

        Close();
    }

    protected override void CloseProccess()
    {
        // Shrinks to 0.7 over 0.1 seconds. Then Popup shows the next queued notice or destroys the
        // container.
        Tweener tween = HOTween.To(_container, 0.1f, new TweenParms().Prop("localScale", new PlugVector3(new Vector3(0.7f, 0.7f, 0.7f))).Ease(EaseType.Linear)
            .OnComplete(() => Popup()));

        _hotweenList.Add(tween);
    }
}
