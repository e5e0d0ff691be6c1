using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Shows the hero's premium powder count, using the same layout and flow as the powder title
/// element. Create loads the prefab resource, and Setup parents it at unit scale and looks up
/// children under _btnProperty; the button gets no input delegate, so taps do nothing here.
/// </summary>
public class UIBtnTitlePremiumPowder : UIContainerRoot
{
	public static UIBtnTitlePremiumPowder Create(Transform target, Vector3 position, GameObject parentUIObj )
	{
		GameObject resource	= ( GameObject )SingletonGameObjectBase<ResourceManager>.Instance.LoadResource( 351209 );	// UIBtnTitlePremiumPowder

		UIBtnTitlePremiumPowder control = resource.GetComponent< UIBtnTitlePremiumPowder >();

		control.Setup( target, position, parentUIObj );

		return control;
	}

	protected UIButton		_btnProperty;

	/// <summary>
	/// Keeps the powder field names but is bound to the _txtPremiumPowder and _imgPremiumPowder
	/// children found in Setup.
	/// </summary>
	protected SpriteText	_txtPowder;
	protected PackedSprite	_imgPowder;
	
	public void Setup(Transform target, Vector3 position, GameObject parentUIObj)
	{
		transform.parent		= target;
		transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
		transform.localPosition	= position;

		_btnProperty			= FindChildComponent< UIButton >( transform, "_btnProperty");

		_txtPowder				= FindChildComponent< SpriteText >( _btnProperty.transform, "_txtPremiumPowder");
		_imgPowder			= FindChildComponent< PackedSprite >( _btnProperty.transform, "_imgPremiumPowder");
	}

	public override void Refresh()
	{
		// Falls back to 0 when no hero is loaded.
		if (SingletonGameObjectBase< CharacterManager >.Instance._Hero != null)
		{
			_txtPowder.Text		= SingletonGameObjectBase< CharacterManager >.Instance._Hero._Info._PremiumPowder._Value.ToString("N0");
		}
		else
		{
			_txtPowder.Text		= "0";
		}
	}
	
	public void PlayAnim()
	{
		if( _imgPowder == null || _imgPowder.animation == null)
			return;
		
		_imgPowder.animation.Play();
	}
}
