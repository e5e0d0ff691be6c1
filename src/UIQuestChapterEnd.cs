/*
 * Shows an end-of-chapter panel with the chapter's name, description and up to three reward slots,
 * fading it in and out with HOTween. Setup fills the texts from the area table, sizes the
 * background to the description, fills the reward slots and starts WaitOpen. WaitOpen hides the
 * panel and waits until no level-unlock or level-up package popup exists before calling Open. The
 * complete button stays disabled until every fade-in tween has finished; pressing it or the back
 * input plays a sound and closes, and after every fade-out tween finishes the close callback runs
 * and the container is destroyed.
 */
using UnityEngine;
using System.Collections;

public class UIQuestChapterEnd : UIContainerBase
{
    private Transform _middleCenterContainer;

    private UIButton _uiInputBlock;
    private UIButton _uiBtnComplete;

    private SpriteText _uitxtChapterName;
    private SpriteText _uitxtChapterDiscription;

    private BTButton _btnBackground;

    private PackedSprite _imgRewardBack;
    private SpriteText _uitxtReward;

    /// <summary>
    /// Reward anchors looked up as _RewardItem1 to _RewardItem3 under the reward background; a slot
    /// item is created only where its anchor exists.
    /// </summary>
    private Transform[] _RewardPos = new Transform[3];
    private UIItem[] _RewardItem = new UIItem[3];

    private PackedSprite _imgComplete;
    private SpriteText _uitxtExplain;

    /// <summary>
    /// Invoked once all fade-out tweens have finished, just before the container is destroyed.
    /// </summary>
    private System.Action _closeCallback;
    /// <summary>
    /// Number of open or close tweens still running; each completion callback decrements it and the
    /// last one triggers the follow-up action.
    /// </summary>
    private int _tweenCount;

    private int _chapterCode;

    public UIQuestChapterEnd()
    {
    }

    public static string GetDefaultName()
    {
        return "UIQuestChapterEnd";
    }

    public static UIQuestChapterEnd Create(int ChapterCode, System.Action closeCallback = null)
    {
        UIQuestChapterEnd instance = UIContainerBase.Create<UIQuestChapterEnd>(GetDefaultName(), 567897, false, null);
        instance.Setup(ChapterCode, closeCallback);

        return instance;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        OnClickComplete();
    }

    protected override void SetChild()
    {
        base.SetChild();

        _middleCenterContainer = transform.FindChild("_middleCenterContainer");

        _uiInputBlock = UIContainerRoot.AddInputDelegate<UIButton>(transform, "_uiInputBlock", new EZInputDelegate(OnClick_uiInputBlock));
        _uiBtnComplete = UIContainerRoot.AddInputDelegate<UIButton>(_middleCenterContainer, "_uiBtnComplete", new EZInputDelegate(OnClick_uiBtnComplete));

        // Disabled until OpenTweenComplete sees the last fade-in finish, so the panel cannot be
        // dismissed by the button while still fading in.
        _uiBtnComplete.controlIsEnabled = false;

        _uitxtChapterName = UIContainerRoot.FindChildComponent<SpriteText>(_middleCenterContainer, "_uitxtChapterName");
        _uitxtChapterDiscription = UIContainerRoot.FindChildComponent<SpriteText>(_middleCenterContainer, "_uitxtChapterDiscription");

        _btnBackground = UIContainerRoot.FindChildComponent<BTButton>(_middleCenterContainer, "_btnBackground");

        _imgRewardBack = UIContainerRoot.FindChildComponent<PackedSprite>(_middleCenterContainer, "_imgRewardBack");
        _uitxtReward = UIContainerRoot.FindChildComponent<SpriteText>(_imgRewardBack.transform, "_uitxtReward");

        for (int i = 0; i < _RewardPos.Length; ++i)
        {
            _RewardPos[i] = _imgRewardBack.transform.FindChild("_RewardItem" + (i + 1).ToString());
            if (_RewardPos[i] != null)
            {
                _RewardItem[i] = UIItem.Create(_RewardPos[i], new Vector2(0f, 0f), 1f);
            }
        }

        _imgComplete = UIContainerRoot.FindChildComponent<PackedSprite>(_middleCenterContainer, "_imgComplete");
        _uitxtExplain = UIContainerRoot.FindChildComponent<SpriteText>(_middleCenterContainer, "_uitxtExplain");
    }

