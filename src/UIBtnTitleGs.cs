/*
 * Shows the hero's score from GameUtil.PlayerHS in a label over a background sprite, with no
 * button or input handling. Create loads the prefab resource, and Setup parents it at unit scale
 * and finds the label inside _imgGsBg.
 */
using UnityEngine;

public class UIBtnTitleGs : UIContainerRoot
{
	protected PackedSprite	_imgGsBg;
	
	protected SpriteText		_txtGs;
	
	public static UIBtnTitleGs Create(Transform target, Vector3 position, GameObject parentUIObj)
	{
		GameObject resource	= ( GameObject )SingletonGameObjectBase<ResourceManager>.Instance.LoadResource( 351034 );	// UIBtnTitleGs
		
		UIBtnTitleGs control = resource.GetComponent< UIBtnTitleGs >();
		
		control.Setup( target, position, parentUIObj );
		
		return control;
	}
	
	public void Setup(Transform target, Vector3 position, GameObject parentUIObj)
	{
		transform.parent		= target;
		transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
		transform.localPosition	= position;
		
		_imgGsBg	= FindChildComponent< PackedSprite >( transform, "_imgGsBg");
		_txtGs		= FindChildComponent< SpriteText >( _imgGsBg.transform, "_txtGs");
	}
	
	public override void Refresh()
	{
		if (SingletonGameObjectBase< CharacterManager >.Instance._Hero != null)
		{
			int gs = (int) 0;

			gs = GameUtil.PlayerHS(SingletonGameObjectBase< CharacterManager >.Instance._Hero._ActorRoot);

			_txtGs.Text = gs.ToString("N0");
		}
		else
		{
			_txtGs.Text = "0";
		}

		// Shrinks long numbers: with comma grouping, 12,345,678 is ten characters and 1,234,567 is
		// nine, so both get size 20, while 123,456 is seven and keeps 24.
		if(_txtGs.Text.Length > 8)
			_txtGs.SetCharacterSize (20);
		else
			_txtGs.SetCharacterSize (24);
	}
}
