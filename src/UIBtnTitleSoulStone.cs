/*
 * Shows how many of one item the current hero holds, with an icon animation and no tap handling.
 * Create builds it through CreateChild and then calls Setup, which only looks up the button, label
 * and icon without changing the transform.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIBtnTitleSoulStone : UIContainerRoot
{
	public static UIBtnTitleSoulStone Create(Transform target, Vector3 position )
	{
		UIBtnTitleSoulStone control = CreateChild<UIBtnTitleSoulStone>( target, 4466, "UIBtnTitleSoulStone", position );

		control.Setup();

		return control;
	}
	
	protected UIButton		_btnProperty;
	
	protected SpriteText	_txtSoulStone;
	protected PackedSprite	_imgSoulStone;
	
	public void Setup()
	{
		_btnProperty		= FindChildComponent< UIButton >( transform, "_btnProperty");
		
		_txtSoulStone		= FindChildComponent< SpriteText >( _btnProperty.transform, "_txtSoulStone");
		_imgSoulStone		= FindChildComponent< PackedSprite >( _btnProperty.transform, "_imgSoulStone");
	}
	
	public override void Refresh()
	{
		// Finds the item by the hero's sequence and a fixed item id; when no such item exists, the
		// label shows 0 instead of an amount.
		ItemBase item = SingletonBase< ItemManager >.Instance.FindItem( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, 120810001 );

		if (item != null)
		{
			_txtSoulStone.Text = item._Amount.ToString("N0");
		}
		else
		{
			_txtSoulStone.Text = "0";
		}
	}

	public void PlayAnim()
	{
		if( _imgSoulStone == null || _imgSoulStone.animation == null)
			return;
		
		_imgSoulStone.animation.Play();
	}
}
