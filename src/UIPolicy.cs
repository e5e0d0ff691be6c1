/*
 * Shows a consent screen with two checkbox rows, and can swap to a scrolling panel that holds the
 * full text of either agreement. Create builds the container and calls Setup. Setup stores the
 * completion callback, disables the agree button, fills the labels and shows the checkbox panel
 * before opening. Each check handler flips its own flag and then works out from both flags whether
 * agree is enabled. The inform handlers swap to the text panel, filled from a newly built
 * PolicyContents tree, and its confirm button swaps back. Agree closes the screen and runs the
 * callback once; close and denial send the scene manager back to the intro state.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Container for the consent flow. All of its decision state is the two bool flags. The handlers
/// read and write them, and the enabled state of _btnAgree is reset from them on every check tap
/// instead of being kept as a separate fact. A new instance starts with both flags false, because
/// C# gives bool fields that default. Setup disables agree to match, so a freshly created screen
/// never allows agreement until both rows are ticked.
/// </summary>
public class UIPolicy : UIContainerBase
{
    #region self var
    // 화면구성
    private BTButton _btnInfoOutBg;
    private SpriteText _txtTitle;
    private UIButton _btnClose;

    /// <summary>
    /// Background of the first checkbox row and the search parent for its check and inform buttons.
    /// Both rows use the same child names, "_btnCheck" and "_btnInform". Only this parent versus
    /// _bgCheckAgree_ConfirmPI decides which row's button a lookup returns.
    /// </summary>
    private PackedSprite _bgCheckAgree_Policy;
    private UIButton _btnCheck_Policy;
    /// <summary>
    /// Sprite that plays "check" or "uncheck" to mirror _agree_Policy. It is only the visual.
    /// OnClickCheck_Policy decides from the flag, never from the sprite, so the two can only drift
    /// if something outside these handlers animates the sprite.
    /// </summary>
    private PackedSprite _imgCheck_Policy;
    private SpriteText _txtCheck_Policy;
    private UIButton _btnInform_Policy;
    private SpriteText _txtInform_Policy;

    /// <summary>
    /// Background of the second row, which plays the same scoping role as _bgCheckAgree_Policy for
    /// the shared child names. Its inform button opens the terms text, not a separate document of
    /// its own.
    /// </summary>
    private PackedSprite _bgCheckAgree_ConfirmPI;
    private UIButton _btnCheck_ConfirmPI;
    /// <summary>
    /// Visual mirror of _agree_ConfirmPI, driven only through CheckBox from OnClickCheck_ConfirmPI.
    /// </summary>
    private PackedSprite _imgCheck_ConfirmPI;
    private SpriteText _txtCheck_ConfirmPI;
    private UIButton _btnInform_ConfirmPI;
    private SpriteText _txtInform_ConfirmPI;

    /// <summary>
    /// The button that completes the flow. It is enabled only while both flags are true: Setup
    /// clears it, and each check handler sets it from the pair after flipping its own flag.
    /// OnClickAgree still re-tests both flags, so a tap that arrives while the button happens to be
    /// enabled for any other reason does nothing.
    /// </summary>
    private UIButton _btnAgree;
    private SpriteText _txtAgree;
    private UIButton _btnDenial;
    private SpriteText _txtDenial;

    /// <summary>
    /// Root of the text panel, a sibling of _btnInfoOutBg under this container's transform. It
    /// holds the title text, the scroll list and the confirm button, and it is shown only between
    /// an inform tap and the confirm tap.
    /// </summary>
    private BTButton _btnTreaty;
    private SpriteText _txtTreatyTitle;
    /// <summary>
    /// Scroll list inside the text panel. OpenTreaty adds one UITreatyContents item per call.
    /// OpenPolicy calls ClearList(true) on it only while it is active in the hierarchy, so the item
    /// count depends on the order OpenPolicy uses.
    /// </summary>
    private UIScrollListEx _scrList;
    private UIButton _btnTreatyConfirm;

    //내부 변수
    private Action _CompleteAction;
    private UniWebView _webview;
    /// <summary>
    /// Agreement flag for the privacy policy row. It starts false on each instance and is inverted
    /// on every tap of that row's check button.
    /// </summary>
    private bool _agree_Policy;
    /// <summary>
    /// Agreement flag for the second row. It is handled exactly like _agree_Policy, and the two are
    /// only ever combined with &amp;&amp;.
    /// </summary>
    private bool _agree_ConfirmPI;

    #endregion

    #region 변수

    private string _url_Policy = "https://www.google.co.kr/";
    private string _url_ConfirmPI = "https://www.naver.com/";

    /// <summary>
    /// Title shown above the privacy text when the first row's inform button is tapped.
    /// </summary>
    private string _title_Policy = "Privacy Policy";
    /// <summary>
    /// Title shown above the terms text. The second row's inform handler passes it together with
    /// GetTermsString.
    /// </summary>
    private string _title_Terms = "Terms of Service";

    #endregion



    #region Open

    /// <summary>
    /// Name string Create passes as the container's name. CloseProccess later hands _name to
    /// DestroyUIContainer to identify the instance to remove.
    /// </summary>
    public static string GetDefaultName()
    {
        return "UIPolicy";
    }

    /// <summary>
    /// Empty override, so any setup of back-input handling that the base would do here is replaced
    /// with nothing for this screen.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
    }

    /// <summary>
    /// Empty override: a back input reaching this container causes no close, scene change or
    /// callback. The only ways out are the close, denial and agree buttons.
    /// </summary>
    public override void OnInputBack()
    {
    }

    /// <summary>
    /// Runs the base close steps first and only then asks the UIControlManager singleton to destroy
    /// the container registered under _name. Reversing the order would destroy the object before
    /// the base class had finished its own close work. The second argument passed is null.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
    }

    /// <summary>
    /// Static factory and the entry point for callers. The generic base Create builds the container
    /// under GetDefaultName(). Setup then dereferences fields such as _btnAgree and _txtTitle, so
    /// it relies on SetChild having assigned them by the time Create&lt;UIPolicy&gt; returns.
    /// Callers receive the instance after it has already been opened by Setup.
    /// </summary>
    public static UIPolicy Create(Action completeAction)
    {
        UIPolicy resultObj = Create<UIPolicy>(GetDefaultName(), 1000202, false, null);
        resultObj.Setup(completeAction);
        return resultObj;
    }

    #endregion

    #region Init

    /// <summary>
    /// Resolves every child reference from the object hierarchy by name. FindChildComponent only
    /// fetches a component. AddInputDelegate returns the button and is handed the handler that
    /// receives its POINTER_INFO events. The order matters because later lookups search under
    /// transforms that earlier lookups produced; for example, the check image is searched under the
    /// check button, not under the row.
    /// </summary>
    protected override void SetChild()
    {
        // Base children are resolved before this class adds its own. Any base-level setup this
        // class relies on is therefore already done when the lookups below run.
        base.SetChild();

        // Searched under the container's own transform, like _btnTreaty at the end. These two are
        // the only lookups here not nested under another looked-up child.
        _btnInfoOutBg = FindChildComponent<BTButton>(transform, "_btnInfoOutBg");
        _txtTitle = FindChildComponent<SpriteText>(_btnInfoOutBg.transform, "_txtTitle");
        // The close button lives inside the checkbox panel, so it cannot be reached while the text
        // panel is the one shown.
        _btnClose = AddInputDelegate<UIButton>(_btnInfoOutBg.transform, "_btnClose", OnClickClose);

        // First row parent. Each of the following five lookups uses its transform or the transform
        // of a button found under it, which keeps them from matching the second row's identically
        // named children.
        _bgCheckAgree_Policy = FindChildComponent<PackedSprite>(_btnInfoOutBg.transform, "_bgCheckAgree_Policy");
        _btnCheck_Policy = AddInputDelegate<UIButton>(_bgCheckAgree_Policy.transform, "_btnCheck", OnClickCheck_Policy);
        // Image and label are searched under the check button itself, so they must be children of
        // that button in the hierarchy.
        _imgCheck_Policy = FindChildComponent<PackedSprite>(_btnCheck_Policy.transform, "_imgCheck");
        _txtCheck_Policy = FindChildComponent<SpriteText>(_btnCheck_Policy.transform, "_txtCheck");
        // Inform button for the first row, wired to the handler that opens the privacy text.
        _btnInform_Policy = AddInputDelegate<UIButton>(_bgCheckAgree_Policy.transform, "_btnInform", OnClickInform_Policy);
        _txtInform_Policy = FindChildComponent<SpriteText>(_btnInform_Policy.transform, "_txtInform");

        _bgCheckAgree_ConfirmPI = FindChildComponent<PackedSprite>(_btnInfoOutBg.transform, "_bgCheckAgree_ConfirmPI");
        _btnCheck_ConfirmPI = AddInputDelegate<UIButton>(_bgCheckAgree_ConfirmPI.transform, "_btnCheck", OnClickCheck_ConfirmPI);
        _imgCheck_ConfirmPI = FindChildComponent<PackedSprite>(_btnCheck_ConfirmPI.transform, "_imgCheck");
        _txtCheck_ConfirmPI = FindChildComponent<SpriteText>(_btnCheck_ConfirmPI.transform, "_txtCheck");
        // Inform button for the second row, wired to the handler that opens the terms text.
        _btnInform_ConfirmPI = AddInputDelegate<UIButton>(_bgCheckAgree_ConfirmPI.transform, "_btnInform", OnClickInform_ConfirmPI);
        _txtInform_ConfirmPI = FindChildComponent<SpriteText>(_btnInform_ConfirmPI.transform, "_txtInform");

        // Agree and denial are searched directly under the checkbox panel, not under either row.
        _btnAgree = AddInputDelegate<UIButton>(_btnInfoOutBg.transform, "_btnAgree", OnClickAgree);
        _txtAgree = FindChildComponent<SpriteText>(_btnAgree.transform, "_txtAgree");
        _btnDenial = AddInputDelegate<UIButton>(_btnInfoOutBg.transform, "_btnDenial", OnClickDenial);
        _txtDenial = FindChildComponent<SpriteText>(_btnDenial.transform, "_txtDenial");

        // The text panel is found under the container root, outside the checkbox panel. This is
        // what lets OpenTreaty hide the checkbox panel while keeping the text panel visible.
        _btnTreaty = FindChildComponent<BTButton>(transform, "_btnTreaty");
        _txtTreatyTitle = FindChildComponent<SpriteText>(_btnTreaty.transform, "_txtTreatyTitle"); 
        // The scroll list is a descendant of _btnTreaty. Its activeInHierarchy therefore turns
        // false as soon as _btnTreaty is deactivated, which OpenPolicy depends on.
        _scrList = FindChildComponent<UIScrollListEx>(_btnTreaty.transform, "_scrList");
        // Confirm button of the text panel. Its handler only switches back to the checkbox panel
        // and does not change either agreement flag.
        _btnTreatyConfirm = AddInputDelegate<UIButton>(_btnTreaty.transform, "_btnTreatyConfirm", OnClickConfirm_Treaty);
    }

    /// <summary>
    /// Prepares a newly created screen, and the order of steps matters. The callback is stored
    /// first, and agree is disabled to match the false flags. An event is then reported through a
    /// singleton manager, the labels are filled, and the checkbox panel is selected. Only then is
    /// Open called, so the screen appears already in its final starting state.
    /// </summary>
    private void Setup(Action completeAction)
    {
        _CompleteAction = completeAction;

        // Matches the button to the starting flags, false and false. Without it the button would
        // keep whatever enabled state it had in the hierarchy until the first check tap.
        _btnAgree.controlIsEnabled = false;
        // Reports a named event through a singleton manager. It happens once per Setup, so once
        // per screen that Create builds.
        SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_FTE("AgreedonTerms");
        SetText();
        // Called before Open, so the checkbox panel is active and the text panel inactive when the
        // screen appears. The scroll list clear inside OpenPolicy runs here only if the list is
        // already active in the hierarchy at this point.
        OpenPolicy();
        Open();
    }

    /// <summary>
    /// Fills every label from LocalizationUtil.GetMent by numeric id. The two inform labels are
    /// given the same id, so both show identical text, and the titles of the text panel are not set
    /// here. OpenTreaty sets those from the title fields instead.
    /// </summary>
    private void SetText()
    {
        _txtTitle.Text = LocalizationUtil.GetMent(920103101);
        _txtCheck_Policy.Text = LocalizationUtil.GetMent(920103102);
        _txtInform_Policy.Text = LocalizationUtil.GetMent(920103104);
        _txtCheck_ConfirmPI.Text = LocalizationUtil.GetMent(920103103);
        _txtInform_ConfirmPI.Text = LocalizationUtil.GetMent(920103104);
        _txtAgree.Text = LocalizationUtil.GetMent(920103105);
        _txtDenial.Text = LocalizationUtil.GetMent(920103106);
    }

    #endregion

    #region Controll

    /// <summary>
    /// Maps a bool onto one of two animation names on the given sprite. It changes only what is
    /// drawn; callers update the matching flag themselves, and each call site sets the flag to the
    /// same value it passes here.
    /// </summary>
    private void CheckBox(PackedSprite checkBox, bool isCheck)
    {
        if (isCheck)
        {
            checkBox.PlayAnim("check");
        }
        else
        {
            checkBox.PlayAnim("uncheck");
        }
    }

    /// <summary>
    /// Switches to the checkbox panel. The list is cleared while the text panel is still active,
    /// and only then is the panel hidden. If the deactivation came first, activeInHierarchy would
    /// already be false and the clear would be skipped. The item from the previous OpenTreaty would
    /// then stay, and the next inform tap would stack a second document under it.
    /// </summary>
    public void OpenPolicy()
    {
        // Guard for the case where the list is not visible, such as the call from Setup before the
        // screen has opened; nothing is cleared then.
        if(_scrList.gameObject.activeInHierarchy)
        {
            _scrList.ClearList(true);
        }

        _btnInfoOutBg.gameObject.SetActive(true);
        _btnTreaty.gameObject.SetActive(false);
    }

    /// <summary>
    /// Switches to the text panel, sets its heading and appends one item built from the given
    /// contents. For example: a policy inform tap leaves one item; confirm calls OpenPolicy, which
    /// clears it to zero; a terms inform tap then leaves one item again. The list holds a single
    /// document only as long as every OpenTreaty is followed by OpenPolicy before the next one.
    /// </summary>
    public void OpenTreaty(string title, PolicyContents contents)
    {
        // Panels are swapped before the item is added, so the list is active in the hierarchy when
        // AddItem and RepositionItems run.
        _btnInfoOutBg.gameObject.SetActive(false);
        _btnTreaty.gameObject.SetActive(true);
        _txtTreatyTitle.Text = title;

        // Creates a list item of type UITreatyContents, then gives it both the content tree and
        // the list that owns it.
        UITreatyContents item = _scrList.AddItem<UITreatyContents>();
        item.SetData(contents, _scrList);

        // Called after SetData, so repositioning works on the item once its data has been applied.
        _scrList.RepositionItems();
    }

    #endregion

    #region Handler

    /// <summary>
    /// Reacts only to TAP events; every other pointer event is ignored. A tap sends the scene
    /// manager to the intro state without calling Close, invoking the callback or recording either
    /// flag.
    /// </summary>
    protected void OnClickClose(ref POINTER_INFO ptr) 
    {
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState(SceneType.Intro);
        }
    }

    /// <summary>
    /// Toggles the first row. For example, from false and false, a tap sets this flag true and the
    /// button stays disabled because the other flag is false. A later tap on the second row enables
    /// it. A further tap here sets this flag false again and disables agree.
    /// </summary>
    protected void OnClickCheck_Policy(ref POINTER_INFO ptr) 
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // The branch inverts the flag and plays the matching animation in one step, so the
            // sprite and flag always change together on a tap.
            if (_agree_Policy)
            {
                CheckBox(_imgCheck_Policy, false);
                _agree_Policy = false;
            }
            else
            {
                CheckBox(_imgCheck_Policy, true);
                _agree_Policy = true;
            }

            // Recomputed from both flags on every tap rather than toggled, so the button state
            // cannot drift from the flags whichever row was tapped last.
            if (_agree_Policy == true && _agree_ConfirmPI == true)
            {
                _btnAgree.controlIsEnabled = true;
            }
            else
            {
                _btnAgree.controlIsEnabled = false;
            }
        }
    }

    /// <summary>
    /// Same toggle as OnClickCheck_Policy, applied to the second row's flag and sprite. The enable
    /// rule that follows is identical, so changing the rule means editing it in both handlers.
    /// </summary>
    protected void OnClickCheck_ConfirmPI(ref POINTER_INFO ptr) 
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (_agree_ConfirmPI)
            {
                CheckBox(_imgCheck_ConfirmPI, false);
                _agree_ConfirmPI = false;
            }
            else
            {
                CheckBox(_imgCheck_ConfirmPI, true);
                _agree_ConfirmPI = true;
            }

            // The same && test as in the first row's handler; agree is enabled only when both
            // flags are true after this flip.
            if (_agree_Policy == true && _agree_ConfirmPI == true)
            {
                _btnAgree.controlIsEnabled = true;
            }
            else
            {
                _btnAgree.controlIsEnabled = false;
            }
        }
    }

    /// <summary>
    /// Opens the privacy text. GetPolicyString builds a new tree on every tap, so repeated opens
    /// never share content objects between list items.
    /// </summary>
    protected void OnClickInform_Policy(ref POINTER_INFO ptr) 
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            OpenTreaty(_title_Policy, GetPolicyString());
        }
    }

    /// <summary>
    /// The second row's inform tap shows the terms document under _title_Terms. It builds a new
    /// tree each time, just as the first row does.
    /// </summary>
    protected void OnClickInform_ConfirmPI(ref POINTER_INFO ptr) 
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            OpenTreaty(_title_Terms, GetTermsString());
        }
    }

    /// <summary>
    /// Returns from the text panel to the checkbox panel. The agreement flags and the sprites are
    /// untouched, so ticks made before opening the text are still in place.
    /// </summary>
    protected void OnClickConfirm_Treaty(ref POINTER_INFO ptr) 
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            OpenPolicy();
        }
    }

    /// <summary>
    /// Completes the flow only on TAP and only when both flags are true, re-checking them even
    /// though the button is already disabled otherwise.
    /// </summary>
    protected void OnClickAgree(ref POINTER_INFO ptr) 
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (_agree_Policy && _agree_ConfirmPI)
            {
                // Close runs before the callback, so the screen's close steps have started before
                // the caller's continuation runs. The callback is read from the field on this same
                // instance afterwards.
                Close();
                if (_CompleteAction != null)
                {
                    _CompleteAction.Invoke();
                    // Cleared after the call so a second agree tap reaching this handler skips the
                    // invocation.
                    _CompleteAction = null;
                }
            }
        }
    }

    /// <summary>
    /// Decline leads to the same intro scene change as the close button. Neither path calls Close
    /// or touches the callback, so the caller of Create gets no completion signal.
    /// </summary>
    protected void OnClickDenial(ref POINTER_INFO ptr) 
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState(SceneType.Intro);
        }
    }

    #endregion

    #region Policy String

    /// <summary>
    /// Builds the privacy document as a tree. A root made with the parameterless constructor holds
    /// the preamble through SetMainString. Each numbered section is a PolicyContents made with its
    /// heading string. Paragraphs are added as strings, and lettered lists as nested PolicyContents
    /// whose constructor text is the list's lead-in. The section numbers are literal text in the
    /// headings, not generated, so inserting a section means renumbering the later headings by
    /// hand.
    /// </summary>
    private PolicyContents GetPolicyString()
    {
        PolicyContents resultContents = new PolicyContents();

        // One preamble string built from adjacent literals joined with +. Paragraph breaks inside
        // it come from embedded "\n\n" rather than separate AddSubString calls, so a break is
        // added by editing the literal, not by adding a sub-entry.
        resultContents.SetMainString("Nimbus Play Inc. and/or its affiliates (“Nimbus Play Inc.” “we” or “us”)respects the privacy of everyone that use our websites, games, and various related services. " +
            "This privacy policy is designed to inform you about the type of information that we gather about you, how we may use that information, whether we disclose it to anyone, and the choices you have regarding our use of that information.\n\nYou acknowledge that this Privacy Policy is part of our Terms of Service " +
            "Terms not otherwise defined herein shall have the same meaning as defined in the Terms of Service(the “Terms”).\n\nBY ACCESSING AND USING OUR SERVICES, " +
            "YOU AGREE TO BE BOUND BY ALL OF TERMS AND CONDITIONS SET FORTH IN THIS PRIVACY POLICY." +
            "As used in these Terms, the “Service” or “Services” shall also include our Website, Applications, as well as other services of Nimbus Play Inc., unless specifically stated otherwise." +
            "Nimbus Play Inc." +
            "may amend, at our discretion, any portion of this Privacy Policy at any time by posting or displaying the amended Privacy Policy within and / or on Nimbus Play Inc." +
            "mobile games, Nimbus Play Inc." +
            "branded website.You will be deemed to have accepted such amendments by continuing to use the Services." +
            "Except as otherwise stated, any such amendments will be automatically effective 30 calendar days after they are initially posted ");
        // Section 1 receives thirteen plain strings and no nested block. Each AddSubString call
        // here is one paragraph, in the order called.
        PolicyContents element_01 = new PolicyContents("1. What information do we collect from you?");
        element_01.AddSubString("We may collect and process the following data about you:");
        element_01.AddSubString("Personally Identifiable Information: This refers to information that let us know the specifics of who you are. When you engage in certain activities " +
            "in the Website or Services, such as registering a user account, downloading and installing Application(s), playing Game(s), purchasing Virtual Money or Virtual Goods, " +
            "sending and/or posting a user Content, or sending us feedback, we may ask you to provide certain information about yourself. It is completely optional " +
            "for you to engage in these activities. If you elect to engage in these activities, however, we may ask that you provide us personal information. " +
            "Such information may include your first and last name, mailing address, e-mail address, telephone number, credit card or other payment information.");
        element_01.AddSubString("Usage Information: We collect details of your use of our Services and the resources that you access. Such usage information include information " +
            "about how and when you access or use our Services (such as Games accessed, game score, pages visited, " +
            "purchase and use of Virtual Money and/or Virtual Goods, the details of your purchases, and your game play).");
        element_01.AddSubString("Interaction and Communications among Users: We collection information about (a) your interaction with other users (for example, invite, gift, sharing of your rank or level, screen-shots, etc.) " +
            "and (b) your communication and interaction with your contacts through social media channels (including, social network services, messengers, " +
            "and any other services which has social features like invite friends and sharing information with friends).");
        element_01.AddSubString("Technical Information: We collect general technical data pertaining to you (such as information about the device you use to access our Services, IP address, operating system," +
            " browser type, and other system information, Device Key, Locale);");
        element_01.AddSubString("User Communication with Nimbus Play Inc. If you contact us or respond to messages and communications that we send to you, we may keep a record of that correspondence.");
        // One sub-entry that spans two paragraphs, joined by an embedded "\n\n" in the middle of
        // the concatenation.
        element_01.AddSubString("Public Posting/ Shared Content: Some of Games can post, share, communicate with, or otherwise transmit content publicly, such as by participating in player forums, " +
            "message boards, news feeds, status updates, sending messages or invitations to other users, chatting with other users, and/or posting photo " +
            "(collectively, “Public Postings”). We may collect and store archives of such Public Postings on Nimbus Play Inc. servers, and all Public Postings are subject to this Privacy Policy.\n\n" +
            "Such public posting or shared content will be visible to anyone who has access to our Services and may also be viewable outside of our Websites or Services." +
            "You should exercise caution in all public postings, as it may result in the disclosure of private information, for which Nimbus Play Inc. is not responsible.");
        element_01.AddSubString("Information for Third Party Social Networks or Platforms: You may allow our Services to interact with a third party social network and platform, " +
            "which will provide data about you to us. If you choose to connect to one of our Websites/Apps through a third-party social network such as Facebook or " +
            "Game Center (for iOS devices), we may collect personal information from your profile on such third-party social networks, such as your name, username," +
            " and photograph. You should ensure that you read their terms of service and privacy policies to understand how they treat your data and what data they might share with us.");
        element_01.AddSubString("Payment: When you purchase any products or services, such as Virtual Money or Virtual Goods, through our Services (which called “In-app-purchase”), " +
            "we may collect certain payment information from you on behalf of our payment service providers. When you purchase our products or services through third party platforms" +
            " (such as Apple App Store, Google Play Store, or Amazon Kindle), you will be required to provide certain payment and billing information directly to such third party platforms," +
            " and we do not collect or store any payment information from you.");
        element_01.AddSubString("Friends Matching: If you log-in the Services, we may, upon your request, periodically access your contact list and/or address book on your mobile device in order to " +
            "help you find any friends who may also have our Services. We will use such contact information solely for such a friends-matching" +
            " service, and we will not store such information after fulfilling this purpose.");
        element_01.AddSubString("Telephone Number/ Technical & Usage Information: When you access and/or use the Services, we may collect your telephone number as well as your technical and usage " +
            "information through automated means");
        element_01.AddSubString("Customer Support Correspondence: When you ask our customer support team for assistance, we may collect and store from you the contact information as well as your " +
            "payment information regarding the purchase of Virtual Goods of the Games to the extent reasonably necessary to provide customer support. ");
        // This paragraph names section 3 by quoting its heading text. If the heading at the start
        // of section 3 is reworded, this sentence no longer matches it.
        element_01.AddSubString("Cookies: We collect technical information and usage data, which may be linked and identified with your account, by using cookies and other tracking technologies. " +
            "We may use cookies to store certain types of information each time you use our Services. " +
            "To find out more about how we use cookies, please review the additional information in this Privacy Policy under the Section entitled “Do we use cookies or other tracking technologies?” ");
        // The section is attached to the root only after all its paragraphs are added. Attachment
        // order on the root is the order the sections are listed in.
        resultContents.AddSubString(element_01);

        // Section 2 gets no direct strings. Its only content is the nested element_02_01, whose
        // constructor text serves as the lead-in for the lettered list.
        PolicyContents element_02 = new PolicyContents("2. How do we use the information collected?");
        // This lead-in also contains an embedded "\n\n", so the nested block's own heading is two
        // paragraphs long.
        PolicyContents element_02_01 = new PolicyContents("We may use the information collected from you for a variety of purposes, " +
            "primarily, relating to providing our Services and information about our Services. We may also use the information for such other purpose as otherwise allowed by law.\n\n" +
            "For example, we(or a supplier or our affiliate company acting on our behalf and only under our instructions) may use your personal information, including personally identifiable information, for the purposes of:");
        // Twelve lettered items from (a) to (l), each one AddSubString call. The letters are part
        // of the text, so inserting an item means relettering the ones after it.
        element_02_01.AddSubString("(a) contacting you (for example as part of customer service or to send you updates about our Services);");
        element_02_01.AddSubString("(b) managing your account and relationship with us and improving your experience when you use our Services;");
        element_02_01.AddSubString("(c) researching or surveying, and asking you to participate in such research or survey, about our product or Services;");
        element_02_01.AddSubString("(d) marketing and promotion of our Services or related products, including those of a third party’s products which are related to our Services " +
            "(If you do not want us to use your data in this way please let us know by contacting us through Customer Center which can be found within our Services);");
        element_02_01.AddSubString("(e) sending you, on our, or a third party's behalf, offers, promotions, information, newsletters, and communication regarding our Services or products and merchandises relating to our Services;");
        element_02_01.AddSubString("(f) creating reports, analysis or similar services for use by us for the purposes of research or business intelligence, for example to track potential problems or trends with our Services;");
        element_02_01.AddSubString("(g) measuring and analyzing effectiveness of advertising, including advertising of third parties placed within the Services;");
        element_02_01.AddSubString("(h) monitoring the Services, including the Website, Games, Applications, and networks, and operation thereof;");
        element_02_01.AddSubString("(i) resolving disputes or issues;");
        element_02_01.AddSubString("(j) tracking purchases and usage information;");
        element_02_01.AddSubString("(k) preventing cheating, crime or fraud; and");
        element_02_01.AddSubString("(l) any other purpose as we determine, in our sole discretion, to be necessary or required to ensure the safety and/or integrity of our users, employees, third parties, public, " +
            "and/or our Services, or to comply with requirements of any applicable law.");
        // The nested block is attached to the section before the section goes to the root.
        element_02.AddSubString(element_02_01);
        resultContents.AddSubString(element_02);


        // Section 3 mixes both kinds of entry: a paragraph, then a nested five-item list, then a
        // closing paragraph. Entries are added to the same element in that order, which is what
        // places the list between the two paragraphs.
        PolicyContents element_03 = new PolicyContents("3. Do we use cookies or other tracking technologies?");
        element_03.AddSubString("When you use our Websites we will store cookies on your computer in order to facilitate and customize your use of our site. " +
            "A cookie is a small data file, which a website stores on your computer or mobile device that can later be retrieved to identify you to us.");
        // Lead-in for the five lettered items (a) to (e) that follow.
        PolicyContents element_03_01 = new PolicyContents("We may use cookies and similar technologies, among other things, to:");
        element_03_01.AddSubString("(a) allow us to recognize you and your device, for example by identifying your IP address,");
        element_03_01.AddSubString("(b) allow our Services to interact with a third party social network or platform(where you have chosen to allow such interaction);");
        element_03_01.AddSubString("(c) allow our payment processors to process your payment instructions;");
        element_03_01.AddSubString("(d) provide you with more customized Services, for example to provide our Services in your preferred language; or");
        element_03_01.AddSubString("(e) obtain data which will allow us to understand how people are using our Services so that we can improve them.");
        // Attached between the two plain paragraphs of section 3, so the list falls between them.
        element_03.AddSubString(element_03_01);
        // Closing paragraph of section 3, made of one concatenated literal.
        element_03.AddSubString("We may use an outside ad serving company to display banner advertisements on our Websites or within our Services. As part of their service, they will " +
            "place a separate cookie on your computer. We and our third party ad server will collect and use non-personally identifiable information about you, such as your IP address, " +
            "browser type, device information (such as device type, resolution, operating system, etc.), the server your computer is logged onto, the area code and " +
            "zip code associated with your server and whether you responded to a particular ad. In addition, we may install third party modules within the smartphone " +
            "versions of the service application in order to measure the effectiveness of advertising, including advertising of third parties, placed within the Services." +
            "By accessing our Websites or using our Services you consent to our use of cookies in accordance with this Privacy Policy. You can disable cookies through your web " +
            "or phone browser settings but you may find you are not able to enjoy all the features of our Services if you do so.");
        resultContents.AddSubString(element_03);

        // Section 4 has the same interleaved shape as section 3: one paragraph, a nested list of
        // six items (a) to (f), then five further paragraphs.
        PolicyContents element_04 = new PolicyContents("4. With whom do we share your information?");
        element_04.AddSubString("Generally: We do provide some of our Services through contractual arrangement with affiliates, " +
            "services providers, and other third parties. We and our service partners use your personal information, " +
            "including personally identifiable information, to operate our Websites and to deliver their services.");
        // The lead-in refers to section 2 by its heading text, quoted, so the two must be kept in
        // agreement if either changes.
        PolicyContents element_04_01 = new PolicyContents("We will share your personal information with such third parties for all purposes described in Section entitled ‘How do we use the information collected?’ and also:");
        element_04_01.AddSubString("(a) as reasonably necessary in order to provide the Services to you (for example, by providing your personal information to other companies or individuals we hire to perform the Services on our behalf or to communicate with you);");
        element_04_01.AddSubString("(b) where it is necessary to carry out your instructions (for example, to process a payment instruction, we must provide your personal information to our payment processors);");
        element_04_01.AddSubString("(c) when you submit information as part of a competition or otherwise interact with our social media channels (for example, by providing a testimonial about one of our Services), " +
            "we may publish the information you submitted, alongside your name and home country on our websites and social media channels;");
        element_04_01.AddSubString("(d) in order to comply with any legal obligation, or in order to enforce or apply our terms and conditions and/or any other agreement with you;");
        element_04_01.AddSubString("(e) to protect the rights, property, or safety of us, our users, or others; or");
        element_04_01.AddSubString("(f) as we reasonably believe is permitted by law or regulation.");
        // The list is attached before the five trailing paragraphs, which keeps it directly under
        // the opening paragraph.
        element_04.AddSubString(element_04_01);
        element_04.AddSubString("We will encourage our service partners to adopt and post privacy policies. However, the use of your personally identifiable information by our service partners" +
            " is governed by the privacy policies of those service partners, and is not subject to our control.");
        element_04.AddSubString("Sharing of Non-Personally Identifiable Information: We may also provide non-personally identifiable information about users (where your data is on an anonymous and aggregated basis)" +
            " to third party companies, including but not limited to third party advertisers, consultants, service providers and our affiliates. Such data will not include any information by which you could be personally identified.");
        element_04.AddSubString("Interactions with Third Party Social Networks or Platforms: You understand that where you allow your account with us to interact with any third party social network or platform, " +
            "we may share data about you with your contacts (and vice versa) in order that you may enjoy playing socially. This data includes your name, your social media profile, picture and your " +
            "scores and/or progress in our Games.");
        element_04.AddSubString("Business Transfer: In a business transaction, such as a merger, acquisition, dissolution (including bankruptcy), change of control, or a sale of all or a portion of our assets, " +
            "customer information, including personally identifiable information, generally is one of the transferred business assets. In the event that Nimbus Play Inc. Games undergoes such transactions, " +
            "including preparation of any of such transactions, we may share, disclose or transfer all of your information, including personal information, to the successor. Any third party to which we " +
            "transfers or sells our assets will have the right to continue to use the personal and other information that you provide to us in the manner set out in this Privacy Policy. We will not sell or " +
            "rent your information to any third party outside of these circumstances.");
        element_04.AddSubString("Compliance with Legal Obligations: Occasionally we may be required by law enforcement or judicial authorities to provide personally identifiable information to the appropriate " +
            "governmental authorities. We will disclose personally identifiable information upon receipt of a court order, subpoena, or to cooperate with a law enforcement investigation. We fully " +
            "cooperate with law enforcement agencies in identifying those who use our Services for illegal activities. We reserve the right to report to law enforcement agencies any activities that " +
            "we in good faith believe to be unlawful.");
        resultContents.AddSubString(element_04);

        // Section 5 opens with a nested block rather than a paragraph. Its lead-in text introduces
        // three items from (a) to (c), and two plain paragraphs follow the block.
        PolicyContents element_05 = new PolicyContents("5. How do we keep your information secure?");
        PolicyContents element_05_01 = new PolicyContents("The security of your personal information is important to us. We maintain appropriate technical and physical safeguards to protect your personal information " +
            "against accidental or unlawful destruction or loss, alteration, unauthorized disclosure or access, use and all other unlawful forms of processing of the data in our possession. We take " +
            "commercially reasonable security measures to protect your personal information. Among others, we employ following security measures:");
        element_05_01.AddSubString("(a) We encrypt many of our services using SSL and MD5 which are most common encryption technologies;");
        element_05_01.AddSubString("(b) We review our information collection, storage and processing practices, including physical security measures, to guard against unauthorized access to systems " +
            "by using our security systems such as Firewalls and IDSs (intrusion detection systems);");
        element_05_01.AddSubString("(c) We restrict access to personal information to our company’s employees, contractors and agents who need to know that information in order to process it for us, " +
            "and who are subject to strict contractual confidentiality obligations and may be disciplined or terminated if they fail to meet these obligations.");
        // The block is attached first, so it precedes the two paragraphs added to element_05
        // afterwards.
        element_05.AddSubString(element_05_01);
        element_05.AddSubString("Your personal information may be transferred to, and stored at, a destination outside of your country or jurisdiction. It may also be processed by " +
            "personnel of our affiliates and third party service provider who may operate outside of your country or jurisdiction. In such case, we will take reasonable steps to require such third party " +
            "in possession of your personal information to take commercially reasonable security measures to protect the information.");
        element_05.AddSubString("However, unfortunately, no data transmission over the internet or any wireless network can be guaranteed to be 100% secure. As a result, while we strive to protect your " +
            "personally identifiable information, you acknowledge that: (a) the security, integrity and privacy of any and all information and data exchanged between you and us through our Services cannot be " +
            "guaranteed; and (b) any such information and data may be viewed or tampered with in transit by a third party");
        resultContents.AddSubString(element_05);

        
        // From section 6 onward every section uses only plain strings; no further nested blocks
        // appear in this document. Section 6 has four.
        PolicyContents element_06 = new PolicyContents("6. How can you update, correct or delete your personally identifiable information?");
        element_06.AddSubString("Information We Receive From SNS : Information that you have shared via our Services on any social network or third party platform cannot be amended or deleted by us where " +
            "it is in the control of that social network or third party platform. In addition, where any third party copies information which you have made available via the use of our Services (for example, one of " +
            "your friends on a social network you allow to interact with your account), we may not be able to amend or delete it because it may not be in our control.");
        element_06.AddSubString("Deleting Account: If you choose to terminate or delete your Nimbus Play Inc. Account, we will immediately delete your Nimbus Play Inc. Account information. Even after your " +
            "Account is terminated or deleted some or all of your information may still remain visible to others, including but not limited to any information that has been incorporated into any User " +
            "Contents or copied, stored or disseminated by you or other users.");
        element_06.AddSubString("You have the right to request a copy of the information that we hold about you. If you would like a copy of some or all of your personal information, " +
            "please submit your request in writing at Customer Center in our Services.");
        element_06.AddSubString("We want to make sure that your personal information is accurate and up to date. You may ask us to modify, correct or remove information by contacting " +
            "us at support@nimbusplay.example. You may also update your account information by logging into your account.");
        resultContents.AddSubString(element_06);

        
        // Section 7 has three plain paragraphs.
        PolicyContents element_07 = new PolicyContents("7. What are your choices regarding collection, use and distribution of your information?");
        element_07.AddSubString("You have the right to ask us not to use your personal information for marketing purposes. To change your marketing preferences, or to unsubscribe, " +
            "please contact us at Customer Center in our Services.");
        element_07.AddSubString("You have choices with respect to cookies, as described above. By modifying your browser preferences, you have the choice to accept all cookies, to be " +
            "notified when a cookie is set, or to reject all cookies. If you choose to reject all cookies, some parts of our Services may not work properly.");
        element_07.AddSubString("You can also make changes to what data a third party social network or platform shares with us, or stop our Services interacting with that " +
            "social network or platform by adjusting your settings with that third party provider, however you may find you are not able to enjoy all of the same features of our Services.");
        resultContents.AddSubString(element_07);

        
        // Section 8 has two plain paragraphs.
        PolicyContents element_08 = new PolicyContents("8. What should you know about privacy policies and data collection at any third party sites accessible from our Websites?");
        element_08.AddSubString("Except as otherwise discussed in this Privacy Policy, this document only addresses the use and disclosure of information we collect from you. " +
            "Other sites accessible through our site have their own privacy policies and data collection, use and disclosure practices. " +
            "Please consult each site’s privacy policy. We are not responsible for the policies or practices of third parties.");
        element_08.AddSubString("Additionally, other companies which place advertising on our Websites, Games and/or Applications may collect information about you when you view or click on their advertising " +
            "through the use of cookies. We cannot control this collection of information. You should contact these advertisers directly if you have any questions about their use of the information that they collect.");
        resultContents.AddSubString(element_08);

        // Section 9 has three paragraphs. Its lettered points (a) to (c) and "(4)" stay inline in
        // one string, unlike sections 2 to 5, where lettered lists are separate nested entries.
        PolicyContents element_09 = new PolicyContents("9. How to delete your account and what happens when your account is terminated or deleted?");
        element_09.AddSubString("Deactivating Your Account: You may request that we delete your account by (1) logging into the account you wish to delete and (2) going to the Customer Support menu. " +
            "Please indicate that you wish to delete your Account and provide your personal information. Please note that we may be unable to process your request if you do not log into " +
            "the account you want to be removed. In addition, if you have multiple Games associated with your account, you will need to submit separate requests to close each of game profiles under your account.");
        element_09.AddSubString("Account Terminated or Deleted: Please be aware that even after your account is terminated or deleted, some or all of your information may still remain visible to others, " +
            "including but not limited to any information that has been: (a) incorporated into others user’s content, comments, postings, submissions, cities, resources or other in-game assets; (b) copied, " +
            "stored or disseminated by other users; (c) shared or disseminated by you or others such as in a public posting; or (4) posted on a third party platform. " +
            "A request to delete and/or termination of your account will not result in the removal of information collected and already put in aggregate form or information that cannot, " +
            "in our sole discretion, be removed without undue burden to us. We are not able and/or obligated to remove any of your information from a third party platform.");
        element_09.AddSubString("Moreover, please be aware that even after you delete your account or your account is terminated, your information is not deleted in its entirety from our servers " +
            "and may not be deleted from servers of the third party platform you use to access our Services. We may, but are not obligated to, retain backup copies of your information, including " +
            "personal information on our servers or databases (and/or any authorized third party servers or databases we use). Such information may be disclosed pursuant to this Privacy Policy " +
            "regardless of whether your account is deleted or terminated. Moreover, any third party platform that you use to access the Services may also retain backup copies of your information " +
            "even after your account is deleted or terminated which may be used and/or disclosed in accordance with their privacy policy.");
        resultContents.AddSubString(element_09);


        // Section 10 has a single paragraph.
        PolicyContents element_10 = new PolicyContents("10. How long do we retain your personal information?");
        element_10.AddSubString("We will retain your personal information for as long as is necessary to fulfill the purposes for which it was collected or as needed to provide you with Services. " +
            "We may retain your personal information after you have closed any account you have with us or after we have ceased providing Services to you if retention of your Personal Information is " +
            "reasonably necessary to comply with our legal obligations, meet regulatory requirements, resolve disputes between members, prevent fraud, cheating or abuse, " +
            "or enforce this Privacy Policy or any other agreement we may have with a user.");
        resultContents.AddSubString(element_10);


        // Section 11 has a single paragraph.
        PolicyContents element_11 = new PolicyContents("11. Our Policy Concerning Children");
        element_11.AddSubString("While the Websites/Apps may be visited and/or played by children, we do not knowingly collect or use any personal information from children under the age of 13 " +
            "and hereby specifically prohibit any user under the age of 13 from providing us with any personal information. If you are a parent of a child under 13 years of age and you believe " +
            "your child has provided us with personal information, please contact us at support@nimbusplay.example and we will delete the information from our system.");
        resultContents.AddSubString(element_11);

        // Section 12 has two paragraphs.
        PolicyContents element_12 = new PolicyContents("12. Modification to This Policy");
        element_12.AddSubString("From time to time, we may update this Privacy Policy to clarify our practices or to reflect new or different privacy practices, such as when we add new features," +
            " and we reserves the right to modify and/or make changes to this Policy at any time.");
        element_12.AddSubString("Any notifications regarding changes that have been posted on our Services may be removed after 30 days. If you have not accessed the Websites and/or the " +
            "Services within 30 days, please consult the top of this Privacy Policy to determine when this Privacy Policy was last revised as there may be changes that have occurred since your last visit.");
        resultContents.AddSubString(element_12);


        // Section 13 has a single paragraph.
        PolicyContents element_13 = new PolicyContents("13. International Transfer");
        element_13.AddSubString("We may transfer information that we collect about you to affiliated entities, or to other third parties across borders and from your country or jurisdiction to other " +
            "countries or jurisdictions around the world. Please note that these countries and jurisdictions may not have the same data protection laws as your own jurisdiction, " +
            "and you consent to the transfer of information to the Korea, and the use and disclosure of information about you, including personal information, as described in this Privacy Policy.");
        resultContents.AddSubString(element_13);


        // Section 14 has a single paragraph.
        PolicyContents element_14 = new PolicyContents("14. Your California Privacy Rights");
        element_14.AddSubString("California residents have the right to receive (a) information identifying any third party company to whom Nimbus Play Inc. may have disclosed (within the previous " +
            "calendar year) his/her personal information for that company’s direct marketing purposes; and (b) a description of the categories of personal information disclosed. " +
            "If you are a California resident and wish to obtain such information, please send a request email to support@nimbusplay.example");
        resultContents.AddSubString(element_14);


        // Section 15 is the last one attached, with a single sentence.
        PolicyContents element_15 = new PolicyContents("15. Questions");
        element_15.AddSubString("If you have any questions regarding our Privacy Policy and/or practices, please feel free to contact us by sending an email to support@nimbusplay.example");
        resultContents.AddSubString(element_15);


        // Returns the root. Nothing is cached, so every call builds and returns a new tree of
        // about the same size.
        return resultContents;
    }

    #endregion

    #region Terms String

    /// <summary>
    /// Builds the terms document with the same tree shape as GetPolicyString. There is a root
    /// preamble and twenty-four headed sections, with nested blocks only in section 10. Subsection
    /// numbers such as "1.1." are written into each paragraph's text instead of being generated, so
    /// the numbering depends entirely on the literals. Several sections refer to other section
    /// numbers in their text.
    /// </summary>
    private PolicyContents GetTermsString()
    {
        PolicyContents resultContents = new PolicyContents();


        // A single preamble string built from many joined literals, with embedded escaped quotes.
        // Unlike the privacy preamble it has no "\n\n", so it forms one continuous block.
        resultContents.SetMainString("If you reside outside of the Republic of Korea, the terms of this agreement(the \"Terms of Service\") govern the relationship between you and " +
            "Nimbus Play Inc.and / or its affiliates(\"Nimbus Play Inc.\" \"we,\" or \"us\") regarding your play or use of, or participation in, " +
            "Nimbus Play Inc.mobile games(\"Games\") and related services and game support applications, including, without limitation, Every Nimbus Play Inc.App or " +
            "other game related applications(\"Application�� or \"Applications��), Nimbus Play Inc.- branded websites(��Websites��), online communities for Games " +
            "or social network services offered platform for Games(collectively, the \"Services\").Use of the Services is also governed by the privacy policy of " +
            "Nimbus Play Inc. (��Privacy Policy��) as well as the Nimbus Play Inc.��s community standards, which are incorporated herein by reference." +
            "We may collect and use your content and information in accordance with the Privacy Policy." +
            "By downloading or playing the Game, accessing and / or using the Services, and/ or creating a Nimbus Play Inc. account, you accept and agree to be bound " +
            "by the Terms of Service, the Privacy Policy, and the Nimbus Play Inc.��s community standards(collectively, the \" Nimbus Play Inc. Policy��). " +
            "By agreeing with the Nimbus Play Inc. Policy, you represent that you are thirteen (13) years of age or older. " +
            "Also, If you are a minor, you represent that your legal guardian has reviewed and agreed to these Terms." +
            "Nimbus Play Inc.may amend, at our discretion, any portion of the Nimbus Play Inc.Policy at any time by posting or displaying the amended Nimbus Play Inc.Policy within and / or " +
            "on the Games, or any of the Websites.You will be deemed to have accepted such amendments by continuing to use the Service.Except as otherwise stated, any such amendments will be " +
            "automatically effective 30 calendar days after they are initially posted or displayed. ");
        // Section 1 has three subsections. 1.2 is one string whose "1.2. Eligibility of User"
        // label runs straight into its body text.
        PolicyContents element_01 = new PolicyContents("1. Parties");
        element_01.AddSubString("1.1. THESE TERMS CREATE A LEGALLY BINDING AGREEMENT between you (\"User\" or \"you\") and Nimbus Play Inc. in relation to the Services.");
        element_01.AddSubString("1.2. Eligibility of User " +
            "Natural persons as opposed to any kinds of legal entities shall have the right to create an account. By accessing, using and/or submitting content or messages to or through our Services, " +
            "you represent and agree that you have the legal capacity to agree to accept the Terms of Service in the jurisdiction where you reside. You agree to comply with the Terms of Service " +
            "on behalf of yourself and, at your discretion, any minor children for whom you are the parent or legal guardian and whom you have authorized to use our Services using your account. " +
            "You further agree that you are entirely liable for all activities conducted through your account, and are responsible for ensuring that you and/or your children are aware of, understand, and " +
            "comply with the Terms of Service and all other related policies, notices and/or agreements.");
        element_01.AddSubString("1.3. Parental Control Information: Parental control protections (such as computer hardware, software, or filtering services) are commercially available that may assist you in limiting " +
            "access to materials that are harmful to minors. Information on such protection is available at sites such as www.getnetwise.org. " +
            "The preceding website is provided for information purpose only, and Nimbus Play Inc. is not affiliated with www.getnetwise.org. " +
            "This is not intended as an endorsement of www.getnetwise.org's site, services, or policies.");
        resultContents.AddSubString(element_01);

        // Section 2 has six subsections, from 2.1 to 2.6, each added as one string.
        PolicyContents element_02 = new PolicyContents("2. About Accessing and Using Our Services ");
        element_02.AddSubString("2.1. Limited License: Subject to your agreement and complete compliance with the Terms of Service, we grant you a non-exclusive, non-transferable, non-sublicensable, revocable limited license to access and use our Services " +
            "for your own personal and non-commercial use. You agree not to use our Services for anything else.");
        // Subsection 2.2 keeps its lettered causes (a) to (e) inline in one long string, not as a
        // nested block.
        element_02.AddSubString("2.2. Revocation of Limited License, Change of Services: We reserve the right to revoke the limited license granted to you herein in our sole and absolute discretion. " +
            "We may also, in our sole and absolute discretion, limit or terminate your right to access or use our Services or part thereof, maintain or delete your account and any items associated therewith," +
            " including but not limited to any Virtual Money or Virtual Goods (as defined below), without any liability to you." +
            " YOU UNDERSTAND AND AGREE THAT YOU WILL NOT BE COMPENSATED UNDER ANY CIRCUMSTANCES FOR ANY VIRTUAL MONEY, VIRTUAL GOODS, ANYTHING ELSE " +
            "ASSOCIATED WITH YOUR ACCOUNT, OR FOR ANY OTHER REASON WHATSOEVER, REGARDLESS OF WHETHER YOU ARE BARRED FROM ACCESS TO THEM AS A RESULT OF " +
            "REVOCATION OF THE LIMITED LICENSE OR CHANGE OF OUR SERVICES." +
            "In addition, we reserve the right to change all or part of our Services without any liability to you, at any time without any prior notice to you." +
            "Without limiting the generality of our rights reserved in the foregoing, we may modify our Services:" +
            " (a) for technical reasons (such as technical difficulties experienced by us or on the internet) ;" +
            " (b)to allow us to improve user experience; (c)where we have legal reasons for doing so (including privacy or other legal objections to the content or conduct of our Services) ; " +
            "(d)because it no longer makes business sense for us to provide the relevant Service; or" +
            "(e) because we have altered the Services we provide.");
        element_02.AddSubString("2.3. System Outage: There may also be times when our Services or any part thereof are not available for technical or maintenance related reasons, whether on a scheduled or unscheduled basis. " +
            "You agree that Nimbus Play Inc. has no responsibility and is not liable for unavailability of the Services or any part thereof, any loss of materials, data, transactions or any other information or " +
            "materials caused by such system outages, or other losses whatsoever resulting from such system outage.");
        element_02.AddSubString("2.4. Game Rules: The specific game rules, scoring rules, controls and guidelines for each Services can be found within the Service itself. Such rules, scoring rules, controls and guidelines " +
            "form part of the Terms of Service and you agree that you shall comply with them in respect of each individual Service which you choose to access and/or play.");
        element_02.AddSubString("2.5. Third Party Charges: You are responsible for the internet connection and/or mobile charges that you may incur for playing the Games or using the Services. You should ask your mobile " +
            "operator if you are unsure what these charges will be, before you play or use the Services. In addition, we are not responsible or liable to you for any credit card or bank-related charges and fees related to your transactions " +
            "in relation to the use of the Services.");
        element_02.AddSubString("2.6. Equipment/ Internet: You are also responsible for obtaining and maintaining computer hardware, mobile phone device, communication device, equipment, operating system, data connection and services " +
            "necessary for using the Service under your own responsibility and at your own expense.");
        resultContents.AddSubString(element_02);

        // Section 3 has five subsections, each passed as one unbroken literal rather than a
        // concatenation.
        PolicyContents element_03 = new PolicyContents("3. Accounts");
        element_03.AddSubString("3.1. Guest Account: If you use the Services without using App store or Google play account or SNS account, it’s only available at App store’s guest account (\"Guest Accounts\")");
        element_03.AddSubString("3.2. SNS Account: You may allow our Services to interact with a third party social network or platform, which will provide data about you to us. If you choose to connect to one of our Websites or Applications through a third-party social network such as Facebook or Game Center (for iOS devices), we may collect personal Information from your profile on such third-party social networks, such as your name, username, and photograph. You should ensure that you read their terms of service and privacy policies to understand how they treat your data and what data they might share with us.");
        element_03.AddSubString("3.3. Responsibility of Account User: YOU ARE SOLELY AND FULLY RESPONSIBLE FOR KEEPING YOUR LOGIN DETAILS CONFIDENTIAL AND ALL USES OF YOUR ACCOUNT, INCLUDING ANY AND ALL ACTIVITIES THAT ARE CONDUCTED THROUGH THE USE OF YOUR LOGIN DETAILS, WHETHER NOT AUTHORIZED BY YOU. You may not use anyone else's account or permit others to use your account at any time. You acknowledge and agree to accept full responsibility for all fees and purchases made through your account (including any unauthorized purchases) and agree to fully compensate us for any loss or harm that may result. Nimbus Play Inc. will not be responsible to you for any losses resulting from an unauthorized access or use of your account, whether fraudulently or otherwise.");
        element_03.AddSubString("3.4. Termination of Inactive Account: WE RESERVE THE RIGHT TO TERMINATE YOUR ACCOUNT WITHOUT ANY NOTICE if your account has not been accessed for more than 180 days. In such event, you will no longer be able to access and/or use the Services using the terminated account. Any Virtual Money and/or Virtual Goods associated with the terminated account will also be deleted, and no refund will be offered to you with respected to such Virtual Money or Virtual Goods deleted.<");
        element_03.AddSubString("3.5. Effect of Account Termination: You understand that if you delete your account, or if we terminate and/or delete your account in accordance with the Terms of Service, you may lose access to any data previously associated with your account (including, without limitation, the level or score you have reached in our Services and any Virtual Money or Virtual Goods associated with your account).");
        resultContents.AddSubString(element_03);

        // Section 4 has five subsections about virtual currency and items, each one literal.
        PolicyContents element_04 = new PolicyContents("4. Virtual Goods and Virtual Money");
        element_04.AddSubString("4.1. Our Services may include fictional currencies such as coins, gold coins and points (\"Virtual Money\") and virtual items or services for use with our Services (\"Virtual Goods\"). You can buy Virtual Money from us for real money if you are a legal adult in your country of residence. If you are a legal adult in your country of residence, you may also be able to buy Virtual Goods for real money and/or other credits. You agree that you will only purchase Virtual Money and/or Virtual Goods from us or a third party store used by us, and not from any third party. We reserve the right to charge fees for the right to access or use Virtual Money or Virtual Goods, and we revise the perceived value or pricing for any Virtual Money or Virtual Goods. We may also decide to distribute Virtual Money or Virtual Goods without charge, in our sole discretion.");
        element_04.AddSubString("4.2. You do not own Virtual Goods or Virtual Money but instead you purchase a limited personal revocable license to use Virtual Goods or Virtual Money exclusively within the Services - any balance of Virtual Goods or Virtual Money does not reflect any cash or stored value. You have no other rights, title or ownership with respect to Virtual Money or Virtual Goods. YOU ACKNOWLEDGE AND AGREE THAT VIRTUAL MONEY OR VURTUAL GOODS HAVE NO CASH VALUE AND CAN NEVER BE EXCHANGED FOR REAL MONEY, GOODS OR SERVICES FROM US OR ANYONE ELSE.");
        element_04.AddSubString("4.3. You agree that all sales of Virtual Money and Virtual Goods are final and that we will not refund any transaction once it has been made. A license to use Virtual Goods or Virtual Money is granted immediately when your purchase is complete. The performance of our Services begins and completes promptly, and therefore your right of withdrawal is lost at this point.");
        element_04.AddSubString("4.4. We reserve the right to control, regulate, change or remove any Virtual Money or Virtual Goods in our sole discretion and without any liability to you.");
        element_04.AddSubString("4.5. We prohibit and do not recognize any purported transfers of Virtual Money or Virtual Goods effectuated outside of our Services, or the purported sale, gift or trade in the “real world” of anything that appears or originates in our Services, unless expressly authorized by us. Any such transfer or attempted transfer is prohibited and void, and may subject your account to termination.");
        resultContents.AddSubString(element_04);

        // Section 5 has eight subsections, from 5.1 to 5.8. Subsections 5.4 and 5.5 are cited by
        // number in 7.2, and 5.3 in section 23, so renumbering here means editing those texts too.
        PolicyContents element_05 = new PolicyContents("5. User Conduct and Content");
        element_05.AddSubString("5.1. You must comply with the laws that apply to you in the location from which you access our Services. If any laws applicable to you restrict or prohibit you from using our Services, you must comply with those legal restrictions or, if applicable, stop accessing, using and/or playing our Services.");
        element_05.AddSubString("5.2. You represent that all the information you provide to us while accessing and/or using our Services is and shall remain true, accurate and complete at all times.");
        element_05.AddSubString("5.3. Information, data, software, sound, photographs, graphics, video, tags, or other materials may be sent, uploaded, communicated, transmitted or otherwise made available via our Services, including through third party platforms, by you or another user (\"Content\").Such Content may be redistributed by us or others through the Services or through third party platforms. You understand and agree that all Content that you may post or transmit when using our Services, whether publicly posted or privately sent, is the sole responsibility of the person that sent the Content.For the avoidance of doubt, you, not us, are entirely responsible for all Content that you may upload, communicate, transmit or otherwise make available via our Services.");
        element_05.AddSubString("5.4. You agree not to upload, communicate, transmit or otherwise make available any Content (a) that is or could reasonably be viewed as unlawful, harmful, harassing, defamatory, libelous, obscene or otherwise objectionable; (b) that is or could reasonably be viewed as invasive of another's privacy; (c) that is likely to, or could reasonably be viewed as likely to incite violence or racial or ethnic hatred; (d) which you do not have a right to make available lawfully (such as inside information, information which belongs to someone else or confidential information); (e) which infringes any intellectual property right or other proprietary right of others; (f) which consists of any unsolicited or unauthorized advertising, promotional materials, junk mail, spam, chain letters, pyramid schemes or any other form of solicitation; or (g) which contains software viruses or any other computer code, files or programs designed to interrupt, destroy or limit the functionality of any computer software or hardware or telecommunications equipment.");
        element_05.AddSubString("5.5. You agree that you will not: (a) use our Services to harm anyone or to cause offence to or harass any person; (b) use another person or entity's email address in order to sign up to use our Services; (c) use our Services for fraudulent or abusive purposes (including, without limitation, by using our Services to impersonate any person or entity, or otherwise misrepresent your affiliation with a person, entity or our Services); (d) disguise, anonymize or hide your IP address or the source of any Content that you may upload; (e) use our Services for any commercial or business purpose or for the benefit of any third party or to send unsolicited communications; (f) remove or amend any proprietary notices or other ownership information from our Services; (g) interfere with or disrupt our Services or servers or networks that provide our Services; (h) attempt to decompile, reverse engineer, disassemble or hack any of our Services, or to defeat or overcome any of our encryption technologies or security measures or data transmitted, processed or stored by us; (i) harvest, scrape or collect any information about or regarding other people that use our Services, including, but not limited to any personal data or information (including by uploading anything that collects information including but not limited to 'pixel tags' cookies, graphics interchange formats ('gifs') or similar items that are sometimes also referred to as 'spyware' or 'pcms' (passive collection mechanisms); (j) sell, transfer or try to sell or transfer an account with us or any part of an account including any Virtual Money or Virtual Goods; (k) disrupt the normal flow of a Service or otherwise act in a manner that is likely to negatively affect other players' ability to compete fairly when playing our Services, or engaging in real time exchanges; (l) disobey any requirements or regulations of networks connected to our Services; (m) use our Services in violation of any applicable law or regulation; (n) use our Services to cheat or design or assist in cheating (for example, by using automated means or third party software to play), or to otherwise circumvent technological measures designed to control access to, or elements of our Services, or to do anything else that a reasonable person is likely to believe is not within the spirit of fair play or these terms; or (o) use our Services in any other way not permitted by the Terms of Service.");
        element_05.AddSubString("5.6. We do not control Content posted on our Services by other people and therefore we do not guarantee the accuracy, integrity or quality of such Content. You understand that when using our Services, you may be exposed to Content that you may consider offensive, indecent or objectionable. Under no circumstances will we be liable in any way for any Content, including, but not limited to, any errors or omissions in any Content, or any losses or harm of any kind resulting from the use of any Content posted, emailed, transmitted or otherwise made available via our Services.");
        element_05.AddSubString("5.7. We have the right to remove uploaded Content from our Services if we decide in our sole discretion that it results in or from a breach of any part of the Terms of Service, or that it may bring us or our Services into disrepute. However, you acknowledge that we do not actively monitor Content that is contributed by people that play our Services and we make no undertaking to do so.");
        element_05.AddSubString("5.8. You are solely responsible for your interactions with other users of our Services.");
        resultContents.AddSubString(element_05);

        // Section 6 has four subsections; 6.4 is a single very long literal.
        PolicyContents element_06 = new PolicyContents("6. Using our Services against opponents");
        element_06.AddSubString("6.1. Some of our Services allow you to compete with or against another User. You may be able to choose to (i) play against another User whom we select for you, or (ii) play against one of your contacts from a social network (such as Facebook) or other third party platform that you have allowed our Services to access and interact with. Some of the Services may also allow you to search for your friends (for example, by your friend's email address). We may also display the display names of your past opponents so that you can easily find them to play again.");
        element_06.AddSubString("6.2. When we select an opponent for you, we may either select at random or use such criteria as we see fit to select your opponent (for example, your old scores or level you have reached in the Service).");
        element_06.AddSubString("6.3. By accessing and/or using our Services which allow you to use against an opponent, you agree to your display name, scores, and other related details being displayed to other Users. You also understand and agree that other Users may find you by searching for you with your email address. Please note that we will only show your display name publically, and not your email address; another User must know your email address themselves in order to search for you.");
        element_06.AddSubString("6.4. You will be able to connect your third party platform accounts to our community services in accordance with Nimbus Play Inc. Policy, as we desire to promote friendship among Users of our Services by allowing Users to interact and transfer information freely with others. Our community services may be interlinked with third party platforms as you register your third party platform account as an account for our community services, and therefore, our community services may not be normally provided if you no longer qualify for such third party platform service or withdraw from such platform. Nimbus Play Inc. Policy may include rules for managing our community services that govern your activity in connection to our community services, support rights of Users and/or others and enhance sound culture for the community services we provide.You acknowledge and agree that your communications with other Users via the community services are public and not private communications, and that you have no expectation of privacy concerning your use of the community services.You acknowledge that any personal information that you communicate via the community services may be seen and used by others and may result in unsolicited communications.Nimbus Play Inc.strongly encourages you not to disclose any personal information about yourself in your communications via the community services. We are not responsible for any errors or omissions in articles or postings, for hyperlinks embedded in submissions or for any results obtained from the use of any such statements or information. Under no circumstances will Nimbus Play Inc.or its affiliates, suppliers or agents be liable for any loss or damage caused by your reliance on the submissions or on any information or materials obtained through the Websites, Services, or any third party platform.We have no obligation to monitor the Websites, Services, any third party platform, or the community services, or any submissions or other materials that you or other third persons or parties transmit or post on the Websites, in the Services, on any third party platform, or in the community services.");
        resultContents.AddSubString(element_06);


        // Section 7 has three subsections. 7.2 cites 7.1 and 5.4/5.5 by number inside its text.
        PolicyContents element_07 = new PolicyContents("7. Termination");
        element_07.AddSubString("7.1. We reserve the right to suspend or terminate your access to our Services (including by deleting your account) and revoke your limited license granted herein, without or without prior notice to you, at any time for any reason or for no reason. In such event, Nimbus Play Inc. is not required to provide refunds, benefits or other compensation to Users in connection with such discontinued elements of the Services.");
        element_07.AddSubString("7.2. Without limiting the generality of Section 7.1, if we believe that you are in material breach of the Terms of Service (including by repeated minor breaches), we may terminate and delete your account without warning. We may also terminate or suspend your account for any other reason that we in our sole discretion determine appropriate. For the purposes herein, any breach of Sections 5.4 or 5.5 shall be deemed to constitute material breaches of the Terms of Service subject to immediate termination of your account and access to our Services.");
        element_07.AddSubString("7.3. You agree to compensate us for all losses, harm, claims and expenses that may arise from any of your breaches of the Terms of Service.");
        resultContents.AddSubString(element_07);


        // Section 8 has one paragraph, with no subsection number in its text.
        PolicyContents element_08 = new PolicyContents("8. SMS Notifications, Push Notifications & Local Notifications");
        element_08.AddSubString("We may send local or push notifications to your mobile device to make you aware of game updates, promotional events, new game information and other relevant messages regarding the game service. You can manage push notifications from the \"options\" or \"settings\" page within the relevant Game. ");
        resultContents.AddSubString(element_08);

        
        // Section 9 has four subsections. Section 15 names "Section 9" in its text, so moving this
        // section affects that reference.
        PolicyContents element_09 = new PolicyContents("9. Disclaimer and Release ");
        element_09.AddSubString("9.1. Disclaimer of Warranties: THE SERVICES, INCLUDING WITHOUT LIMITATION ANY CONTENT, INFORMATION OR SERVICES OBTAINED OR AVAILABLE THROUGH THE WEBSITES OR ANY THIRD PARTY PLATFORM, ARE PROVIDED \"AS IS\" AND WITH NO REPRESENTATION OF WARRANTIES OF ANY KIND, EITHER EXPRESS OR IMPLIED, INCLUDING, BUT NOT LIMITED TO, THE IMPLIED WARRANTIES OF TITLE, MERCHANTIBILITY, FITNESS FOR A PARTICULAR PURPOSE, NON-INFRINGEMENT, ACCURACY, AND ANY WARRANTIES THAT MAY ARISE FROM COURSE OF DEALING, COURSE OF PERFORMANCE OR USAGE OF TRADE. YOU ASSUME TOTAL RESPONSIBILITY AND RISK FOR YOUR USE OF THE SERVICES.TO THE MAXIMUM EXTENT PERMISSIBLE UNDER APPLICABLE LAW, WE, OUR AFFILIATES AND OUR SPONSORS ARE NEITHER RESPONSIBLE NOR LIABLE FOR ANY DIRECT, INDIRECT, INCIDENTAL, CONSEQUENTIAL, SPECIAL, EXEMPLARY, PUNITIVE OR OTHER DAMAGES ARISING OUR OF OR RELATING IN ANY WAY TO THE SERVICES, CONTENT OR INFORMATION CONTAINED WITHIN THE SERVICES AND / OR ANY WEBSITES.Although we attempt to ensure the integrity and accurateness of the Services, we make no guarantees whatsoever as to the correctness or accuracy of the Services, or that your use of the Services will be uninterrupted, error - free, or secure, or that errors or defects will be corrected, or that the Services, the server(s) on which the Services are hosted, are free of viruses or other harmful components.This disclaimer of liability applies to any damages or injury caused by any failure of performance, error, omission, interruption, deletion, defect, delay in operation or transmission, computer virus, communication line failure, theft or destruction or unauthorized access to, alteration of, or use of record, whether for breach of contract, tortious behavior, negligence, or under any other cause of action.");
        element_09.AddSubString("9.2. Statute of Limitation: Any claim or cause of action arising out of or related to use of the Services, including any Services or information available through third party platforms, or the Terms of Service must be filed within 1 year after such claim or cause or action arose regardless of any statutes or law to the contrary. In the event any such claim or cause of action is not filed within such 1 year period, such claim or cause of action are forever barred.");
        element_09.AddSubString("9.3. Member Disputes: You are solely responsible for your interactions with other Users of the Services. We may, at its sole discretion, attempt to mediate disputes between Users. We are not responsible and expressly disclaim any liability for any transactions administered by a third party payment service provider and/or store.");
        element_09.AddSubString("9.4. Limitation of Liability: YOUR SOLE REMEDY FOR DISSATISFACTION WITH THE SERVICES IS TO STOP USING THE SERVICES. THE SOLE AND EXCLUSIVE MAXIMUM LIABILITY FOR ALL DAMAGES, LOSSES AND CAUSES OF ACTION, WHETHER IN CONTRACT, TORT, OR OTHERWISE, SHALL BE THE TOTAL AMOUNT PAID BY YOU IN THE 100 DAY PERIOD ENDING ON THE DATE OF YOUR CLAIM.");
        resultContents.AddSubString(element_09);


        // Section 10 is the only terms section with nested blocks. Five plain subsection strings
        // come first, then element_10_01 and then element_10_02, added in that order.
        PolicyContents element_10 = new PolicyContents("10. Intellectual property");
        element_10.AddSubString("10.1. You acknowledge that all copyright, trademarks, and other intellectual property rights in and relating to our Services (other than Content which is contributed and owned by Users) is owned by or licensed to us.");
        element_10.AddSubString("10.2. All pages within the Websites and any material made available through Services are the property of Nimbus Play Inc. and/or its affiliates. The Websites and the Services are protected by federal and international copyright and trademark laws. You must not copy, distribute, make available to the public or create any derivative work from our Services or any part of our Services unless we have first agreed to this in writing. All rights not expressly granted by the Terms of Service are reserved by Nimbus Play Inc.");
        element_10.AddSubString("10.3. In particular, and without limiting the application of paragraph 10.2, you must not make available any cheats or technological measures designed to control access to, or elements of, our Services, including providing access to any Virtual Money and/or Virtual Goods, whether on a free of charge basis or otherwise.");
        element_10.AddSubString("10.4. The trademarks, trade names, trade dress, logos, and service marks displayed in the Services or any third party platform, including but not limited to \" \"nimbusplay.example,\" are the registered and / or unregistered trademarks of Nimbus Play Inc.All other trademarks, service marks and logs used in the Services are the trademarks, service marks or logos of their respective owners");
        element_10.AddSubString("10.6. You must not copy, distribute, make available to the public or create any derivative work from any Content belonging to any other User of our Services.");
        // Nested block whose constructor text is subsection 10.7's lead-in; the five lettered
        // requirements (a) to (e) follow as its items.
        PolicyContents element_10_01 = new PolicyContents("10.7. Notice and Procedure for Making Claims of Copyright or Intellectual Property Infringement. If you believe in good faith that materials hosted by us infringe your intellectual property rights, then please contact us by accessing the Customer Center in our Services and provide the following information: ");
        element_10_01.AddSubString("(a) a description of the intellectual property rights in reasonably sufficient details and an explanation as to how they have been infringed;");
        element_10_01.AddSubString("(b) a description of the infringing material and where the infringing material is located;");
        element_10_01.AddSubString("(c) Your address, phone number and email address at which we can contact you;");
        element_10_01.AddSubString("(d) a statement by you, made under penalty of perjury, that (i) you have a good-faith belief that the disputed use of material in which you own intellectual property rights is not authorized, and (ii) the information that you are providing is accurate, correct, and that you are authorized to act on behalf of the owner of an exclusive right that is allegedly infringed; and");
        element_10_01.AddSubString("(e) A physical or electronic signature of the person authorized to act on behalf of the owner of the exclusive right that has allegedly been infringed.");
        // Attached after the five plain strings, so 10.7 and its list come after them.
        element_10.AddSubString(element_10_01);

        // Second nested block: a one-line lead-in followed by three short lines, each its own
        // item, so they come out as separate entries rather than one paragraph.
        PolicyContents element_10_02 = new PolicyContents("The notice of your claim may also be submitted in writing to us as follows: ");
        element_10_02.AddSubString("Nimbus Play Inc.");
        element_10_02.AddSubString("#100, Sample Building, 1, Example-ro, Seoul, Korea");
        element_10_02.AddSubString("Email: support@nimbusplay.example");
        // Attached last, so this block follows the 10.7 list within section 10.
        element_10.AddSubString(element_10_02);
        // Section 10 goes to the root only after both nested blocks are attached.
        resultContents.AddSubString(element_10);

        // Section 11 has three subsections, from 11.1 to 11.3.
        PolicyContents element_11 = new PolicyContents("11. Privacy");
        element_11.AddSubString("11.1. We collect, process, use and share your personal information in accordance with our Privacy Policy, which is incorporated herein and constitutes part of the Terms of Service.");
        element_11.AddSubString("11.2. By using our Services, you give your consent to us collecting, processing, using and sharing your personal data in the manner set forth in our Privacy Policy. If you do not agree to our Privacy Policy you should not access and/or use our Services, including any Services available through third party platforms.");
        element_11.AddSubString("11.3. You acknowledge that the Websites and Services may not be private or secure, and we may no guarantees whatsoever. You are responsible for taking necessary and appropriate precautions and security measures bested suited for your use of the Services.");
        resultContents.AddSubString(element_11);

        
        // Section 12 has two unnumbered paragraphs.
        PolicyContents element_12 = new PolicyContents("12. Links");
        element_12.AddSubString("We may provide links to third party websites or services within our Services sorely as a convenience to you. You understand that we do not control any contents, goods or services by such third party. We do not make any representations or warranties whatsoever about any other website that you may access through our Services, and we do not endorse the same. Access and use of the linked site or services is solely at your own risk and responsibility, and you acknowledge and agree that we are not responsible or liable to you, directly or indirectly, for any losses or harm caused by your use of the linked website or services, and any contents, information, advertisement, or other links therein. ");
        element_12.AddSubString("Your correspondence or dealings with the linked website or service providers are solely between you and such third party, and Nimbus Play Inc. is neither responsible nor liable for any part of such dealings. Any charges you incur in relation to those third parties are your responsibility. You understand that when you provide data to such third parties, you are providing it in accordance with their privacy policy (if any), and our Privacy Policy does not apply with respect to such data provided to the third parties.");
        resultContents.AddSubString(element_12);

        
        // Section 13 has one paragraph.
        PolicyContents element_13 = new PolicyContents("13. Advertisements");
        element_13.AddSubString("We may provide Users with advertisements about our Services and/or other products or services, including those of a third party, that you may be interested in. Please see our Privacy Policy for details.");
        resultContents.AddSubString(element_13);

        
        // Section 14 has one paragraph.
        PolicyContents element_14 = new PolicyContents("14. Assignment");
        element_14.AddSubString("You may not transfer or assign any of the rights or licenses granted to you hereunder without our prior written consent therefore. However, we may transfer or assign all or a part of our rights or responsibilities under the Terms of Service to someone else without obtaining your consent and without any restriction.");
        resultContents.AddSubString(element_14);

        
        // Section 15 has one paragraph, whose text refers to section 9 by number.
        PolicyContents element_15 = new PolicyContents("15. Non-excluded liabilities");
        element_15.AddSubString("Notwithstanding Section 9, nothing in the Terms of Service limits our liability for fraud, willful injury or violation of law, or any other liability which may not by law be excluded.");
        resultContents.AddSubString(element_15);

        
        // Section 16 has one paragraph.
        PolicyContents element_16 = new PolicyContents("16. Indemnity");
        element_16.AddSubString("You agree to indemnify, defend and hold harmless Nimbus Play Inc., its officers, directors, affiliates, parents, subsidiaries, partners, employees, consultants, representatives, and agent from and against any and all liabilities, claims, losses, damages, expenses, and costs (including reasonable attorneys' fees and court costs) that may arise from any breach by you of the Terms of Service, your access to and use of the Services.");
        resultContents.AddSubString(element_16);

        
        // Section 17 has one paragraph.
        PolicyContents element_17 = new PolicyContents("17. Entire agreement");
        element_17.AddSubString("The Terms of Service set out the entire agreement between you and us relating to the subject matter herein, and they supersede and replace any and all earlier agreements and understandings between you and us. A person who is not a party to the Terms of Service has no right to rely upon or enforce any part of the Terms of Service.");
        resultContents.AddSubString(element_17);


        // Section 18 has one paragraph.
        PolicyContents element_18 = new PolicyContents("18. Modification");
        element_18.AddSubString("You can see the Terms of Service at any time by using a link found in our Websites, Games or Applications, where you can also see a link to our Privacy Policy. We reserve the right to make changes to the Terms of Service, which can be updated by us from time to time without notice to you. You agree to check the Terms of Service from time to time and when you access or use our Services. You will be deemed to have accepted such changes by continuing to use the Service. Except as otherwise stated, such changes will be automatically effective 30 calendar days after they are initially updated. If you do not wish to be governed by any updated version of the Terms, your only remedy is to stop using our Services.");
        resultContents.AddSubString(element_18);

        
        // Section 19 has one paragraph.
        PolicyContents element_19 = new PolicyContents("19. Severability");
        element_19.AddSubString("If any part of the Terms of Service is held to be unlawful, void or unenforceable under any applicable local laws or by an applicable court, that provision shall be severed, and the remainder of the Terms of Service shall remain valid and enforceable.");
        resultContents.AddSubString(element_19);

        
        // Section 20 has one paragraph.
        PolicyContents element_20 = new PolicyContents("20. Waivers of Our Rights");
        element_20.AddSubString("Our failure or delay to exercise or enforce any of our rights under the Terms of Service does not waive our right to enforce such right. Any waiver of such rights shall only be effective if it is in writing and signed by us.");
        resultContents.AddSubString(element_20);

        
        // Section 21 has one paragraph.
        PolicyContents element_21 = new PolicyContents("21. Governing Law");
        element_21.AddSubString("The Terms of Service are governed by and construed in accordance with the laws of the Republic of Korea without regard to its conflict of law provisions. You and Nimbus Play Inc. hereby agree that any and all claims, causes of action or disputes (regardless of theory) arising out of or relating to the Terms of the Service or the relationship between you and Nimbus Play Inc., shall be brought exclusively to the Seoul Central District Court in the Republic of Korea.");
        resultContents.AddSubString(element_21);

        
        // Section 22 has one paragraph.
        PolicyContents element_22 = new PolicyContents("22. Dispute Resolution");
        element_22.AddSubString("If you have any claim arising out of the Terms of Service against us, we strongly encourage you to contact our customer support team to seek a resolution. If both parties fail to reach a settlement within 30 calendar days after the first contact occurs, either party may refer such a dispute to the Korean Commercial Arbitration Board in accordance with the Arbitration Rules of the Korean Commercial Arbitration Board. The arbitration is to be conducted before a single arbitrator whom the parties jointly select. If the parties are unable to agree upon the arbitrator, either party may request the Korean Arbitration Association to select the arbitrator.");
        resultContents.AddSubString(element_22);

        
        // Section 23's text lists other sections by number. Any reordering or renumbering of
        // sections in this method has to be mirrored in this literal by hand.
        PolicyContents element_23 = new PolicyContents("23. Survival");
        element_23.AddSubString("The provisions of Sections 2.2, 2.3, 2.5, 3, 4, 5.3, 7, 9, 10, 16, 17, 18, 19, 20, and 21, 22, and all representations by you hereunder, will survive any termination of the Terms of Service.");
        resultContents.AddSubString(element_23);

        
        // Section 24 has two entries: the closing sentence, then a contact line added as a
        // separate sub-entry.
        PolicyContents element_24 = new PolicyContents("24. Questions about the Terms of Service");
        element_24.AddSubString("If you have any questions about the Terms of Service or our Services, you may contact us via customer center provided within the Services, or at:");
        element_24.AddSubString("support@nimbusplay.example");
        resultContents.AddSubString(element_24);

        // Returns the new terms tree. OpenTreaty hands it to a list item straight away, and
        // nothing else keeps a reference to it.
        return resultContents;
    }

    #endregion

}
