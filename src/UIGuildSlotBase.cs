/*
 * Drives one pooled row in the guild list scroll. A UIGuildSlot prefab is taken from and returned
 * to PrefabPoolManager under its type name, and its widgets are looked up by child name.
 * InsertItem records the parent window and sequence, picks a per-row strategy by slot type and
 * enables the child. SetChildObject binds widget references, then ResetSlot hides every optional
 * widget, clears input delegates and asks the strategy to fill the row again. Each strategy reads
 * its row from GuildManager by _seq, calls the shared setters with fixed layout positions, and
 * sends taps to the parent UIGuild or to GuildManager; SetSelected passes selection changes to the
 * strategy.
 */
using UnityEngine;
using System;
using System.Text;

/// <summary>
/// Row slot whose widget fields exist only while a child prefab is attached, which is why
/// SetChildObject and ResetSlot return early on a null _child.
/// </summary>
public class UIGuildSlotBase : UILItemChildContainerBase
{
    public UIGuildSlotBase( string name, UILItemRoot itemRoot, Vector3 position ) : base( name, itemRoot, position ) { }

    /// <summary>
    /// Returns the child's UIGuildSlot to the pool under the same type-name key that
    /// GetChildResource reads, so a later row can reuse it. The component is fetched here if
    /// _uiRoot was never set.
    /// </summary>
    protected override void DetachChildObject ()
    {
        if (_uiRoot == null) {
            _uiRoot = _child.GetComponent<UIGuildSlot>();
        }
        
        if (_uiRoot != null) {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIGuildSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey ()
    {
        return UIGuildSlot.GetPrefabPathKey();
    }

    /// <summary>
    /// Asks the pool for an entry under the UIGuildSlot type name; when the result does not cast to
    /// UIGuildSlot, null is passed back to the base.
    /// </summary>
    protected override GameObject GetChildResource ()
    {
        UIGuildSlot t = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIGuildSlot).ToString()) as UIGuildSlot;

        if (t == null) {
            return null;
        }
        
        return t.gameObject;
    }

    /// <summary>
    /// The widget references below are resolved by name in SetChildObject and are only meaningful
    /// while _child is attached.
    /// </summary>
    protected UIGuildSlot _uiRoot;
    protected UIButton _btn;
    protected BTButton _btBg;
    protected PackedSprite _imgRank;
    protected SpriteText _txtRank;
    protected SimpleSprite _imgEmblem;
    protected SpriteText _txtGuildName;
    protected SpriteText _txtGuildUserCount;
    protected PackedSprite _imgGuildState;
    protected UIText _txtGuildState;
    protected BTButton _btHs;
    protected SpriteText _txtHs;
    protected PackedSprite _imgVip;
    protected SpriteText _txtVip;
    
    protected SpriteText _txtLatestTime;
    
    protected UIButton _btnInfo;
    protected SpriteText _txtInfo;
    
    protected BTButton _btUserInfo;
    protected PackedSprite _imgUserGrade;
    protected SpriteText _txtUserInfo;
    
    protected BTButton _btSelectGlow;
    
    /// <summary>
    /// Per-type strategy created in InsertItem; while it is null, ResetSlot leaves the row blank.
    /// </summary>
    protected IUIGuildSlot _iUIGuildSlot;

    /// <summary>
    /// Survives ResetSlot; each strategy's Init re-shows the glow when this is set, because
    /// ResetSlot hides it.
    /// </summary>
    protected bool _isSelected = false;
    /// <summary>
    /// Index of this row in the GuildManager list that the strategy reads from and selects in.
    /// </summary>
    public int _seq { get; protected set; }
    /// <summary>
    /// Last value passed to SetJoinAble, which also chose the state image frame.
    /// </summary>
    public int _joinState { get; protected set; }

    protected UIGuild _parentWin;

