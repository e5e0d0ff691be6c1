/*
 * Holds a ticket kind, a maximum taken from the VIP benefit table and a used count, and derives
 * the remaining count as their difference.
 */
using UnityEngine;

public class TicketInfo
{
    public enum TicketType
    {
        None = -1,
        Infinity,
        PVP,
        BossRealy,
    }

    public TicketInfo(TicketType type, int ticketCount)
	{
        SetInfo(type, ticketCount);
	}

    #region Get Property
    public TicketType   _Type           { get; private set; }
    /// <summary>
    /// Remaining is the maximum minus the used count: 5 and 2 give 3.
    /// </summary>
    public int          _TicketCount    { get { return _FillTicketCount - _usingTicketCount; } }
    public int          _FillTicketCount { get; private set; }
    #endregion

    #region Get & Set
    private int _usingTicketCount;
    #endregion
    private bool _IsReceiveWait = false;

    public void SetInfo(TicketType type, int ticketCount)
    {
        _Type = type;

        // The count passed in is stored as the used amount, not the remaining one.
        _usingTicketCount = ticketCount;

        RefreshMaxTicketCount();
    }

    public void SetCurTicketCount( int ticketCount )
    {
        // Negative counts are ignored, and unlike SetInfo this does not refresh the maximum.
        if( ticketCount < 0 )
        {
            return;
        }
        _usingTicketCount = ticketCount;
    }

    public void RefreshMaxTicketCount()
    {
        // Type None matches no case and keeps the previous maximum, which is 0 on a fresh
        // instance.
        switch (_Type)
        {
            case TicketType.PVP:
                _FillTicketCount = (int)SingletonGameObjectBase<VipBenefitInfo>.Instance.GetBenefitValue(BenefitType.DUNGEON_SKIP_MAX);
                break;
            case TicketType.Infinity:
                _FillTicketCount = (int)SingletonGameObjectBase<VipBenefitInfo>.Instance.GetBenefitValue(BenefitType.USE_POTION);
                break;
            case TicketType.BossRealy:
                _FillTicketCount = (int)SingletonGameObjectBase<VipBenefitInfo>.Instance.GetBenefitValue(BenefitType.STAMINA_CHARGE);
                break;
        }
    }
}
