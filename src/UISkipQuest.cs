/*
 * Shows a skip button for one quest. A tap or the back key opens a confirm popup, and confirming
 * sends a SkipQuestEvent to the matching tutorial quest.
 */
using UnityEngine;
using Holoville.HOTween;

public class UISkipQuest : UIContainerBase
{
    protected UIButton _btnSkip = null;

    protected int _questSeq = 0;

    private bool _isShowPopup = false;

    public static string GetDefaultName()
    {
        return "UISkipQuest";
    }

    public static UISkipQuest Create(int questSeq)
    {
        // Setup runs right after creation so the quest sequence is known before any click.
        UISkipQuest uiContainer = Create<UISkipQuest>(GetDefaultName(), 351180, false);
        uiContainer.Setup(questSeq);
        return uiContainer;
    }

    protected override void SetActivatedInputBack()
    {
        // Back input is enabled and goes through OnInputBack to the same path as a tap.
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        OnClickSkip();
    }

    protected override void SetChild()
    {
        _btnSkip = SetInputDelegate<UIButton>(transform, "_btnSkip", new EZInputDelegate(this.ClickSkipButton));
    }

    protected void Setup(int questSeq)
    {
        _questSeq = questSeq;
    }

    protected void ClickSkipButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickSkip();
        }
    }

    private void OnClickSkip()
    {
        PlayClickAction(_btnSkip.transform);
        PlayUISound(UIConstants.UISound.button_basic);

        // The flag blocks a second popup while one is open; only Cancel clears it, so after
        // confirming, further taps open nothing.
        if (!_isShowPopup)
        {
            _isShowPopup = true;

            SystemPopupInfo info = new SystemPopupInfo
                    (
                    920801031
                    , () => Skip()
                    , () => { _isShowPopup = false; }
                    , UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel
                    );

            UISystemPopUp.Show(info);
        }
    }

    protected void Skip()
    {
        SkipQuestEvent skipEvent = new SkipQuestEvent(_questSeq);

        // If no tutorial exists for this sequence, the event is built but not sent and nothing
        // happens.
        if (SingletonGameObjectBase<QuestManager>.Instance.IsExistTutorial(_questSeq))
        {
            Quest quest = SingletonGameObjectBase<QuestManager>.Instance.GetTutorial(_questSeq);
            quest.OnMessage(this, skipEvent);
        }
    }
}
