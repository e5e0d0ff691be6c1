/*
 * Holds a mode's ticket and purchase counters and its settlement (reward) window. They are parsed
 * from a server dictionary at construction and again by later Parse calls. IsSettlementTime and
 * the two time strings read the parsed window.
 */
using System;
using System.Collections.Generic;

public class ModeTicketInfo
{
    public enum TicketType
    {
        None = -1,
        Infinity,
        BossRelay,
    }

    public ModeTicketInfo(Dictionary<string, object> ticketDataDic)
    {
        Parse(ticketDataDic);
    }

    public int _TicketCount { get; private set; }       //현재 보유중인 티켓
    public int _TicketRemain { get; private set; }
    public int _TicketLimit { get; private set; }        //하루에 드랍될수 있는 최대 수
    public int _PurchaseCount { get; private set; }     //구매한 티켓( 당 주마다 갱신)
    public int _PurchaseRemain { get; private set; }
    public int _PurchaseLimit { get; private set; }      //구매 제한수(1주일)
    public DateTime _SettlementStartTime { get; private set; }  //보상 시작 시간
    public DateTime _SettlementEndTime { get; private set; }    //보상 종료 시간
    public string _SettlementStartTimeStr
    {
        // Two-digit local hour and minute of the start, with the date dropped: 9:05 becomes
        // "09:05".
        get { return string.Format( "{0:D2}:{1:D2}", _SettlementStartTime.Hour,_SettlementStartTime.Minute ); }
    }
    public string _SettlementEndTimeStr
    {
        get { return string.Format("{0:D2}:{1:D2}", _SettlementEndTime.Hour, _SettlementEndTime.Minute); }
    }

    public bool IsSettlementTime()
    {
        DateTime now = DateTime.Now;
        // Inclusive on both ends. Without settlement_time both bounds stay DateTime.MinValue, so
        // this returns false.
        return now >= _SettlementStartTime && now <= _SettlementEndTime;
    }

    /// <summary>
    /// Each field is overwritten only when its key is present, so a partial dictionary updates some
    /// counters and keeps the rest.
    /// </summary>
    public void Parse(Dictionary<string, object> ticketDataDic)
    {
        if (ticketDataDic.ContainsKey("ticket"))
            _TicketCount = System.Convert.ToInt32(ticketDataDic["ticket"]);

        if (ticketDataDic.ContainsKey("refresh_remain"))
            _TicketRemain = System.Convert.ToInt32(ticketDataDic["refresh_remain"]);

        if (ticketDataDic.ContainsKey("ticket_limit"))
            _TicketLimit = System.Convert.ToInt32(ticketDataDic["ticket_limit"]);

        if (ticketDataDic.ContainsKey("purchase_ticket"))
            _PurchaseCount = System.Convert.ToInt32(ticketDataDic["purchase_ticket"]);

        if (ticketDataDic.ContainsKey("purchase_ticket_limit"))
            _PurchaseLimit = System.Convert.ToInt32(ticketDataDic["purchase_ticket_limit"]);

        if (ticketDataDic.ContainsKey("settlement_time"))
        {
            Dictionary<string, object> settlementTime = ticketDataDic["settlement_time"] as Dictionary<string, object>;
            // Both bounds are converted from server timestamps to local DateTime, matching the
            // DateTime.Now comparison in IsSettlementTime.
            _SettlementStartTime = GameUtil.ServerTimeStamp2LocalDateTime(System.Convert.ToInt64(settlementTime["start"]));
            _SettlementEndTime = GameUtil.ServerTimeStamp2LocalDateTime(System.Convert.ToInt64(settlementTime["end"]));
        }
    }
}
