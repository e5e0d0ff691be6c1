/*
 * Shows one opponent row in a list and handles its two taps. GetChildResource takes a prefab
 * instance from PrefabPoolManager, SetChildObject binds its widgets and tap handlers, and
 * DetachChildObject returns it to the pool under the same type-name key. InsertItem stores an
 * AsyncPvpInfo and enables the child; Initialize then fills the widgets through SetBtnState when
 * info is present. SetBtnState needs the widgets bound by SetChildObject first. A background tap
 * asks the server for that player's details, and a challenge tap hands the player's user and
 * character numbers to AsyncPvpManager.TryChallenge.
 */
using UnityEngine;
using System.Text;

public class UIAsyncPvpChallengeSlotBase : UILItemChildContainerBase
{
    protected UIAsyncPvpChallengeSlot _uiRoot;

    private UIButton _btnBg;
    private SimpleSprite _imgGradeFrame;
    private SimpleSprite _imgClass;
    private UIButton _btnChallenge;
    private SpriteText _txtChallenge;
    private SpriteText _txtRank;
    private SimpleSprite _imgGrade;
    private PackedSprite _imgHs;
    private SpriteText _txtHs;
    private SpriteText _txtBattlePoint;
    private SpriteText _txtLv;
    private SpriteText _txtGuild;
    private SimpleSprite _imgEmblem;
    private SpriteText _txtName;

    /// <summary>
    /// Stays null until InsertItem runs; SetBtnState and both tap handlers do nothing with it while
    /// it is null.
    /// </summary>
    private AsyncPvpInfo _curPvpInfo;

    public UIAsyncPvpChallengeSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    {
    }

