/*
 * Data for one blessing: sequence, code, protected value, timing, and a category looked up from
 * BlessManager by code.
 */
using UnityEngine;

public class BlessInfo
{
    #region Enum

    public enum BlessType
    {
        None = 0,
        Buff = 330110,
        Debuff = 330120,
        FishingXp = 330210,
        FishingRod = 330220,
    }

    #endregion

    public int _BuffSeq;
    public int _BuffCode;
    public Constants.ProtectedfloatVal _BuffValue;
    public int _StartTime;
    public int _RestTime;
    public BlessType _BlessType;

    public BlessInfo()
    {
        _BuffSeq = 0;
        _BuffCode = 0;
        if (_BuffValue == null) { _BuffValue = new Constants.ProtectedfloatVal(); }
        _BuffValue._Value = 0;
        _RestTime = 0;
        // Convert.ToInt32 rounds to nearest, so 12.6 seconds since startup stores 13.
        _StartTime = System.Convert.ToInt32(Time.realtimeSinceStartup);
        _BlessType = BlessType.None;
    }

    public BlessInfo(int buffSeq, int buffCode, float buffValue, int restTime)
    {
        _BuffSeq = buffSeq;
        _BuffCode = buffCode;
        if (_BuffValue == null) { _BuffValue = new Constants.ProtectedfloatVal(); }
        _BuffValue._Value = buffValue;
        _RestTime = restTime;
        _StartTime = System.Convert.ToInt32(Time.realtimeSinceStartup);

        // Resolving the type needs the BlessManager instance; the parameterless constructor skips
        // this and leaves None.
        SetBlessType();
    }

    public void SetBlessType()
    {
        _BlessType = SingletonGameObjectBase<BlessManager>.Instance.GetBlessType(_BuffCode);
    }
}
