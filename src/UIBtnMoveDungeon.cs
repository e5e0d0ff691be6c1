/*
 * Builds one row of a move list. Create loads a resource, takes its UIBtnMoveDungeon component and
 * runs Setup. Setup stacks the row by index under a target, records the move code and lock flag,
 * and fills the texts, icon and colours from the data table. Move codes outside
 * 830110001–830110059 are looked up for an area_code. Codes with no area_code entry are shown as a
 * plain message and unlocked, and five of them are mapped to a fixed area code. A tap selects the
 * row through the owning UIMoveDungeon by its index.
 */
using UnityEngine;

public class UIBtnMoveDungeon : UIContainerRoot 
{
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	//	 Variables
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////

	protected UIButton _btnDungeon;

	protected SimpleSprite _imgArea;
	protected PackedSprite _imgSelect;
	protected PackedSprite _imgDisable;

	protected SpriteText _txtArea;
	protected SpriteText _txtName;

	/// <summary>
	/// Starts as the move code passed to Setup. It is replaced with a fixed value only for the five
	/// codes in the switch below.
	/// </summary>
	public int _areaCode;

	public bool _isSelected;
	public bool _isLocked;

	protected int _index;
	protected UIMoveDungeon _parent;

	/// <summary>
	/// Rows stack downward: row 0 sits at y = 95, row 1 at y = 30, and row 2 at y = -35.
	/// </summary>
	protected float _startPosY = 95f;
	protected float _deltaPosY = 65f;

	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	//	 Default Function
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////

 	public UIBtnMoveDungeon()
	{
	}    

	public static string GetDefaultName()
    {
        return "UIBtnMoveDungeon";
    }
    
    //  혹시 다른곳에서 만들게될수있으니깐 static으로 만들어둠.
	public static UIBtnMoveDungeon Create(int index, int moveCode, bool isLocked, UIMoveDungeon parent, Transform target)
    {
		//  static 변수이므로 직접 LoadResource를 사용해서 관리해줌.
		GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351023)as GameObject;
		