    /// <summary>
    /// Lookups are nested, so _btn must resolve before _btBg, and _btBg before most labels.
    /// ResetSlot runs last so a freshly attached child starts hidden and is then filled by the
    /// current strategy.
    /// </summary>
    protected override void SetChildObject()
    {
        if (_child == null) {
            return;
        }

        _uiRoot = _child.GetComponent<UIGuildSlot>();
        
        _btn = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btn");
        
        _btBg = UIContainerRoot.FindChildComponent<BTButton>(_btn.transform, "_btBg");
        
        _imgRank = UIContainerRoot.FindChildComponent<PackedSprite>(_btBg.transform, "_imgRank");
        _txtRank = UIContainerRoot.FindChildComponent<SpriteText>(_btBg.transform, "_txtRank");
        
        _imgEmblem = UIContainerRoot.FindChildComponent<SimpleSprite>(_btBg.transform, "_imgEmblem");
        
        _txtGuildName = UIContainerRoot.FindChildComponent<SpriteText>(_btBg.transform, "_txtGuildName");
        _txtGuildUserCount = UIContainerRoot.FindChildComponent<SpriteText>(_btBg.transform, "_txtGuildUserCount");
        
        _imgGuildState = UIContainerRoot.FindChildComponent<PackedSprite>(_btBg.transform, "_imgGuildState");
        // _txtGuildState is searched under _imgGuildState, so hiding that image in ResetSlot hides
        // this text with it.
        _txtGuildState = UIContainerRoot.FindChildComponent<UIText>(_imgGuildState.transform, "_txtGuildState");

        _btHs = UIContainerRoot.FindChildComponent<BTButton>(_btBg.transform, "_btHs");
        _txtHs = UIContainerRoot.FindChildComponent<SpriteText>(_btHs.transform, "_txtHs");

        _imgVip = UIContainerRoot.FindChildComponent<PackedSprite>(_btBg.transform, "_imgVip");
        _txtVip = UIContainerRoot.FindChildComponent<SpriteText>(_imgVip.transform, "_txtVip");

        _txtLatestTime = UIContainerRoot.FindChildComponent<SpriteText>(_btBg.transform, "_txtLatestTime");
        
        _btnInfo = UIContainerRoot.FindChildComponent<UIButton>(_btBg.transform, "_btnInfo");
        _txtInfo = UIContainerRoot.FindChildComponent<SpriteText>(_btnInfo.transform, "_txtInfo");
        
        _btUserInfo = UIContainerRoot.FindChildComponent<BTButton>(_btBg.transform, "_btUserInfo");
        _imgUserGrade = UIContainerRoot.FindChildComponent<PackedSprite>(_btUserInfo.transform, "_imgUserGrade");
        _txtUserInfo = UIContainerRoot.FindChildComponent<SpriteText>(_btUserInfo.transform, "_txtUserInfo");
        
        _btSelectGlow = UIContainerRoot.FindChildComponent<BTButton>(_btBg.transform, "_btSelectGlow");
        
        ResetSlot();
    }

    /// <summary>
    /// Shares ResetSlot with SetChildObject, so both paths end with the slot hidden and filled
    /// again by the current strategy.
    /// </summary>
    protected override void Initialize ()
    {
        ResetSlot();
    }

    /// <summary>
    /// _seq and the strategy are set before EnableChildObject so that a strategy Init, which reads
    /// _seq, sees this row, and so click handlers can reach _parentWin. The clip rect is refreshed
    /// afterwards so the scroll clipping covers the shown widgets.
    /// </summary>
    public void InsertItem(UIGuild parentWin, GuildUtil.eGuildSlotType slotType, int seq)
    {
        _isInit = true;

        _parentWin = parentWin;
        _seq = seq;
        
        InitSlot( slotType );
        EnableChildObject();
        
        _uiLitemRoot.RefreshClipedRect();
    }

