/*
 * Shows one mode's entry state in a list, either its ticket count with entry and recharge
 * countdowns or a settlement period. Create takes the component already on the loaded prefab,
 * places the row by its index and passes the info to SetupFromInfo, which picks the layout by the
 * runtime type of the info. Update then ticks each countdown every frame while it is positive and
 * rewrites its text; when the entry countdown runs out, its widgets are hidden.
 */
using System.Text;
using UnityEngine;

public class UIBtnModeCount : UIContainerRoot
{
	protected PackedSprite	_imgBg;
	protected SpriteText	_txtRechargeTime;
	protected SpriteText	_txtCount;
	protected SpriteText	_txtMode;
	protected SpriteText	_txtRemainTime;
	protected SpriteText	_txtRemainTimeValue;
	protected SpriteText	_txtSettlementDesc;

	/// <summary>
	/// Both fields hold seconds left and are counted down by frame time in Update; at zero or below
	/// a countdown is idle and its text is no longer rewritten.
	/// </summary>
	private float _remainTime = 0.0f;
	private float _remainChargeTime = 0.0f;

	public UIBtnModeState.ModeState_Info _CurModeStateInfo;

	public UIBtnModeCount()
	{
	}	
	
	protected void Awake()
	{
		SetChild();
	}

	protected void SetChild()
	{
		_imgBg				= FindChildComponent<PackedSprite>	( transform, "_imgBg" );
		_txtRechargeTime	= FindChildComponent<SpriteText>	( _imgBg.transform, "_txtRechargeTime" );
		_txtCount			= FindChildComponent<SpriteText>	( _imgBg.transform, "_txtCount" );
		_txtMode			= FindChildComponent<SpriteText>	( transform, "_txtMode" );
		_txtRemainTime		= FindChildComponent<SpriteText>	( _imgBg.transform, "_txtRemainTime" );
		_txtRemainTimeValue	= FindChildComponent<SpriteText>	( _imgBg.transform, "_txtRemainTimeValue" );
		_txtSettlementDesc	= FindChildComponent<SpriteText>	( transform, "_txtSettlementDesc" );
	}

	void Update()
	{
		if( _remainTime > 0.0f ) RemainTimeCounting();
		if( _remainChargeTime > 0.0f ) RemainChargeTimeCounting();
	}

	private void RemainTimeCounting()
	{
		this._remainTime -= Time.deltaTime;
		if( this._remainTime <= 0.0f ) { _remainTime = 0.0f; InactiveRemainTimeObj(); return; }

		// The cast applies to _remainTime before the division, so both parts use whole seconds:
		// 125.7 seconds gives 125, shown as 02:05. Minutes are not capped at two digits.
		int _minute = (int) _remainTime / 60;
		int _seconds = (int) _remainTime % 60;

		StringBuilder sb = new StringBuilder();
		sb.Append( _minute.ToString("00") );
		sb.Append( ":" );
		sb.Append( _seconds.ToString("00") );
		_txtRemainTimeValue.Text = sb.ToString();
		sb.Length = 0;
	}

	private void RemainChargeTimeCounting()
	{
		_remainChargeTime -= Time.deltaTime;
		if( _remainChargeTime <= 0.0f ) { _remainChargeTime = 0.0f; return; }

		// The three parts are hours (divided by 3600), minutes within the hour and seconds: 3725
		// seconds gives 1, 2 and 5, shown as (01:02:05) inside the yellow colour tag.
		int _minute = (int) _remainChargeTime / 3600;
        int _hour = (int)_remainChargeTime % 3600 / 60;
        int _seconds = (int)_remainChargeTime % 60;

		StringBuilder sb = new StringBuilder();
        sb.Append("[#FECF3E](");
		sb.Append( _minute.ToString("00") );
        sb.Append(":");
        sb.Append(_hour.ToString("00"));
		sb.Append( ":" );
		sb.Append( _seconds.ToString("00") );
        sb.Append(")");
		_txtRechargeTime.Text = sb.ToString();
		sb.Length = 0;

        GameUtil.AutoChangeSpriteText(_txtRechargeTime, 100.0f, 26f, 1f);
    }

	public void InactiveRemainTimeObj()
	{
		_txtRemainTime.gameObject.SetActive( false );
		_txtRemainTimeValue.gameObject.SetActive( false );
	}
	
	public static UIBtnModeCount Create( UIBtnModeState.ModeState_Info modeStateInfo, int index, Transform parent )
	{
		GameObject resObj = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(349999) as GameObject;
		// GetComponent is used, not AddComponent, so the loaded prefab must already carry
		// UIBtnModeCount.
		UIBtnModeCount btnModeCount = resObj.GetComponent<UIBtnModeCount>();
		btnModeCount.Setup( modeStateInfo, index, parent );
		
		return btnModeCount;
	}