		UIBtnMoveDungeon script = prefab.GetComponent<UIBtnMoveDungeon>();
		script.Setup(index, moveCode, isLocked, parent, target);
        return script;
    }
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	//	 Set
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////

	private void Awake()
    {
        SetChild();
    }
	
	protected void SetChild()
	{
		// The button is wired to OnClickDungeon. The images and texts are looked up under the
		// button, not under this transform.
		_btnDungeon = AddInputDelegate<UIButton>(transform, "_btnDungeon", OnClickDungeon);
		_imgArea = FindChildComponent<SimpleSprite>(_btnDungeon.transform, "_imgArea");
		_imgSelect = FindChildComponent<PackedSprite>(_btnDungeon.transform, "_imgSelect");
		_imgDisable = FindChildComponent<PackedSprite>(_btnDungeon.transform, "_imgDisable");
		_txtArea = FindChildComponent<SpriteText>(_btnDungeon.transform, "_txtArea");
		_txtName = FindChildComponent<SpriteText>(_btnDungeon.transform, "_txtName");
	}

	public void Setup(int index, int moveCode, bool isLocked, UIMoveDungeon parent, Transform target)
	{
		_index = index;
		_parent = parent;

		transform.parent = target;
		transform.localScale = Vector3.one;
		transform.localPosition = new Vector3(0f, _startPosY - _deltaPosY * index, -10f);

		_areaCode = moveCode;
		_isLocked = isLocked;

		// The disable overlay follows the caller's lock flag here, but the branch for codes
		// without an area_code clears it again.
		_imgDisable.gameObject.SetActive(isLocked);

		SetSelectImage(false);

		// isSet records whether the area icon was filled. Move codes from 830110001 to 830110059
		// inclusive skip every branch below, so they keep the texts found in the resource and the
		// icon is hidden.
		bool isSet  = false;

		//  전 지역이동인 경우는 체크 하지 않음.
		if ( (moveCode < 830110001 || moveCode > 830110059) == true )
		{
			//  지역 코드 인 경우는 이름도 따로 셋팅 해줌. 던전인경우로 봐도됨.
			if( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(moveCode, "area_code") )
			{
				// The area_code must be positive for anything to be set; zero or less leaves the
				// texts unchanged and hides the icon.
				int area_code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(moveCode, "area_code");
				if( area_code > 0)
				{
					_txtArea.Text = LocalizationUtil.FindDescription( moveCode);
					_txtName.Text = LocalizationUtil.FindName( moveCode);

					isSet = true;
					_imgArea.gameObject.SetActive( true);

					// The icon key comes from the area_code row, not from the move code. A key of
					// zero or less clears the sprite instead of loading one at 279 by 56.
					int directMoveResourceKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(area_code, "direct_move_icon_key");
					if(directMoveResourceKey > 0)
						ChangeSimpleSprite( _imgArea, directMoveResourceKey, 279, 56);
					else
						ClearSimpleSprite( _imgArea);

					// Locked rows tint both texts red, at (255, 74, 74).
					if( _isLocked == true)
					{
						//	FF4A4A
						_txtArea.SetColor( new Color( 1f, 74f / 255f, 74f / 255f) );
						_txtName.SetColor( new Color( 1f, 74f / 255f, 74f / 255f) );
					}
					else
					{
						//	던전이면서 잠겨있지 않는 상태.
						string sCode = area_code.ToString();
						// For unlocked rows the area text colour depends on the digit at index 3
						// of area_code. For example, 830110021 has a 1 there and gets yellow (255,
						// 236, 74); any other digit gives orange (255, 129, 74). The name text
						// stays white.
						if( sCode.Substring(3, 1) == "1" )
							_txtArea.SetColor( new Color( 1f, 236f / 255f, 74f / 255f) );
						else
							_txtArea.SetColor( new Color( 1f, 129f / 255f, 74f / 255f) );

						_txtName.SetColor( new Color( 1f, 1f, 1f) );
					}
				}
			}
			else
			{
				//  전지역, 필드보스 와 같은 이동의 경우네는 지역 코드 대신 moveMent, dataName을 출력해줌
				_txtArea.Text = LocalizationUtil.GetMent( moveCode);
				
				
				//  전지역 이동의 경우를 제외하고 explain만 나타냄.
				_txtName.gameObject.SetActive(false);

				//  무조건 이동가능한 상태로 바꿔줌.
				_isLocked = false;
				// Codes without an area_code entry are always unlocked, whatever the caller
				// passed.
				_imgDisable.gameObject.SetActive(_isLocked);
				

				//  지역 코드 넘겨주는 걸 여기서 처리해줌.
				switch( moveCode )
				{
				//	황금의협곡 기가스보스1
				case 920206005:
					// Only these five codes change _areaCode; every other code keeps the move code
					// itself.
					_areaCode = 830110021;
					break;
				//	메두사보스
				case 920206006:
					_areaCode = 830110059;
					break;
				//	봉인된성역 지옥대마왕보스.
				case 920206007:
					_areaCode = 830110046;
					break;
				//	황금의협곡 기가스보스2
				case 920206008:
					_areaCode = 830110022;
					break;
				//	도랏사막에 기계몬스터 계곡지대 필드보스
				case 920206009:
					_areaCode = 830110037;
					break;
				}
			}
		}
	
		//	던전 영역이 아니면 이미지 자체를 안보이게 한다.
		if(isSet == false)
			_imgArea.gameObject.SetActive( false);
	}

	public void SetSelectImage(bool isSelected)
	{
		//	던전을 선택 하는 로직.
		_isSelected = isSelected;
		// Only sets the flag and the highlight; the parent decides which row is selected.
		_imgSelect.gameObject.SetActive(isSelected);
	}

	protected void OnClickDungeon(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			//  사운드를 넣어줌.
			PlayUISound( UIConstants.UISound.select_basic);

			// Other controls are detargeted before the parent updates the selection by this row's
			// index.
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			_parent.SetSelectImage(_index);
		}
	}
}
