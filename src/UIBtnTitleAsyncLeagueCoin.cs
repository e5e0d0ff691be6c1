/*
 * Shows the hero's async league coin count on a tappable title button. Create builds the control
 * through CreateChild, then Awake binds the button, icon and label, and Refresh formats the count
 * with digit grouping. BlockState toggles the button, PlayAnim runs the icon animation, and a tap
 * only plays the click feedback and sound.
 */
using UnityEngine;

public class UIBtnTitleAsyncLeagueCoin : UIContainerRoot
{
	
	UIButton _btnProperty;

	PackedSprite _imgAsyncLeagueCoin;
	
	SpriteText _txtAsyncLeagueCoin;

	public static string GetDefaultName()
	{
		return "UIBtnTitleAsyncLeagueCoin";
	}

	public static UIBtnTitleAsyncLeagueCoin Create(Transform target, Vector3 position)
	{

		UIBtnTitleAsyncLeagueCoin control = CreateChild<UIBtnTitleAsyncLeagueCoin>( target, 4685, GetDefaultName(), position );

		return control;
	}

	protected new void Awake()
	{
		SetChild();
	}

	protected void SetChild()
	{
		// The icon and label are looked up under this button's transform, so the button has to be
		// bound first.
		_btnProperty	= AddInputDelegate< UIButton >( transform, "_btnProperty", OnClickCharge );

		_imgAsyncLeagueCoin	= FindChildComponent< PackedSprite >( _btnProperty.transform, "_imgAsyncLeagueCoin");
		_txtAsyncLeagueCoin	= FindChildComponent< SpriteText >( _btnProperty.transform, "_txtAsyncLeagueCoin");
	}

	public override void Refresh()
	{
		// Reads _Hero with no null check, so Refresh should only be called once a hero exists.
		_txtAsyncLeagueCoin.Text		= SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._AsyncLeagueCoin._Value.ToString("N0");
	}

	public void BlockState(bool isBlock)
	{
		if (_btnProperty != null)
			{ _btnProperty.controlIsEnabled = !isBlock; }
	}

	public void PlayAnim()
	{
		if( _imgAsyncLeagueCoin == null || _imgAsyncLeagueCoin.animation == null)
			return;

		_imgAsyncLeagueCoin.animation.Play();
	}

	/// <summary>
	/// Drops every pointer event except a tap; on a tap it detargets all other controls except this
	/// pointer, then plays the click action and the basic button sound.
	/// </summary>
	protected void OnClickCharge( ref POINTER_INFO ptr )
	{
		if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );

		PlayClickAction( ptr.targetObj.transform, null );

		PlayUISound( UIConstants.UISound.button_basic );
	}
}
