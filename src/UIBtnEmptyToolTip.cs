/*
 * Shows a localized empty-state message inside a button container. Create takes the component from
 * a loaded resource and calls Setup, which stores the parent transform and sets the text through
 * ReSetup. Calling ReSetup alone changes only the text.
 */
using Holoville.HOTween;
using UnityEngine;

public class UIBtnEmptyToolTip : UIContainerRoot
{
	// members
	
	protected UIButton _btn;
	protected BTButton _btnBg;
	protected SpriteText _txtEmpty;
	protected Transform _parent;
	public static string GetDefaultName()
	{
		return "UIBtnEmptyToolTip";
	}

	public static UIBtnEmptyToolTip Create(Transform parent, int mentCode)
	{
		GameObject loadObj = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource( 351012 ) as GameObject;
		UIBtnEmptyToolTip ret  = loadObj.GetComponent<UIBtnEmptyToolTip>();
		
		ret.Setup( parent, mentCode );

		return ret;
	}

	private void Awake()
	{
		SetChild();
	}

	protected void SetChild()
	{
		_btn = FindChildComponent< UIButton >( transform, "_btn");
		_btnBg = FindChildComponent< BTButton >( _btn.transform, "_btnBg");
		_txtEmpty = FindChildComponent< SpriteText >( _btnBg.transform, "_txtEmpty");
	}

	public void Setup( Transform parent, int mentCode )
	{
		_parent = parent;
		ReSetup(mentCode);
	}
	
	public void ReSetup( int mentCode )
	{
		// Relies on _txtEmpty, which SetChild binds in Awake.
		_txtEmpty.Text = LocalizationUtil.GetMent(mentCode);
	}
}
