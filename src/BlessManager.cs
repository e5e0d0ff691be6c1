/*
 * Keeps a list of blesses (buffs) for each character sequence and passes storage and the
 * per-category handling (general, cash, stage) to BlessData. Overloads without a charSeq argument
 * use CharacterManager.Instance._HeroSeq. A cash purchase is sent through buffProtocol only when
 * no cash bless with the same code exists. GetBlessInfos, SumBlessInfo and CheckUpdate filter the
 * cash blesses by type, merge them and compare codes. While _isSet is on, Update polls the hero's
 * general list each frame and asks the server for buff info once an entry expires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BlessManager : SingletonGameObjectBase<BlessManager>
{
    /// <summary>
    /// Result of CheckUpdate: Success when no cash bless of the type exists, Fail when the existing
    /// code is higher, Extension when it is equal, Override when it is lower.
    /// </summary>
    public enum UpdateCheckState
    {
        Success,
        Fail,
        Override,
        Extension
    }

    #region VALIABLE
    /// <summary>
    /// Keyed by character sequence. Getters and setters add entries on demand, and nothing in this
    /// class ever removes one.
    /// </summary>
    private Dictionary<int, BlessData> _blessList = new Dictionary<int, BlessData>();
    /// <summary>
    /// Arms the expiry polling in Update. The hero-level SetBlessList, SetCashBuff, UpdateBlesses
    /// and DelBlesses turn it on, and Update turns it off.
    /// </summary>
    private bool _isSet = false;
    #endregion

    #region Common
    public bool IsExistCharSeq(int charSeq)
    {
        return this._blessList.ContainsKey(charSeq);
    }
    #endregion

    #region 축복 조회
    public List<BlessInfo> GetBlessList()
    {
        return this.GetBlessList(CharacterManager.Instance._HeroSeq);
    }

    public List<BlessInfo> GetBlessList(int charSeq)
    {
        // Adding an empty BlessData keeps the indexer below from throwing KeyNotFoundException,
        // but it also means a plain read creates an entry, so IsExistCharSeq is true afterwards.
        if (this.IsExistCharSeq(charSeq) == false)
        {
            this._blessList.Add(charSeq, new BlessData());
        }

        return this._blessList[charSeq].GetBlessList();
    }
    #endregion

    #region 축복 설정
    public void SetBlessList(List<BlessInfo> blessList)
    {
        // Only this overload arms polling; calling the charSeq overload directly leaves _isSet
        // unchanged.
        this._isSet = true;
        this.SetBlessList(CharacterManager.Instance._HeroSeq, blessList);
    }

    public void SetBlessList(int charSeq, List<BlessInfo> blessList)
    {
        // An existing entry is refilled in place; otherwise a new BlessData is built from the
        // given list.
        if (this.IsExistCharSeq(charSeq) == true)
        {
            this._blessList[charSeq].SetBlessList(blessList);
        }
        else
        {
            this._blessList.Add(charSeq, new BlessData(blessList));
        }
    }
    #endregion

    #region CASH 조회
    public List<BlessInfo> GetCashBlessList()
    {
        return this.GetCashBlessList(CharacterManager.Instance._HeroSeq);
    }

    public List<BlessInfo> GetCashBlessList(int charSeq)
    {
        if (this.IsExistCharSeq(charSeq) == false)
        {
            this._blessList.Add(charSeq, new BlessData());
        }

        return this._blessList[charSeq].GetCashBlessList();
    }
    #endregion

    #region CASH 구매 시 유효 여부 체크
    public bool IsEnableCashBuff(int buffCode)
    {
        // Starts true, so an empty cash list allows the purchase. Any matching buff code sets it
        // to false, and since the loop does not break, later entries do not change the result.
        bool result = true;
        List<BlessInfo> blessList = this.GetCashBlessList();
        for (int i = 0; i < blessList.Count; ++i)
        {
            if (blessList[i]._BuffCode == buffCode)
            {
                result = false;
            }
        }

        return result;
    }
    #endregion

    #region CASH 구매 요청
    public void RequestCashBuff(int buffCode, float buffValue, int restTime, Action<bool> afterEvent)
    {
        // When a cash buff with this code already exists, no request is sent and afterEvent is not
        // passed on to anything.
        if (this.IsEnableCashBuff(buffCode) == true)
        {
            ProtocolManager.Instance.buffProtocol.RequestBuyBuff(buffCode, buffValue, restTime, 0, 0, afterEvent);
        }
    }
    #endregion

    #region CASH 설정
    public void SetCashBuff(BlessInfo cashBless)
    {
        this.SetCashBuff(CharacterManager.Instance._HeroSeq, cashBless);
    }

    public void SetCashBuff(int charSeq, BlessInfo cashBless)
    {
        if (this.IsExistCharSeq(charSeq) == false)
        {
            this._blessList.Add(charSeq, new BlessData());
        }

        // Arms polling whatever charSeq is given, not only for the hero.
        this._isSet = true;
        this._blessList[charSeq].SetCashBuff(cashBless);
    }
    #endregion

    #region STAGE 조회
    public List<BlessInfo> GetStageBless()
    {
        return this.GetStageBless(CharacterManager.Instance._HeroSeq);
    }

    public List<BlessInfo> GetStageBless(int charSeq)
    {
        if (this.IsExistCharSeq(charSeq) == false)
        {
            this._blessList.Add(charSeq, new BlessData());
        }

        return this._blessList[charSeq].GetStageBless();
    }
    #endregion

    #region STAGE 설정
    public void SetStageBless(BlessInfo StageBless)
    {
        this.SetStageBless(CharacterManager.Instance._HeroSeq, StageBless);
    }

    public void SetStageBless(int charSeq, BlessInfo StageBless)
    {
        // Unlike SetBlessList, this path does not touch _isSet.
        if (this.IsExistCharSeq(charSeq) == false)
        {
            this._blessList.Add(charSeq, new BlessData());
        }

        this._blessList[charSeq].SetStageBless(StageBless);
    }
    #endregion

    #region STAGE 삭제
    public void DelStageBless()
    {
        this.DelStageBless(CharacterManager.Instance._HeroSeq);
    }

    public void DelStageBless(int charSeq)
    {
        // An unknown character is ignored instead of getting an empty entry.
        if (this.IsExistCharSeq(charSeq) == true)
        {
            this._blessList[charSeq].DelStageBless();
        }
    }
    #endregion

    #region UPDATE/DEL 축복
    public void UpdateBlesses(List<BlessInfo> updateBlessList)
    {
        // Applies only when the hero already has an entry; otherwise the update is dropped and
        // _isSet stays as it was.
        if (this.IsExistCharSeq(CharacterManager.Instance._HeroSeq) == true)
        {
            this._isSet = true;
            this._blessList[CharacterManager.Instance._HeroSeq].UpdateBlesses(updateBlessList);
        }
    }

    public void DelBlesses(List<int> delBlessSeqList)
    {
        if (this.IsExistCharSeq(CharacterManager.Instance._HeroSeq) == true)
        {
            this._isSet = true;
            this._blessList[CharacterManager.Instance._HeroSeq].DelBlesses(delBlessSeqList);
        }
    }
    #endregion

    #region USE 조회
    public BlessInfo GetBlessInfo(BlessInfo.BlessType blessType)
    {
        return this.SumBlessInfo(this.GetBlessInfos(blessType));
    }

    public List<BlessInfo> GetBlessInfos(BlessInfo.BlessType blessType)
    {
        // Only cash blesses are searched. The method returns null when there are none, but an
        // empty list when cash blesses exist and none has this type; SumBlessInfo turns both cases
        // into null.
        List<BlessInfo> blessInfoList = this.GetCashBlessList();

        if (blessInfoList != null && blessInfoList.Count > 0)
        {
            List<BlessInfo> newBlessInfoList = new List<BlessInfo>();

            for (int i = 0; i < blessInfoList.Count; ++i)
            {
                if (blessInfoList[i]._BlessType == blessType)
                {
                    newBlessInfoList.Add(blessInfoList[i]);
                }
            }

            return newBlessInfoList;
        }
        else
        {
            return null;
        }
    }


    // 같은 타입의 버프를 합하는 메서드.
    public BlessInfo SumBlessInfo(List<BlessInfo> blessInfo)
    {
        // The sort reorders the caller's list in place. The first entry after sorting supplies
        // seq, code, start time and value. For example, two entries with RestTime 600 and 300 give
        // one BlessInfo with RestTime 900 and the first entry's StartTime.
        if (blessInfo != null && blessInfo.Count > 0)
        {
            // 1. 정렬
            blessInfo.Sort(new BlessData.BlessCodeSort());

            // 2. 합치기.
            BlessInfo returnBlessInfo = null;

            for (int i = 0; i < blessInfo.Count; i++)
            {
                if (returnBlessInfo == null)
                {
                    returnBlessInfo = new BlessInfo();
                    returnBlessInfo._BuffSeq = blessInfo[i]._BuffSeq;
                    returnBlessInfo._BuffCode = blessInfo[i]._BuffCode;
                    returnBlessInfo._RestTime = blessInfo[i]._RestTime;
                    returnBlessInfo._StartTime = blessInfo[i]._StartTime;
                    returnBlessInfo._BuffValue = blessInfo[i]._BuffValue;
                }
                else
                {
                    // 시간만 더하기.
                    returnBlessInfo._RestTime += blessInfo[i]._RestTime;
                }
            }

            // 3. 타입 갱신.
            returnBlessInfo.SetBlessType();
            return returnBlessInfo;
        }
        else
        {
            return null;
        }
    }
    #endregion

    #region Bless Type
    public BlessInfo.BlessType GetBlessType(int buffCode)
    {
        // Codes missing from the data table map to None before any string work is done.
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(buffCode) == false)
        {
            return BlessInfo.BlessType.None;
        }

        // The type is chosen by the first six characters of the code's decimal text. Substring
        // throws ArgumentOutOfRangeException if that text is shorter than six characters.
        string strBuffCode = buffCode.ToString().Substring(0, 6);
        switch (strBuffCode)
        {
            case "330110" :
                return BlessInfo.BlessType.Buff;
            case "330120" :
                return BlessInfo.BlessType.Debuff;
            case "330210" :
                return BlessInfo.BlessType.FishingXp;
            case "330220" :
                return BlessInfo.BlessType.FishingRod;
            default :
                return BlessInfo.BlessType.None; 
        }
    }

    /// <summary>
    /// 차용하기로 한 버프의 상태를 체크하는 메서드.
    /// </summary>
    public UpdateCheckState CheckUpdate(BlessInfo.BlessType blessType, int buffCode)
    {
        // The code compared is the one from the first entry after sorting the merged cash blesses
        // of this type. For example, existing code 5 against incoming 7 gives Override, and 7
        // against 5 gives Fail.
        BlessInfo blessInfo = this.GetBlessInfo(blessType);
        if (blessInfo == null)
        {
            return UpdateCheckState.Success;
        }

        if (blessInfo._BuffCode > buffCode)
        {
            return UpdateCheckState.Fail;
        }
        else if (blessInfo._BuffCode == buffCode)
        {
            return UpdateCheckState.Extension;
        }
        else
        {
            return UpdateCheckState.Override;
        }
    }
    #endregion

    #region LIFE_CYCLE
    /// <summary>
    /// Runs once per frame and checks only the hero's general bless list, not the cash or stage
    /// lists. It treats StartTime plus RestTime as a deadline on the realtimeSinceStartup clock in
    /// seconds: StartTime 100 and RestTime 60 expire once that clock passes 160.
    /// </summary>
    private void Update()
    {
        if (this._isSet == true)
        {
            if (this.IsExistCharSeq(CharacterManager.Instance._HeroSeq) == true)
            {
                List<BlessInfo> blessInfoList = this.GetBlessList();
                if (blessInfoList != null && blessInfoList.Count > 0)
                {
                    // The loop stops at the first expired entry, so one server request is made per
                    // expiry check.
                    for (int count = blessInfoList.Count, i = 0; i < count; ++i)
                    {
                        if (Time.realtimeSinceStartup > blessInfoList[i]._StartTime + blessInfoList[i]._RestTime)
                        {
                            // The flag is cleared before the request so the request is not resent
                            // every frame. Polling stays off until a setter arms it again.
                            this._isSet = false;
                            ProtocolManager.Instance.buffProtocol.RequestInformBuffs();
                            break;
                        }
                    }
                }
                else
                {
                    // An empty hero list leaves nothing to expire, so polling stops.
                    this._isSet = false;
                }
            }
            else
            {
                // With no hero entry, polling also stops instead of creating an entry.
                this._isSet = false;
            }
        }
    }
    #endregion
}
