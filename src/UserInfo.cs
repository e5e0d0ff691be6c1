/*
 * Holds the signed-in player's account, currency, VIP, guild, attendance and settings values, and
 * pushes some of them into other managers as they change. ParseData fills most account fields from
 * a server dictionary, and most optional keys fall back to -1, 0 or an empty string when missing;
 * the remaining fields are set through the individual setters. Several setters have side effects:
 * SetGem refreshes the property list and may play a sound, SetVipCode can trigger a stage info
 * update, the volume setters forward to the sound manager, and the push setters refresh or clear
 * the push alert manager. InitEnvirionmentSetting restores the locally stored settings from one
 * comma-separated string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

//=====================================
// 이름 : 유저 정보
//=====================================
/* 
 * ## 인터페이스 설명 ##
 * - ParseData() : 데이터를 파스 하는 함수
 */
public class UserInfo
{
    public int _Sequence { get; private set; } //Sequence
    public string _Name { get; private set; } //유저 이름
    /// <summary>
    /// A public field rather than a property, so any caller can write it directly; SetDropoutUser
    /// is the setter form.
    /// </summary>
    public bool _IsDropoutUser= false; // 이탈 유저

    /// <summary>
    /// The gem count and the three VIP values live in Constants wrapper objects, and this class
    /// reads and writes them only through their _Value member.
    /// </summary>
    public Constants.ProtectedIntVal _Gem = new Constants.ProtectedIntVal();
    public Constants.ProtectedUIntVal _VipCode = new Constants.ProtectedUIntVal();
    public Constants.ProtectedUIntVal _TotalChargeCash = new Constants.ProtectedUIntVal();
    public Constants.ProtectedIntVal _VipSpecialRewardCode = new Constants.ProtectedIntVal();

    public int _AttendCategory { get; private set; } //출석부 ID
	public int _AttendCount { get; private set; } //출석 횟수
	public int _AttendState { get; private set; } //출석체크 받았는지 확인
    public int _Seed { get; private set; } //시드

    public float _PingInterval{ get; private set; }
    public int _StorageCode { get; private set; }//창고 보유량
    public int _ShopState { get; private set; }  //상점 열린 정보
    public float _Bgm { get; private set; } //배경음 셋팅
    public float _Effect { get; private set; } //효과음 셋팅
    public int _PvpEnable { get; private set; }   //통신 PVP 설정값
	public int _PartyEnable { get; private set; } //통신 파티요청 설정값

    public int _PushAlarm { get; private set; } //푸쉬 알림 설정 값.
    public int _MidnightPushAlarm { get; private set; }// 밤 시간 푸쉬 알림 설정 값.
    public int _UserSimplify { get; private set; } // 유저 칩 심플 설정 값
    public int _OtherDetail { get; private set; } // 타유저 칩 디테일 설정 값
    public int _GameQuality { get; private set; } // 게임화질 설정값
    public int _GameAlarm { get; private set; } // 전투 메세지 알림
    public int _PremiumLevel { get; private set; } // 프리미엄 구매 여부
    public int _StaminaChargeTime { get; private set; } // 스테미나 충전시간

    public int _StageClearVibrate { get; protected set; } // 스테이지 클리어시 바이브레이션 설정.

    public int _TotalRecommend { get; private set; }// 만료되지 않은 전체 리컴멘드 수
    public string _RecommendRewardState { get; private set; }

    public int _RepresentCharSeq { get; protected set; }
    public int _TempRequestRepresentCharSeq { get; set; }
    
    /// <summary>
    /// Stays null until SetFirstBuyShopItem runs, which ParseData always calls; ISShopItemFirstBuy
    /// needs it to be set.
    /// </summary>
    public int[] _BuyFirstShopItems { get; set; }
    public int _ClearTutorialCode { get; private set; }

    public int _GuildSeq { get; private set; }
    public string _GuildJoinDate { get; private set; }

    public string _LoginDate { get; private set; }
    public string _EndBlockedDate { get; private set; }
    public string _UserDestroyDate { get; private set; }
    public int _ServerID{ get; private set; }
    public string _ZenvalorID{ get; private set; }
    public string _AccountID { get; private set; }

