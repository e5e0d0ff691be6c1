/*
 * Plain name plate over a village player. Create rejects a null parent, runs Setup and registers
 * the plate by nickname with MyVillageController when that controller is active. Setup fills the
 * base labels, mirrors the nickname into a shadow label, opens the plate and joins the shared
 * name-plate sort group, whose controller positions it.
 */
using UnityEngine;

public class UISquarePlayerName : UISquarePlayerNameBase
{
	protected SpriteText _txtNick_shadow = null;

	public UISquarePlayerName() : base() 
	{
	
	}

	public static new string GetDefaultName()
	{
		string defaultName = "UISquarePlayerName";
		return defaultName;
	}

	public static UISquarePlayerName Create( string nick, int[] level, Color color, Transform parent )
	{
		if( parent == null )
			return null;

		// One container per nickname, because the nickname is part of the name.
		UISquarePlayerName container = UIContainerBase.Create<UISquarePlayerName>( GetDefaultName() + nick, (uint)UI.eSquarePlayerName, false, null );
		container.Setup( nick, level, color, parent );

		VillageManager.MyVillageController myController = SingletonGameObjectBase<VillageManager>.Instance._VillageController as VillageManager.MyVillageController;
		
		if( myController != null )
		{
			myController.AddNick( nick, container );
		}

		return container;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}


	protected override void SetChild()
	{
		base.SetChild();

		_txtNick_shadow	= UIContainerRoot.FindChildComponent<SpriteText>( this._imgBg.transform, "_txtNick_shadow" );
	}


	public void Setup( string nick, int[] level, Color color, Transform parent )
	{
		base.Setup( nick, level, color, parent );

		// The shadow copies the whole nickname string, including the colour prefix base.Setup
		// added.
		_txtNick_shadow.Text = _txtNick.Text;

		Open();

		// Runs after Open, so the plate is open before the sort group starts positioning it.
		AddSortUIOrController();
	}

	public void RefreshLevel( int[] level )
	{
	}
}