	public void Setup( UIBtnModeState.ModeState_Info modeStateInfo, int index, Transform parent )
	{
		transform.parent = parent;
		transform.localScale = new Vector3( 1f, 1f, 1f );
		// Rows step down 80 units from y = 30: index 0 sits at 30, index 1 at -50, index 2 at
		// -130.
		transform.localPosition = new Vector3( 0f, 30f - 80f * index, -10f );

		SetupFromInfo( modeStateInfo );
	}

	public void SetupFromInfo( UIBtnModeState.ModeState_Info modeStateInfo )
	{
		_CurModeStateInfo = modeStateInfo;

		// Only ticket and settlement infos set the texts; any other info type is stored, and only
		// the mode text is resized.
		if( modeStateInfo is UIBtnModeState.Ticket_Info )
		{
			UIBtnModeState.Ticket_Info ticketInfo = modeStateInfo as UIBtnModeState.Ticket_Info;

			StringBuilder sb = new StringBuilder();

			sb.Append("[#FFFB92]");
			sb.Append(LocalizationUtil.GetMent(ticketInfo.ModeMentCode));
			_txtMode.Text = sb.ToString();

			sb.Length = 0;
            // A raid wait replaces the count with a fixed localized text.
            if (ticketInfo._IsRaidWait)
            {
                _txtCount.Text = LocalizationUtil.GetMent(920278031);
            }
            else
            {
                int remainCount = ticketInfo.RemainTicketCount;
                int maxCount = ticketInfo.MaxTicketCount;

                // A positive count is shown in yellow. Otherwise a red 0 is written and the colour
                // switches back to yellow, e.g. 3 remaining of 5 reads 3 / 5 followed by the
                // localized unit.
                if (remainCount > 0)
                {
                    sb.Append("[#FECF3E]");
                    sb.Append(remainCount);
                }
                else
                {
                    sb.Append("[#ED1C24]");
                    sb.Append(0);
                    sb.Append("[#FECF3E]");
                }

                sb.Append(" / ");
                sb.Append(maxCount);
                sb.Append(" ");
                sb.Append(LocalizationUtil.GetMent(920233001));
                _txtCount.Text = sb.ToString();
                sb.Length = 0;
            }

			_txtRemainTime.Text = LocalizationUtil.GetMent( 920233509 );

			_remainTime = ticketInfo.RemainEnteringSecond;

			// A non-positive entry time hides the countdown at once, because Update will never
			// tick it.
			if( _remainTime <= 0.0f ) InactiveRemainTimeObj();

			_remainChargeTime = ticketInfo.RemainTicketRechargeSecond;

			// While a recharge countdown runs, the count moves left and the recharge text sits to
			// its right; without one, the count is centred and the recharge text is cleared.
			if( _remainChargeTime > 0.0f )
			{

				_txtCount.transform.localPosition = new Vector3( -50f, 0f, -10f );
				GameUtil.AutoChangeSpriteText( _txtCount, 160f, 36f, 1f );

				_txtRechargeTime.transform.localPosition = new Vector3( 85f, -10f, -10f );
				GameUtil.AutoChangeSpriteText( _txtRechargeTime, 100f, 26f, 1f );
			}
			else
			{
				_txtCount.transform.localPosition = new Vector3( 0f, 0f, -10f );
				_txtRechargeTime.Text = string.Empty;
			}
		}
		else if( modeStateInfo is UIBtnModeState.Settlement_Info )
		{
			UIBtnModeState.Settlement_Info settlementInfo = modeStateInfo as UIBtnModeState.Settlement_Info;

			StringBuilder sb = new StringBuilder();

			sb.Append("[#FF0000]");
			sb.Append(LocalizationUtil.GetMent(settlementInfo.ModeMentCode));
			_txtMode.Text = sb.ToString();
			sb.Length = 0;

			// Settlement rows show the start and end times joined by a tilde, in yellow, under a
			// red mode name.
			sb.Append("[#FECF3E]");
			sb.Append(settlementInfo.StartTime);
			sb.Append("~");
			sb.Append(settlementInfo.EndTime);
			_txtCount.Text = sb.ToString();
			sb.Length = 0;

			_txtSettlementDesc.Text = LocalizationUtil.GetMent( settlementInfo.SettlementMentCode );
		}
		GameUtil.AutoChangeSpriteText(_txtMode, 280f, 33f, 1f);
    }
}
