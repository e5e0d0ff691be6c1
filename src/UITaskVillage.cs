/*
 * Shows a compact summary of the main quest in the village menu and acts on it when tapped. Init
 * binds the button, the title and two condition labels. Refresh rebuilds the title and condition
 * lines from the current main quest's state, and a tap routes to quick move or to the quest-info
 * move based on that same state. SetGuideArrow shows a guide particle over the button only for
 * low-level heroes while no compulsory tutorial is in progress.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// 좌측 중간 의뢰 정보창
/// </summary>
public class UITaskVillage : UIContainerRoot
{
    private UIVillageMenu _parentUI;

    private BTButton _btnInfo;
    //제목과 진행조건
    private SpriteText _textTitle;
    private SpriteText[] _textConditions = new SpriteText[2];

    private UIParticleController _guideParticle;

    public static string GetDefaultName() { return "UITaskVillage"; }

    public void Init(UIVillageMenu uiVillage)
    {
        this._parentUI = uiVillage;
        SetChild();
    }

    private void SetChild()
    {
        _btnInfo = FindChildComponent<BTButton>(transform, "_taskInfo");

        // If the "_taskInfo" child is missing, no label is bound. Refresh and SetGuideArrow use
        // these fields without checking them.
        if (_btnInfo != null)
        {
            _btnInfo.SetInputDelegate(OnClickTask);
            _textTitle = FindChildComponent<SpriteText>(_btnInfo.transform, "_textTitle");
            for (int i = 0; i < _textConditions.Length; i++)
                _textConditions[i] = FindChildComponent<SpriteText>(_btnInfo.transform, "_textCondition" + (i + 1).ToString());
        }
    }

    public void OnClickTask(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.select_basic);

            RenewalQuest curQuest = SingletonGameObjectBase<QuestManager>.Instance.GetMainQuest();
            if (curQuest == null) return;

            // None and Progress go to QuestManager.QuickMove, while Give and Complete go to
            // AutomaticMovingManager with that state. This is the same routing as the buttons in
            // UIQuestInfo.
            switch (curQuest._CurrentQuestState)
            {
                case QuestConstants.QuestState.None:
                    SingletonGameObjectBase<QuestManager>.Instance.QuickMove(curQuest._Code);
                    break;
                case QuestConstants.QuestState.Give:
                    SingletonBase<AutomaticMovingManager>.Instance.MoveQuestInfo(curQuest._Code, QuestConstants.QuestState.Give);
                    break;
                case QuestConstants.QuestState.Progress:
                    SingletonGameObjectBase<QuestManager>.Instance.QuickMove(curQuest._Code);
                    break;
                case QuestConstants.QuestState.Complete:
                    SingletonBase<AutomaticMovingManager>.Instance.MoveQuestInfo(curQuest._Code, QuestConstants.QuestState.Complete);
                    break;
            }

        }
    }

    protected bool IsShowGuideArrow()
    {
        // The limit defaults to 10 unless data table code 800200006 exists. Its value is converted
        // through float to int, so 10.0 gives 10.
        int levelLimit = 10;
        int currentHeroLevel = 0;

        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(800200006))
            levelLimit = (int)(float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800200006, "value");

        // Without a hero or a level list, the level counts as 0, so only the tutorial check can
        // hide the arrow.
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
        {
            if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels != null)
                currentHeroLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
        }

        // The arrow shows up to and including the limit: with a limit of 10, a level 10 hero sees
        // it but a level 11 hero does not.
        if (currentHeroLevel > levelLimit)
            return false;

        if (SingletonGameObjectBase<QuestManager>.Instance.IsExistProgressCompulsionTutorial())
            return false;

        return true;
    }

    public void SetGuideArrow(bool visible, int type = 0)
    {
        // When the arrow isn't allowed, the visible argument is ignored and any existing particle
        // is hidden.
        if (IsShowGuideArrow() == false)
        {
            if (_guideParticle != null)
                _guideParticle.gameObject.SetActive(false);

            return;
        }

        // The particle is created once on first use, parented to the task button, and reused
        // afterward.
        if (_guideParticle == null)
            _guideParticle = CreateUIParticle(_btnInfo.transform, 581003, "QuestGuideArrow", Vector3.zero);

        // Type 0 places the arrow left of the button at x -95; any other type places it to the
        // right at x 216. Both use z -50.
        if (type == 0)
        {
            // 좌->우
            _guideParticle.transform.localPosition = new Vector3(-95, 0, -50f);
        }
        else
        {
            // 우-> 좌
            _guideParticle.transform.localPosition = new Vector3(216, 0, -50f);
        }

        _guideParticle.gameObject.SetActive(visible);
    }


    public override void Refresh()
    {
        RenewalQuest curQuest = SingletonGameObjectBase<QuestManager>.Instance.GetMainQuest();
        if (curQuest == null) return;

        Constants.FontReplace fontReplace = new Constants.FontReplace(curQuest._QuestTableInfo._Name, "[#ffdb2b]");
        StringBuilder sb = new StringBuilder();
        sb.Append(fontReplace._NewText);

        // Only a quest in Progress gets the status suffix after its title.
        if (curQuest._CurrentQuestState == QuestConstants.QuestState.Progress)
        {
            sb.Append("[#ffff00]" + LocalizationUtil.GetMent(920263019)); //(진행중)
        }

        _textTitle.Text = sb.ToString();

        switch (curQuest._CurrentQuestState)
        {
            case QuestConstants.QuestState.None:            // 진행가능
            case QuestConstants.QuestState.Give:            // 의뢰 완료창 
                _textConditions[0].gameObject.SetActive(true);
                _textConditions[1].gameObject.SetActive(false);

                // For None and Give only one line is shown: the name looked up through the
                // quest_ment_code of the giving NPC's table row.
                int nameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(curQuest._QuestTableInfo._GiveNpcCode, "quest_ment_code");
                string questGiveName = LocalizationUtil.GetMent(nameCode);

                _textConditions[0].Text = questGiveName;
                break;

            default:
                CompleteCondition[] conditions = curQuest._CompleteConditionList;

                // Clearing the builder drops the title text before the condition lines reuse it,
                // and it is cleared again after each line. The loop reads conditions[0] and
                // conditions[1], so the list needs two entries.
                sb.Length = 0;
                for (int j = 0; j < _textConditions.Length; j++)
                {
                    if (string.IsNullOrEmpty(conditions[j]._GuideMent) == false)
                    {
                        _textConditions[j].gameObject.SetActive(true);

                        sb.Append(conditions[j]._GuideMent);

						if(conditions[j]._CompleteValue > 0 && conditions[j]._IsShowCount)
						{
                            sb.Append(" ");
                            sb.Append(conditions[j]._CurrentProgress);
                            sb.Append("/");
                            sb.Append(conditions[j]._CompleteValue);
						}
                        
                        // A line is complete when progress has reached the target and the
                        // condition's completion flag is set. Example: progress 5 of 5 with the
                        // flag set gives the guide text, then " 5/5" if counts are shown, then the
                        // green completion text.
                        bool complete = conditions[j]._CurrentProgress >= conditions[j]._CompleteValue ? conditions[j]._IsCompleteCondition : false;
                        if(complete)
                        {
                            sb.Append("[#00ff00]" + LocalizationUtil.GetMent(920263017));
                        }

                        _textConditions[j].Text = sb.ToString();
                        sb.Length = 0;
                    }
                    else
                    {
                        _textConditions[j].gameObject.SetActive(false);
                    }
                }
                break;
        }
    }
}
