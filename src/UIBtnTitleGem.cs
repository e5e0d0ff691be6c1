/*
 * Shows the user's gem total on a title button whose tap opens the gem shop. Create fetches the
 * prefab resource, takes its UIBtnTitleGem component and calls Setup, which parents it under
 * target at unit scale and binds both buttons to the same OnClickCharge. Refresh reads the gem
 * value from GameInfo's user info rather than from the hero. An optional callback set through
 * AttachCallback runs after the shop request on each tap.
 */
using System;

using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIBtnTitleGem : UIContainerRoot
{
	public static UIBtnTitleGem Create(Transform target, Vector3 position, GameObject parentUIObj )
	{
		GameObject resource	= ( GameObject )SingletonGameObjectBase<ResourceManager>.Instance.LoadResource( 351032 );	// UIBtnTitleGem

		UIBtnTitleGem control = resource.GetComponent< UIBtnTitleGem >();

		control.Setup( target, position, parentUIObj );

		return control;
	}

	protected UIButton		_btnProperty;
	protected UIButton		_btnCharge;
	
	protected SpriteText	_txtGem;
	protected PackedSprite	_imgGem;
	
	/// <summary>
	/// Holds a single callback; each AttachCallback call replaces it, and passing null clears it.
	/// </summary>
	private System.Action _chargeCallback;
	
	public void Setup(Transform target, Vector3 position, GameObject parentUIObj)
	{
		transform.parent		= target;
		transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
		transform.localPosition	= position;
		
		_btnProperty	= AddInputDelegate< UIButton >( transform, "_btnProperty", OnClickCharge );
		
		// _btnCharge sits under _btnProperty and shares OnClickCharge, so a tap on either button
		// does the same thing.
		_btnCharge		= AddInputDelegate< UIButton >( _btnProperty.transform, "_btnCharge", OnClickCharge );
		
		_txtGem			= FindChildComponent< SpriteText >( _btnProperty.transform, "_txtGem");
		_imgGem			= FindChildComponent< PackedSprite >( _btnProperty.transform, "_imgGem");
	}
	
	public override void Refresh()
	{		
		_txtGem.Text	= SingletonBase<GameInfo>.Instance._userInfo._Gem._Value.ToString("N0");
	}
	
	public void BlockState(bool isBlock)
	{
		if (_btnProperty != null)
			{ _btnProperty.controlIsEnabled = !isBlock; }
		
		if (_btnCharge != null)
			{ _btnCharge.controlIsEnabled = !isBlock; }
	}
	
	public void AttachCallback(System.Action callback)
	{
		_chargeCallback = callback;
	}

	public void PlayAnim()
	{
		if( _imgGem == null || _imgGem.animation == null)
			return;
		
		_imgGem.animation.Play();
	}
	
	protected void OnClickCharge( ref POINTER_INFO ptr )
	{
		if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );

		PlayClickAction( ptr.targetObj.transform, null );

		PlayUISound( UIConstants.UISound.button_basic );

		// Asks the contents manager to open the gem shop before the attached callback, if any,
		// runs.
		SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents( ContentsExcuteManager.ContentsType.GemShop );

		if (_chargeCallback != null)
			{ _chargeCallback(); }
	}
}
