/*
 * Shows a chapter-start banner with the chapter's name and description, fading it in, holding it,
 * then fading it out on its own. Setup fills the texts, sizes the background and starts WaitOpen,
 * which waits until no level-unlock or level-up package popup exists, initialises the timer and
 * opens the banner. When every fade-in tween has finished the timer starts; Update polls it while
 * the banner is open and calls Close when it reports true, and once every fade-out tween has
 * finished the close callback runs and the container is destroyed.
 */
using UnityEngine;
using System.Collections;

public class UIQuestChapterStart : UIContainerBase
{
    protected Transform _middleCenterContainer;

    protected UIButton _uiInputBlock;

    protected SpriteText _uitxtChapterName;
    protected SpriteText _uitxtChapterDiscription;

    protected BTButton _btnBackground1;
    protected PackedSprite _imgBackground2;

    private int _tweenCount;
    private System.Action _closeCallback;

    private int _chapterCode;

    /// <summary>
    /// Hold timer: initialised in WaitOpen, started after the last fade-in tween and polled in
    /// Update.
    /// </summary>
    private InTimeChecker _inTimeChecker = new InTimeChecker();

    public UIQuestChapterStart()
    {
    }

    public static string GetDefaultName()
    {
        return "UIQuestChapterStart";
    }

    public static UIQuestChapterStart Create(int ChapterCode, System.Action closeCallback = null)
    {
        UIQuestChapterStart instance = UIContainerBase.Create<UIQuestChapterStart>(GetDefaultName(), 567896, false, null);
        instance.Setup(ChapterCode, closeCallback);

        return instance;
    }

    protected override void SetActivatedInputBack()
    {
        // Back input is left off and no OnInputBack is overridden here; the banner closes through
        // its timer.
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        base.SetChild();
        _middleCenterContainer = transform.FindChild("_middleCenterContainer");

        _uiInputBlock = UIContainerRoot.AddInputDelegate<UIButton>(_middleCenterContainer, "_uiInputBlock", new EZInputDelegate(OnClick_uiInputBlock));

        _uitxtChapterName = UIContainerRoot.FindChildComponent<SpriteText>(_middleCenterContainer, "_uitxtChapterName");
        _uitxtChapterDiscription = UIContainerRoot.FindChildComponent<SpriteText>(_middleCenterContainer, "_uitxtChapterDiscription");

        _btnBackground1 = UIContainerRoot.FindChildComponent<BTButton>(_middleCenterContainer, "_btnBackground1");
        _imgBackground2 = UIContainerRoot.FindChildComponent<PackedSprite>(_middleCenterContainer, "_imgBackground2");
    }

