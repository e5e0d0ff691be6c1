/*
 * Shows the hero's current instant stage ticket count on a title button whose tap spends a ticket.
 * Create loads the prefab resource and calls Setup, which parents it at unit scale, wires
 * _btnProperty and the nested _btnCharge to OnClickCharge, finds the label and icon, and ends with
 * a first Refresh. Refresh writes _Current as plain text without digit grouping. BlockState and
 * PlayAnim mirror the other title buttons.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIBtnTitleStageInstant : UIContainerRoot
{
	public static UIBtnTitleStageInstant Create(Transform target, Vector3 position, GameObject parentUIObj)
	{
		GameObject resource	= ( GameObject )SingletonGameObjectBase<ResourceManager>.Instance.LoadResource( 351261 );	// UIBtnTitleStageInstant
		
		UIBtnTitleStageInstant control = resource.GetComponent< UIBtnTitleStageInstant >();
		
		control.Setup( target, position, parentUIObj );
		
		return control;
	}
	
	protected UIButton		_btnProperty;
	protected UIButton		_btnCharge;
	
	protected SpriteText	_txtInstant;
	protected PackedSprite	_imgInstant;

	private string			_strMinutes;

	private bool _isCharging = false;
	private int	_minutes = -1;
	
	public void Setup(Transform target, Vector3 position, GameObject parentUIObj)
	{
		transform.parent		= target;
		transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
		transform.localPosition	= position;
		
		_btnProperty		= AddInputDelegate< UIButton >( transform, "_btnProperty", OnClickCharge );
		_btnCharge			= AddInputDelegate< UIButton >( _btnProperty.transform, "_btnCharge", OnClickCharge );
		
		_txtInstant			= FindChildComponent< SpriteText >( _btnProperty.transform, "_txtInstant");
		_imgInstant			= FindChildComponent< PackedSprite >( _btnProperty.transform, "_imgInstant" );

		// Fills the label during Setup, so the control shows a count without waiting for an
		// outside Refresh call.
		Refresh();
	}
	
	public override void Refresh()
	{
		if (SingletonGameObjectBase< CharacterManager >.Instance._Hero != null)
		{
			InstantStageTicket tImcant = SingletonGameObjectBase< CharacterManager >.Instance._Hero._Info._InstantStageTicket;
			
			// With no hero or no ticket object, the label keeps whatever text it had; it is not
			// reset to 0.
			if ( tImcant != null)
			{
				_txtInstant.Text	= ( tImcant._Current.ToString() );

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
		if( _imgInstant == null || _imgInstant.animation == null)
			return;
		
		_imgInstant.animation.Play();
	}



	protected void OnClickCharge( ref POINTER_INFO ptr )
	{
		if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );

		PlayClickAction( ptr.targetObj.transform, null );

		PlayUISound( UIConstants.UISound.button_basic );

		// Reads _Hero without a null check, then spends a ticket through UseStageInstanctTick if
		// the ticket object exists.
		InstantStageTicket tImcant = SingletonGameObjectBase< CharacterManager >.Instance._Hero._Info._InstantStageTicket;
		
		if (tImcant != null)
		{
			tImcant.UseStageInstanctTick();
		}
	}

	public void Update()
	{
	}
}