    /// <summary>
    /// Maps the slot type to its strategy; a type not listed keeps whatever strategy was there
    /// before, or null.
    /// </summary>
    void InitSlot( GuildUtil.eGuildSlotType slotType )
    {
        switch( slotType ) {
        case GuildUtil.eGuildSlotType.RankerGuild:
            _iUIGuildSlot = new UIRankerGuildSlot( this );
            break;
        case GuildUtil.eGuildSlotType.RecommendGuild:
            _iUIGuildSlot = new UIRecommendGuildSlot( this );
            break;
        case GuildUtil.eGuildSlotType.SearchGuild:
            _iUIGuildSlot = new UISearchGuildSlot( this );
            break;
        case GuildUtil.eGuildSlotType.OfferGuildInfo:
            _iUIGuildSlot = new UIOfferGuildInfoSlot( this );
            break;
        case GuildUtil.eGuildSlotType.GuildMember:
            _iUIGuildSlot = new UIGuildMemberInfoSlot( this );
            break;
        }
    }
    
    /// <summary>
    /// Clearing both input delegates first drops handlers bound by an earlier strategy on a reused
    /// child. Every optional widget is then hidden, so only those set by the strategy's Init become
    /// visible.
    /// </summary>
    public void ResetSlot()
    {
        if (_child == null) {
            return;
        }

        _btn.SetInputDelegate(null);
        _btnInfo.SetInputDelegate(null);

        _btnInfo.Text = LocalizationUtil.GetMent(920275706);

        _imgRank.gameObject.SetActive(false);
        _txtRank.gameObject.SetActive(false);
        _imgEmblem.gameObject.SetActive(false);
        _txtGuildName.gameObject.SetActive(false);
        _txtGuildUserCount.gameObject.SetActive(false);
        _imgGuildState.gameObject.SetActive(false);
        _btHs.gameObject.SetActive(false);
        _btnInfo.gameObject.SetActive(false);
        _btUserInfo.gameObject.SetActive(false);
        _imgRank.gameObject.SetActive(false);
        _imgVip.gameObject.SetActive(false);
        _txtVip.gameObject.SetActive(false);
        _btSelectGlow.gameObject.SetActive(false);
        _txtLatestTime.gameObject.SetActive(false);

        if (_iUIGuildSlot != null) {
            _iUIGuildSlot.Init();
        }
    }

    /// <summary>
    /// Ranks up to 5 use the rank image with frame rank - 1, so rank 3 plays frame 2. Higher ranks
    /// show the number followed by a localized suffix in the text label, so 12 shows "12" plus that
    /// suffix.
    /// </summary>
    void SetRank( int rank )
    {
        if (rank <= 5) {
            _imgRank.gameObject.SetActive(true);
            _imgRank.PlayAnim( rank - 1 );
        }
        else {
            _txtRank.gameObject.SetActive(true);
            
            StringBuilder t = new StringBuilder();
            t.Append(rank.ToString());
            t.Append(LocalizationUtil.GetMent(920275308));
            _txtRank.Text = t.ToString();
        }
    }

    /// <summary>
    /// The emblem is activated and positioned before the data table check; if emblemCode has no
    /// row, no sprite change is requested. Otherwise the icon_img_key column gives the sprite key,
    /// loaded at 100 by 100, and the clip rect is refreshed only when the change reports success.
    /// </summary>
    void SetEmblem( int emblemCode, Vector3 position )
    {
        _imgEmblem.gameObject.SetActive(true);
        _imgEmblem.transform.localPosition = position;

        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(emblemCode) == false) {
            return;
        }

        int emblemKeyNumber = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(emblemCode, "icon_img_key");

