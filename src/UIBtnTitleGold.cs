/*
 * Shows the hero's gold on a title button that opens the gold shop when tapped. Create loads the
 * prefab resource and calls Setup, which parents it at unit scale and wires _btnProperty and the
 * nested _btnCharge to OnClickCharge. Refresh falls back to "0" while no hero is loaded. Two
 * switches enable the buttons with opposite meaning: BlockState(true) disables them, while
 * SetEnableCharge(true) enables them.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIBtnTitleGold : UIContainerRoot
{
	public static UIBtnTitleGold Create(Transform target, Vector3 position, GameObject parentUIObj)
	{
		GameObject resource	= ( GameObject )SingletonGameObjectBase<ResourceManager>.Instance.LoadResource( 351033 );	// UIBtnTitleGold

		UIBtnTitleGold control = resource.GetComponent< UIBtnTitleGold >();

		control.Setup( target, position, parentUIObj );

		return control;
	}

	protected UIButton		_btnProperty;
	protected UIButton		_btnCharge;
	
	protected SpriteText	_txtGold;
	protected PackedSprite	_imgGold;
	
	public void Setup(Transform target, Vector3 position, GameObject parentUIObj)
	{
		transform.parent		= target;
		transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
		transform.localPosition	= position;
		
		_btnProperty	= AddInputDelegate< UIButton >( transform, "_btnProperty", OnClickCharge );
		// Found under _btnProperty, so _btnProperty must be bound first.
		_btnCharge		= AddInputDelegate< UIButton >( _btnProperty.transform, "_btnCharge", OnClickCharge );

		_txtGold			= FindChildComponent< SpriteText >( _btnProperty.transform, "_txtGold");
		_imgGold			= FindChildComponent< PackedSprite >( _btnProperty.transform, "_imgGold");
	}

	public override void Refresh()
	{
		// With no hero, the label shows 0 instead of keeping an older value.
		if (SingletonGameObjectBase< CharacterManager >.Instance._Hero != null)
		{
			_txtGold.Text = SingletonGameObjectBase< CharacterManager >.Instance._Hero._Info._Gold._Value.ToString("N0");
		}
		else
		{
			_txtGold.Text = "0";
		}
	}
	
	public void BlockState(bool isBlock)
	{
		if (_btnProperty != null)
			{ _btnProperty.controlIsEnabled = !isBlock; }
		
		if (_btnCharge != null)
			{ _btnCharge.controlIsEnabled = !isBlock; }
	}

	public void PlayAnim()
	{
		if( _imgGold == null || _imgGold.animation == null)
			return;
		
		_imgGold.animation.Play();
	}

	/// <summary>
	/// Unlike BlockState, this sets both buttons without null checks, so it must only be called
	/// after Setup.
	/// </summary>
	public void SetEnableCharge( bool isEnable )
	{
		_btnProperty.controlIsEnabled = isEnable;
		_btnCharge.controlIsEnabled = isEnable;
	}
	
	protected void OnClickCharge( ref POINTER_INFO ptr )
	{
		if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );

		PlayClickAction( ptr.targetObj.transform, null );

		PlayUISound( UIConstants.UISound.button_basic );

		// A tap asks the contents manager to run the gold shop.
		SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents( ContentsExcuteManager.ContentsType.GoldShop );
	}
}
