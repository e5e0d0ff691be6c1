/*
 * Shows the hero's powder count on a title element with an icon animation. Create loads the prefab
 * resource, and Setup parents it under target at unit scale and looks up the button, label and
 * icon. The button is found with FindChildComponent and given no input delegate, so this control
 * has no tap handling of its own.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIBtnTitlePowder : UIContainerRoot
{
	public static UIBtnTitlePowder Create(Transform target, Vector3 position, GameObject parentUIObj )
	{
		GameObject resource	= ( GameObject )SingletonGameObjectBase<ResourceManager>.Instance.LoadResource( 351036 );	// UIBtnTitlePowder

		UIBtnTitlePowder control = resource.GetComponent< UIBtnTitlePowder >();

		control.Setup( target, position, parentUIObj );

		return control;
	}

	protected UIButton		_btnProperty;

	protected SpriteText	_txtPowder;
	protected PackedSprite	_imgPowder;
	
	public void Setup(Transform target, Vector3 position, GameObject parentUIObj)
	{
		transform.parent		= target;
		transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
		transform.localPosition	= position;

		_btnProperty			= FindChildComponent< UIButton >( transform, "_btnProperty");

		_txtPowder				= FindChildComponent< SpriteText >( _btnProperty.transform, "_txtPowder");
		_imgPowder			= FindChildComponent< PackedSprite >( _btnProperty.transform, "_imgPowder");
	}

	public override void Refresh()
	{
		// Without a hero, the label shows 0.
		if (SingletonGameObjectBase< CharacterManager >.Instance._Hero != null)
		{
			_txtPowder.Text	= SingletonGameObjectBase< CharacterManager >.Instance._Hero._Info._Powder._Value.ToString("N0");
		}
		else
		{
			_txtPowder.Text	= "0";
		}
	}

	public void PlayAnim()
	{
		if( _imgPowder == null || _imgPowder.animation == null)
			return;
		
		_imgPowder.animation.Play();
	}
}