    protected override void OpenProccess()
    {
        _uiInputBlock.gameObject.SetActive(true);
        _middleCenterContainer.gameObject.SetActive(true);

        // Only components under the middle container are faded; each starts transparent and
        // reaches full alpha over one second.
        SpriteRoot[] srSets = _middleCenterContainer.GetComponentsInChildren<SpriteRoot>();

        // Sprites and texts share one counter; with 4 sprites and 2 texts it starts at 6 and the
        // sixth completion starts the timer.
        _tweenCount = srSets.Length;
        for (int i = 0; i < srSets.Length; i++)
        {
            srSets[i].SetColor(new Color(srSets[i].Color.r, srSets[i].Color.g, srSets[i].Color.b, 0f));

            var hotween = Holoville.HOTween.HOTween.To(srSets[i], 1f,
                new Holoville.HOTween.TweenParms()
                .Prop("Color", new Color(srSets[i].Color.r, srSets[i].Color.g, srSets[i].Color.b, 1f))
                .Ease(Holoville.HOTween.EaseType.EaseOutSine)
                .OnComplete(OpenTweenComplete));
            _hotweenList.Add(hotween);
        }

        SpriteText[] tfSets = _middleCenterContainer.GetComponentsInChildren<SpriteText>();

        _tweenCount += tfSets.Length;
        for (int i = 0; i < tfSets.Length; i++)
        {
            tfSets[i].SetColor(new Color(tfSets[i].Color.r, tfSets[i].Color.g, tfSets[i].Color.b, 0f));

            var hotween = Holoville.HOTween.HOTween.To(tfSets[i], 1f,
                new Holoville.HOTween.TweenParms()
                .Prop("Color", new Color(tfSets[i].Color.r, tfSets[i].Color.g, tfSets[i].Color.b, 1f))
                .Ease(Holoville.HOTween.EaseType.EaseOutSine)
                .OnComplete(OpenTweenComplete));
            _hotweenList.Add(hotween);
        }

        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_chapter, 1f, false);
    }

    protected override void CloseProccess()
    {
        SpriteRoot[] srSets = _middleCenterContainer.GetComponentsInChildren<SpriteRoot>();

        // Reset to the number of fade-out tweens so CloseTweenComplete acts only after the last
        // one finishes.
        _tweenCount = srSets.Length;
        for (int i = 0; i < srSets.Length; i++)
        {
            var hotween = Holoville.HOTween.HOTween.To(srSets[i], 1f,
                new Holoville.HOTween.TweenParms()
                .Prop("Color", new Color(srSets[i].Color.r, srSets[i].Color.g, srSets[i].Color.b, 0f))
                .Ease(Holoville.HOTween.EaseType.EaseOutSine)
                .OnComplete(CloseTweenComplete));
            _hotweenList.Add(hotween);
        }

        SpriteText[] tfSets = _middleCenterContainer.GetComponentsInChildren<SpriteText>();

        _tweenCount += tfSets.Length;
        for (int i = 0; i < tfSets.Length; i++)
        {
            var hotween = Holoville.HOTween.HOTween.To(tfSets[i], 1f,
                new Holoville.HOTween.TweenParms()
                .Prop("Color", new Color(tfSets[i].Color.r, tfSets[i].Color.g, tfSets[i].Color.b, 0f))
                .Ease(Holoville.HOTween.EaseType.EaseOutSine)
                .OnComplete(CloseTweenComplete));
            _hotweenList.Add(hotween);
        }
    }

    private void OpenTweenComplete()
    {
        _tweenCount -= 1;

        if (_tweenCount <= 0)
        {
            // Starting here rather than in Open means the hold time is measured from the end of
            // the fade-in.
            _inTimeChecker.Start();
        }
    }

    private void CloseTweenComplete()
    {
        _tweenCount -= 1;

        if (_tweenCount <= 0)
        {
            if (_closeCallback != null)
            {
                // Called before the container is destroyed.
                _closeCallback();
            }
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
        }
    }

    public void Setup(int chapterCode, System.Action closeCallback)
    {
        _chapterCode = chapterCode;

        _closeCallback = closeCallback;

        int nTextCode = Constants.AreaTable.GetChapterIntroText(_chapterCode);

        _uitxtChapterName.Text = LocalizationUtil.GetName(nTextCode);
        _uitxtChapterDiscription.Text = LocalizationUtil.GetMent(nTextCode);

        // Background width is the description width plus 140, at least 500: a width of 300 gives
        // 500, a width of 450 gives 590.
        float fCalcWidth = _uitxtChapterDiscription.TotalWidth + 140f;
        fCalcWidth = Mathf.Max(500f, fCalcWidth);

        _btnBackground1.SetSize(fCalcWidth, _btnBackground1.height);

        StartCoroutine(WaitOpen());
    }

    private void Update()
    {
        // The timer is ticked every frame while _isOpened is set, and Close is called once Check
        // returns true.
        if(_isOpened)
        {
            _inTimeChecker.Update();
            if(_inTimeChecker.Check())
            {
                Close();
            }
        }
    }

    private IEnumerator WaitOpen()
    {
        _middleCenterContainer.gameObject.SetActive(false);
        _uiInputBlock.gameObject.SetActive(false);

        // Waits frame by frame while either popup exists, so the banner does not open on top of
        // them.
        while (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UILevelUnlockPopup.GetDefaultName()) ||
            SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UILevelUpPackagePopup.GetDefaultName()))
        {
            yield return 0;
        }

        // The timer is initialised right before Open, so each opening gets a fresh setting before
        // the fade-in completion starts it.
        _inTimeChecker.Init(1f, -1f, false);
        this.Open();
    }

    protected void OnClick_uiInputBlock(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {

        }
    }
}