    protected override void OpenProccess()
    {
        _uiInputBlock.gameObject.SetActive(true);
        _middleCenterContainer.gameObject.SetActive(true);

        // Every sprite under the whole container, including the input block, is made transparent
        // and tweened to full alpha over one second, keeping its colour.
        SpriteRoot[] srSets = base.gameObject.GetComponentsInChildren<SpriteRoot>();

        // The count covers sprites and texts together: with 5 sprites and 3 texts it starts at 8,
        // and the eighth completion enables the button.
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

        SpriteText[] tfSets = base.gameObject.GetComponentsInChildren<SpriteText>();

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

        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_vip, 1f, false);
    }

    protected override void CloseProccess()
    {
        // Fading out reuses the same counter, reset to the new number of sprites plus texts, so
        // CloseTweenComplete acts only after the last fade-out finishes.
        SpriteRoot[] srSets = base.gameObject.GetComponentsInChildren<SpriteRoot>();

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

        SpriteText[] tfSets = base.gameObject.GetComponentsInChildren<SpriteText>();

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
            _uiBtnComplete.controlIsEnabled = true;
        }
    }

    private void CloseTweenComplete()
    {
        _tweenCount -= 1;

        if (_tweenCount <= 0)
        {
            // The callback runs before DestroyUIContainer, while this container still exists.
            if (_closeCallback != null)
            {
                _closeCallback();
            }
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
        }
    }

    private IEnumerator WaitOpen()
    {
        // Both are hidden while waiting; OpenProccess reactivates them when the panel opens.
        _middleCenterContainer.gameObject.SetActive(false);
        _uiInputBlock.gameObject.SetActive(false);

        // Polled once per frame, so the panel waits behind either popup and opens only after both
        // are gone.
        while (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UILevelUnlockPopup.GetDefaultName()) ||
            SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UILevelUpPackagePopup.GetDefaultName()))
        {
            yield return 0;
        }

        this.Open();
    }

    private void LateUpdate()
    {

    }

    public void Setup(int ChapterCode, System.Action closeCallback = null)
    {
        _chapterCode = ChapterCode;

        _closeCallback = closeCallback;

        // Name and description come from the same intro text code, through GetName and GetMent
        // respectively.
        int nTextCode = Constants.AreaTable.GetChapterIntroText(_chapterCode);

        _uitxtChapterName.Text = LocalizationUtil.GetName(nTextCode);
        _uitxtChapterDiscription.Text = LocalizationUtil.GetMent(nTextCode);

        _uitxtReward.Text = LocalizationUtil.GetMent(920214001);
        _uitxtExplain.Text = LocalizationUtil.GetMent(920214002);

        _uiBtnComplete.Text = LocalizationUtil.GetMent(920214003);

        // The background is the description width plus 200, but never narrower than 700: a width
        // of 420 gives 700, a width of 650 gives 850.
        float fCalcWidth = _uitxtChapterDiscription.TotalWidth + 200f;
        fCalcWidth = Mathf.Max(700f, fCalcWidth);

        _btnBackground.SetSize(fCalcWidth, _btnBackground.height);

        // Reward slots are filled before WaitOpen starts, so they are set by the time the panel
        // fades in.
        ShowRewardItem();
        StartCoroutine(WaitOpen());
    }

    void ShowRewardItem()
    {
        // Upper bound on filled slots, read from the data table as a float and truncated to int.
        int nMaxSlot = (int)(float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800800101, "value");

        int nCalcIndex = 0;

        int nRewardGold = Constants.AreaTable.GetChapterReward_Gold(_chapterCode);
        int nRewardGem = Constants.AreaTable.GetChapterReward_Gem(_chapterCode);
        int nRewardHeroCoin = Constants.AreaTable.GetChapterReward_HeroCoin(_chapterCode);

        int nRewardItemCode = 0;

        // Currency rewards take the first slots in the order gold, gem, hero coin, each only when
        // positive and each shown through its own fixed item code.
        if (nRewardGold > 0)
        {
            nRewardItemCode = 150021;
            _RewardItem[nCalcIndex].SetData(nRewardItemCode, nRewardGold, 0, null);
            ++nCalcIndex;
        }

        if (nRewardGem > 0)
        {
            nRewardItemCode = 150022;
            _RewardItem[nCalcIndex].SetData(nRewardItemCode, nRewardGem, 0, null);
            ++nCalcIndex;
        }

        if (nRewardHeroCoin > 0)
        {
            nRewardItemCode = 150026;
            _RewardItem[nCalcIndex].SetData(nRewardItemCode, nRewardHeroCoin, 0, null);
            ++nCalcIndex;
        }

        int nItemCode = 0;
        int nItemCount = 0;
        // Table reward entries 0 to 2 are scanned; entries with a non-positive code are skipped
        // and use no slot. With gold and gem set and a limit of 3, slot 2 takes the first item
        // entry and the next iteration returns.
        for (int i = 0; i < _RewardItem.Length; i++)
        {
            if (nCalcIndex >= nMaxSlot)
            {
                return;
            }

            nItemCode = Constants.AreaTable.GetChapterReward_ItemCode(_chapterCode, i);
            if (nItemCode > 0)
            {
                nItemCount = Constants.AreaTable.GetChapterReward_ItemCount(_chapterCode, i);
                _RewardItem[nCalcIndex].SetData(nItemCode, nItemCount);

                ++nCalcIndex;
            }
        }
    }

    protected void OnClick_uiInputBlock(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {

        }
    }

    protected void OnClick_uiBtnComplete(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            OnClickComplete();
        }
    }

    private void OnClickComplete()
    {
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);

        Close();

        // Disabled after Close so the button cannot be pressed again during the fade-out.
        _uiBtnComplete.controlIsEnabled = false;
    }
}
