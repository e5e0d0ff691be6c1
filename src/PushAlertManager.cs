/*
 * Schedules local push notifications for a fixed set of alert types, and each enum value is used
 * both as the notification id and as the localization code of its text. SetPushAlert remembers the
 * type and cancels any pending push with that id. Then, if the user allows pushes, it works out a
 * delay in seconds from game state or table data and asks NativeManager to schedule it.
 * RefreshPushList runs SetPushAlert again for every type seen so far, and Clear cancels all
 * pending self notifications.
 */
using System;
using System.Collections.Generic;

public class PushAlertManager : SingletonBase<PushAlertManager>
{
	public enum eALERT_TYPE : int
	{
		STAMINA_FULL	= 920902001,	// 스테미나 풀이미다
		GACHA			= 920902003,	// 무료뽑기 준비됐어요.
		LOGIN			= 920902004,	// 5일 연속 접속
		GIFT_STAMINA_1	= 920902005,	// 스테미나 선물 1
		GIFT_STAMINA_2	= 920902006,	// 스테미나 선물 2
	}
	/// <summary>
	/// Every type ever passed to SetPushAlert, stored once each, so that RefreshPushList can
	/// recompute all of them.
	/// </summary>
	List<eALERT_TYPE> _pushList = new List<eALERT_TYPE>();

    public void SetPushAlert(eALERT_TYPE t)
	{
		if (!_pushList.Contains(t))
			_pushList.Add(t);

		//기존 등록해놓은거 날려주고
		NativeManager.Instance.CancelSelfPush((int)t);

		//설정에서 끈 경우에는 등록하지 않는다.
		if (SingletonBase<GameInfo>.Instance._userInfo._PushAlarm == 0)
			return;

		// A zero or negative delay from any helper ends the call without scheduling anything.
		int waitSec = 0;

		switch (t) {
		case eALERT_TYPE.STAMINA_FULL:		waitSec = SetPushStamina(); break;
		case eALERT_TYPE.GACHA:				waitSec = SetPushGacha(); break;
		case eALERT_TYPE.LOGIN:				waitSec = SetPushLogin(); break;
		case eALERT_TYPE.GIFT_STAMINA_1:	waitSec = SetPushGiftStamina (800402502); break;
		case eALERT_TYPE.GIFT_STAMINA_2:	waitSec = SetPushGiftStamina(800402503); break;
		}

		if (waitSec <= 0)
			return;

		string content = string.Empty;
		content = LocalizationUtil.GetMent ((int)t);
		if (!string.IsNullOrEmpty (content) || content != "0") {
			DateTime pushTime = new DateTime ();
			pushTime = DateTime.Now;
			pushTime = pushTime.AddSeconds ((double)waitSec);
			// Drops the push when its local fire time, taken after adding the delay, is at hour 21
			// or later. It is also dropped at hour 9 or earlier while the midnight alarm setting
			// is 0.
			if ((SingletonBase<GameInfo>.Instance._userInfo._MidnightPushAlarm == 0 && pushTime.Hour <= 9) || pushTime.Hour >= 21)
				return;

			NativeManager.Instance.GenerateSelfPush (content, waitSec, (int)t);
		}
	}
	public void Clear()
	{
		NativeManager.Instance.CancelSelfNotificationAll ();
	}

	public void RefreshPushList()
	{
		for (int i = 0; i < _pushList.Count; i++)
			SetPushAlert (_pushList [i]);
	}

	/// <summary>
	/// Returns 0 when the cell is missing; otherwise the stored value is unboxed as float and
	/// truncated, so 2.9 becomes 2.
	/// </summary>
	private int GetValue(int code, string field)
	{
		int value = 0;
		if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData (code, field))
			return value;
		
		value = (int)((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (code, field));
		return value;
	}

	private int SetPushGacha()
	{
		return SingletonBase<InGamePurchaseManager>.Instance.GetNextFreeGachaMinute () * 60;
	}

	private int SetPushStamina()
	{
		StaminaInfo stamina = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina;
        int value = 0;
		
        if (stamina == null)
            return value;
		if (stamina._TicketCount >= stamina._FillTicketCount)
			return value;

		int fillNum = stamina._FillTicketCount - stamina._TicketCount;
		if (fillNum <= 0)
			return value;

		// One ticket fewer because the ticket already refilling is covered by _RemainTime. For
		// example, fill count 10, 7 tickets, 120 s remaining and a recover value of 300 give 120 +
		// 300 × 2 = 720 s.
		fillNum--;
		
		int pushSeconds = (int)stamina._RemainTime;
		float recoverTime = GetValue (800401006, "value");
        pushSeconds += ((int)recoverTime) * fillNum;
		
		return pushSeconds;
	}

	private int SetPushLogin()
	{
		float value = GetValue(800402501, "value");
		return (int)value;
	}

	/// <summary>
	/// The table value is an hour of the day. For example, value 12 read at 08:00 gives a push at
	/// 12:00, 14400 s away.
	/// </summary>
	private int SetPushGiftStamina(int code)
    {
		int value = GetValue(code, "value");
		if (value <= 0)
			return 0;

		int today = 0;
		DateTime now = DateTime.Now;
		if (now.Hour > value)
			today++;

		now = now.AddDays (today);
		DateTime pushTime = new DateTime (now.Year, now.Month, now.Day, value, 0, 0);
		TimeSpan span = pushTime - now;
		int waitSec = (int)span.TotalSeconds;
		return waitSec;
	}
}
