/*
 * Lets the player pick a guild emblem from up to two pages of twelve icon slots and passes the
 * chosen code to the guild info window. Setup splits the emblem codes from the data table into
 * pages, and SetEmblems fills the slots of the current page. Setup, the page buttons and the slot
 * buttons each move the selector, update the large preview and set _selectedEmblemCode. That code
 * gates the sign-up button, where 0 marks an empty slot and disables it. Signing up passes the
 * code to an open UIGuildInfoManagement and closes the window; closing destroys the container.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIGuildSelectEmblem : UIContainerBase {

    #region Const Values

    /// <summary>
    /// Number of slot buttons per page; SetChild looks them up as _btnEmblemSlot1 through
    /// _btnEmblemSlot12.
    /// </summary>
    public const int EmblemCount = 12;
    /// <summary>
    /// Pages are numbered from 1, which is also the key of the first page in _emblemCodeTable.
    /// </summary>
    public const int EmblemMinPage = 1;
    public const int EmblemMaxPage = 2; // EmblemCount 당 Page
    #endregion

    #region Layout Object Values

    private BTButton _btnOutBg;                             // 배경
    private PackedSprite _emblemSelector;                   // 에블럼 선택용 바

    private BTButton _btnEmblemList;                        // 엠블럼 리스트용 버튼
    private EmblemSlotInfo[] _emblemSlotInfos;              // 최대 12개
    /// <summary>
    /// Because this is a struct, SetChild and SetEmblems write fields through the array element
    /// itself. Copying an element into a local and changing that copy would leave the stored slot
    /// unchanged.
    /// </summary>
    private struct EmblemSlotInfo
    {
        public UIButton _btnEmblem;                             //Emblem 선택 버튼
        public SimpleSprite _imgEmblem;                       //Emblem 이미지
        /// <summary>
        /// Set to 0 when the slot is empty on the current page.
        /// </summary>
        public int _emblemCode;                             // Emblem 코드
    }
    private PackedSprite _imgPageBar;                        // 페이지 바 이미지
    private UIButton _btnPrevPage;
    private UIButton _btnNextPage;
    private SpriteText _txtEmblemPage;

    private BTButton _btnSelectedEmblemSlot;                  // 선택한 Emblem을 보여주는 버튼
    private PackedSprite _imgSelectedEmblemSlotbg;          // 슬롯 배경
    private SimpleSprite _imgSelectedEmblem;                // 선택한 엠블럼 이미지
    private UIButton _btnSignUp;                            // 등록하기 버튼
    private SpriteText _txtSignUp;                          // 등록하기 텍스트
    private SpriteText _txtGuildEmblem;                     // 길드 엠블럼 타이틀

    private UIButton _btnClose;                             // 창닫기 버튼
    #endregion
    #region Control Values

    /// <summary>
    /// 1-based page number; the page buttons keep it within EmblemMinPage..EmblemMaxPage.
    /// </summary>
    private int _currentPage;                               // 현제 페이지
    /// <summary>
    /// A value of 0 means no emblem is selected, and the sign-up button is then disabled.
    /// </summary>
    private int _selectedEmblemCode;                        // 선택한 Emblem 코드

    /// <summary>
    /// Keyed by page number; a page has an entry only if at least one code was placed on it.
    /// </summary>
    private Dictionary<int, List<int>> _emblemCodeTable = new Dictionary<int,List<int>>();  // 엠블럼을 페이지로 나눠서 저장

    #endregion

    public static string GetDefaultName()
    {
        return "UIGuildSelectEmblem";
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        Close();
    }

    protected override void CloseProccess()
    {
        // Destroys the container by its name, so the next Create builds a new instance.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public static UIGuildSelectEmblem Create()
    {
        UIGuildSelectEmblem ui = UIContainerBase.Create<UIGuildSelectEmblem>(GetDefaultName(), 4271, false, null);
        if (ui == null)
            return null;

        ui.Setup();

        return ui;
    }

    protected override void SetChild()
    {
        base.SetChild();
        // Object 연결

        _btnOutBg = FindChildComponent<BTButton>(transform, "_btnOutBg");
        _emblemSelector = FindChildComponent<PackedSprite>(_btnOutBg.transform, "_emblemSelector");
        _btnEmblemList = FindChildComponent<BTButton>(_btnOutBg.transform, "_btnEmblemList");

        // Emblem 배열
        _emblemSlotInfos = new EmblemSlotInfo[EmblemCount];
        for (int i = 0; i < _emblemSlotInfos.Length; i++)
        {
            // Slot names are 1-based while the array is 0-based; OnClickEmblem undoes this offset.
            int buttonNumber = i + 1;
            _emblemSlotInfos[i]._btnEmblem = AddInputDelegate<UIButton>(_btnEmblemList.transform, "_btnEmblemSlot" + buttonNumber, this.OnClickEmblem);
            _emblemSlotInfos[i]._imgEmblem = FindChildComponent<SimpleSprite>(_emblemSlotInfos[i]._btnEmblem.transform, "_imgEmblem");
        }

        _imgPageBar = FindChildComponent<PackedSprite>(_btnEmblemList.transform, "_imgPageBar");
        _btnPrevPage = AddInputDelegate<UIButton>(_imgPageBar.transform, "_btnPrevPage", this.OnClickPrevPage);
        _btnNextPage = AddInputDelegate<UIButton>(_imgPageBar.transform, "_btnNextPage", this.OnClickNextPage);
        _txtEmblemPage = FindChildComponent<SpriteText>(_imgPageBar.transform, "_txtEmblemPage");


        _btnSelectedEmblemSlot = FindChildComponent<BTButton>(_btnOutBg.transform, "_btnSelectedEmblemSlot");
        _imgSelectedEmblemSlotbg = FindChildComponent<PackedSprite>(_btnSelectedEmblemSlot.transform, "_imgSelectedEmblemSlotbg");
        _imgSelectedEmblem = FindChildComponent<SimpleSprite>(_imgSelectedEmblemSlotbg.transform, "_imgSelectedEmblem");
        _btnSignUp = AddInputDelegate<UIButton>(_btnSelectedEmblemSlot.transform, "_btnSignUp", this.OnClickSignUp);
        _txtSignUp = FindChildComponent<SpriteText>(_btnSignUp.transform, "_txtSignUp");

        _txtGuildEmblem = FindChildComponent<SpriteText>(_btnOutBg.transform, "_txtGuildEmblem");
        _btnClose = AddInputDelegate<UIButton>(_btnOutBg.transform, "_btnClose", this.OnClickClose);

    }

    public void Setup()
    {
        _currentPage = EmblemMinPage;
        _txtEmblemPage.Text = _currentPage.ToString();

        List<int> emblemCodeList = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.GuildEmblem));

        //  EmblemCode 를 페이지별로 추가.
        for (int nPage = EmblemMinPage; nPage <= EmblemMaxPage; nPage++)
        {
            int tempPage = nPage;
            // The count is taken before each page is filled, and one code is removed from the
            // front per slot, so each page takes up to 12 codes. Example: 15 codes give page 1 the
            // first 12 and page 2 the last 3. Codes past the 24th are never placed, and with 10
            // codes page 2 gets no entry.
            int codeCount = emblemCodeList.Count;
            for (int EmblemPerPage = 0; EmblemPerPage < EmblemCount; EmblemPerPage++)
            {
                if (EmblemPerPage < codeCount)
                {
                    if (_emblemCodeTable.ContainsKey(tempPage) == false)
                    {
                        _emblemCodeTable.Add(tempPage, new List<int>());
                    }
                    _emblemCodeTable[tempPage].Add(emblemCodeList[0]);
                    emblemCodeList.RemoveAt(0);
                }
            }
        }

        SetEmblems();
        // Page 1 is read without a key check, so at least one emblem code is needed here; slot 0
        // starts out selected.
        SetBigEmblem(_emblemCodeTable[_currentPage][0]);
        SetEmblemSelector(_emblemSlotInfos[0]._imgEmblem.transform.position);
        SetText();

        // Read after SetEmblems, so it holds the code of the first slot on page 1.
        _selectedEmblemCode = _emblemSlotInfos[0]._emblemCode;
        checkSignUpBtn();
        Open();
    }

    #region

    private void SetBigEmblem(int selectedEmblemCode)
    {
        // Code 0 stands for an empty slot and clears the preview instead of looking up an icon.
        if (selectedEmblemCode != 0)
        {
            int iconKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(selectedEmblemCode, "icon_img_key");
            // The preview is drawn at 130 by 130, larger than the 80 by 80 slot icons.
            ChangeSimpleSprite(_imgSelectedEmblem, iconKey, 130, 130);
        }
        else
        {
            ClearSimpleSprite(_imgSelectedEmblem);
        }
    }

    private void SetEmblems()
    {
        List<int> emblemList = _emblemCodeTable[_currentPage];
        int emblemCount = emblemList.Count;

        for (int i = 0; i < _emblemSlotInfos.Length; i++)
        {
            // Example: a page holding 3 codes fills slots 0 to 2 and clears slots 3 to 11. Those
            // cleared slots get code 0, so they cannot be signed up.
            if (i < emblemCount)
            {
                int iconKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(emblemList[i], "icon_img_key");
                _emblemSlotInfos[i]._emblemCode = emblemList[i];
                ChangeSimpleSprite(_emblemSlotInfos[i]._imgEmblem, iconKey, 80, 80);
            }
            else
            {
                ClearSimpleSprite(_emblemSlotInfos[i]._imgEmblem);
                _emblemSlotInfos[i]._emblemCode = 0;
            }
        }
    }

    private void SetText()
    {
        _txtGuildEmblem.Text = LocalizationUtil.GetMent(920275101);
        _btnSignUp.Text = LocalizationUtil.GetMent(920275102);
    }

    private void SetEmblemSelector(Vector3 pos)
    {
        // Only x and y are copied, so the selector keeps its own z depth.
        Vector3 newPos = _emblemSelector.transform.position;
        newPos.x = pos.x;
        newPos.y = pos.y;
        _emblemSelector.transform.position = newPos;
    }

    private void SetMovePage(bool isNext)
    {
        if (isNext == true)
        {
            // No bounds check here; the click handlers check the page limits before calling.
            _currentPage++;
        }
        else
        {
            _currentPage--;
        }
        _txtEmblemPage.Text = _currentPage.ToString();

        SetEmblems();
        // Changing page always moves the selection to slot 0, and _selectedEmblemCode follows it.
        SetEmblemSelector(_emblemSlotInfos[0]._imgEmblem.transform.position);
        SetBigEmblem(_emblemSlotInfos[0]._emblemCode);
        _selectedEmblemCode = _emblemSlotInfos[0]._emblemCode;
        checkSignUpBtn();
    }

    #endregion;
    #region Callback


    private void OnClickPrevPage(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            // The click effect and sound still play when the first page is already shown.
            if (_currentPage <= EmblemMinPage)
            {
                return;
            }
            else
            {
                SetMovePage(false);
            }
        }
    }
    
    private void OnClickNextPage(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, new Vector3(-0.9f,0.9f,1.0f) , new Vector3(-1.0f,1.0f,1.0f));

            // The next page must also exist in the table. With 12 or fewer codes only page 1
            // exists, so this button then does nothing.
            if (_currentPage >= EmblemMaxPage || _emblemCodeTable.ContainsKey(_currentPage + 1) == false)
            {
                return;
            }
            else
            {
                SetMovePage(true);
            }
        }
    }

    private void OnClickEmblem(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            SetEmblemSelector(ptr.targetObj.transform.position);
            // The slot index comes from the digits in the button's name. Example:
            // "_btnEmblemSlot7" gives "7" and index 6, while "_btnEmblemSlot12" gives index 11.
            // Every digit in the name is joined together, so a name with other digits would change
            // the index.
            string buttonName = ptr.targetObj.name;
            string parseName = string.Empty;
            for (int i = 0; i < buttonName.Length; ++i)
            {
                if (char.IsDigit(buttonName[i]))
                {
                    parseName += buttonName[i];
                }
            }

            int selectedSlot = System.Convert.ToInt32(parseName);
            --selectedSlot;

            // An empty slot gives code 0, which clears the preview and disables sign-up.
            SetBigEmblem(_emblemSlotInfos[selectedSlot]._emblemCode);
            _selectedEmblemCode = _emblemSlotInfos[selectedSlot]._emblemCode;
            checkSignUpBtn();
        }
    }

    private void checkSignUpBtn()
    {
        if(_btnSignUp != null)
        {
            // The button is enabled only for a positive code.
            _btnSignUp.controlIsEnabled = _selectedEmblemCode > 0 ? true : false;
        }
    }
    
    private void OnClickSignUp(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
            // With no valid emblem the window just closes without passing anything on.
            if (_selectedEmblemCode <= 0)
            {
                Close();
                return;
            }

            // If the guild info window is not open, the selection is dropped and this window still
            // closes.
            if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIGuildInfoManagement.GetDefaultName()))
            {
                UIGuildInfoManagement guildInfoManag = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIGuildInfoManagement>(UIGuildInfoManagement.GetDefaultName());

                if(guildInfoManag)
                {
                    guildInfoManag.SetEmblem(_selectedEmblemCode);
                }
            }

            Close();
        }
    }

    private void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_return);

            Close();
        }
    }
    #endregion
}
