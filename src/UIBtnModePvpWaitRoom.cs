/*
 * Builds a small state label for the PVP waiting room. Create loads a resource, takes its
 * UIBtnModePvpWaitRoom component and calls Setup. Setup attaches the label under a target and sets
 * its position. It then mirrors the background and text layout depending on whether the entry
 * belongs to the player. Setup uses the two children that Awake looked up by name.
 */
using UnityEngine;

public class UIBtnModePvpWaitRoom : UIContainerRoot 
{
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	//	 Variables
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////

	protected PackedSprite _imgBg;
	protected SpriteText _txtState;

	
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	//	Default Functions
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////	

	public UIBtnModePvpWaitRoom()
	{
	}

	public static string GetDefaultName()
	{
		return "UIBtnModePvpWaitRoom";
	}

	//	혹시 다른곳에서 만들게될수있으니깐 static으로 만들어둠. 
	public static UIBtnModePvpWaitRoom Create( Transform target, Vector3 position, string state, bool isPlayer)
	{
		//  static 변수이므로 직접 LoadResource를 사용해서 관리해줌.
		GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(349998)as GameObject;
		
		UIBtnModePvpWaitRoom script = prefab.GetComponent<UIBtnModePvpWaitRoom>();
		script.Setup(target, position, state, isPlayer);
		return script;
	}
	
	protected void Awake()
	{
		SetChild();
	}
	
	/// <summary>
	/// Setup dereferences both children, so the resource must contain children named _imgBg and
	/// _txtState.
	/// </summary>
	protected void SetChild()
	{
		//  배경 
		_imgBg = FindChildComponent<PackedSprite>(transform, "_imgBg");		
		//	count
		_txtState = FindChildComponent<SpriteText>(transform, "_txtState");
	}

	public void Setup(Transform target, Vector3 position, string state, bool isPlayer)
	{
		transform.parent = target;
		transform.localScale = Vector3.one;
		transform.localPosition = position;


		// The player side keeps the background unflipped and anchors the text left at x = -100.
		// The other side flips the background with a -1 x scale and anchors the text right at x =
		// 100, so the two labels face each other. Both keep the text at z = -20.
		if( isPlayer)
		{
			_imgBg.transform.localScale = new Vector3( 1f, 1f, 1f);
			_txtState.transform.localPosition = new Vector3( -100f, 0f, -20f);
			_txtState.SetAnchor( SpriteText.Anchor_Pos.Middle_Left );
		}
		else
		{
			_imgBg.transform.localScale = new Vector3( -1f, 1f, 1f);
			_txtState.transform.localPosition = new Vector3( 100f, 0f, -20f);
			_txtState.SetAnchor( SpriteText.Anchor_Pos.Middle_Right );
		}

		//  TEXT
		_txtState.Text = state;
	}
}