    public string _CreateDate { get; set; } // user create Date

    public SpecialAttend _SpecialAttend { get; protected set; } // 특별 출석 Type에 따르 정보
    public LanguageType _Language { get; protected set; } // 게임 언어 정보

    /// <summary>
    /// Returns at once on null. The ZenvalorID and UserSeq keys are read with the indexer, so a
    /// dictionary missing either one throws KeyNotFoundException. Every later key is optional and
    /// gets a default. Values pass through Convert, so a number stored as long or as a numeric
    /// string still converts, but a value that is out of range or not numeric throws.
    /// </summary>
    public void ParseData(Dictionary<string, object> receivedData)
    {
        if (receivedData == null)
            return;      
        
        // Optional key: when present it is copied to NetworkManager.instance.C, and when absent
        // nothing is set.
        if (receivedData.ContainsKey("c")) //링크 맺기..
        {
            NetworkManager.instance.C = Convert.ToInt32(receivedData["c"]);
        }

        SetZenvalorID(Convert.ToString(receivedData[Constants.Networks.ProtocolKey.ZenvalorID]));//ID REcieved Data Key로 가져옴 맴버를
        SetUserSeq(Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.UserSeq]));
        

        if (receivedData.ContainsKey("clear_tutorial_code"))
        {
            SetClearTutorialCode(Convert.ToInt32(receivedData["clear_tutorial_code"]));
        }
        else
        {
            SetClearTutorialCode(-1);
        }

        // This goes through SetGem's side effects: a value lower than the current one plays the
        // gem sound, and the property list is refreshed on every parse.
        if (receivedData.ContainsKey("cash"))
        {
            SetGem(Convert.ToInt32(receivedData["cash"]));
        }
        else
        {
            SetGem(0);
        } 

        // The same VIP code is stored twice, as uint here and as int in VipBenefitInfo. SetVipCode
        // runs first, so its comparison still sees the previous code.
        if (receivedData.ContainsKey("vip_code"))
        {
            SetVipCode(Convert.ToUInt32(receivedData["vip_code"]));
            SingletonGameObjectBase<VipBenefitInfo>.Instance.SetVipCode(Convert.ToInt32(receivedData["vip_code"]));
        }
        else
        {
            SetVipCode(0);
            SingletonGameObjectBase<VipBenefitInfo>.Instance.SetVipCode(0);
        }

        // SetTotalChargetCash also copies the value into VipBenefitInfo._BuyGemCount.
        if (receivedData.ContainsKey("total_charge_cash"))
        {
            SetTotalChargetCash(Convert.ToUInt32(receivedData["total_charge_cash"]));
        }
        else
        {
            SetTotalChargetCash(0);
        }

        if (receivedData.ContainsKey("vip_special_reward_code"))
        {
            SetVipSpecialRewardCode(Convert.ToInt32(receivedData["vip_special_reward_code"]));
        }
        else
        {
            SetVipSpecialRewardCode(-1);
        }

        if (receivedData.ContainsKey("guild_seq"))
        {
            SetGuildSeq(Convert.ToInt32(receivedData["guild_seq"]));
        }
        else
        {
            SetGuildSeq(-1);
        }

        if (receivedData.ContainsKey("guild_join_date"))
        {
            SetGuildJoinDate(Convert.ToString(receivedData["guild_join_date"]));
        }
        else
        {
            SetGuildJoinDate(string.Empty);
        }

        // This runs after the guild_seq block, so the guild sequence ends up holding the
        // guild_info value, or -1 when neither key is present.
        if (receivedData.ContainsKey("guild_info"))
        {
            SetGuildSeq(Convert.ToInt32(receivedData["guild_info"]));
        }
        else if (receivedData.ContainsKey("guild_seq") == false)
        {
            SetGuildSeq(-1);
        }

        if (receivedData.ContainsKey("represent_character"))
        {
            SetRepresentCharSeq(Convert.ToInt32(receivedData["represent_character"]));
        }
        else
        {
            SetRepresentCharSeq(-1);
        }

        if (receivedData.ContainsKey("login_date"))
        {
            SetLoginDate(Convert.ToString(receivedData["login_date"]));
        }
        else
        {
            SetLoginDate(string.Empty);
        }

        if (receivedData.ContainsKey("block_date"))
        {
            SetEndBlockedDate(Convert.ToString(receivedData["block_date"]));
        }
        else
        {
            SetEndBlockedDate(string.Empty);
        }

        if (receivedData.ContainsKey("delete_date"))
        {
            SetUserDestroyDate(Convert.ToString(receivedData["delete_date"]));
        }
        else
        {
            SetUserDestroyDate(string.Empty);
        }

        // The value is a comma-separated list of item ids such as "101,205"; when the key is
        // absent, the list becomes an empty array.
        if(receivedData.ContainsKey("buy_first_shopItems"))
        {
            SetFirstBuyShopItem(Convert.ToString(receivedData["buy_first_shopItems"]));
        }
        else
        {
            SetFirstBuyShopItem(string.Empty);
        }
    }

    // 계정 ID와 네이트 ID를 Set
    public void SetAccountID(string _id)
    {
        _AccountID = _id; 
    }
    public void SetZenvalorID( string _id )
    {
        _ZenvalorID = _id;
    }
    public void SetServerID(int _id)
    {
        _ServerID = _id;
    }
    public void SetClearTutorialCode(int clearTutorialCode)
    {
        _ClearTutorialCode = clearTutorialCode;
    }

    /// <summary>
    /// Sends a stage info update only when a non-zero code is replaced by a different one. For
    /// example, 2 to 3 sends, 3 to 3 does not, and 0 to 3 does not, so the first code set after
    /// start never sends. The check reads the old value, so it must run before the assignment.
    /// </summary>
    public void SetVipCode(uint vipCode)
    {
        if(_VipCode._Value != 0 && _VipCode._Value != vipCode)
        {
            SingletonGameObjectBase<StageManager>.Instance.SendUpdateStageInfo();
        }

        _VipCode._Value = vipCode;
    }
    /// <summary>
    /// Convert.ToInt32 throws OverflowException for a uint above int.MaxValue, and by then
    /// _TotalChargeCash has already been updated.
    /// </summary>
    public void SetTotalChargetCash(uint chargeCash)
    {
        _TotalChargeCash._Value = chargeCash;
        SingletonGameObjectBase<VipBenefitInfo>.Instance._BuyGemCount = Convert.ToInt32(chargeCash);
    }

    public void SetVipSpecialRewardCode(int specialrewardCode)
    {
        _VipSpecialRewardCode._Value = specialrewardCode;
    }
    public void SetGuildSeq(int guildSeq)
    {
        _GuildSeq = guildSeq;
    }
    public void SetGuildJoinDate(string joinDate)
    {
        _GuildJoinDate = joinDate;
    }
    public void SetLoginDate(string loginDate)
    {
        _LoginDate = loginDate;
    }
    public void SetEndBlockedDate(string endBlockedDate)
    {
        _EndBlockedDate = endBlockedDate;
    }
    public void SetUserDestroyDate(string destroyDate)
    {
        _UserDestroyDate = destroyDate;
    }

	public void SetUserSeq( int sequence )
	{
		_Sequence = sequence;
	}

    /// <summary>
    /// Plays the gem sound only when the new total is lower than the stored one: 100 to 70 plays
    /// it, while 70 to 100 does not. The comparison must come before the assignment. The property
    /// list is refreshed on every call, even when the value is unchanged.
    /// </summary>
    public void SetGem(int gem)
    {
        if (_Gem._Value > gem)
        {
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_gembuy);
        }

        _Gem._Value = gem;
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
    }

    /// <summary>
    /// AddGem and DelGem compute from the current value and pass the result through SetGem. With
    /// 100 stored, DelGem(30) stores 70 and plays the sound, while AddGem with a positive amount
    /// does not.
    /// </summary>
    public void AddGem(int gem)
    {
        int calcGem = _Gem._Value + gem;
        SetGem(calcGem);
    }

    public void DelGem(int gem)
    {
        int calcGem = _Gem._Value - gem;
        SetGem(calcGem);
    }

    //출석부 정보, 출석 횟수, 출석체크 받았는지 확인..
    public void SetAttendance(int attendCategory, int attendCount, int attendState)
    {
		_AttendCategory = attendCategory;
		_AttendCount = attendCount;
        _AttendState = attendState;
    }

    public void SetSeed(int seed)
    {
        _Seed = seed;
    }

    /// <summary>
    /// Pre-increments, so the stored and returned values are the same: with _Seed at 5 it returns 6
    /// and leaves 6 stored, and a second call returns 7.
    /// </summary>
    public int GetNextSeed()
    {
        int result = ++_Seed;
        return result;
    }

    public void SetShopState(int state)
    {
        _ShopState = state;
    }

    public void SetPingInterval( float pingInterval )
    {
        _PingInterval = 3;
    }
    public void SetStorageCode(int storageCode)
    {
        _StorageCode = storageCode;
    }

    public void SetEnvironmentSetting(int pvpEnable, int partyEnable)
    {
        _PvpEnable = pvpEnable;
        _PartyEnable = partyEnable;
    }

    //from local data set

    //배경음 셋업, 각 SoundManager로.
    public void SetBgm(float bgm)
    {
        // The volume takes effect in the sound manager at once, which is how
        // InitEnvirionmentSetting applies the saved volume at start.
        _Bgm = bgm;
        SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.SetBGMVolume(_Bgm);
    }
    //이펙트 음
    public void SetSfx(float effect)
    {
        _Effect = effect;
        SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.SetEffectSoundVolume(_Effect);
    }
    public void SetAlarm(int alarm)
    {
        _GameAlarm = alarm;
    }
    public void SetUserSimplify(int value)
    {
        _UserSimplify = value;
    }
    public void SetOtherDetail(int value)
    {
        _OtherDetail = value;
    }
    public void SetGameQuality(int value)
    {
        _GameQuality = value;
    }
    public void SetPush(int isPush, int isMidnightPush)//셋업하면 이세트 해준다.
    {
        // Touches the push alert manager only when at least one of the two values differs. For
        // example, (1,0) after (1,1) refreshes the list, while repeating (1,1) does nothing.
        if(_PushAlarm != isPush || _MidnightPushAlarm != isMidnightPush)
        {
            _PushAlarm = isPush;
            _MidnightPushAlarm = isMidnightPush;
            SingletonBase<PushAlertManager>.Instance.RefreshPushList();
        }
    }
    /// <summary>
    /// Any value other than 1, including the 0 left by a failed parse, clears the push alert
    /// manager. A value of 1 only stores itself and does not refresh.
    /// </summary>
    public void SetPushAlarm(int value)
    {
        _PushAlarm = value;
        if (value == 1)
            return;

        SingletonBase<PushAlertManager>.Instance.Clear();
    }

    /// <summary>
    /// Follows the same rule as SetPushAlarm, so turning off only the midnight push also calls the
    /// same Clear.
    /// </summary>
    public void SetMidnightPush(int value)
    {
        _MidnightPushAlarm = value;
        if (value == 1)
            return;

        SingletonBase<PushAlertManager>.Instance.Clear();
    }

    public void SetStageClearVibrate(int vibrate)
    {
        _StageClearVibrate = vibrate;
    }
    public void SetDropoutUser(bool _isDropout)
    {
        _IsDropoutUser = _isDropout;
    }
    /// <summary>
    /// Splits the stored string on commas and applies each field by position: 0 BGM volume, 1
    /// effect volume, 2 game alarm, 3 push, 4 midnight push, 5 language, 6 PVP, 7 party. Fields
    /// past index 7 are ignored, and if fewer than eight exist the rest keep their current values.
    /// For "0.5,0.8,1,1,0", BGM becomes 0.5, effect 0.8, alarm and push 1, and midnight push 0,
    /// which also clears the push alert manager.
    /// </summary>
    public void InitEnvirionmentSetting() //초기값 배열 설정
    {
        string[] setSettingArr = GameUtil.GetEnvironmentSetting().Split(',');//로컬 셋업
        for (int i = 0; i < setSettingArr.Length; ++i)
        {
            // Both values are reset on each pass. A failed TryParse also writes 0 through out, so
            // a malformed field is applied as 0.
            int intResult = 0;
            float floatResult = 0;
            
            switch (i)
            {
                case 0:
                    // The invariant culture makes "0.5" parse the same on devices whose locale
                    // uses a comma as decimal separator. The int fields use the current culture.
                    float.TryParse(setSettingArr[i], NumberStyles.Float, CultureInfo.InvariantCulture, out floatResult);
                    SetBgm(floatResult);
                    break;

                case 1:
                    float.TryParse(setSettingArr[i], NumberStyles.Float, CultureInfo.InvariantCulture, out floatResult);
                    SetSfx(floatResult);
                    break;

                case 2:
                    int.TryParse(setSettingArr[i], out intResult);
                    SetAlarm(intResult);
                    break;

                case 3:
                    int.TryParse(setSettingArr[i], out intResult);
                    SetPushAlarm(intResult);
                    break;

                case 4:
                    int.TryParse(setSettingArr[i], out intResult);
                    SetMidnightPush(intResult);
                    break;

                case 5:
                    // Unlike the other fields, this uses Convert.ToInt32, so a non-numeric entry
                    // throws instead of becoming 0. An empty entry leaves _Language unchanged.
                    if (string.IsNullOrEmpty(setSettingArr[i]) == false)
                        _Language = (LanguageType)Convert.ToInt32(setSettingArr[i]);
                    break;

                case 6:
                    int.TryParse(setSettingArr[i], out intResult);
                    // Written straight to the property instead of through SetEnvironmentSetting,
                    // with the same effect.
                    _PvpEnable = intResult;
                    break;

                case 7:
                    int.TryParse(setSettingArr[i], out intResult);
                    _PartyEnable = intResult;
                    break;

            }
        }
    }

    public void SetPremiumLevel(int level)
    {
        _PremiumLevel = level;
    }

    public void SetStaminaChargeTime(int staminaChargeTime)
    {
        _StaminaChargeTime = staminaChargeTime;
    }

    public void SetRecommendState(int totalRecommend, string recommendRewardState)
    {
        _TotalRecommend = totalRecommend;
        _RecommendRewardState = recommendRewardState;
    }

    public void SetRepresentCharSeq(int charSeq)
    {
        _RepresentCharSeq = charSeq;
    }

    public void SetSpecialAttendType(SpecialAttend.AttendType attendType)
    {
        // The SpecialAttend object is created lazily, both on first use and after
        // ClearSpecialAttend has set it to null.
        if(_SpecialAttend == null)
            _SpecialAttend = new SpecialAttend();

        _SpecialAttend.SetAttendType(attendType);
    }

    public void SetFirstBuyShopItem(string items)
    {
        // Only the exact empty string yields an empty array. Every other input is split on commas
        // and each part goes through int.Parse, so "101,205" becomes {101, 205}, while a part such
        // as "" or "a" throws FormatException.
        if(string.Empty == items)
        {
            _BuyFirstShopItems = new int[0];
            return;
        }

        string[] arrItems = items.Split(',');
        _BuyFirstShopItems = new int[arrItems.Length];
        for(int i = 0; i < arrItems.Length; i++)
        {
            _BuyFirstShopItems[i] = int.Parse(arrItems[i]);
        }

    }
    #region Special Attend
    public void ClearSpecialAttend()
    {
        _SpecialAttend = null;
    }
    #endregion

    /// <summary>
    /// Returns false when the id is already listed and true otherwise: with {101, 205}, id 205
    /// gives false and 300 gives true.
    /// </summary>
    public bool ISShopItemFirstBuy(int id)
    {
        for(int i = 0; i < _BuyFirstShopItems.Length; i++)
        {
            if(_BuyFirstShopItems[i] == id)
                return false;
        }
        return true;
    }
}