    /// <summary>
    /// Fetches the component if SetChildObject never cached it, then pools it under the type name
    /// that GetChildResource reads back.
    /// </summary>
    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
        {
            _uiRoot = _child.GetComponent<UIAsyncPvpChallengeSlot>();
        }

        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIAsyncPvpChallengeSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UIAsyncPvpChallengeSlot.GetPrefabPathKey();
    }

    /// <summary>
    /// The as-cast yields null when the pool gives back nothing of this type, and the method then
    /// returns null.
    /// </summary>
    protected override GameObject GetChildResource()
    {
        UIAsyncPvpChallengeSlot ui = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIAsyncPvpChallengeSlot).ToString()) as UIAsyncPvpChallengeSlot;

        if (ui == null)
        {
            return null;
        }

        return ui.gameObject;
    }

    protected override void SetChildObject()
    {
        if (_child == null)
        {
            return;
        }

        _uiRoot = _child.GetComponent<UIAsyncPvpChallengeSlot>();

        // Most widgets are found under other widgets (_btnBg, _btnChallenge, _txtRank, _imgHs,
        // _txtGuild), so the prefab must keep these names and this nesting.
        _btnBg = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btnBg");
        _btnBg.SetInputDelegate(OnClickBg);
        _imgGradeFrame = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnBg.transform, "_imgGradeFrame");
        _imgClass = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnBg.transform, "_imgClass");
        _btnChallenge = UIContainerRoot.FindChildComponent<UIButton>(_btnBg.transform, "_btnChallenge");
        _btnChallenge.SetInputDelegate(OnClickChallenge);
        _txtChallenge = UIContainerRoot.FindChildComponent<SpriteText>(_btnChallenge.transform, "_txtChallenge");
        _txtRank = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtRank");
        _imgGrade = UIContainerRoot.FindChildComponent<SimpleSprite>(_txtRank.transform, "_imgGrade");
        _imgHs = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgHs");
        _txtHs = UIContainerRoot.FindChildComponent<SpriteText>(_imgHs.transform, "_txtHs");
        _txtBattlePoint = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtBattlePoint");
        _txtLv = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtLv");
        _txtGuild = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtGuild");
        _imgEmblem = UIContainerRoot.FindChildComponent<SimpleSprite>(_txtGuild.transform, "_imgEmblem");
        _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtName");
    }

    protected override void Initialize()
    {
        if (_curPvpInfo != null)
        {
            SetBtnState();
        }
    }

    /// <summary>
    /// _isInit and the info are set before EnableChildObject, so anything it sets off reads the new
    /// row; the clip rect is refreshed afterwards for the scroll list.
    /// </summary>
    public void InsertItem(AsyncPvpInfo pvpInfo)
    {
        _isInit = true;

        _curPvpInfo = pvpInfo;

        EnableChildObject();

        _uiLitemRoot.RefreshClipedRect();
    }

    public void SetBtnState()
    {
        // Runs before the null check, so the challenge button's enabled state is updated even when
        // there is no row to show.
        ResetChallengeState();

        if (_curPvpInfo != null)
        {
            _txtChallenge.Text = LocalizationUtil.GetMent(920291008);

            StringBuilder sb = new StringBuilder();
            int rank = _curPvpInfo._Rank;
            int battlePoint = _curPvpInfo._BattlePoint;
            // A grade code above 0 shows grade images and the rank number; otherwise both images
            // are cleared and a fixed localized text is centered instead.
            int gradeCode = SingletonGameObjectBase<AsyncPvpManager>.Instance.GetAsyncGradeCode(battlePoint, rank);

            if (gradeCode > 0)
            {
                // A sprite is loaded only when its table key is above 0; each load callback
                // refreshes the clip rect so the new sprite is clipped by the list.
                int imgFrame = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(gradeCode, "grade_img_key");
                if (imgFrame > 0)
                {
                    _uiRoot.ChangeSimpleSprite(_imgGradeFrame, imgFrame, 265, 398, false, delegate(bool isSuccess)
                    {
                        _uiLitemRoot.RefreshClipedRect();
                    });
                }

                int grade = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(gradeCode, "tier_img_key");
                if (grade > 0)
                {
                    _uiRoot.ChangeSimpleSprite(_imgGrade, grade, 50, 50, false, delegate(bool isSuccess)
                    {
                        _uiLitemRoot.RefreshClipedRect();
                    });
                }

                sb.Append(rank);
                sb.Append(LocalizationUtil.GetMent(920291005));
                _txtRank.Text = sb.ToString();
                // Setting Length to 0 empties the builder so one instance serves every text below.
                sb.Length = 0;

                // Centers the rank text over the grade image: with an image 50 wide and text 30
                // wide, x = (50 - 30) * 0.5 = 10.
                _txtRank.transform.localPosition = new Vector3((_imgGrade.width - _txtRank.TotalWidth) * 0.5f, 160f, -10f);
            }
            else
            {
                _uiRoot.ClearSimpleSprite(_imgGrade);
                _uiRoot.ClearSimpleSprite(_imgGradeFrame);
                _txtRank.transform.localPosition = new Vector3(0f, 160f, -10f);
                _txtRank.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
                _txtRank.Text = LocalizationUtil.GetMent(920291013);
            }

            sb.Append(battlePoint);
            sb.Append(LocalizationUtil.GetMent(920291006));
            _txtBattlePoint.Text = sb.ToString();
            sb.Length = 0;

            // The bracketed color tags print the first level in white and the second, in
            // parentheses, in another color; _Levels must hold at least two entries.
            sb.Append("[#FFFFFF]");
            sb.Append(LocalizationUtil.GetMent(920250011));
            sb.Append(_curPvpInfo._Levels[0]);
            sb.Append("[#DE62F4]");
            sb.Append(" (");
            sb.Append(_curPvpInfo._Levels[1]);
            sb.Append(")");
            _txtLv.Text = sb.ToString();
            sb.Length = 0;

            // "N0" adds group separators and drops decimals, e.g. 1234567 becomes "1,234,567"
            // under an English culture.
            _txtHs.Text = _curPvpInfo._Hs.ToString("N0");
            _txtName.Text = _curPvpInfo._Name;
            _txtGuild.Text = _curPvpInfo._GuildName;

            // Clearing when the code is 0 or less keeps a pooled, reused row from showing the
            // previous player's emblem; the class image below follows the same rule.
            if (_curPvpInfo._EmblemCode > 0)
            {
                _uiRoot.ChangeSimpleSprite(_imgEmblem, _curPvpInfo._EmblemCode, 25, 25, false, delegate(bool isSuccess)
                {
                    _uiLitemRoot.RefreshClipedRect();
                });
            }
            else
            {
                _uiRoot.ClearSimpleSprite(_imgEmblem);
            }

            if (_curPvpInfo._ClassCode > 0)
            {
                int imgClass = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPvpInfo._ClassCode, "thumbnail_key");
                _uiRoot.ChangeSimpleSprite(_imgClass, imgClass, 110, 110, false, delegate(bool isSuccess)
                {
                    _uiLitemRoot.RefreshClipedRect();
                });
            }
            else
            {
                _uiRoot.ClearSimpleSprite(_imgClass);
            }
        }
    }

    protected void OnClickBg(ref POINTER_INFO ptr)
    {
        // Acts only on a tap with positive user and character numbers; the search info is stored
        // before the request goes out.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && _curPvpInfo != null && _curPvpInfo._UserSeq > 0 && _curPvpInfo._CharSeq > 0)
        {
            SingletonBase<OtherPlayerManager>.Instance.SetSearchNickInfo(new OtherPlayerManager.SearchNickInfo(_curPvpInfo._UserSeq, _curPvpInfo._CharSeq, _curPvpInfo._ClassCode, _curPvpInfo._Name));
            ProtocolManager.Instance.modeProtocol.RequestOtherPlayerList(_curPvpInfo._CharSeq, null);
        }
    }

    protected void OnClickChallenge(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // The sound plays on every tap, even when no challenge is sent.
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f);

            if (_curPvpInfo != null && _curPvpInfo._UserSeq > 0 && _curPvpInfo._CharSeq > 0)
            {
                SingletonGameObjectBase<AsyncPvpManager>.Instance.TryChallenge(_curPvpInfo._UserSeq, _curPvpInfo._CharSeq);
            }
        }
    }

    public void ResetChallengeState()
    {
        // The button is enabled only while the daily _TargetRemain value is 0 or less.
        _btnChallenge.controlIsEnabled = SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Refresh._TargetRemain <= 0;
    }
}
