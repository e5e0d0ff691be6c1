/*
 * Wraps one table row code and reads its columns: the name code, the localized name (empty when
 * the name code is not positive) and up to TotRewardCount reward codes. GetData hands out one
 * shared instance and overwrites its code on every call, so a reference obtained earlier then
 * reads the newest row. The constructor instead builds an independent instance that keeps its own
 * code.
 */
using UnityEngine;

public class LoginDataTable
{
    public int _code;
    static LoginDataTable _table_info;
    public int TotRewardCount = 2;

    public LoginDataTable(int code)
    {
        _code = code;
    }

    public static LoginDataTable GetData(int code)
    {
        if (_table_info == null)
        {
            _table_info = new LoginDataTable(code);
        }
        else
        {
            _table_info._code = code;
        }
        return _table_info;
    }

    public bool HasData(string column)
    {
        return SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_code, column);
    }

    public string GetName
    {
        get
        {
            int nameCode = NameCode;
            if (nameCode > 0)
            {
                return LocalizationUtil.GetName(nameCode);
            }
            return string.Empty;
        }
    }

    public int NameCode
    {
        get
        {
            return GameUtil.GetTableDataToInt(_code, "name_code");
        }
    }

    public int RewardCount
    {
        get
        {
            int count = 0;
            // Counts non-zero columns reward_code1 to reward_codeN; with TotRewardCount 2,
            // reward_code1 = 5 and reward_code2 = 0, the result is 1.
            for (int i = 0; i < TotRewardCount; i++)
            {
                if (GameUtil.GetTableDataToInt(_code, string.Format("reward_code{0}", i + 1)) != 0)
                {
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// Index idx reads column idx + 1, so idx 0 reads reward_code1. The guard returns 0 only when
    /// idx is greater than RewardCount, so with RewardCount 1 an idx of 1 still reads reward_code2.
    /// </summary>
    public int GetRewardCode(int idx)
    {
        if (idx > RewardCount)
        {
            return 0;
        }
        return GameUtil.GetTableDataToInt(_code, string.Format("reward_code{0}", idx + 1));
    }
}
