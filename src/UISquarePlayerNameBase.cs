/*
 * Shared base for name plates floating over village characters. Setup stores the nickname, level,
 * colour and parent transform. LateUpdate hides the plate while a back-step UI is shown or the
 * village is in quick-move mode. Plates never place themselves: AddSortUIOrController puts them in
 * UIControlManager's name-plate sort group, and a z offset passed to SortPosition is added to the
 * projected head position. PlayerNameUICompare orders that group, with the hero's plate last and
 * the rest by distance from the camera, nearest first. SelfDestroy leaves the group and then
 * destroys the container.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;


using UnityEngine;



public class UISquarePlayerNameBase : UIContainerBase, IUISort
{
	/// <summary>
	/// Preset colours for Setup's color argument; FriendColor and MyColor are given as 8-bit
	/// channel values divided by 255.
	/// </summary>
	public static readonly Color DefaultColor = Color.white;
	public static readonly Color FriendColor = new Color( 234f/255f, 189f/255f, 101f/255f );
	public static readonly Color MyColor = new Color( 0, 1f, 183f/255f );

	public enum UISquarePlayerNameType
		: int
	{
		Normal = 0,
		Guild = 1
	}


	protected Transform _container = null;
	protected Transform _imgBg = null;
	protected SpriteText _txtNick = null;
	protected SpriteText _txtLevel = null;

	/// <summary>
	/// Transform the plate follows; while it is null, SetPosition does nothing and
	/// GetParentPosition returns the origin.
	/// </summary>
	protected Transform _parent = null;
	protected string _nick = string.Empty;
	/// <summary>
	/// In RefreshLevel, index 0 holds the level and index 1 the count shown in parentheses.
	/// </summary>
	protected int[] _level = null;
	protected Color _color = Color.white;


	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	public Vector3 GetParentPosition()
	{
		if( _parent != null )
			return _parent.position;

		return Vector3.zero;
	}

	public string GetNickname()
	{
		return _nick;
	}

	protected override void SetChild()
	{
		base.SetChild();

		this._container = UIContainerRoot.FindChildComponent< Transform >( this.transform, "_container" );
		// The lookups are chained, each under the one before: _container under the root, _imgBg
		// under _container, _txtNick under _imgBg.
		this._imgBg = UIContainerRoot.FindChildComponent< Transform >( this._container.transform, "_imgBg" );
		this._txtNick = UIContainerRoot.FindChildComponent< SpriteText >( this._imgBg.transform, "_txtNick" );
	}

	protected void Setup( string nick, int[] level, Color color, Transform parent )
	{
		_nick = nick;
		_level = level;
		_color = color;

		_parent = parent;

		// The colour is joined to the nickname by string concatenation; subclasses copy this full
		// string into their shadow labels.
		_txtNick.Text = _color + _nick;
	}

	void LateUpdate()
	{
		UpdateVisible();
	}

	protected virtual void RefreshLevel( int[] level )
	{
		_txtNick.Text = _color + _nick;

		StringBuilder strBuilder = new StringBuilder();
		strBuilder.Append( "[#FFF568]" );
		strBuilder.Append( LocalizationUtil.GetMent( 920250011 ) );
		// For example, level {30, 12345} with a threshold of 20 gives the label plus 30, followed
		// by (12,345) in a second colour; N0 grouping follows the current culture.
		strBuilder.Append( level[0] );

		{
			// The threshold is read from the data table as a float; Convert.ToInt32 rounds it to
			// the nearest integer, with halves going to even.
			int massLevel = Convert.ToInt32( (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( 800204011, "value" ) );

			// 무리의 수가 해당 Lv 이상일때 표시
			if( level[0] >= massLevel )
			{
				strBuilder.Append( "[#F252FC](" );
				strBuilder.Append( level[1].ToString( "N0" ) );
				strBuilder.Append( ")" );
			}
		}
		_txtLevel.Text = strBuilder.ToString();
		strBuilder.Length = 0;
	}

	protected virtual void UpdateVisible()
	{
		bool isActive = ( SingletonGameObjectBase<UIControlManager>.Instance.IsShowBackStepUI() ||
						 SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.QuickMove );

		// Toggles only on a change: the container is hidden when isActive is true and shown again
		// when it turns false.
		if( isActive == this._container.gameObject.activeInHierarchy )
			this._container.gameObject.SetActive( !isActive );
	}

	protected virtual void SetPosition( float posZ )
	{
		// Without a main camera or parent, the plate keeps its last position.
		if( SingletonBase<CameraManager>.Instance._mainCamera._camera == null )
			return;

		if( _parent == null )
			return;

		ObjectBase obj = _parent.GetComponent< ObjectBase >();

		// A parent with no ObjectBase logs an error and leaves the plate where it is.
		if( obj == null )
		{
			Debug.LogError( "parentObj==null" );
			return;
		}
		
		Vector3 heightOffset = new Vector3( 0f, obj._Height, 0f );
		Vector3 position = UIControlManager.PositionToUICoordinate( _parent.position + heightOffset, _UIConainerInfo._UILayer );
		// The head point is the parent's position raised by the object's _Height; the
		// sort-assigned z is added after projection to UI coordinates.
		position.z += posZ;
		transform.position = position;
	}

	public void SelfDestroy()
	{
		// Leaving the sort group first means the sort controller stops holding a plate that is
		// about to be destroyed.
		SingletonGameObjectBase<UIControlManager>.Instance.RemoveSortUI( UISortType.UISquarePlayerName, this );
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( _name );
	}

	/// <summary>
	/// 이 클래스를 사용하는 곳은 이 메소드를 호출하여면 된다.
	/// </summary>
	public void AddSortUIOrController()
	{
		// The first plate creates the group's controller with a base z of −10 and
		// PlayerNameUICompare; later plates only join it.
		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUISortContainer( UISortType.UISquarePlayerName ) )
		{
			SingletonGameObjectBase<UIControlManager>.Instance.AddSortUI( UISortType.UISquarePlayerName, this );
		}
		else
		{
			float posZ = -10f;
			SingletonGameObjectBase<UIControlManager>.Instance.AddSortController( UISortType.UISquarePlayerName, this, posZ, new PlayerNameUICompare() );
			SingletonGameObjectBase<UIControlManager>.Instance.AddSortUI( UISortType.UISquarePlayerName, this );
		}
	}

	public void SortPosition( float posZ )
	{
		// Receives the z offset assigned by sorting and applies it through SetPosition.
		SetPosition( posZ );
	}
}


public class PlayerNameUICompare : IComparer<IUISort>
{
	/// <summary>
	/// Null items sort first, and the hero's plate, matched by name, sorts last. Without a camera
	/// it reports the first item as greater. Otherwise the nearer plate comes first: with distances
	/// 5 and 12 it returns −1.
	/// </summary>
	public int Compare( IUISort front, IUISort back )
	{
		UISquarePlayerNameBase item1 = front as UISquarePlayerNameBase;
		UISquarePlayerNameBase item2 = back as UISquarePlayerNameBase;

		if( item1 == null )
		{
			if( item2 == null )
				return 0;

			return -1;
		}

		if( item2 == null )
		{
			return 1;
		}

		if( SingletonGameObjectBase<CharacterManager>.Instance._Hero != null )
		{
			if( item1.GetNickname().Equals( SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name ) )
				return 1;
			else if( item2.GetNickname().Equals( SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name ) )
				return -1;
		}

		if( SingletonBase<CameraManager>.Instance._mainCamera == null ||
			SingletonBase<CameraManager>.Instance._mainCamera.camera == null ) 
		{
			return 1;
		}


		Vector3 camPosition = SingletonBase<CameraManager>.Instance._mainCamera.camera.transform.position;
		Vector3 itemPos1 = item1.GetParentPosition();
		Vector3 itemPos2 = item2.GetParentPosition();
		
		float itemDistance1 = Vector3.Distance( camPosition, itemPos1 );
		float itemDistance2 = Vector3.Distance( camPosition, itemPos2 );

		if( itemDistance2 < itemDistance1 )
			return 1;

		if( itemDistance1 < itemDistance2 )
			return -1;

		return 0;
	}
}
