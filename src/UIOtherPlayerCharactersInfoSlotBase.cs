/*
 * Drives one pooled row showing another player's character: class icon, score, name, and level
 * with class title. InsertSlot stores the OtherCharacterInfo, marks the slot as used and enables
 * the child. SetChildObject binds the widgets, and Reset reapplies the cached selection and
 * representative flags, so flags set before or between attachments are kept. Initialize fills the
 * texts only when the info carries a name.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Text;
using System;

public class UIOtherPlayerCharactersInfoSlotBase : UILItemChildContainerBase
{
	protected UIOtherPlayerCharactersInfoSlot _uiRoot = null;

	protected UIButton _btnSlotBg = null;						// 슬롯 배경 버튼
	protected PackedSprite _imgSelectLine = null;				// 선택 강조선
	protected PackedSprite _imgClass = null;					// 직업 이미지
	protected SpriteText _txtHS = null;							// HS
	protected SpriteText _txtName = null;						// 유저 닉네임
	protected SpriteText _txtLevelClass = null;					// 레벨, 직업
	protected PackedSprite _imgRepresent = null;				// 대표 이미지			

	private OtherCharacterInfo _info;

	/// <summary>
	/// These flags are cached so that Reset can restore the highlight and the representative mark
	/// when a pooled child is attached again.
	/// </summary>
	private bool _isSelectLineActive = false;
	private bool _isRepresent = false;	

	public UIOtherPlayerCharactersInfoSlotBase( string name, UILItemRoot itemRoot, Vector3 position ) : base( name, itemRoot, position )
	{
	}

	protected override void DetachChildObject() {
		if( _uiRoot == null ) 
		{
			_uiRoot = _child.GetComponent<UIOtherPlayerCharactersInfoSlot>();
		}

		if( _uiRoot != null ) 
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab( typeof( UIOtherPlayerCharactersInfoSlot ).ToString(), _uiRoot );
			_uiRoot.TryUnloadPathKey();
		}
	}
	
	protected override int GetChildObjectPathKey()
	{
		return UIOtherPlayerCharactersInfoSlot.GetPrefabPathKey();
	}
	
	protected override GameObject GetChildResource()
	{
		UIOtherPlayerCharactersInfoSlot resource = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource( typeof( UIOtherPlayerCharactersInfoSlot ).ToString() ) as UIOtherPlayerCharactersInfoSlot;
		
		if( resource == null ) {
			return null;
		}
		
		return resource.gameObject;
	}

	protected override void SetChildObject() 
	{
		if( _child != null ) 
		{
			_uiRoot = _child.GetComponent<UIOtherPlayerCharactersInfoSlot>();

			_btnSlotBg = UIContainerRoot.FindChildComponent<UIButton>( _child.transform, "_btnSlotBg" );
			_imgSelectLine = UIContainerRoot.FindChildComponent<PackedSprite>( _btnSlotBg.transform, "_imgSelectLine" );
			_imgClass = UIContainerRoot.FindChildComponent<PackedSprite>( _btnSlotBg.transform, "_imgClass" );
			_txtHS = UIContainerRoot.FindChildComponent<SpriteText>( _btnSlotBg.transform, "_txtHS" );
			_txtName = UIContainerRoot.FindChildComponent<SpriteText>( _btnSlotBg.transform, "_txtName" );
			_txtLevelClass = UIContainerRoot.FindChildComponent<SpriteText>( _btnSlotBg.transform, "_txtLevelClass" );		
			_imgRepresent = UIContainerRoot.FindChildComponent<PackedSprite>( _btnSlotBg.transform, "_imgRepresent" );

			Reset();
		}
	}

	protected virtual void Reset()
	{
		if( _child != null )
		{
			// Removing before adding keeps a single handler when the same button is bound more
			// than once.
			_btnSlotBg.RemoveInputDelegate( OnClickSlotBg );
			_btnSlotBg.AddInputDelegate( OnClickSlotBg );

			_imgSelectLine.gameObject.SetActive( _isSelectLineActive );
			_imgRepresent.gameObject.SetActive( _isRepresent );
		}
	}

	protected override void Initialize() {
		// An empty or null name counts as no info, and the widgets are left unchanged.
		if( !string.IsNullOrEmpty( _info._Name ) ) {
			SetInfo();
		}
	}

	public virtual void InsertSlot( OtherCharacterInfo info )
	{
		_isInit = true;
		_info = info;

		EnableChildObject();
		_uiLitemRoot.RefreshClipedRect();
	}

	private void SetInfo()
	{
		// 직업 이미지
		_imgClass.PlayAnim( _info._ClassCode.ToString() );

		// HS
		_txtHS.Text = _info._Gs.ToString();

		// 캐릭터 닉네임
		_txtName.Text = _info._Name.ToString();

		// 레벨, 직업
		string classTitle = LocalizationUtil.FindName( _info._ClassCode );

		StringBuilder SB = new StringBuilder();
		SB.Append("[#FFF799]");
		SB.Append(LocalizationUtil.GetMent(920250011));
		SB.Append(_info._Levels[0]);
		// The second level appears only once the first reaches the limit read from localization.
		// For example, with limit 70, levels {72, 1500} give "[#FFF799]" + label +
		// "72[#DE62F4](1,500)[#FFF799] " + class title, while level 65 shows no parentheses.
		int limitLevel = Convert.ToInt32(LocalizationUtil.GetValue(800204011));
		if(_info._Levels[0] >= limitLevel){
			SB.Append("[#DE62F4](");
			SB.Append(_info._Levels[1].ToString("N0"));
			SB.Append(")[#FFF799]");
		}
		SB.Append(" ");
		SB.Append(classTitle);

		_txtLevelClass.Text = SB.ToString();
		SB.Length = 0;
	}

	public void SetActiveSelectLine( bool isSelectLine )
	{
		// The flag is stored even before the widgets are bound, and Reset applies it later.
		_isSelectLineActive = isSelectLine;
		if( _imgSelectLine != null )
		{
			_imgSelectLine.gameObject.SetActive( isSelectLine );
		}
	}

	public void SetRepresent( bool isRepresent )
	{
		_isRepresent = isRepresent;
		if( _imgRepresent != null )
		{
			// The mark shows only when the data table's slot_count exceeds 1; otherwise it stays
			// hidden whatever the flag says.
			bool isActive = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( 220810001, "slot_count" ) > 1;
			_imgRepresent.gameObject.SetActive( isActive == true ? _isRepresent : false );
		}
	}

	protected void OnClickSlotBg( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
		}
	}
}
