/*
 * Guild member's name plate, which extends the base plate with a guild name, an emblem and a
 * shadow copy of the nickname. Create rejects a null parent or a failed creation, runs Setup, then
 * registers the plate by nickname with the village controller when it is MyVillageController.
 * Setup stores the guild data and runs base.Setup. It then fills the extra labels, loads the
 * emblem and joins the name-plate sort group.
 */
using UnityEngine;

public class UISquareGuildPlayerName : UISquarePlayerNameBase
{
	protected SimpleSprite _imgEmblem = null;
	protected SpriteText _txtGuildName = null;
	protected SpriteText _txtNick_shadow = null;

	private string _guildName = string.Empty;
	private int _emblemCode = 0;

	public UISquareGuildPlayerName() : base() 
	{
	
	}

	public static new string GetDefaultName()
	{
		string defaultName = "UISquareGuildPlayerName";
		return defaultName;
	}

	public static UISquareGuildPlayerName Create( string nick, int[] level, Color color, Transform parent, string guildName, int emblemCode )
	{
		if( parent == null )
			return null;

		// The nickname is part of the container name, so there is one guild plate per nickname.
		UISquareGuildPlayerName container = UIContainerBase.Create<UISquareGuildPlayerName>( GetDefaultName() + nick, (uint)UI.eSquarePlayerGuildName, false, null );
		
		if( container == null )
			return null;

		container.Setup( nick, level, color, parent, guildName, emblemCode );

		VillageManager.MyVillageController myController = SingletonGameObjectBase<VillageManager>.Instance._VillageController as VillageManager.MyVillageController;

		if( myController != null )
		{
			myController.AddNick( nick, container );
		}

		return container;
	}

	protected override void SetChild()
	{
		base.SetChild();
		// These children hang under _imgBg, which base.SetChild must find first.
		this._imgEmblem = UIContainerRoot.FindChildComponent<SimpleSprite>( this._imgBg.transform, "_imgEmblem" );
		this._txtGuildName = UIContainerRoot.FindChildComponent<SpriteText>( this._imgBg.transform, "_txtGuildName" );
		this._txtNick_shadow = UIContainerRoot.FindChildComponent<SpriteText>( this._imgBg.transform, "_txtNick_shadow" );
	}



	public void Setup( string nick, int[] level, Color color, Transform parent, string guildName, int emblemCode )
	{
		_guildName = guildName;
		_emblemCode = emblemCode;

		// base.Setup writes _txtNick, and the shadow copy below depends on that order.
		base.Setup( nick, level, color, parent );

		// The first bracket is a colour tag and the second is literal; for example, "Knights"
		// shows as [Knights] in that colour.
		_txtGuildName.Text = "[#FFF568][" + _guildName + "]";
		
		_txtNick_shadow.Text = _txtNick.Text;

		// The emblem is loaded at 50×50 only when the data table has this code; otherwise the
		// sprite is left as it was.
		if( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode( _emblemCode ) )
		{
			int icon = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _emblemCode, "icon_img_key" );
			ChangeSimpleSprite( _imgEmblem, icon, 50, 50, false );
		}

		AddSortUIOrController();
	}
}
