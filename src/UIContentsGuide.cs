/*
 * Shows an NPC guide dialog with a portrait and name, a message the player pages through by
 * tapping, up to four action buttons and an exit button, each of which forwards taps to callbacks
 * the caller supplies. Create builds the container through the base factory and then runs Setup.
 * Setup relies on the widgets that SetChild looks up: it sets the NPC, splits the message into
 * pages, stores the callbacks and builds the buttons. ShowMent and nextMent share _mentList and
 * _mentIdx. Once the last page is showing, NoMoreMentProcess hides the next-page arrow and unhooks
 * the message backgrounds' tap handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class UIContentsGuide : UIContainerBase
{
    /// <summary>
    /// Index into _mentList of the page currently displayed; Setup resets it to 0 and only nextMent
    /// advances it.
    /// </summary>
    int _mentIdx = 0;

    Transform _upperLeftContainer;
    Transform _lowerRightContainer;
    Transform _middleCenterContainer;
    Transform _lowerCenterContainer;
    private Transform _mentContainer;

    /// <summary>
    /// Action buttons in the order they were created, which is not their slot index when some slots
    /// are unnamed; SetBtnLock indexes this list.
    /// </summary>
    private List<UIButton> _uiBtnAction = new List<UIButton>();

    private UIButton _uiBtnExit;
    private UIButton _uiBtnMentBackground_1;
    private UIButton _uiBtnMentBackground_2;
    private PackedSprite _uiImgNext;
    private SimpleSprite _uiImgNpc;

    private SpriteText _uitxtName;
    private SpriteText _uitxtMent;
    private SpriteText _uitxtNext;

    private Action _exitButtonClickEvent;
    /// <summary>
    /// Callbacks by slot 0 to 3; Setup replaces this array with the caller's, and the click
    /// handlers read indices 0 to 3 directly.
    /// </summary>
    private Action[] _actionButtonClickEvents = new Action[4];

    /// <summary>
    /// Message pages produced by ShowMent; each entry is one block of text between blank lines.
    /// </summary>
    private List<string> _mentList = new List<string>();
    private string _npcName;

    public UIContentsGuide()
        : base()
    {
    }

    public static string GetDefaultName()
    {
        return "UIContentsGuide";
    }

    /// <summary>
    /// If the base factory returns null, Setup is skipped and null is returned to the caller.
    /// </summary>
    public static UIContentsGuide Create(int npcCode, int mentCode, int[] btnNameCodes, Action[] actionButtonEvent, Action exitButtonEvent)
    {
        UIContentsGuide container = UIContainerBase.Create<UIContentsGuide>(
            GetDefaultName(),
            567701,
            false,
            null);

        if (container != null)
        {
            container.Setup(npcCode, mentCode, btnNameCodes, actionButtonEvent, exitButtonEvent);
        }

        return container;
    }

    /// <summary>
    /// Turning this flag on routes the back input to OnInputBack, which takes the same path as the
    /// exit button.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        this._IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        this.OnClickExit();
    }

    protected override void _Awake()
    {
        this.Open();
    }

    protected override void SetChild()
    {
        this._upperLeftContainer = this.transform.FindChild("_upperLeftContainer");

        this._uiBtnExit = this._upperLeftContainer.AddInputDelegate<UIButton>("_uiBtnExit",
            new EZInputDelegate(this.ClickExitButton));
        this._uiBtnExit.Text = LocalizationUtil.GetMent(920201001);

        this._middleCenterContainer = this.transform.FindChild("_middleCenterContainer");
        this._lowerRightContainer = this.transform.FindChild("_lowerRightContainer");
        this._lowerCenterContainer = this.transform.FindChild("_lowerCenterContainer");

        // Each container is pinned to its screen anchor, so children placed inside later, such as
        // the action buttons, are positioned relative to that corner or center.
        SetAnchorPosition(this._lowerCenterContainer, UIConstants.Anchor.Lower_Center);
        SetAnchorPosition(this._upperLeftContainer, UIConstants.Anchor.Upper_Left);
        SetAnchorPosition(this._lowerRightContainer, UIConstants.Anchor.Lower_Right);
        SetAnchorPosition(this._middleCenterContainer, UIConstants.Anchor.Middle_Center);

        this._mentContainer = this._lowerCenterContainer.FindChild("_mentContainer");

        this._uiBtnMentBackground_1 = this._mentContainer.FindChildComponent<UIButton>("_uiBtnMentBackground_1");
        this._uiBtnMentBackground_2 = this._mentContainer.FindChildComponent<UIButton>("_uiBtnMentBackground_2");
        // Both message backgrounds advance the page; the handler is removed again once the last
        // page is reached.
        this._uiBtnMentBackground_1.AddInputDelegate(this.ClickMentButton);
        this._uiBtnMentBackground_2.AddInputDelegate(this.ClickMentButton);

        this._uiImgNext = this._mentContainer.FindChildComponent<PackedSprite>("_uiImgNext");
        this._uitxtNext = this._mentContainer.FindChildComponent<SpriteText>("_uitxtNext");
        this._uitxtNext.Text = LocalizationUtil.GetMent(920203301);

        this._uiImgNpc = this._lowerCenterContainer.FindChildComponent<SimpleSprite>("_uiImgNpc");
        this._uitxtName = this._mentContainer.FindChildComponent<SpriteText>("_uitxtName");
        this._uitxtMent = this._mentContainer.FindChildComponent<SpriteText>("_uitxtMent");
    }

    private void Setup(int npcCode, int mentCode, int[] btnNameCodes, Action[] actionButtonEvent, Action exitButtonEvent)
    {
        SetNpc(npcCode);

        // A code of zero or less leaves the message list, text and next arrow untouched.
        if (mentCode > 0)
        {
            this._mentIdx = 0;
            this._mentList.Clear();
            ShowMent(LocalizationUtil.GetMent(mentCode));
        }

        // The caller's array is stored as-is rather than copied into the preallocated four-slot
        // array.
        this._actionButtonClickEvents = actionButtonEvent;
        this._exitButtonClickEvent = exitButtonEvent;

        CreateActionButton(btnNameCodes);
    }

    private void SetNpc(int npcCode)
    {
        // A code of zero or less shows a placeholder name and clears the portrait texture instead.
        if (npcCode > 0)
        {
            this.SetNpcName(LocalizationUtil.FindName(npcCode));
            int posX = 0;
            int posY = 0;
            int size = 0;

            // The icon position and size come back through the ref arguments and are then applied
            // to the portrait sprite.
            UIConstants.UIConst.GetNpcIconInfo(npcCode, ref posX, ref posY, ref size);

            this.ChangeSimpleSprite(this._uiImgNpc, size, posX, posY,
                false, null, false);
        }
        else
        {
            this._uitxtName.Text = "?????";
            this._uiImgNpc.SetTexture(null);
        }
    }

    private void SetNpcName(string npcName)
    {
        this._npcName = npcName;
        this.ShowName();
    }

    private void ShowName()
    {
        // An empty name leaves whatever the label already shows.
        if (string.IsNullOrEmpty(this._npcName))
        {
            return;
        }

        Color nameColor = new Color(1f, 0.9843137f, 0.5725490f, 1.0f);
        this._uitxtName.Text = nameColor + this._npcName;
    }

    public void SetMentPositionX(float x)
    {
        this._uitxtMent.transform.localPosition =
            new Vector3(x, this._uitxtMent.transform.localPosition.y, this._uitxtMent.transform.localPosition.z);
    }

    private void ShowMent(string ment)
    {
        if (string.IsNullOrEmpty(ment))
        {
            return;
        }

        // Substitutes the hero's name into the message before it is paged.
        Constants.StringReplace stringReplace =
            new Constants.StringReplace(ment, new string[] { CharacterManager.Instance._Hero._Info._Name });
        ment = stringReplace._NewText;

        // Blank lines separate pages. For "A\nB\n\nC", the split gives ["A","B","","C"]. At the
        // blank entry, "A\nB\n" loses its trailing newline and becomes page "A\nB"; "C\n" is added
        // after the loop. Consecutive or leading blank lines create no empty page.
        string[] splitMents = ment.Split('\n');

        string eachMent = string.Empty;

        for (int i = 0; i < splitMents.Length; ++i)
        {
            if (splitMents[i] == string.Empty)
            {
                if (eachMent != string.Empty)
                {
                    eachMent = eachMent.Remove(eachMent.Length - 1);
                    this._mentList.Add(eachMent);
                    eachMent = string.Empty;
                }
            }
            else
            {
                eachMent += splitMents[i] + '\n';
            }
        }

        // The final page keeps its trailing newline, unlike pages closed by a blank line.
        if (eachMent != string.Empty)
        {
            this._mentList.Add(eachMent);
        }

        // With several pages, the next arrow is shown and yoyos toward (450, 75, -30) forever. The
        // tween is added to _hotweenList. A single page goes straight to the finished state.
        if (this._mentList.Count > 1)
        {
            this._uiImgNext.Hide(false);
            Tweener tweener = HOTween.To(this._uiImgNext.transform, 0.5f,
                                         new TweenParms().Prop("localPosition", new Vector3(450f, 75f, -30f))
                                                         .Loops(-1, LoopType.Yoyo)
                                                         .Ease(EaseType.EaseOutCubic));
            _hotweenList.Add(tweener);
            this._uitxtNext.gameObject.SetActive(true);
        }
        else
        {
            NoMoreMentProcess();
        }

        // Shows the page at _mentIdx, which Setup set to 0.
        this._uitxtMent.Text = this._mentList[this._mentIdx];
    }

    /// <summary>
    /// Puts the dialog into its finished state: the arrow and its label are hidden, and tapping the
    /// message no longer advances it.
    /// </summary>
    private void NoMoreMentProcess()
    {
        HideNextImgae();
        this._uiBtnMentBackground_1.RemoveInputDelegate(this.ClickMentButton);
        this._uiBtnMentBackground_2.RemoveInputDelegate(this.ClickMentButton);
    }

    private void HideNextImgae()
    {
        // Parks the arrow just off its tween target before hiding it.
        this._uiImgNext.transform.localPosition = new Vector3(450f + 5f, 75f - 2f, -30f);
        this._uiBtnMentBackground_1.RemoveInputDelegate(this.ClickMentButton);
        this._uiBtnMentBackground_2.RemoveInputDelegate(this.ClickMentButton);
        this._uiImgNext.Hide(true);
        this._uitxtNext.gameObject.SetActive(false);
    }

    private void nextAnimComplete()
    {
        this._uiImgNext.Color = new Color(1f, 1f, 1f, 1f);
    }

    private void CreateActionButton(int[] btnNameCodes)
    {
        if (btnNameCodes == null)
        {
            return;
        }

        // With fewer than four codes, no buttons are created at all. A code of zero or less leaves
        // that slot's name null, so the slot gets no button.
        if (btnNameCodes.Length < 4)
        {
            return;
        }

        string[] btnNames = new string[4];

        for (int i = 0; i < btnNameCodes.Length; ++i)
        {
            if (btnNameCodes[i] > 0)
            {
                btnNames[i] = LocalizationUtil.GetMent(btnNameCodes[i]);
            }
        }

        this.CreateActionButton(btnNames);
    }

    private void CreateActionButton(string[] btnNames)
    {
        for (int i = 0; i < 4; ++i)
        {
            if (string.IsNullOrEmpty(btnNames[i]) == false)
            {
                // The x offset depends on how many buttons already exist, so buttons pack leftward
                // without gaps. For example, if only slots 0 and 2 are named, they land at x =
                // -180 and x = -380.
                UIButton uiBtnAction = CreateChild<UIButton>(this._lowerRightContainer, 351011,
                                                                               "_uiBtnAction" + i,
                                                                               new Vector3(-180f - 200f * this._uiBtnAction.Count, 80f, -60f));
                uiBtnAction.Text = btnNames[i];

                // Each slot is bound to its own handler, so a callback follows its slot index and
                // not the button's on-screen position.
                switch (i)
                {
                    case 0:
                        uiBtnAction.AddInputDelegate(this.ClickActionOneButton);
                        break;

                    case 1:
                        uiBtnAction.AddInputDelegate(this.ClickActionTwoButton);
                        break;

                    case 2:
                        uiBtnAction.AddInputDelegate(this.ClickActionThreeButton);
                        break;

                    case 3:
                        uiBtnAction.AddInputDelegate(this.ClickActionFourButton);
                        break;
                }

                this._uiBtnAction.Add(uiBtnAction);
            }
        }
    }

    private void nextMent()
    {
        // Does nothing when already on the last page.
        if (this._mentIdx + 1 < this._mentList.Count)
        {
            this._mentIdx++;
            this._uitxtMent.Text = this._mentList[this._mentIdx];

            // Reaching the last page ends paging, so further taps on the message have no effect.
            if (this._mentIdx + 1 == this._mentList.Count)
            {
                this.NoMoreMentProcess();
            }
        }
    }

    public void SetBtnLock(int index, int lockValueCode)
    {
        // The index refers to creation order in _uiBtnAction, not to the slot passed in Setup.
        UIImgContentsLock.Create(this._uiBtnAction[index].transform, UIImgContentsLock.LockType.Building, lockValueCode);
    }

    // button event.
    private void ClickActionOneButton(ref POINTER_INFO ptr)
    {
        // Only taps are handled. Other pointer targets are released, a click animation and sound
        // play, and then the slot 0 callback runs if one was set.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f);

            if (this._actionButtonClickEvents[0] != null)
            {
                this._actionButtonClickEvents[0]();
            }
        }
    }

    // button event.
    private void ClickActionTwoButton(ref POINTER_INFO ptr)
    {
        // Same flow as slot 0, invoking the slot 1 callback.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f);

            if (this._actionButtonClickEvents[1] != null)
            {
                this._actionButtonClickEvents[1]();
            }
        }
    }

    // button event.
    private void ClickActionThreeButton(ref POINTER_INFO ptr)
    {
        // Same flow as slot 0, invoking the slot 2 callback.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f);

            if (this._actionButtonClickEvents[2] != null)
            {
                this._actionButtonClickEvents[2]();
            }
        }
    }

    // button event.
    private void ClickActionFourButton(ref POINTER_INFO ptr)
    {
        // Same flow as slot 0, invoking the slot 3 callback.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f);

            if (this._actionButtonClickEvents[3] != null)
            {
                this._actionButtonClickEvents[3]();
            }
        }
    }

    // button event.
    private void ClickExitButton(ref POINTER_INFO ptr)
    {
        // Releases other pointer targets before the shared exit path; the back input reaches
        // OnClickExit without this step.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            OnClickExit();
        }
    }

    /// <summary>
    /// Only plays feedback and calls the exit callback; closing the dialog is left to that
    /// callback.
    /// </summary>
    private void OnClickExit()
    {
        UIContainerRoot.PlayClickAction(this._uiBtnExit.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f);

        if (this._exitButtonClickEvent != null)
        {
            this._exitButtonClickEvent();
        }
    }

    // button event.
    private void ClickMentButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            // Both backgrounds animate whichever one was tapped, so the message box reacts as a
            // single surface.
            UIContainerRoot.PlayClickAction(this._uiBtnMentBackground_1.transform, null);
            UIContainerRoot.PlayClickAction(this._uiBtnMentBackground_2.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f);
            this.nextMent();
        }
    }

    protected override void CloseProccess()
    {
        // Closing removes this container from the UI manager by its container name.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(this._name);
    }
}
