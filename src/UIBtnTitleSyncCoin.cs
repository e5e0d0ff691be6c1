/*
 * Shows the hero's sync coin count on a tappable title button. Create builds it through
 * CreateChild, and Awake binds the button, icon and label, so the fields are set as soon as the
 * component wakes. A tap plays only the click feedback and sound.
 */
using UnityEngine;

public class UIBtnTitleSyncCoin : UIContainerRoot
{
	
	UIButton _btnProperty;

	PackedSprite _imgSyncCoin;
	
	SpriteText _txtSyncCoin;

	public static string GetDefaultName()
	{
		return "UIBtnTitleSyncCoin";
	}

	public static UIBtnTitleSyncCoin Create(Transform target, Vector3 position)
	{

		UIBtnTitleSyncCoin control = CreateChild<UIBtnTitleSyncCoin>( target, 4686, GetDefaultName(), position );

		return control;
	}

	/// <summary>
	/// Hides the base Awake with new and does not call it, so only SetChild runs here.
	/// </summary>
	protected new void Awake()
	{
		SetChild();
	}

	protected void SetChild()
	{
		_btnProperty	= AddInputDelegate< UIButton >( transform, "_btnProperty", OnClickCharge );

		_imgSyncCoin	= FindChildComponent< PackedSprite >( _btnProperty.transform, "_imgSyncCoin");
		_txtSyncCoin	= FindChildComponent< SpriteText >( _btnProperty.transform, "_txtSyncCoin");
	}

	public override void Refresh()
	{
		// Reads _Hero without a null check, so a hero must exist before Refresh.
		_txtSyncCoin.Text		= SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._SyncCoin._Value.ToString("N0");
	}

	public void BlockState(bool isBlock)
	{
		if (_btnProperty != null)
			{ _btnProperty.controlIsEnabled = !isBlock; }
	}

	public void PlayAnim()
	{
		if( _imgSyncCoin == null || _imgSyncCoin.animation == null)
			return;

		_imgSyncCoin.animation.Play();
	}
	
	protected void OnClickCharge( ref POINTER_INFO ptr )
	{
		if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );

		PlayClickAction( ptr.targetObj.transform, null );

		PlayUISound( UIConstants.UISound.button_basic );
	}
}
