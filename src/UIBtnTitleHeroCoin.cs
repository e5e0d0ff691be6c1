/*
 * Shows the hero's hero coin count on a title button. Create loads the prefab resource, and Setup
 * parents it under target at unit scale, binds _btnProperty to OnClickCharge and finds the label
 * and icon beneath it. A tap only plays click feedback; no shop or popup is opened here.
 * BlockState and PlayAnim follow the same pattern as the other title buttons.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIBtnTitleHeroCoin : UIContainerRoot
{
	public static UIBtnTitleHeroCoin Create(Transform target, Vector3 position, GameObject parentUIObj )
	{
		GameObject resource	= ( GameObject )SingletonGameObjectBase<ResourceManager>.Instance.LoadResource( 351035 );	// UIBtnTitleHeroCoin

		UIBtnTitleHeroCoin control = resource.GetComponent< UIBtnTitleHeroCoin >();

		control.Setup( target, position, parentUIObj );

		return control;
	}

	protected UIButton		_btnProperty;

	protected SpriteText	_txtHeroCoin;
	protected PackedSprite	_imgHeroCoin;
	
	public void Setup(Transform target, Vector3 position, GameObject parentUIObj)
	{
		transform.parent		= target;
		transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
		transform.localPosition	= position;
		
		_btnProperty	= AddInputDelegate< UIButton >( transform, "_btnProperty", OnClickCharge );
		_txtHeroCoin			= FindChildComponent< SpriteText >( _btnProperty.transform, "_txtHeroCoin");
		_imgHeroCoin			= FindChildComponent< PackedSprite >( _btnProperty.transform, "_imgHeroCoin");
	}

	public override void Refresh()
	{
		// Dereferences _Hero directly, so a hero must be loaded before Refresh.
		_txtHeroCoin.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._HeroCoin._Value.ToString("N0");
	}
	
	public void BlockState(bool isBlock)
	{
		if (_btnProperty != null)
			{ _btnProperty.controlIsEnabled = !isBlock; }
	}

	public void PlayAnim()
	{
		if( _imgHeroCoin == null || _imgHeroCoin.animation == null)
			return;
		
		_imgHeroCoin.animation.Play();
	}
	
	protected void OnClickCharge( ref POINTER_INFO ptr )
	{
		// Only taps pass; every other pointer event returns before any feedback plays.
		if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );

		PlayClickAction( ptr.targetObj.transform, null );

		PlayUISound( UIConstants.UISound.button_basic );
	}
}
