/*
 * Tracks the stamina count, its maximum and a countdown to the next recharge, using
 * Time.realtimeSinceStartup as the clock. Server data enters through SetParseData or SetInfo, and
 * SetInfo restarts the countdown. CheckCreateStamina recomputes the countdown and, once it reaches
 * zero in the loaded village scene, adds one point through the hero's info. Every count change
 * recomputes the maximum from the hero level table and updates the progress flag.
 */
using System.Collections.Generic;
using UnityEngine;
using Shared;

public class StaminaInfo
{
    public float _RemainTime = 0.0f;
    private float _initRemainTime = 0.0f;
    private float _initTime = 0.0f;
    
    public int _TicketCount { get; private set; }
    public int _FillTicketCount { get; private set; }
    
    public int _RechargeTime = 0;
    public bool _IsProgress = false;

    public void SetParseData(Dictionary<string, object> receivedData)
    {
        if (receivedData == null)
            return;

        // Without bonus_stamina the whole message is ignored, even when current stamina is
        // present.
        if (receivedData.ContainsKey("bonus_stamina") == false)
            return;

        //보너스 스테미나는 받아온다
        int bonusStamina = System.Convert.ToInt32(receivedData["bonus_stamina"]);
        bool hasValue = false;
        if (receivedData.ContainsKey("current_stamina"))
        {
            if (receivedData.ContainsKey("recharge_remain_stamina"))
            {
                hasValue = true;
            }
        }
        
        if (hasValue)
        {
            //정상 플로우
            int current = System.Convert.ToInt32(receivedData["current_stamina"]);
            int remain = System.Convert.ToInt32(receivedData["recharge_remain_stamina"]);
            // The bonus is added on top of the server's current value before storing.
            SetInfo(current, remain, bonusStamina);
        }
        else
        {
            //보너스 스테미나 만 받아왓을 경우(현재 스테미나는 0으로 들어갔을 경우)
            AppendStamina(bonusStamina);
        }
    }

    public void SetInfo(int ticketCount, int remainTime, int AppendCount = 0)
    {
        _IsProgress = false;

        _initTime = Time.realtimeSinceStartup;
        _initRemainTime = remainTime;
		// Right after the baseline is reset this equals remainTime; a remainTime of 300 reads 180
		// when checked 120 seconds later.
		_RemainTime = calcRemainTime();

        _RechargeTime = SingletonBase<GameInfo>.Instance._userInfo._StaminaChargeTime;//recharge_remain_stamina가 0이 들어갈 가능성이 있다.
        
        SetCurStamina(ticketCount + AppendCount);

        SingletonBase<PushAlertManager>.Instance.SetPushAlert(PushAlertManager.eALERT_TYPE.STAMINA_FULL);
    }

    public void AppendStamina(int addCount)
    {
        SetCurStamina(_TicketCount + addCount);
    }

	private void SetCurStamina(int ticketCount)
	{
        if (ticketCount < 0)
            ticketCount = 0;

        _TicketCount = ticketCount;
        SetMaxStamina();
	}

    public void SetMaxStamina()
    {
        // The key is the base number plus the hero's first level value, so level 12 gives
        // 310110012. That row's stamina_max column becomes the cap.
        int heroCode = 310110000 + SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
        _FillTicketCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(heroCode, "stamina_max");
        UpdateProgressFlag();
    }

    public void UpdateProgressFlag()
    {  
        if (_TicketCount < _FillTicketCount)
        {
            _IsProgress = true;
        }
        else
        {
            _IsProgress = false;
        }
    }

    private float calcRemainTime()
    {
        float diffTime = Time.realtimeSinceStartup - _initTime;
        float remainTime = _initRemainTime - diffTime;
        return remainTime;
    }
	
	public void CheckCreateStamina()
    {
		_RemainTime = calcRemainTime();
		
		// Expiry outside the village, or before the scene finishes loading, leaves the countdown
		// negative, so the point is granted on the first check after those conditions are met.
		if( ( _RemainTime <= 0.0f ) && SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene == true )
		{
			SceneType type = SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType;
			switch( type )
			{
			case SceneType.MyVillage:
				// The new countdown starts from now rather than from the moment it hit zero, so
				// any overshoot is dropped. It restarts even when stamina is already full.
				_initRemainTime = _RechargeTime;
				_initTime = Time.realtimeSinceStartup;

				_RemainTime = 0.0f;
				UpdateStamina();
				break;
			default:
				//인게임 상태에서는 만들지 않음.
				break;
			}
		}
    }

    private void UpdateStamina()
    {
        int newStamina = _TicketCount + 1;
        // At the cap, for example 30 held with a cap of 30, nothing changes; otherwise the hero
        // info receives the new count together with the full recharge time.
        if( newStamina <= _FillTicketCount )
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.SetStaminaInfo(newStamina, _RechargeTime);
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
            string uiName = UIWorldmap.GetDefaultName();
            if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(uiName) == true )
            {
                UIWorldmap worldmap = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(uiName) as UIWorldmap;
                worldmap.RefeshStamina();
            }
        }
    }
}