        _uiRoot.ChangeSimpleSprite(_imgEmblem, emblemKeyNumber, 100, 100, false, 
                                   (bool isSuccess) => {
                                        if (isSuccess) {
                                            _uiLitemRoot.RefreshClipedRect();
                                        }
                                   }
                                   );
    }

    void SetGuildName( string guildName, Vector3 position )
    {
        _txtGuildName.gameObject.SetActive(true); 

        StringBuilder t = new StringBuilder();
        t.Append(guildName);
        _txtGuildName.Text = t.ToString();

        _txtGuildName.transform.localPosition = position;
    }

    /// <summary>
    /// Builds "current/max" plus a localized suffix. Callers pass 30 as max, so 12 members read
    /// "12/30" followed by the suffix.
    /// </summary>
    void SetMemberCount( int current, int max, Vector3 position )
    {
        _txtGuildUserCount.gameObject.SetActive(true);
        
        StringBuilder t = new StringBuilder();
        t.Append(current.ToString());
        t.Append("/");
        t.Append(max.ToString());
        t.Append(LocalizationUtil.GetMent(920275305));
        _txtGuildUserCount.Text = t.ToString();

        _txtGuildUserCount.transform.localPosition = position;
    }

    /// <summary>
    /// N0 formatting groups digits by the current culture, so 12345 shows as "12,345" in en-US.
    /// </summary>
    void SetVip( int vip )
    {
        _imgVip.gameObject.SetActive(true);
        _txtVip.gameObject.SetActive(true);

        _txtVip.Text = vip.ToString("N0");
    }

    /// <summary>
    /// Reads thumbnail_key from the class row and loads it into the emblem image at a fixed spot. A
    /// key of 0 or below leaves the emblem hidden, as ResetSlot left it.
    /// </summary>
    void SetThumnail( int classCode )
    {
        int thumnailKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(classCode, "thumbnail_key");

        if (thumnailKey > 0) {
            _imgEmblem.gameObject.SetActive(true);
            _imgEmblem.transform.localPosition = new Vector3( -300.0f, 0.0f, -10.0f );

            _uiRoot.ChangeSimpleSprite(_imgEmblem, thumnailKey, 100, 100, false, 
                                       (bool isSuccess) => { 
                                            if (isSuccess) {
                                                _uiLitemRoot.RefreshClipedRect();
                                            }
                                       }
                                    );
        }
    }

    /// <summary>
    /// Shows only the largest nonzero unit: whole days, else the hours component, else minutes with
    /// 0 as the floor, and a closing ment is always appended. For 2 days 5 hours this gives "2"
    /// plus the day ment; for 3 hours 40 minutes, "3" plus the hour ment; for 45 seconds, "0" plus
    /// the minute ment.
    /// </summary>
    void SetPassedLoginTime( TimeSpan passedTime )
    {
        StringBuilder t = new StringBuilder();
        
        int Day = passedTime.Days;
        if (Day > 0) {
            t.Append(Day);
            t.Append(LocalizationUtil.GetMent(920275702));
        }
        else {
            int hour = passedTime.Hours;
            if (hour > 0) {
                t.Append(hour);
                t.Append(LocalizationUtil.GetMent(920275703));
            }
            else {
                int minute = passedTime.Minutes;
                if (minute > 0) {
                    t.Append(passedTime.Minutes);
                }
                else {
                    t.Append(0);
                }
                t.Append(LocalizationUtil.GetMent(920275704));
            }
        }
        
        t.Append(LocalizationUtil.GetMent(920275705));
        
        _txtLatestTime.gameObject.SetActive(true);
        _txtLatestTime.Text = t.ToString();
    }

    /// <summary>
    /// The join value is used both as the state image's animation frame and to pick the text: 0
    /// selects one ment, any other value the other.
    /// </summary>
    void SetJoinAble( int joinOpne, Vector3 position )
    {
        _joinState = joinOpne;

        _imgGuildState.gameObject.SetActive(true);
        _imgGuildState.PlayAnim( joinOpne );
        _imgGuildState.transform.localPosition = position;
        
        int joinStateMent = joinOpne == 0 ? 920275018 : 920275019;
        _txtGuildState.Text = LocalizationUtil.GetMent(joinStateMent);
    }

    /// <summary>
    /// Writes the value with N0 grouping into the label under _btHs, then moves the whole button to
    /// the given position.
    /// </summary>
    void SetHS( int hs, Vector3 position, float width )
    {
        _btHs.gameObject.SetActive(true);

        _txtHs.Text = hs.ToString("N0");
        _btHs.transform.localPosition = position;
    }

    /// <summary>
    /// Member rows reuse _txtGuildName at a fixed position for level and nickname. Bracketed color
    /// tags give the parenthesised paragon level its own color and switch back before the name, so
    /// levels 70 and 1234 read as the level ment, "70(1,234)" and the name. The grade image plays
    /// frame 0 for Master, 1 for ViceMaster and 3 for any other grade.
    /// </summary>
    void SetUserInfo( int normalLevel, int paragonLevel, string nickName, GuildUtil.GradeType grade )
    {
        _btUserInfo.gameObject.SetActive(true);

        StringBuilder t = new StringBuilder();
        t.Append( "[#452E0E]" );
        t.Append( LocalizationUtil.GetMent( 920250011 ) );
        t.Append( normalLevel.ToString("N0") );
        t.Append( "[#9C06B7](" );
        t.Append( paragonLevel.ToString("N0") );
        t.Append( ") [#452E0E] " );
        t.Append( nickName );

        _txtGuildName.transform.localPosition = new Vector3( -192.0f, 23.0f, -10.0f );
        _txtGuildName.gameObject.SetActive(true);
        _txtGuildName.Text = t.ToString();

        t.Length = 0;

        _imgUserGrade.gameObject.SetActive(true);
        switch( grade )
        {
        case GuildUtil.GradeType.Master:
            _imgUserGrade.PlayAnim(0);
            break;
        case GuildUtil.GradeType.ViceMaster:
            _imgUserGrade.PlayAnim(1);
            break;
        default:
            _imgUserGrade.PlayAnim(3);
            break;
        }

    }

    /// <summary>
    /// The early return means the strategy's Select or Deselect runs only on a real change, and the
    /// glow follows the new state. A strategy must already be set by InsertItem.
    /// </summary>
    public void SetSelected( bool isSelected )
    {
        if (_isSelected == isSelected) {
            return;
        }
    
        _isSelected = isSelected;
        _btSelectGlow.gameObject.SetActive(_isSelected);
        
        if ( isSelected ) {
            _iUIGuildSlot.Select();
        }
        else {
            _iUIGuildSlot.Deselect();
        }
    }

    /// <summary>
    /// Strategy contract for each slot type: Init fills widgets after ResetSlot has hidden them,
    /// and Select and Deselect react to selection changes.
    /// </summary>
    public interface IUIGuildSlot
    {
        void Init();
        void Select();
        void Deselect();
    }

    /// <summary>
    /// Guild ranking row and the only strategy that shows a rank. Taps ask the parent window to
    /// select this slot under the GuildRank tab, and selection is passed to GuildManager's ranking
    /// list by _seq.
    /// </summary>
    public class UIRankerGuildSlot : IUIGuildSlot
    {
        UIGuildSlotBase _owner;

        public UIRankerGuildSlot( UIGuildSlotBase owner )
        {
            _owner = owner;
        }

        public void Init()
        {
            GuildUtil.GuildInfo info = SingletonBase<GuildManager>.Instance._guildRank.GetInfo(_owner._seq);

            // A missing entry leaves the row blank, as ResetSlot left it.
            if (info == null) {
                return;
            }

            // Re-shows the glow that ResetSlot just hid when this row stays selected across a
            // refill.
            if (_owner._isSelected) {
                _owner._btSelectGlow.gameObject.SetActive(true);
            }

            _owner._btn.SetInputDelegate(OnClickInfo);
            _owner.SetRank( info._guildRank );
            _owner.SetEmblem( info._emblemCode, new Vector3( -210.0f, 0.0f, -10.0f ) );
            _owner.SetGuildName( info._name, new Vector3( -148.0f, 20.0f, -10.0f ) );
            _owner.SetMemberCount( info._memberCount, 30, new Vector3( -146.0f, -20.0f, -10.0f ) );
            _owner.SetHS( info._gs, new Vector3( 270.0f, 3.0f, -10.0f ) , 274.0f );
            _owner.SetJoinAble( info._state, new Vector3( 64.0f, 3.0f, -10.0f ) );
        }

        protected void OnClickInfo( ref POINTER_INFO ptr )
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
                UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
                UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1.0f);

                _owner._parentWin.ChangeSelectSlot( GuildUtil.eGuildTab.GuildRank, _owner );
            }
        }

        public void Select()
        {
            SingletonBase<GuildManager>.Instance._guildRank.SelectGuild(_owner._seq);
        }
        public void Deselect()
        {
        }
    }

    /// <summary>
    /// Recommended guild row: the ranking layout without a rank and shifted left. Taps report the
    /// GuildSearch tab to the parent window.
    /// </summary>
    public class UIRecommendGuildSlot : IUIGuildSlot
    {
        UIGuildSlotBase _owner;
        
        public UIRecommendGuildSlot( UIGuildSlotBase owner )
        {
            _owner = owner;
        }
        
        public void Init()
        {
            GuildUtil.GuildInfo info = SingletonBase<GuildManager>.Instance._guildRecommend.GetInfo(_owner._seq);

            if (info == null) {
                return;
            }

            if (_owner._isSelected) {
                _owner._btSelectGlow.gameObject.SetActive(true);
            }

            _owner._btn.SetInputDelegate(OnClickInfo);
            _owner.SetEmblem( info._emblemCode, new Vector3( -320.0f, 0.0f, -10.0f ) );
            _owner.SetGuildName( info._name, new Vector3( -240.0f, 20.0f, -10.0f ) );
            _owner.SetMemberCount( info._memberCount, 30, new Vector3( -238.0f, -20.0f, -10.0f ) );
            _owner.SetHS( info._gs, new Vector3( 270.0f, 3.0f, -10.0f ) , 274.0f );
            _owner.SetJoinAble( info._state, new Vector3( 64.0f, 3.0f, -10.0f ) );
        }

        protected void OnClickInfo( ref POINTER_INFO ptr )
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
                UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
                UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1.0f);

                _owner._parentWin.ChangeSelectSlot( GuildUtil.eGuildTab.GuildSearch, _owner );
            }
        }
        
        public void Select()
        {
            SingletonBase<GuildManager>.Instance._guildRecommend.SelectGuild( _owner._seq );
        }
        public void Deselect()
        {
        }
    }

    /// <summary>
    /// Search result row; it matches the recommended row except that it reads and selects through
    /// GuildManager's search list.
    /// </summary>
    public class UISearchGuildSlot : IUIGuildSlot
    {
        UIGuildSlotBase _owner;

        public UISearchGuildSlot( UIGuildSlotBase owner )
        {
            _owner = owner;
        }

        public void Init()
        {
            GuildUtil.GuildInfo info = SingletonBase<GuildManager>.Instance._guildSearch.GetInfo(_owner._seq);

            if (info == null) {
                return;
            }

            if (_owner._isSelected) {
                _owner._btSelectGlow.gameObject.SetActive(true);
            }

            _owner._btn.SetInputDelegate(OnClickInfo);
            _owner.SetEmblem( info._emblemCode, new Vector3( -320.0f, 0.0f, -10.0f ) );
            _owner.SetGuildName( info._name, new Vector3( -240.0f, 20.0f, -10.0f ) );
            _owner.SetMemberCount( info._memberCount, 30, new Vector3( -238.0f, -20.0f, -10.0f ) );
            _owner.SetHS( info._gs, new Vector3( 270.0f, 3.0f, -10.0f ) , 274.0f );
            _owner.SetJoinAble( info._state, new Vector3( 64.0f, 3.0f, -10.0f ) );
        }
        
        protected void OnClickInfo( ref POINTER_INFO ptr )
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
                UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
                UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1.0f);

                _owner._parentWin.ChangeSelectSlot( GuildUtil.eGuildTab.GuildSearch, _owner );
            }
        }

        public void Select()
        {
            SingletonBase<GuildManager>.Instance._guildSearch.SelectGuild(_owner._seq);
        }

        public void Deselect()
        {
        }
    }

    /// <summary>
    /// Shows the guild from GuildManager's management data and ignores _seq. Taps report the
    /// GuildInfo tab, and selection has no side effect.
    /// </summary>
    public class UIOfferGuildInfoSlot : IUIGuildSlot
    {
        UIGuildSlotBase _owner;

        public UIOfferGuildInfoSlot( UIGuildSlotBase owner )
        {
            _owner = owner;
        }
        
        public void Init()
        {
            GuildUtil.GuildInfo info = SingletonBase<GuildManager>.Instance._guildManagement.GetGuildInfo();

            if (info == null) {
                return;
            }

            if (_owner._isSelected) {
                _owner._btSelectGlow.gameObject.SetActive(true);
            }

            _owner._btn.SetInputDelegate(OnClickInfo);
            _owner.SetEmblem( info._emblemCode, new Vector3( -320.0f, 0.0f, -10.0f ) );
            _owner.SetGuildName( info._name, new Vector3( -240.0f, 20.0f, -10.0f ) );
            _owner.SetMemberCount( info._memberCount, 30, new Vector3( -238.0f, -20.0f, -10.0f ) );
            _owner.SetHS( info._gs, new Vector3( 270.0f, 3.0f, -10.0f ) , 274.0f );
            _owner.SetJoinAble( info._state, new Vector3( 64.0f, 3.0f, -10.0f ) );
        }
        
        protected void OnClickInfo( ref POINTER_INFO ptr )
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
                UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
                UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1.0f);

                _owner._parentWin.ChangeSelectSlot( GuildUtil.eGuildTab.GuildInfo, _owner );
            }
        }
        
        public void Select()
        {
        }
        
        public void Deselect()
        {
        }
    }

    /// <summary>
    /// Guild member row: class thumbnail, VIP, levels with nickname, grade, HS value and time since
    /// last login. Taps on the info button open member details through GuildManager by _seq.
    /// </summary>
    public class UIGuildMemberInfoSlot : IUIGuildSlot
    {
        UIGuildSlotBase _owner;

        public UIGuildMemberInfoSlot( UIGuildSlotBase owner )
        {
            _owner = owner;
        }
        
        public void Init()
        {
            GuildUtil.MemberInfo info = SingletonBase<GuildManager>.Instance._guildMember.GetInfo(_owner._seq);

            if (info == null) {
                return;
            }
            
            if (_owner._isSelected) {
                _owner._btSelectGlow.gameObject.SetActive(true);
            }

            _owner.SetThumnail( info._classCode );
            _owner.SetVip( info.GetVIP() );

            _owner.SetUserInfo(  info.GetLevel(LevelType.Normal)
                               , info.GetLevel(LevelType.Paragon)
                               , info._name
                               , info.GetGrade()
                               );
            
            _owner.SetHS( info._hs, new Vector3( -150.0f, -23.0f, -10.0f) , 180.0f );
            
            _owner._btnInfo.gameObject.SetActive(true);
            // The info button stays visible but is disabled on the current user's own row, matched
            // by user sequence.
            if (info._userSeq != SingletonBase<GameInfo>.Instance._userInfo._Sequence) {
                _owner._btnInfo.controlIsEnabled = true;            
            }
            else {
                _owner._btnInfo.controlIsEnabled = false;            
            }

            _owner.SetPassedLoginTime( info.GetLatestLoginDate() );

            // The handler goes on _btnInfo; unlike the guild strategies, no delegate is set on
            // _btn for member rows.
            _owner._btnInfo.SetInputDelegate(OnClickInfo);
        }

        protected void OnClickInfo( ref POINTER_INFO ptr )
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
                UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
                UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1.0f);

                SingletonBase<GuildManager>.Instance.ShowGuildMemeberInfo( GuildUtil.eGuildSlotType.GuildMember, _owner._seq );
            }
        }
        
        public void Select()
        {
        }
        
        public void Deselect()
        {
        }
    }
}
