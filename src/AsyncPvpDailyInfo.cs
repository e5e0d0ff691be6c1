using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The day's async PvP counters from the server: tickets, list renewals, the challenge refresh
/// wait and the gem purchases of tickets and renewals, with the reward settlement window.
/// Remaining times count from _RecordTime (realtimeSinceStartup when the reply came).
/// </summary>
public class AsyncPvpDailyInfo
{
	/// <summary>
	/// One counter: current value, daily limit, and seconds until the next recharge.
	/// </summary>
	public class Target
	{
		public int _Target			{ get; private set; }
		public int _TargetLimit		{ get; private set; }
		public int _TargetRemain	{ get; private set; }

		public Target(Dictionary<string, object> data, string key)
		{
			_Target			= GetInt(data, key);
			_TargetLimit	= GetInt(data, key + "_limit");
			_TargetRemain	= GetInt(data, key + "_remain");
		}
	}

	public Target	_Ticket			{ get; private set; }
	public Target	_Renew			{ get; private set; }
	public Target	_Refresh		{ get; private set; }
	public Target	_PurchaseTicket	{ get; private set; }
	public Target	_PurchaseRenew	{ get; private set; }
	public float	_RecordTime		{ get; private set; }

	public DateTime _SettlementStartTime	{ get; private set; }
	public DateTime _SettlementEndTime		{ get; private set; }

	public string _SettlementStartTimeStr
	{
		get { return string.Format("{0:D2}:{1:D2}", _SettlementStartTime.Hour, _SettlementStartTime.Minute); }
	}

	public string _SettlementEndTimeStr
	{
		get { return string.Format("{0:D2}:{1:D2}", _SettlementEndTime.Hour, _SettlementEndTime.Minute); }
	}

	public AsyncPvpDailyInfo(Dictionary<string, object> data)
	{
		_Ticket			= new Target(data, "ticket");
		_Renew			= new Target(data, "renew");
		_Refresh		= new Target(data, "refresh");
		_PurchaseTicket	= new Target(data, "purchase_ticket");
		_PurchaseRenew	= new Target(data, "purchase_renew");
		_RecordTime		= Time.realtimeSinceStartup;

		if (data.ContainsKey("settlement_time"))
		{
			Dictionary<string, object> settlementTime = data["settlement_time"] as Dictionary<string, object>;
			if (settlementTime != null && settlementTime.ContainsKey("start") && settlementTime.ContainsKey("end"))
			{
				_SettlementStartTime	= GameUtil.ServerTimeStamp2LocalDateTime(Convert.ToInt64(settlementTime["start"]));
				_SettlementEndTime		= GameUtil.ServerTimeStamp2LocalDateTime(Convert.ToInt64(settlementTime["end"]));
			}
		}
	}

	public bool IsSettlementTime()
	{
		DateTime now = DateTime.Now;
		return now >= _SettlementStartTime && now <= _SettlementEndTime;
	}

	private static int GetInt(Dictionary<string, object> data, string key)
	{
		return data.ContainsKey(key) ? Convert.ToInt32(data[key]) : 0;
	}
}
