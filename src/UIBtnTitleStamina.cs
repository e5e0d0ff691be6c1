/*
 * Shows the hero's stamina as a count, a progress bar and a countdown to the next charge, and
 * opens the stamina charge window on a tap. Create loads the prefab resource, and Setup binds
 * _btnProperty, then the bar, then _btnCharge and the labels and timer background nested under the
 * bar. Refresh caps stamina, draws the count and bar, and sets _isCharging while stamina is below
 * its fill target. Update then runs the countdown each frame until stamina reaches the target, and
 * calls Refresh once at that point.
 */
using System;

using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIBtnTitleStamina : UIContainerRoot
{
	public static UIBtnTitleStamina Create(Transform target, Vector3 position, GameObject parentUIObj )
	{
		GameObject resource	= ( GameObject )SingletonGameObjectBase<ResourceManager>.Instance.LoadResource( 351037 );	// UIBtnTitleStamina

		UIBtnTitleStamina control = resource.GetComponent< UIBtnTitleStamina >();

		control.Setup( target, position, parentUIObj );

		return control;
	}

	protected UIButton		_btnProperty;

	protected UIProgressBar	_barStamina;

	protected UIButton		_btnCharge;

	protected SpriteText	_txtStamina;
	protected PackedSprite	_imgStamina;
	protected PackedSprite	_imgTimeBg;

	protected SpriteText	_txtTime;

	private string			_strMinutes;

	/// <summary>
	/// Set by Refresh and cleared only by Update once stamina is full; while it is true, Update
	/// rewrites the timer text every frame.
	/// </summary>
	public bool _isCharging = false;
	/// <summary>
	/// Holds the last minutes value shown; starting at -1 forces the minute part to be built on the
	/// first Update.
	/// </summary>
	private int	_minutes = -1;
	
	public void Setup(Transform target, Vector3 position, GameObject parentUIObj)
	{
		transform.parent		= target;
		transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
		transform.localPosition	= position;
		
		_btnProperty		= AddInputDelegate< UIButton >( transform, "_btnProperty", OnClickCharge );

		_barStamina			= FindChildComponent< UIProgressBar >( _btnProperty.transform, "_barStamina");

		// Lookups follow the tree: _btnCharge, the labels and _imgTimeBg sit under _barStamina,
		// and _txtTime sits under _imgTimeBg, so each parent must be found first.
		_btnCharge			= AddInputDelegate< UIButton >( _barStamina.transform, "_btnCharge", OnClickCharge );

		_txtStamina			= FindChildComponent< SpriteText >( _barStamina.transform, "_txtStamina");
		_imgStamina			= FindChildComponent< PackedSprite >( _barStamina.transform, "_imgStamina" );
		_imgTimeBg			= FindChildComponent< PackedSprite >( _barStamina.transform, "_imgTimeBg");
		_txtTime			= FindChildComponent< SpriteText >( _imgTimeBg.transform, "_txtTime");
	}
	
	public override void Refresh()
	{
		if (SingletonGameObjectBase< CharacterManager >.Instance._Hero != null)
		{
			SingletonGameObjectBase< CharacterManager >.Instance._Hero._Info.RefreshMaxStamina();

			StaminaInfo tStamina = SingletonGameObjectBase< CharacterManager >.Instance._Hero._Info._Stamina;

			int currentTickCount = tStamina._TicketCount;
			
			float maxTickCount = SingletonBase< GameDefines >.Instance.maxPlayerStamina;

			// Stamina above the configured max is clamped, and the stored info is reset to the max
			// with the user's charge time.
			if (currentTickCount > (int) maxTickCount)
			{
				currentTickCount = (int) maxTickCount;
				
				tStamina.SetInfo( (int) maxTickCount, SingletonBase< GameInfo >.Instance._userInfo._StaminaChargeTime, 0 );
			}

			int targetTicketCount = tStamina._FillTicketCount;
			
			System.Text.StringBuilder tBuilder = new System.Text.StringBuilder();
			
			tBuilder.Append( currentTickCount.ToString("N0") );
			tBuilder.Append( " / " );
			tBuilder.Append( targetTicketCount.ToString("N0") );
			
			_txtStamina.Text = tBuilder.ToString();
			
			tBuilder.Length = 0;
			
			// For example, 37 of 50 shows "37 / 50" and sets the bar to 0.74.
			_barStamina.Value = System.Convert.ToSingle( currentTickCount ) / System.Convert.ToSingle( targetTicketCount );

			// Below the target, the timer background shows and Update starts counting; at or above
			// it, the timer hides, but _isCharging is left for Update to clear.
			if (currentTickCount < targetTicketCount) {
				_imgTimeBg.gameObject.SetActive (true);

				_isCharging = true;
			}
			else
			{
				_imgTimeBg.gameObject.SetActive (false);
			}
		}
	}
	
	public void BlockState( bool isBlock )
	{
		if (_btnProperty != null)
			{ _btnProperty.controlIsEnabled = !isBlock; }
		
		if (_btnCharge != null)
			{ _btnCharge.controlIsEnabled = !isBlock; }
	}

	public void PlayAnim()
	{
		if( _imgStamina == null || _imgStamina.animation == null)
			return;

		_imgStamina.animation.Play();
	}

	protected void OnClickCharge( ref POINTER_INFO ptr )
	{
		if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );

		PlayClickAction( ptr.targetObj.transform, null );

		PlayUISound( UIConstants.UISound.button_basic );

		UIStaminaCharge.Create();
	}



	public void Update()
	{
		if (_isCharging == true)
		{
			StaminaInfo tStamina = SingletonGameObjectBase< CharacterManager >.Instance._Hero._Info._Stamina;

			if (tStamina != null)
			{
				if (tStamina._TicketCount >= tStamina._FillTicketCount)
				{
					_isCharging = false;
					Refresh();
				}
				else
				{
					int minutes = (int) ( ( tStamina._RemainTime ) / 60 );

					if ( minutes != _minutes )
					{
						_minutes = minutes;
						
						_strMinutes = _minutes.ToString();
						
						// Pads one-digit minutes with a leading zero and appends the separator, so
						// 2 becomes "02 : ".
						_strMinutes = _strMinutes.Length < 2 ? ( 0 + _strMinutes + " : " ) : ( _strMinutes + " : " );
					}

					// Seconds come from the whole part of _RemainTime; with 125 left, minutes is 2
					// and seconds is 5, so the timer reads "02 : 05".
					string seconds = ( ( int ) ( tStamina._RemainTime ) % 60).ToString();

					_txtTime.Text	= seconds.Length < 2 ? ( _strMinutes + 0 + seconds ) : ( _strMinutes + seconds );
				}
			}
		}
	}
}
