/*
 * Tracks in-game shop purchase state on the client: gacha mileage and mileage box thresholds, free
 * gacha ticket timers and daily use counts, and buyable flags for level-up, sale, daily and
 * monthly packages. Server data enters through the Set and Add methods. SetGachaTicketInfos feeds
 * AddGachaTicketInfo, which also updates mileage box counts. The Is and Get methods answer UI
 * queries from that state plus data table values. Free-ticket timers combine a server-sent elapsed
 * time with Time.realtimeSinceStartup captured when the entry was stored, while the sale, daily
 * package and monthly event flags are also persisted in PlayerPrefs keyed by the day of the month.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// 인게임 내 패키지 구매 정보를 관리하는메니저
///
/// </summary>
public class InGamePurchaseManager : SingletonBase<InGamePurchaseManager>
{
	/// <summary>
	/// Allocates the three-slot mileage arrays before the loops fill them, then reads each box's
	/// need_gacha_mileage threshold from the data table at consecutive codes after the start codes,
	/// e.g. equip slot 2 reads 250510301 + 2 = 250510303. Box counts stay zero until
	/// SetEquipMileageBoxCount or SetSumonMileageBoxCount runs. _isBuyablesMonthEvent is not
	/// created here; SetBuyablesMonthEvent(Dictionary) must run before anything reads or updates
	/// it.
	/// </summary>
	public InGamePurchaseManager()
	{
        _mileageEquipBoxCounts = new int[3];
        _mileageEquipBoxScores = new int[3];
        _mileageSumonBoxScores = new int[3];
        _mileageSumonBoxCounts = new int[3];

        for ( int i = 0; i < 3; ++i )
        {
            int _code = GetEquipMileageBoxCode( i );
            _mileageEquipBoxScores[i] = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _code, "need_gacha_mileage" );
        }

        for ( int i = 0; i < 3; ++i )
        {
            int _code = GetSumonMileageBoxCode( i );
            _mileageSumonBoxScores[i] = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _code, "need_gacha_mileage" );
        }

        _monthPurchasedCodes = new List<int>();
        _timeEventInfos = new Dictionary<int, TimeEventInfo>();

        // Convert.ToInt32 rounds the float table value to the nearest integer, with ties going to
        // the even number.
        _maxEquipMileage = Convert.ToInt32( (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( 800510001, "value" ) );
        _maxSumonMileage = Convert.ToInt32( (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( 800510001, "value" ) );
	}

    #region Member Variables

    public const int FirstGachaCode = 140510003;        // 첫 보물상자 구매 코드

    /// <summary>
    /// Mileage box codes are these start codes plus a slot index from 0 to 2; the
    /// GetXxxMileageBoxCode and GetXxxMileageBoxIndex methods convert between the two.
    /// </summary>
    public const int MileageEquipBoxStartCode = 250510301;
    public const int MileageSumonBoxStartCode = 251010201;

    /// <summary>
    /// PlayerPrefs keys: the purchase event and daily package keys hold "day_flag" strings, and the
    /// month event key holds a day of the month or an empty string.
    /// </summary>
    public const string PurchaseEventPackageKey = "PurchaseEventPackage";
    public const string MonthEventPackageKey = "MonthEventPackage";
    public const string DailyBuyPackageKey = "DailyBuyPackage";     // 일일 패키지 상품 구매 키

    private int _currEquipMileage;
    private int _maxEquipMileage;
    /// <summary>
    /// Indexed by mileage box slot 0 to 2: counts hold the daily count reported by the server, and
    /// scores hold the mileage needed to use that box.
    /// </summary>
    private int[] _mileageEquipBoxCounts;
    private int[] _mileageEquipBoxScores;
    private int[] _mileageSumonBoxScores;
    private int _currSumonMileage;
    private int _maxSumonMileage;
    private int[] _mileageSumonBoxCounts;
    private bool _isFirstWeaponBox;
    private bool _isBuyableLevelUpPackage;
    private bool _isBuyablePurchaseEventPackage;
    private bool _isBuyableDailyBuyPackage;
    private List<int> _monthPurchasedCodes;
    /// <summary>
    /// Free gacha ticket state keyed by gacha code; the mere presence of a key means the server has
    /// reported that code, which IsExistCode and IsUseAbleFreeTicket rely on.
    /// </summary>
    private Dictionary<int, TimeEventInfo> _timeEventInfos;
    private Dictionary<int, bool> _isBuyablesMonthEvent;

    public bool IsFirstWeaponBox { get { return _isFirstWeaponBox; } }
    public bool IsBuyableLevelUpPackage { get { return _isBuyableLevelUpPackage; } }
    public bool IsBuyablePurchaseEventPackage { get { return _isBuyablePurchaseEventPackage; } }

    public bool IsBuyableDailyBuyPackage { get { return _isBuyableDailyBuyPackage; } }

    /// <summary>
    /// 월간이벤트 패키지 구매 여부
    /// (key : Code, value : buyable)
    /// </summary>
    public Dictionary<int, bool> IsBuyablesMonthEvent { get { return _isBuyablesMonthEvent; } }

    #endregion

    #region private struct

    /// <summary>
    /// Snapshot of one gacha code's server state; _saveTime records Time.realtimeSinceStartup at
    /// construction so GetPassTime can add the local time elapsed since then to the server's
    /// pastTime.
    /// </summary>
    private struct TimeEventInfo
    {
        private int _code;
        private int _useDailyCount;
        private int _pastTime;
        private float _saveTime;

        public TimeEventInfo(int code , int useDailyCount , int pastTime)
        {
            _code = code;
            _useDailyCount = useDailyCount;
            _pastTime = pastTime;

            _saveTime = Time.realtimeSinceStartup;
        }

        public int _Code { get { return _code; } }
        public int _UseDailyCount { get { return _useDailyCount; } }
        public int _PastTime { get { return _pastTime; } }
        public float _SaveTime { get { return _saveTime; } }
    }

    #endregion

    #region member Methods

    /// <summary>
    /// True once current equip mileage reaches the slot's threshold, e.g. mileage 500 against a
    /// threshold of 300 passes. An index at or beyond the three slots logs an error and returns
    /// false.
    /// </summary>
    public bool IsUseAbleEquipMileageBox( int index )
    {
        if( _mileageEquipBoxCounts.Length <= index )
        {
            Debug.LogError( "Out of Length index : " + index );

            return false;
        }

        return _currEquipMileage >= _mileageEquipBoxScores[index];
    }

    /// <summary>
    /// Same check as IsUseAbleEquipMileageBox, made against the summon mileage and summon
    /// thresholds.
    /// </summary>
    public bool IsUseAbleSumonMileageBox( int index )
    {
        if( _mileageSumonBoxCounts.Length <= index )
        {
            Debug.LogError( "Out of Length index : " + index );

            return false;
        }

        return _currSumonMileage >= _mileageSumonBoxScores[index];
    }

    /// <summary>
    /// 무료이용권 사용 가능 여부
    /// </summary>
    public bool IsUseAbleFreeTicket()
    {
        // Walks every tab value from Gem up to, but excluding, End and stops at the first tab with
        // a usable free ticket.
        for( int i = (int)UICashShop.CashShopTabType.Gem; i < (int)UICashShop.CashShopTabType.End; i++ )
        {
            if( IsUseAbleFreeTicket( (UICashShop.CashShopTabType)i ) == true )
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Each supported tab maps to a first shop code whose category2 selects the shop item list. The
    /// Equipment, Pet and Rune tabs also return false while their content is level-locked. Any
    /// other tab leaves firstCode at 0 and returns false.
    /// </summary>
    public bool IsUseAbleFreeTicket( UICashShop.CashShopTabType tabType )
    {
        int firstCode = 0;
        int category  = 0;
        int category2 = 0;

        switch( tabType )
        {
            case UICashShop.CashShopTabType.Gem:        firstCode = 250210001; break;
            case UICashShop.CashShopTabType.Gold:       firstCode = 250310001; break;
            case UICashShop.CashShopTabType.EquipMent:
                {
                    firstCode = 250510001;

                    if( SingletonGameObjectBase<ContentsExcuteManager>.Instance.IsLevelLock( ContentsExcuteManager.ContentsType.GachaShop ) == true )
                    {
                        return false;
                    }
                }
                break;
            case UICashShop.CashShopTabType.Pet:
                {
                    firstCode = 250610001;

                    if( SingletonGameObjectBase<ContentsExcuteManager>.Instance.IsLevelLock( ContentsExcuteManager.ContentsType.SummonShop ) == true )
                    {
                        return false;
                    }
                }
                break;
            case UICashShop.CashShopTabType.Rune:
                {
                    firstCode = 250410001;

                    if( SingletonGameObjectBase<ContentsExcuteManager>.Instance.IsLevelLock( ContentsExcuteManager.ContentsType.BuyRun ) == true )
                    {
                        return false;
                    }
                }
                break;
        }

        if( firstCode > 0 )
        {
            category  = (int)Constants.Constans.GetCategory( firstCode );
            category2 = Constants.Constans.GetCategory2( firstCode );

            // Gathers every shop item code under the ShopItem category that has the same category2
            // as firstCode.
            List<int> shopItemCodes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes( GameUtil.GetCategoryCode( Constants.CodeTableCategory.ShopItem ), category2 );
            List<int> openCodeList  = new List<int>();

            for( int i = 0 ; i < shopItemCodes.Count ; i++ )
            {
                int buyAble = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( shopItemCodes[i] , "buy_able" );

                if( buyAble == 1 )
                {
                    int minLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( shopItemCodes[i] , "need_min_cha_level" );
                    int maxLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( shopItemCodes[i] , "need_max_cha_level" );

                    int currentLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[( int )LevelType.Normal]._Value;

                    // Level limits of 0 and 0 mean no restriction; otherwise the hero's normal
                    // level must fall within the inclusive range, e.g. level 15 passes min 10 and
                    // max 20.
                    if( ( minLevel == 0 && maxLevel == 0 ) || ( currentLevel >= minLevel && currentLevel <= maxLevel ) )
                    {
                        openCodeList.Add( shopItemCodes[i] );
                    }
                }
            }

            for( int i = 0 ; i < openCodeList.Count ; i++ )
            {
                int coolTime = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( openCodeList[i] , "free_gacha_cooltime" );

                // A code with a cooldown that the server has never reported has no timer yet, so
                // it counts as available right away.
                if( coolTime != 0 && IsExistCode( openCodeList[i] ) == false )
                {
                    return true;
                }

                // Otherwise the code is available only when its cooldown has elapsed and its daily
                // limit is not used up.
                if( IsUseAbleEvent( openCodeList[i] ) == true )
                {
                    return true;
                }
            }
        }

        return false;
    }

    public bool IsUseAbleEvent( int code )
    {
        return IsUseAbleEventTime( code ) && IsUseAbleEventTimeLimit( code );
    }

    public bool IsUseAbleEventTime( int code )
    {
        // GetPassTime returns -1 for a code with no stored entry; with a nonzero cooldown that
        // case counts as usable.
        float passTime = GetPassTime( code );
        int coolTime = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( code , "free_gacha_cooltime" );

        if( passTime < 0f && coolTime != 0 )
        {
            return true;
        }

        // The cooldown is multiplied by 60 before it is compared with the elapsed value. A
        // cooldown of 5 gives 300, so 310 elapsed is usable and 300 is not. A zero cooldown is
        // usable once any time has passed, but never for an unknown code, since -1 is not above 0.
        return ( coolTime * 60 ) < passTime;
    }

    public bool IsUseAbleEventTimeLimit( int code )
    {
        // A code with no stored entry has no recorded uses and passes. Otherwise the server's use
        // count must stay below free_gacha_daily_count, e.g. 2 of 3 used passes and 3 of 3 fails.
        if( _timeEventInfos.ContainsKey( code ) == false )
        {
            return true;
        }

        int useDailyCount = _timeEventInfos[code]._UseDailyCount;
        int dailyCount    = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( code , "free_gacha_daily_count" );

        return useDailyCount < dailyCount;
    }

    /// <summary>
    /// 현재 월간이벤트 상품이 활성화 상태인지 체크
    /// </summary>
    public bool IsActiveMonthEvent( int tableCode )
    {
        // Holds the day of the month written by SetTodayActiveMonthEvent(false), or is empty after
        // SetTodayActiveMonthEvent(true).
        string lastCheckDate = PlayerPrefs.GetString( MonthEventPackageKey , string.Empty );
        // Only the day number is compared, with no month or year attached.
        string todayDate = DateTime.Now.Day.ToString();

        // 오늘 이미 체크한 날짜와 일치하면 false 리턴
        if( string.Compare( lastCheckDate , todayDate ) == 0 )
        {
            return false;
        }

        int allItemCount = 0;
        int markedItemCount = 0;

        StringBuilder sb = new StringBuilder();

        // Checks the item1, item2 and item3 columns of the row; missing columns and codes of 0 or
        // less are not counted.
        for( int i = 0 ; i < 3 ; i++ )
        {
            sb.Append( "item" );
            sb.Append( i + 1 );

            if( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( tableCode , sb.ToString() ) == true )
            {
                int product_code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( tableCode , sb.ToString() );
                if( product_code > 0 )
                {
                    ++allItemCount;

                    // An item counts as marked only when the month event map holds it with false;
                    // an item absent from the map counts as still open.
                    if( _isBuyablesMonthEvent.ContainsKey( product_code ) == true  
                        && _isBuyablesMonthEvent[product_code] == false)
                    {
                        ++markedItemCount;
                    }
                }
            }

            // Resets the builder so the next pass reads item2 rather than item1item2.
            sb.Length = 0;
        }


        // Returns false when every listed item is marked, including when the row lists none, since
        // 0 equals 0; with 3 items and 2 marked it returns true.
        if(markedItemCount == allItemCount)
        {
            return false;
        }

        return true;
    }

    public bool IsExistCode( int code )
    {
        return _timeEventInfos.ContainsKey( code );
    }

    /// <summary>
    /// 현재 월간이벤트 이벤트 상품을 구매했는지 체크
    /// </summary>
    public bool IsExistMonthPurchasedCode( int code )
    {
       return _monthPurchasedCodes.Contains( code );
    }

    public void SetEquipMileage( int mileage )
    {
        _currEquipMileage = mileage;
    }

    public void SetSumonMileage( int mileage )
    {
        _currSumonMileage = mileage;
    }

    /// <summary>
    /// 첫 무기 보물 상자 사용 여부
    /// </summary>
    public void SetFirstWeaponBox( bool isFirstWeaponBox )
    {
        _isFirstWeaponBox = isFirstWeaponBox;
    }

    /// <summary>
    /// 레벨업 패키지 구매 여부 셋팅
    /// </summary>
    public void SetBuyableLevelUpPackage( bool isBuyable )
    {
        // Compares the hero's normal level with the value in table row 800402001; only an exact
        // match forces the flag off, overriding the isBuyable passed in.
        int curLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.GetLevel( LevelType.Normal );
        int reStartLv = Convert.ToInt32( ( float )SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( 800402001 , "value" ) );


        // 재시작 레벨에 도달하면 상품 숨긴다.
        if( curLevel == reStartLv )
        {
            isBuyable = false;
        }

        _isBuyableLevelUpPackage = isBuyable;
    }
    
    /// <summary>
    /// 특가 세일 패키지 구매 여부 셋팅
    /// </summary>
    public void SetBuyablePurcahseEventPackage( bool isBuyable , bool isWrite )
    {
        // With isWrite true, today's day and the flag are saved as "day_flag", e.g. "14_1". With
        // isWrite false and isBuyable true, a value saved on the same day overrides the flag
        // passed in.
        _isBuyablePurchaseEventPackage = isBuyable;

        if( isWrite == true )
        {
            string day = DateTime.Now.Day.ToString();
            int buyableInt = Convert.ToInt32(isBuyable);

            string dayCount = day + '_' + buyableInt;

            PlayerPrefs.SetString( PurchaseEventPackageKey , dayCount );
        }
        else
        {
            if( isBuyable == true )
            {
                string day = DateTime.Now.Day.ToString();
                int buyableInt = 1;
                string defaultDayCount = day + '_' + buyableInt;

                // When nothing is saved, the default is today's day with flag 1, so the package
                // stays buyable.
                string savedVal = PlayerPrefs.GetString( PurchaseEventPackageKey , defaultDayCount );
                string[] daySplit = savedVal.Split( '_' );

                int lastDay = Convert.ToInt32( daySplit[0] );

                // A value saved on a different day number is ignored and the package becomes
                // buyable again; e.g. "14_0" keeps it hidden on the 14th and shows it on the 15th.
                if( lastDay != DateTime.Now.Day )
                {
                    _isBuyablePurchaseEventPackage = true;
                }
                else
                {
                    _isBuyablePurchaseEventPackage = Convert.ToInt32( daySplit[1] ) == 1 ? true : false;
                }
            }
        }
    }

    /// <summary>
    /// 일일 패키지 구매 여부 셋팅
    /// </summary>
    public void SetBuyableDailyPackage( bool isBuyable , bool isWrite )
    {
        // Same day-keyed save and restore as SetBuyablePurcahseEventPackage, stored under
        // DailyBuyPackageKey.
        _isBuyableDailyBuyPackage = isBuyable;

        if( isWrite == true )
        {
            string day = DateTime.Now.Day.ToString();
            int buyableInt = Convert.ToInt32( isBuyable );

            string dayCount = day + '_' + buyableInt;

            PlayerPrefs.SetString( DailyBuyPackageKey , dayCount );
        }
        else
        {
            if( isBuyable == true )
            {
                string day = DateTime.Now.Day.ToString();
                int buyableInt = 1;
                string defaultDayCount = day + '_' + buyableInt;

                string savedVal = PlayerPrefs.GetString( DailyBuyPackageKey , defaultDayCount );
                string[] daySplit = savedVal.Split( '_' );

                int lastDay = Convert.ToInt32( daySplit[0] );

                if( lastDay != DateTime.Now.Day )
                {
                    _isBuyableDailyBuyPackage = true;
                }
                else
                {
                    _isBuyableDailyBuyPackage = Convert.ToInt32( daySplit[1] ) == 1 ? true : false;
                }
            }
        }
    }

    /// <summary>
    /// 월간 이벤트 패키지 구매 여부 셋팅
    /// </summary>
    public void SetBuyablesMonthEvent( Dictionary<int , bool> dic )
    {
        // Stores the caller's dictionary reference rather than a copy, so changes made through
        // either reference are shared.
        _isBuyablesMonthEvent = dic;
    }

    /// <summary>
    /// Inserts or overwrites the flag for one code; the dictionary must already have been set by
    /// the other overload.
    /// </summary>
    public void SetBuyablesMonthEvent( int tableCode, bool buyable )
    {
        if(_isBuyablesMonthEvent.ContainsKey(tableCode) == true)
        {
            _isBuyablesMonthEvent[tableCode] = buyable;
        }
        else
        {
            _isBuyablesMonthEvent.Add( tableCode , buyable );
        }
    }

    /// <summary>
    /// 당일 월간 이벤트가 실행됐는지 (일일이벤트 체크와 별개로 계속 체크해야하는건)
    /// </summary>
    public void SetTodayActiveMonthEvent( bool isActive )
    {
        // Passing true clears the key so IsActiveMonthEvent evaluates the items again. Passing
        // false stores today's day number so IsActiveMonthEvent returns false for the rest of that
        // day.
        if( isActive == true )
        {
            PlayerPrefs.SetString( MonthEventPackageKey , string.Empty );
        }
        else
        {
            string days = DateTime.Now.Day.ToString();

            PlayerPrefs.SetString( MonthEventPackageKey , days );
        }
    }

    public void ClearMonthPurchasedCode()
    {
        if( _monthPurchasedCodes == null )
        {
            return;
        }

        _monthPurchasedCodes.Clear();
    }

    /// <summary>
    /// Ignores duplicates, so each code appears at most once.
    /// </summary>
    public void AddMonthPurchasedCode( int code )
    {
        if( _monthPurchasedCodes.Contains( code ) == true )
        {
            return;
        }

        _monthPurchasedCodes.Add( code );
    }

    public void SetEquipMileageBoxCount( int index , int ticketCount )
    {
        // index must be 0 to 2; any other value throws IndexOutOfRangeException.
        _mileageEquipBoxCounts[index] = ticketCount;
    }

    public void SetSumonMileageBoxCount( int index , int ticketCount )
    {
        _mileageSumonBoxCounts[index] = ticketCount;
    }

    /// <summary>
    /// Builds the entry first so its timestamp is taken now. For codes present in the data table
    /// whose product_type is MILEAGE_BOX and whose daily count is positive, it then stores that
    /// count in the equip or summon box slot chosen by category2.
    /// </summary>
    public void AddGachaTicketInfo( int gachaCode , int dailyCount , int pastTime )
    {
        TimeEventInfo timeEventInfo = new TimeEventInfo( gachaCode , dailyCount , pastTime );

        // 마일리지 상자 코드라면 사용 횟수를 저장한다.
        if( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode( gachaCode ) == true )
        {
            int product_type = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( gachaCode , "product_type" );
            int tapCategory = Constants.Constans.GetCategory2( gachaCode );
            int index = 0;

            if( (Constants.shop_type)product_type == Constants.shop_type.MILEAGE_BOX && dailyCount > 0 )
            {
                switch( tapCategory )
                {
                    case 51:    // 장비 마일리지 상자
                        {
                            // The slot index is the code's offset from the start code, e.g.
                            // 250510302 gives 1.
                            index = GetEquipMileageBoxIndex( gachaCode );

                            SetEquipMileageBoxCount( index, dailyCount);
                        }
                        break;
                    case 101:   // 소환 마일리지 상자
                        {
                            index = GetSumonMileageBoxIndex( gachaCode );

                            SetSumonMileageBoxCount( index , dailyCount );
                        }
                        break;
                }
            }
        }

        // Any earlier entry for the code is replaced, which also restarts its local elapsed-time
        // clock.
        if( _timeEventInfos.ContainsKey( gachaCode ) == true)
        {
            _timeEventInfos.Remove( gachaCode );
        }
        _timeEventInfos.Add( gachaCode , timeEventInfo );
    }

    public void ClearGachaTicketInfos()
    {
        _timeEventInfos.Clear();
    }

    /// <summary>
    /// Each element is expected to be a Dictionary&lt;string, object&gt; whose gacha_code,
    /// free_gacha_use and pastTime values convert to int. A null or empty list returns before the
    /// push alert is set.
    /// </summary>
    public void SetGachaTicketInfos(ArrayList arrGachaList)
    {
        // Recv gacha list
        if( arrGachaList == null || arrGachaList.Count == 0 )
        {
            return;
        }

        for( int i = 0 ; i < arrGachaList.Count ; ++i )
        {
            Dictionary<string , object> dic = arrGachaList[i] as Dictionary<string , object>;
            int gachaCode = Convert.ToInt32( dic[ "gacha_code" ] );
            int dailyCount = Convert.ToInt32( dic[ "free_gacha_use" ] );
            int passTime = Convert.ToInt32( dic[ "pastTime" ] );

            AddGachaTicketInfo( gachaCode , dailyCount , passTime );
        }

        // PushAlert
        SingletonBase<PushAlertManager>.Instance.SetPushAlert( PushAlertManager.eALERT_TYPE.GACHA );
    }

    public int GetCurrentEquipMileage()
    {
        return _currEquipMileage;
    }
    public int GetMaxEquipMileage()
    {
        return _maxEquipMileage;
    }

    public int GetCurrentSumonMileage()
    {
        return _currSumonMileage;
    }

    public int GetMaxSumonMileage()
    {
        return _maxSumonMileage;
    }

    public float GetPassTime(int code)
    {
        if( _timeEventInfos.ContainsKey(code) == false)
        {
            return -1f;
        }

        // Adds the local seconds since the entry was stored to the server's elapsed time, e.g.
        // pastTime 100 saved 40 seconds ago gives 140. Unknown codes return -1.
        return _timeEventInfos[code]._PastTime + (Time.realtimeSinceStartup - _timeEventInfos[code]._SaveTime);
    }

    public float GetPastTime( int code )
    {
        if( _timeEventInfos.ContainsKey( code ) == false )
        {
            return -1f;
        }

        // Unlike GetPassTime, returns the server value without adding the local elapsed time.
        return _timeEventInfos[code]._PastTime;
    }

    public int GetUseDailyCount( int code )
    {
        if( _timeEventInfos.ContainsKey( code ) == false )
        {
            // -1 marks an unknown code, which is distinct from a real count of 0.
            return -1;
        }

        return _timeEventInfos[code]._UseDailyCount;
    }



    public int GetEquipMileageBoxCode(int index)
    {
        return MileageEquipBoxStartCode + index;
    }
    public int GetEquipMileageBoxIndex( int boxCode )
    {
        // Returns the slot whose code equals boxCode, or -1 when none of the three slots match.
        for( int i = 0 ; i < _mileageEquipBoxCounts.Length ; ++i )
        {
            if(( MileageEquipBoxStartCode + i ) == boxCode )
            {
                return i;
            }
        }

        return -1;
    }

    public int GetSumonMileageBoxCode( int index )
    {
        return MileageSumonBoxStartCode + index;
    }

    public int GetSumonMileageBoxIndex( int boxCode )
    {
        // Returns -1 when no summon slot code matches boxCode.
        for( int i = 0 ; i < _mileageEquipBoxCounts.Length ; ++i )
        {
            if( ( MileageSumonBoxStartCode + i ) == boxCode )
            {
                return i;
            }
        }

        return -1;
    }

    public int GetEquipMileageBoxCount( int index )
    {
        return _mileageEquipBoxCounts[index];
    }

    public int GetSumonMileageBoxCount( int index )
    {
        return _mileageSumonBoxCounts[index];
    }

    /// <summary>
    /// 코드와 가까운 index 가져오는 함수
    /// </summary>
    public int GetCodeIndex( int code )
    {
        // A category index of 100 or above returns -1; otherwise the index cycles through 0 to 3,
        // e.g. 6 gives (6 - 1) % 4 = 1. C# keeps the dividend's sign in a remainder, so 0 gives
        // -1.
        int category1 = Constants.Constans.GetCategoryIndex( code );

        if( category1 >= 100 )
        {
            return -1;
        }

        return ( category1 - 1 ) % 4;
    }

    public int GetNextFreeGachaMinute()
    {
        // Returns 0 when there are no entries or when no timed entry is waiting.
        if( _timeEventInfos == null || _timeEventInfos.Count == 0 )
        {
            return 0;
        }

        int time = 0;

        for( int i = 0 ; i < _timeEventInfos.Count ; i++ )
        {
            var itr = _timeEventInfos.ElementAt( i );
            int code = itr.Key;

            DataRow _dataTable = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetRow( code );
            int _useCoolTime = (int)_dataTable[ "free_gacha_cooltime" ];
            int _dailyCount = (int)_dataTable[ "free_gacha_daily_count" ];

            // Codes with no cooldown or no daily count are skipped, as are codes that are usable
            // now.
            if( _useCoolTime == 0 ||
                _dailyCount == 0 )
            {
                continue;
            }

            if( IsUseAbleEventTime( code ) && IsUseAbleEventTimeLimit( code ) )
            {
                continue;
            }

            // Remaining time is the cooldown in seconds minus the elapsed time, and the smallest
            // positive value wins. Cooldowns of 10 with 450 elapsed and 5 with 200 elapsed give
            // 150 and 100, so 100 is returned. Entries blocked only by the daily limit come out at
            // zero or less and are ignored.
            int passTime = _useCoolTime * 60 - (int)GetPassTime( code );
            if( passTime > 0 )
            {
                time = time == 0 ? passTime : Math.Min( passTime , time );
            }
        }

        return time;
    }
    #endregion

}
