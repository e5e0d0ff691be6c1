/*
 * Sends megaphone chat messages, allowed only while the hero holds megaphone items and no cooldown
 * is running. The cooldown is 20 seconds and is shared by every instance through the static
 * last-send time. Setup and Refresh count the megaphone items, show the count and start a
 * once-per-second UpdateTimeCD. UpdateTimeCD swaps the button between a countdown label and the
 * item count, and cancels itself once the cooldown reaches zero. A tap on the button runs
 * SendChatRoll, which checks the input, sends the message, stamps the time and then runs
 * OnClickEnter.
 */
using UnityEngine;

public class UIChatLargeRoll : UIChatLargeBase
{
	public const float	_timeCD = 20.0f;

	protected UIButton	_btnAttribute;
	protected SpriteText	_txtAttribute;
	protected SpriteText	_txtCD;
	protected PackedSprite	_imgMegaPhone;

	protected int	_megaPhoneCount;
	/// <summary>
	/// Starts at -1000 so that, just after startup, far more than 20 seconds seem to have passed
	/// and GetTimeCD returns 0.
	/// </summary>
	public static float	_lastMessageTime = -1000;

	public static
	string	GetDefaultName()
	{
		return("UIChatLargeRoll");
	}

	public static
	UIChatLargeRoll	Create(Transform parent)
	{
		var	inst = Create<UIChatLargeRoll>(GetDefaultName(), (int)DefaultUI.chat_large_roll, false, null);
		inst.Setup(parent);

		return (inst);
	}

	protected override void
	SetChild()
	{
		base.SetChild();

		_btnAttribute	= AddInputDelegate<UIButton>(transform,
				"_btnAttribute", OnRollSend);
		_txtAttribute	= FindChildComponent<SpriteText>(_btnAttribute.transform,
				"_txtAttribute");
		_imgMegaPhone = FindChildComponent<PackedSprite>(_btnAttribute.transform,
				"_imgMegaPhone");
		_txtCD	= FindChildComponent<SpriteText>(_btnAttribute.transform,
				"_txtCD");
	}

	public override void
	Setup(Transform parent)
	{
		base.Setup(parent);
		SetMegaPhoneCount();
	}

	public override void
	Refresh()
	{
		base.Refresh();
		SetMegaPhoneCount();
		_txtAttribute.Text	= _megaPhoneCount.ToString();
	}


	private void
	SetMegaPhoneCount()
	{
		_megaPhoneCount	= 0;
		// Sums the amounts of every inventory stack whose code matches the megaphone code, so
		// several stacks add together.
		var	inventory	= ItemManager.Instance.GetInventory(CharacterManager.Instance._HeroSeq);
		var	items	= inventory.GetItemList();
		for (int i=0; i<items.Count; ++i)
		{
			if (items[i]._ItemCode == ChatManager._MegaPhoneCode)
			{
				_megaPhoneCount += items[i]._Amount;
			}
		}

		SetAttribute(_megaPhoneCount.ToString());

		InvokeRepeating("UpdateTimeCD", 0.0f, 1.0f);
	}

	public override int
	GetTimeCD()
	{
		if (Time.realtimeSinceStartup - _lastMessageTime >= _timeCD)
			return 0;

		// Rounds up the seconds left, so a partial second still shows as a full one. Example: last
		// send at 100.0 and now 112.3 gives ceil(7.7) = 8.
		return (int)System.Math.Max(0, System.Math.Ceiling(_timeCD - Time.realtimeSinceStartup + _lastMessageTime) );
	}

	public void
	UpdateTimeCD()
	{
		if (_txtAttribute == null || _txtCD == null || _btnAttribute == null)
		{
			return;
		}

		int	cd = GetTimeCD();

		if (cd > 0 )
		{
			_txtCD.gameObject.SetActive(true);
			_imgMegaPhone.gameObject.SetActive(false);
			_txtAttribute.gameObject.SetActive(false);
			_btnAttribute.controlIsEnabled = false;
			_txtCD.Text	= cd.ToString() + 's';
		}
		else
		{
			_txtCD.gameObject.SetActive(false);
			_txtAttribute.gameObject.SetActive(true);
			_imgMegaPhone.gameObject.SetActive(true);
			// The button is enabled again only if at least one megaphone remains.
			_btnAttribute.controlIsEnabled = _megaPhoneCount > 0;
			CancelInvoke("UpdateTimeCD");
		}

	}

	protected override void
	OnClickEnter()
	{
		// Counts bytes in the platform default encoding rather than characters, so a character
		// that takes several bytes counts more than once against maxLength.
		int byteCount = System.Text.Encoding.Default.GetBytes(_txtFieldInput.Text.ToCharArray()).Length;
		if( byteCount <= _txtFieldInput.maxLength || GetTimeCD() > 0 )	// length를 넘지 않는 경우
		{
				SetMegaPhoneCount();
		}
		
		base.OnClickEnter();
	}

	private void
	OnRollSend(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
			SendChatRoll();
		}
	}

	private void
	SendChatRoll()
	{
		if (this == null || _txtFieldInput == null)
		{
			return;
		}

		if (string.IsNullOrEmpty(_txtFieldInput.Text))
		{
			return;
		}

		if (_txtFieldInput.Text == _emptyMessage)
		{
			return;
		}

		if (_megaPhoneCount < 1)
		{
			return;
		}

		ChatManager.Instance.SendChatMegaPhone(_txtFieldInput.Text);
		// Stamped right after sending, so the UpdateTimeCD started by the recount in OnClickEnter
		// at once shows the full 20-second countdown.
		_lastMessageTime	= Time.realtimeSinceStartup;
		OnClickEnter();
	}
}
