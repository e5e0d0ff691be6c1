/*
 * Shows the detail panel for one quest picked from the quest list: its title, description,
 * completion conditions, rewards and the single action button that fits its state. Init stores the
 * parent and binds the child controls once. Setup then looks the quest up in QuestManager, keeps
 * its code, fills every section and slides the panel in. The three button handlers act on the code
 * kept by the last successful Setup and hand it to AutomaticMovingManager or QuestManager.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// 의뢰탭 퀘스트 선택시 보상,진행 정보 보여줌
/// 
/// </summary>

public class UIQuestInfo : UIContainerRoot
{
    // UI
    protected UIQuest _parentUI;
    protected UIButton _btnQuestComplete;
    protected UIButton _btnQuestConfirm;        // 지급
    protected UIButton _btnQuestQuickMove;      // 바로가기
    /// <summary>
    /// Its length of three fixes how many reward slots SetChild binds and SetReward can fill, and
    /// _uiItem is created to match it.
    /// </summary>
    protected Transform[] _imgRewardItemIcon = new Transform[3];
    protected UIItem[] _uiItem;
    /// <summary>
    /// Holds two condition lines, and its length drives the condition loops. _imgCompleteMark must
    /// keep the same length because both arrays are indexed together.
    /// </summary>
    protected SpriteText[] _txtQuestCondition = new SpriteText[2];
    protected PackedSprite[] _imgCompleteMark = new PackedSprite[2];
    protected PackedSprite _imgQuestTitleBox;
    protected PackedSprite _imgHeroMark;
    protected SpriteText _txtHero;
    protected BTButton _btnHeroFrame;
    protected BTButton _btnBackgroundHero;
    protected SpriteText _txtQuestName;
    protected SpriteText _txtQuestScript;
    protected SpriteText _txtReward;
    //------------------------------
    protected int _questCode;
    protected AutomaticMovingPathList _automaticMovePathList;

    public static string GetDefaultName() { return "UIQuestInfo"; }

    /// <summary>
    /// Must run before Setup, because Setup writes to the controls that SetChild binds.
    /// </summary>
    public void Init(UIQuest uiQuest)
    {
        this._parentUI = uiQuest;
        SetChild();
    }

    /// <summary>
    /// UI 컴포넌트 연결
    /// </summary>
    protected void SetChild()
    {
        // Lookups are chained by child name: the quest name and hero mark sit under the title box,
        // and the hero label sits under the hero mark. Renaming or moving any of these children in
        // the prefab breaks the chain.
        _imgQuestTitleBox = FindChildComponent<PackedSprite>(transform, "_imgQuestTitleBox");
        _txtQuestName = FindChildComponent<SpriteText>(_imgQuestTitleBox.transform, "_txtQuestName");

        _imgHeroMark = FindChildComponent<PackedSprite>(_imgQuestTitleBox.transform, "_imgHeroMark");
        _txtHero = FindChildComponent<SpriteText>(_imgHeroMark.transform, "_txtHero");         // 주인공
        _txtHero.Text = LocalizationUtil.GetMent(920203401);
        _btnHeroFrame = FindChildComponent<BTButton>(transform, "_btnHeroFrame");// 서브퀘 btn
        _btnBackgroundHero = FindChildComponent<BTButton>(transform, "_btnBackgroundHero"); // 주인공 btn

        // AddInputDelegate binds each button to its tap handler and also returns the button.
        _btnQuestComplete = AddInputDelegate<UIButton>(transform, "_btnQuestComplete", ClickQuestComplete);
        _btnQuestConfirm = AddInputDelegate<UIButton>(transform, "_btnQuestConfirm", ClickQuestConfirm);
        _btnQuestQuickMove = AddInputDelegate<UIButton>(transform, "_btnQuestQuickMove", ClickQuestQuickMove);

        Transform imgRewardBox = transform.FindChild("_imgRewardBox");

        // 보상정보 연결
        _uiItem = new UIItem[_imgRewardItemIcon.Length];
        for (int i = 0; i < _imgRewardItemIcon.Length; i++)
        {
            // Slot children are numbered from one, so index 0 binds "_imgRewardItemIcon_1". Each
            // slot gets a UIItem placed at zero offset inside it.
            _imgRewardItemIcon[i] = FindChildComponent<Transform>(imgRewardBox, "_imgRewardItemIcon_"+(i+1).ToString());
            _uiItem[i] = UIItem.Create(_imgRewardItemIcon[i].transform,Vector2.zero);
        }
        _txtReward = FindChildComponent<SpriteText>(imgRewardBox, "_txtReward");
        // 완료, 진행 라벨 연결
        for (int i = 0; i < _txtQuestCondition.Length; i++)
        {
            _txtQuestCondition[i] = FindChildComponent<SpriteText>(transform, "_txtQuestCondition_" + (i + 1).ToString());
            // Each condition label has its own completion mark under an "_imgSimbol" child, which
            // keeps label and mark at the same index.
            Transform imgSimbol = _txtQuestCondition[i].transform.FindChild("_imgSimbol");
            _imgCompleteMark[i] = FindChildComponent<PackedSprite>(imgSimbol.transform, "_imgCompleteMark"); // "완료" 
        }

        _txtQuestScript = FindChildComponent<SpriteText>(transform, "_txtQuestScript");

        // Static captions are set once here rather than on each Setup.
        _txtReward.Text =   LocalizationUtil.GetMent(920203002);
        _btnQuestComplete.Text = LocalizationUtil.GetMent(920203203);
        _btnQuestConfirm.Text = LocalizationUtil.GetMent(920203201);
        _btnQuestQuickMove.Text = LocalizationUtil.GetMent(920203202);
       
    }

    public void Setup(int questCode)
    {
        RenewalQuest curQuest = SingletonGameObjectBase<QuestManager>.Instance.GetQuest(questCode);
        // An unknown code leaves the panel, its visibility and the stored code unchanged.
        if (curQuest == null) return;

        _questCode = questCode;

        IsVisible = true;

        // The name is passed through Constants.FontReplace with a color tag before display. The
        // description below is passed through Constants.StringReplace with the hero's name.
        Constants.FontReplace fontReplace = new Constants.FontReplace(curQuest._QuestTableInfo._Name, "[#ffdb2b]");
        _txtQuestName.Text = fontReplace._NewText;

        // 의뢰 타입 별 창 UI 변경
        InitQuestStreamType(curQuest);

        // 퀘스트 설명 변경
        Constants.StringReplace conentsTxt = new Constants.StringReplace(curQuest._QuestTableInfo._Description, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name);
        _txtQuestScript.Text = conentsTxt._NewText;

        // 퀘스트 진행도에 따른 버튼 상태 변경
        SetQuestStateButton(curQuest._CurrentQuestState);
        // 퀘스트 수행 조건
        SetConditionInfo(curQuest._CompleteConditionList);
        // 보상
        SetReward(curQuest);

        // The slide-in runs after all content is filled, so the panel arrives already showing the
        // new quest.
        Tween();
    }

    /// <summary>
    /// 의뢰 타입 별 창 UI 변경
    /// </summary>
    /// <param name="quest"></param>
    private void InitQuestStreamType(RenewalQuest quest)
    {
        // Tutorial and Main share one layout with the hero mark and the hero background button.
        // Sub swaps those for the frame button. Any other sort type leaves these three objects as
        // the previous quest set them.
        switch (quest._QuestTableInfo._SortType)
        {
            case Constants.QuestSortType.Tutorial:
            case Constants.QuestSortType.Main:
                _imgQuestTitleBox.PlayAnim(0);
                _imgHeroMark.gameObject.SetActive(true);
                _btnBackgroundHero.gameObject.SetActive(true);
                _btnHeroFrame.gameObject.SetActive(false);
                break;

            case Constants.QuestSortType.Sub:
                _imgQuestTitleBox.PlayAnim(0);
                _imgHeroMark.gameObject.SetActive(false);
                _btnBackgroundHero.gameObject.SetActive(false);
                _btnHeroFrame.gameObject.SetActive(true);
                break;
        }
    }

    private void Tween()
    {
        // Stopping tweens on this transform first keeps a repeated Setup from running two slides
        // at once.
        Holoville.HOTween.HOTween.Kill(transform);

        // The panel snaps its world x to half the screen width. It then moves at constant speed
        // over 0.2 seconds to local position (315, -42, -10), and the tweener is added to the base
        // class's _hotweenList.
        transform.position = new Vector3(UIContainerBase.HalfScreenWidth, transform.position.y, transform.position.z);

        Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To(
            transform,
            0.2f,
            new Holoville.HOTween.TweenParms().
            Prop("localPosition", new Vector3(315, -42, -10)).
            Ease(Holoville.HOTween.EaseType.Linear));

        _hotweenList.Add(tweener);
    }

    private void SetConditionInfo(CompleteCondition[] conditionFlag)
    {
        StringBuilder sb = new StringBuilder();

        // Reads conditionFlag[0] and conditionFlag[1] by label index, so the list needs at least
        // two entries.
        for (int i = 0; i < _txtQuestCondition.Length; i++)
        {
            if (string.IsNullOrEmpty(conditionFlag[i]._GuideMent) == false)
            {
                _txtQuestCondition[i].gameObject.SetActive(true);

                // Example: guide text "Hunt", complete value 5, progress 3 and the show-count flag
                // set give "Hunt 3/5". With a complete value of zero the guide text is shown
                // alone. The builder is cleared after each use so text never carries over to the
                // next line.
                if (conditionFlag[i]._CompleteValue > 0)
                {
                    sb.Append(conditionFlag[i]._GuideMent);
                    if (conditionFlag[i]._IsShowCount)
                    {
                        sb.Append(" ");
                        sb.Append(conditionFlag[i]._CurrentProgress);
                        sb.Append("/");
                        sb.Append(conditionFlag[i]._CompleteValue);
                    }
                    _txtQuestCondition[i].Text = sb.ToString();
                    sb.Length = 0;
                }
                else
                {
                    _txtQuestCondition[i].Text = conditionFlag[i]._GuideMent;
                }

                // A line counts as done only when progress has reached the target and the
                // condition's own completion flag is set. Done lines turn green and show their
                // mark; other lines use pale yellow and hide it. With a target of 0, any progress
                // passes the first test.
                if (conditionFlag[i]._CompleteValue <= conditionFlag[i]._CurrentProgress && conditionFlag[i]._IsCompleteCondition)
                {
                    _txtQuestCondition[i].SetColor(new Color(0.29411766f, 1, 0.29411766f));
                    _imgCompleteMark[i].gameObject.SetActive(true);
            
                }
                else
                {
                    _txtQuestCondition[i].SetColor(new Color(1, 0.96862745f, 0.6f));
                    _imgCompleteMark[i].gameObject.SetActive(false);
                }
            }
            else
            {
                _txtQuestCondition[i].gameObject.SetActive(false);
            }
        }
    }

    private void SetReward(RenewalQuest quest)
    {
        for (int i = 0; i < _imgRewardItemIcon.Length; i++)
        {
            // Hiding every slot first keeps rewards from the previously shown quest from staying
            // visible.
            _imgRewardItemIcon[i].gameObject.SetActive(false);
        }

        CompleteRewardData data = SingletonGameObjectBase<QuestManager>.Instance.GetRewardItemInfo(quest._Code);

        // Missing reward data counts as zero for everything, so no slot is shown.
        int gold = data != null ? data._Gold : 0;
        int xp = data != null ? data._Xp : 0;
        int gem = data != null ? data._Gem : 0;

        int itemCode = 0;
        // cur is the next free slot, and rewards take slots in the order gold, xp, gem, then the
        // item. Example: gold 100, xp 0 and gem 5 put gold in slot 0, gem in slot 1 and any item
        // in slot 2.
        int cur = 0;

		if (gold > 0)
		{
            // Each currency reward is shown through UIItem using a fixed item code for that
            // currency, with the amount as the count.
            itemCode = 150021;
			_imgRewardItemIcon[cur].gameObject.SetActive (true);
			_uiItem[cur].SetData (itemCode, gold);
			cur++;
		}

        if (xp > 0)
		{
            itemCode = 150020;
			_imgRewardItemIcon[cur].gameObject.SetActive (true);
            _uiItem[cur].SetData(itemCode, xp);
			cur++;
		}

        if (gem > 0)
		{
            itemCode = 150022;
			_imgRewardItemIcon[cur].gameObject.SetActive (true);
            _uiItem[cur].SetData(itemCode, gem);
			cur++;
		}

        // The item slot uses the reward data's own item code and count, and cur is not advanced
        // after it.
        if (data != null && data._ItemCode > 0)
        {
            _imgRewardItemIcon[cur].gameObject.SetActive(true);
            _uiItem[cur].SetData(data._ItemCode, data._ItemCount);
        }
    }

    private void SetQuestStateButton(QuestConstants.QuestState questState)
    {
        // Each listed state shows exactly one button: quick move for None and Progress, confirm
        // for Give, and complete for Complete. A state not listed here leaves the buttons as they
        // were.
        switch (questState)
        {
            case QuestConstants.QuestState.None:        // 진행가능
                _btnQuestComplete.gameObject.SetActive(false);
                _btnQuestConfirm.gameObject.SetActive(false);
                _btnQuestQuickMove.gameObject.SetActive(true);
                break;

            case QuestConstants.QuestState.Give:        //지급 ( 의뢰 완료창 ) 
                _btnQuestComplete.gameObject.SetActive(false);
                _btnQuestConfirm.gameObject.SetActive(true);
                _btnQuestQuickMove.gameObject.SetActive(false);
                break;

            case QuestConstants.QuestState.Progress:        //진행중
                _btnQuestComplete.gameObject.SetActive(false);
                _btnQuestConfirm.gameObject.SetActive(false);
                _btnQuestQuickMove.gameObject.SetActive(true);
                break;

            case QuestConstants.QuestState.Complete:        //완료가능 (보상받기창)
                _btnQuestComplete.gameObject.SetActive(true);
                _btnQuestConfirm.gameObject.SetActive(false);
                _btnQuestQuickMove.gameObject.SetActive(false);
                break;
        }
    }

    #region << 버튼 이벤트 >>

    private void ClickQuestComplete(ref POINTER_INFO ptr)
    {
        // Only a tap acts; other pointer events on the button are ignored.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);

            // Hands the stored quest code to AutomaticMovingManager with the Complete state. The
            // confirm handler below does the same with Give.
            SingletonBase<AutomaticMovingManager>.Instance.MoveQuestInfo(_questCode, QuestConstants.QuestState.Complete);
        }

    }

    private void ClickQuestConfirm(ref POINTER_INFO ptr)
    {

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);

            SingletonBase<AutomaticMovingManager>.Instance.MoveQuestInfo(_questCode, QuestConstants.QuestState.Give);
        }
    }

    private void ClickQuestQuickMove(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);

            // Quick move goes to QuestManager rather than AutomaticMovingManager, matching the
            // None and Progress states that show this button.
            SingletonGameObjectBase<QuestManager>.Instance.QuickMove(_questCode);
        }
    }

    #endregion
}
