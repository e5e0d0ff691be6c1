/*
 * Shows a loading screen that survives scene loads, with a random background image, a rotating tip
 * and a progress bar, and closes itself once progress reaches 0.99. Create builds and sets up a
 * new container, or, if one already exists, calls Resetup so the bar continues from the value the
 * earlier load reached. Callers feed SetProgress, and LateUpdate closes the screen when it is
 * complete. The Closing coroutine then runs the gathered close callbacks, unloads the image bundle
 * and picks the next image before destroying the container. The image key is static, so
 * SelectLoadingImageKey has to run before Setup for an image to show.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using StringConstants;
using OBTARIX;

public class UICtnLoadingScene3 : UIContainerBase
{
    // field
    private const float ChangeTipTime = 5.0f;

    // control field
    protected UIButton _btnOutRange;
    protected SimpleSprite _imgLoading;
    protected PackedSprite _imgTipBg;
    protected SpriteText _txtTip;
    protected UIButton _btnChangeTip;
    protected UIProgressBar _barLoading;
    protected PackedSprite _imgBarBg;

    // private field
    private Action _closeEvent;
    private bool _isComplete;
    /// <summary>
    /// Static and shared by every instance. SelectLoadingImageKey chooses it ahead of time,
    /// SetLoadingImage reads it, and Closing replaces it; zero means no image is shown.
    /// </summary>
    private static int _loadingImageKey = 0;
    private static int[] _LoadigImageKeys = new int[] { 150100, 150101, 150102, 150103, 150104,
                                                        150105, 150106, 150107, 150108, 150109 };

    private string _loadingMent;
    private StringBuilder _progressTextBuilder;
    /// <summary>
    /// Raw value the earlier load reached when Resetup ran; SetProgress maps new values into the
    /// range from this base up to 1.
    /// </summary>
    private float _previousProgress;
    /// <summary>
    /// Highest raw value accepted so far, and only larger values move the bar. Setup starts it at
    /// -1 so that the first SetProgress(0) passes the check.
    /// </summary>
    private float _lastProgress;
    private SceneType _sceneType;
    
    private float _currChangeTipTime;
    
    // method
    public static new string GetDefaultName()
    {
        return "UICtnLoadingScene3";
    }
    
    public static UICtnLoadingScene3 Create(SceneType sceneType, Action closeEvent = null)
    {
        string uiContainerName = GetDefaultName();
        UICtnLoadingScene3 uiContainer = null;

        // Only one loading screen exists at a time: a second call reuses it and merges its close
        // callback instead of building another.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(uiContainerName) == false)
        {
            uiContainer = Create<UICtnLoadingScene3>(GetDefaultName(), (int)(UIPrefabKeys.UICTN_LOADING_SCENE3));
            // Kept across scene loads so the screen stays up while the next scene loads;
            // DestroyUIContainer in Closing removes it.
            DontDestroyOnLoad(uiContainer.gameObject);
            uiContainer.Setup(sceneType, closeEvent);
        }
        else
        {
            uiContainer = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(uiContainerName) as UICtnLoadingScene3;
            uiContainer.Resetup(sceneType, closeEvent);
        }

        return uiContainer;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    void Update()
    {
        // Counts down the tip timer. SetLoadingTip resets it to ChangeTipTime, so a new tip shows
        // about every five seconds.
        _currChangeTipTime -= Time.deltaTime;

        if (_currChangeTipTime < 0f)
            SetLoadingTip();
    }

    public void SetProgress(float progress)
    {
        // Ignores calls after completion and any raw value not above the last one, so the bar
        // never moves back.
        if (_isComplete == false && _lastProgress < progress)
        {
            _lastProgress = progress;
            // Stretches the raw value over what is left above the base: with a base of 0.4, a raw
            // 0.5 gives 0.5 * 0.6 + 0.4 = 0.7.
            progress = Mathf.Clamp01(progress) * (1.0f - _previousProgress) + _previousProgress;
            // Reaching 0.99 counts as done, and LateUpdate then closes the screen.
            _isComplete = progress >= 0.99f;

            // Values up to 1 percent leave the bar and its text unchanged.
            if (progress > 0.01f)
            {
                // One builder is reused; setting Length to 0 clears the text from the previous
                // call.
                _progressTextBuilder.Length = 0;

                if (string.IsNullOrEmpty(_loadingMent))
                    _progressTextBuilder.AppendFormat("{0}%", (int)(progress * 100));
                else
                    _progressTextBuilder.AppendFormat("{0} {1}%", _loadingMent, (int)(progress * 100));

                _barLoading.Value = progress;
                _barLoading.Text = _progressTextBuilder.ToString();
            }
        }
    }

    // implement UIContainerBase virtual methods

    protected override void SetChild()
    {
        base.SetChild();

        // Every other control is looked up under _btnOutRange, so if it is missing they all stay
        // null.
        _btnOutRange = UIContainerRoot.FindChildComponent<UIButton>(this.transform, "_btnOutRange");
        if (_btnOutRange != null)
        {
            _imgLoading = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnOutRange.transform, "_imgLoading");
            
            _imgTipBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnOutRange.transform, "_imgTipBg");
            if (_imgTipBg != null)
                _txtTip = UIContainerRoot.FindChildComponent<SpriteText>(_imgTipBg.transform, "_txtTip");

            _barLoading = UIContainerRoot.FindChildComponent<UIProgressBar>(_btnOutRange.transform, "_barLoading");
            if (_barLoading != null)
                _imgBarBg = UIContainerRoot.FindChildComponent<PackedSprite>(_barLoading.transform, "_imgBarBg");

            _btnChangeTip = UIContainerRoot.AddInputDelegate<UIButton>(_btnOutRange.transform, "_btnChangeTip", OnClickChangeTip);
        }
    }

    public void Setup(SceneType sceneType, Action closeEvent)
    {
        _closeEvent = closeEvent;
        _sceneType = sceneType;

        _isComplete = false;
        _previousProgress = 0f;
        _lastProgress = -1f;

        _progressTextBuilder = new StringBuilder();

        _barLoading.Value = 0f;
        _barLoading.Text = string.Empty;

        SetLoadingMent(sceneType);
        SetLoadingImage();
        SetLoadingTip();

        // Passes the -1 start of _lastProgress but stays below the 1 percent cutoff, so the bar
        // stays empty and _lastProgress becomes 0.
        SetProgress(0);

        this.Open();
    }

    /// <summary>
    /// Picks a random entry of the key table and starts loading its asset bundle, passing
    /// efterEvent to the manager. Random.Range with ints excludes the upper bound, so the index
    /// runs from 0 to Length - 1.
    /// </summary>
    public static void SelectLoadingImageKey(Action efterEvent = null)
    {
        if (_LoadigImageKeys != null && _LoadigImageKeys.Length > 0)
        {
            _loadingImageKey = _LoadigImageKeys[UnityEngine.Random.Range(0, _LoadigImageKeys.Length)];
            if (_loadingImageKey > 0)
                SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(_loadingImageKey, efterEvent);
        }
    }

    private void SetLoadingImage()
    {
        if (_loadingImageKey <= 0)
            return;

        // At a width of 2960 or 2792 with a height of 1440 the image is set with 1500; every other
        // screen uses 1280.
        if (Screen.width == 2960 || Screen.width == 2792)
        {
            if (Screen.height == 1440)
            {
                ChangeSimpleSprite(_imgLoading, _loadingImageKey, 1500, 1500, true);
                return;
            }
        }

        ChangeSimpleSprite(_imgLoading, _loadingImageKey, 1280, 1280, true);
    }

    private void SetLoadingTip()
    {
        int index = UnityEngine.Random.Range(0, StringConst.LoadingTips.Length);
        // Keeps the index no higher than the last tip.
        if (StringConst.LoadingTips.Length <= index)
            index = StringConst.LoadingTips.Length - 1;

        var font = new Constants.FontReplace(StringConst.LoadingTips[index], "[#ffffff]");
        _txtTip.Text = font._NewText;

        SetChangeTipTime(ChangeTipTime);
    }

    public void Resetup(SceneType sceneType, Action closeEvent)
    {
        // Keeps the raw value the earlier load reached as the new base for the bar. _lastProgress
        // goes back to 0 so the next load's values count again. The close callback passed in here
        // is added to any callback already waiting.
        _previousProgress = _lastProgress;
        _lastProgress = 0f;
        _closeEvent += closeEvent;

        SetLoadingMent(sceneType);
    }

    private void SetLoadingMent(SceneType sceneType)
    {
        // Several battle-type scenes and BossRaid share the same message. Any other scene type
        // gets an empty message, so the bar then shows only the percentage.
        switch (sceneType)
        {
            case SceneType.MyVillage:
                _loadingMent = LocalizationUtil.GetMent((int)StringEnum.Game_UILoading_4);
                break;

            case SceneType.Field:
            case SceneType.PvpField:
            case SceneType.ModeInfinity:
            case SceneType.ModeBossRelay:
            case SceneType.TutorialField:
            case SceneType.AsyncPvp:
                _loadingMent = LocalizationUtil.GetMent((int)StringEnum.Game_UILoading_3);
                break;

            case SceneType.CharacterSelect:
                _loadingMent = LocalizationUtil.GetMent((int)StringEnum.Game_UILoading_5);
                break;

            case SceneType.BossRaid:
                _loadingMent = LocalizationUtil.GetMent((int)StringEnum.Game_UILoading_3);
                break;

            default:
                _loadingMent = string.Empty;
                break;
        }
    }

    private void SetChangeTipTime(float time)
    {
        _currChangeTipTime = time;
    }

    void LateUpdate()
    {
        // Closes once SetProgress has marked completion.
        if (_isComplete && _isOpened)
            this.Close();
    }

    // protected methods (for override methods)
    protected override void CloseProccess()
    {
        StartCoroutine(Closing());
    }

    protected IEnumerator Closing()
    {
        // Has no effect if the bar already reached 0.99, because _isComplete blocks further
        // updates; otherwise it pushes the bar to full.
        this.SetProgress(1f);
        // Waits one frame before the callbacks run and the container is destroyed.
        yield return 0;

        if (_closeEvent != null)
        {
            _closeEvent();
            // Cleared after a single call, so callbacks merged in by Resetup run only once.
            _closeEvent = null;
        }

        if (_loadingImageKey > 0)
        {
            SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(_loadingImageKey, true);
        }

        // Chooses and starts loading the image for the next loading screen now, because the key is
        // static and outlives this container.
        SelectLoadingImageKey();

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    // protected methods
    protected void OnClickChangeTip(ref POINTER_INFO ptr)
    {
        // Only taps change the tip, and SetLoadingTip also restarts the five-second countdown.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SetLoadingTip();
        }
    }
}
