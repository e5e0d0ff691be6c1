/*
 * Shows a lock cover over a mission row with a localized level requirement. Awake binds the
 * widgets, and Setup sizes the collider and lock button and fills in the text. Setup is called
 * either by Create right after creation or by a row that already holds the lock.
 */
using UnityEngine;


public class UIBtnDailyMissionLock : UIContainerRoot
{
	//members 
	protected UIButton _btnBg;
	protected BTButton _btnLock;
	protected PackedSprite _imgLock;
	protected SpriteText _txtLock;

	public static string GetDefaultName() 
	{
		return "UIBtnDailyMissionLock";
	}
	
	public static UIBtnDailyMissionLock Create( Transform parent, int needLv, bool isComplete )
	{
		UIBtnDailyMissionLock ret  = UIContainerRoot.CreateChild< UIBtnDailyMissionLock >(parent,  567789, GetDefaultName(), new Vector3( 0,0, -100f) );
		ret.Setup( needLv, isComplete );
		return ret;
	}

	protected void Awake()
	{
		SetChild();
	}

	protected void SetChild()
	{
		_btnBg = FindChildComponent< UIButton >( transform, "_btnBg" );
		_btnLock = FindChildComponent< BTButton >( _btnBg.transform, "_btnLock"		);
		_imgLock = FindChildComponent< PackedSprite >( _btnLock.transform, "_imgLock"	);
		_txtLock = FindChildComponent< SpriteText >( _imgLock.transform, "_txtLock"	);
	}
	
	public void Setup( int needLv, bool isComplete )
	{
		Vector2 btnSize = Vector2.zero;
		// A complete row gets the larger 408 by 493 area and a disabled lock button, and any other
		// row gets 404 by 284 with the button enabled.
		if ( isComplete )
		{
			btnSize = new Vector2( 408f, 493f);
		}
		else
		{
			btnSize = new Vector2( 404f, 284f);
		}
				
		_btnBg.GetComponent<BoxCollider>().size = btnSize;		
		_btnLock.SetSize( btnSize.x, btnSize.y );
		_btnLock.controlIsEnabled = !isComplete;
		// UVs are refreshed after SetSize so the lock sprite matches its new size.
		_btnLock.UpdateUVs();

		string ment = LocalizationUtil.GetMent( 920227208 );
		Constants.StringReplace replace = new Constants.StringReplace( ment, needLv.ToString() );
		_txtLock.Text = replace._NewText;
	}
}
