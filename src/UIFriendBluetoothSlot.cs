/*
 * Draws one row for another player: name with level, VIP level, a score value, class thumbnail and
 * a single friendship status widget. SetData stores the FriendInfo and enables the child object.
 * SetChildObject resolves the widgets by name and binds the three buttons, and Initialize fills
 * labels and values only when data is present. The visible status widget follows FriendManager's
 * friendship state for the player's character. The add, accept and inform buttons send requests
 * through FriendManager, OtherPlayerManager and the protocol layer, using the stored FriendInfo.
 */
using UnityEngine;
using System.Text;

public class UIFriendBluetoothSlot : UILItemChildContainerBaseEx
{
	private BTButton _btnBg;

	private PackedSprite _imgGs;
	private SpriteText _txtGs;

	private PackedSprite _imgVip;
	private SpriteText _txtVip;

	private PackedSprite _imgThumbnailBg;
	private SimpleSprite _imgThumbnail;

	private BTButton _btnNameBg;
	private SpriteText _txtName;

	private UIButton _btnInform;
	private SpriteText _txtInform;
	private UIButton _btnAccept;
	private SpriteText _txtAccept;
	private UIButton _btnAdd;
	private SpriteText _txtAdd;

	private PackedSprite _imgSignalRespose;
	private SpriteText _txtSignalRespose;
	private PackedSprite _imgAlready;
	private SpriteText _txtAlready;

	private FriendInfo _data;
	private UIScrollListEx _scr;

	protected override GameObject GetChildResource ()
	{
		return null;
	}

	protected override int GetChildObjectPathKey ()
	{
		return 351386;
	}  

	protected override void SetChildObject ()
	{
		if (_child == null) {
			return;
		}

		// Every later lookup searches under a widget found earlier, so the prefab has to hold this
		// exact hierarchy.
		_btnBg = UIContainerRoot.FindChildComponent<BTButton> (_child.transform, "_imgbg");

		_btnAdd = UIContainerRoot.FindChildComponent<UIButton> (_btnBg.transform, "_btnadd");
		_txtAdd = UIContainerRoot.FindChildComponent<SpriteText> (_btnAdd.transform, "_txtAdd");
		_btnAccept = UIContainerRoot.FindChildComponent<UIButton> (_btnBg.transform, "_btnAccept");
		_txtAccept = UIContainerRoot.FindChildComponent<SpriteText> (_btnAccept.transform, "_txtAccept");

		_imgSignalRespose = UIContainerRoot.FindChildComponent<PackedSprite> (_btnBg.transform, "_imgSignalRespose");
		_txtSignalRespose = UIContainerRoot.FindChildComponent<SpriteText> (_imgSignalRespose.transform, "_txtSignalRespose");
		_imgAlready = UIContainerRoot.FindChildComponent<PackedSprite> (_btnBg.transform, "_imgAlready");
		_txtAlready = UIContainerRoot.FindChildComponent<SpriteText> (_imgAlready.transform, "_txtAlready");

		_btnInform = UIContainerRoot.FindChildComponent<UIButton> (_btnBg.transform, "_btnInform");
		_txtInform = UIContainerRoot.FindChildComponent<SpriteText> (_btnInform.transform, "_txtInform");	

		// Handlers are bound during child setup and read _data only when clicked, so they act on
		// whichever FriendInfo was stored last.
		_btnAdd.SetInputDelegate (OnClickAdd);
		_btnAccept.SetInputDelegate (OnClickAccept);
		_btnInform.SetInputDelegate (OnClickInform);

		_btnNameBg = UIContainerRoot.FindChildComponent<BTButton> (_btnBg.transform, "_btnNameBg");
		_txtName = UIContainerRoot.FindChildComponent<SpriteText> (_btnNameBg.transform, "_txtName");

		_imgThumbnailBg = UIContainerRoot.FindChildComponent<PackedSprite> (_btnBg.transform, "_imgThumbnailBg");
		_imgThumbnail = UIContainerRoot.FindChildComponent<SimpleSprite> (_imgThumbnailBg.transform, "_imgThumbnail");

		_imgGs = UIContainerRoot.FindChildComponent<PackedSprite> (_btnBg.transform, "_imgGs");
		_txtGs = UIContainerRoot.FindChildComponent<SpriteText> (_imgGs.transform, "_txtGs");

		_imgVip = UIContainerRoot.FindChildComponent<PackedSprite> (_btnBg.transform, "_imgVip");
		_txtVip = UIContainerRoot.FindChildComponent<SpriteText> (_imgVip.transform, "_txtVip");

	}

	protected override void Initialize ()
	{
		// With no data, nothing is filled here.
		if (_data != null) {
			SetBtnState ();
		}
	}

	public void SetBtnState ()
	{
		if (_child == null) {
			return;
		}

		// Static labels come from localization keys; SetFriendSlot then fills the per-player
		// values.
		_txtInform.Text = LocalizationUtil.GetMent(920215709);
		_txtAccept.Text = LocalizationUtil.GetMent(920215711);
		_txtAdd.Text = LocalizationUtil.GetMent(920215710);
		_txtSignalRespose.Text = LocalizationUtil.GetMent(920215712);
		_txtAlready.Text = LocalizationUtil.GetMent(920215713);

		SetFriendSlot();
	}

	public void SetFriendSlot ()
	{
		if (_data != null) {
			// The name text is the localized prefix, the level, an optional second value in
			// parentheses, two spaces and the name. For example, with a table limit of 80 and
			// _Levels {85, 1234} it becomes prefix + "85(1,234)  " + name; N0 adds group
			// separators to the second value.
			System.Text.StringBuilder _charLevel = new System.Text.StringBuilder ();
			_charLevel.Append (LocalizationUtil.GetMent (920250011));
			_charLevel.Append (_data._Levels [0]);
			// Convert.ToInt32 rounds the float table value to the nearest integer before the
			// comparison.
			int _limitVal = System.Convert.ToInt32 ((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (800204011, "value"));
			if (_data._Levels [0] >= _limitVal) {
				
				_charLevel.Append ("(");
				_charLevel.Append (_data._Levels [1].ToString ("N0"));
				_charLevel.Append (")");
			}
			_charLevel.Append ("  ");
			_charLevel.Append (_data._Name);
			
			_txtName.Text = _charLevel.ToString ();
			_charLevel.Length = 0;

			_txtVip.Text = GameUtil.VipCode2Level (_data._Vip).ToString ();
			_txtGs.Text = _data._HS.ToString ();
			
			// A thumbnail is loaded only when the class code is positive and its row has a
			// thumbnail_key; otherwise the sprite is cleared.
			if (_data._ClassCode > 0 && SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData (_data._ClassCode, "thumbnail_key")) {
				// Thumbnail
				int cardCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (_data._ClassCode, "thumbnail_key");
				if (cardCode > 0) {
					// Loads the sprite at 70 by 70 and refreshes clipping in the callback, only
					// when the load succeeded.
					_uiLitemRoot.ChangeSimpleSprite (_imgThumbnail, cardCode, 70, 70, false, (bool isSuccess) => {
						if (isSuccess) {
							_uiLitemRoot.RefreshClipedRect();
						}
					}, false);
				}
			} else {
				_uiLitemRoot.ClearSimpleSprite (_imgThumbnail);
			}
			SetBtn(); 
		} else {
			// A null FriendInfo empties the row instead.
			ResetBtnState ();
		}
	}

	public void SetBtn ()
	{
		if (_data == null) {
			return;
		}
		// All four status widgets are hidden first, so exactly one is shown after the switch.
		_btnAccept.gameObject.SetActive (false);
		_btnAdd.gameObject.SetActive (false);
		_imgSignalRespose.gameObject.SetActive (false);
		_imgAlready.gameObject.SetActive (false);

		FriendshipState friendState = SingletonGameObjectBase<FriendManager>.Instance.GetFriendshipState (_data._CharSeq);

		switch (friendState) {
		case FriendshipState.WaitFriendship:
			_btnAccept.gameObject.SetActive (true);
			break;
		case FriendshipState.RequestedFriendship:
			_imgSignalRespose.gameObject.SetActive (true);
			break;
		case FriendshipState.MyFriend:
			_imgAlready.gameObject.SetActive (true);
			break;
		// None and any other state fall back to the add button.
		case FriendshipState.None:
		default:
			_btnAdd.gameObject.SetActive (true);
			break;
		}
	}

	/// <summary>
	/// Clears the per-player texts, status widgets and thumbnail; the inform button and localized
	/// labels are left as they are.
	/// </summary>
	public void ResetBtnState ()
	{
		if (_child == null) {
			return;
		}
		
		_txtName.Text = string.Empty;
		_txtVip.Text = string.Empty;
		_txtGs.Text = string.Empty;
		_btnAccept.gameObject.SetActive (false);
		_btnAdd.gameObject.SetActive (false);
		_imgSignalRespose.gameObject.SetActive (false);
		_imgAlready.gameObject.SetActive (false);
		_uiLitemRoot.ClearSimpleSprite (_imgThumbnail);
	}
	/// <summary>
	/// The data and the init flag are set before EnableChildObject is called.
	/// </summary>
	public void SetData (FriendInfo curFriend)
	{
		_data = curFriend;
		_isInit = true;
		
		EnableChildObject ();
		
		_uiLitemRoot.RefreshClipedRect ();
	}
	
	protected void OnClickAdd (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE) {
			// Drops every other pointer target except this pointer, then sends the request for the
			// stored character.
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			SingletonGameObjectBase<FriendManager>.Instance.RequestFriendship (_data._CharSeq, 1);
		}
	}
	
	protected void OnClickAccept (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE) {
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			SingletonGameObjectBase<FriendManager>.Instance.ConfirmFriendship (_data._CharSeq, 1);
		}
	}
	
	protected void  OnClickInform(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE) {
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			// The search info is stored first, so it is already set when the list request goes
			// out.
			SingletonBase<OtherPlayerManager>.Instance.SetSearchNickInfo (new OtherPlayerManager.SearchNickInfo (_data._UserSeq, _data._CharSeq, _data._ClassCode, _data._Name));
			ProtocolManager.Instance.modeProtocol.RequestOtherPlayerList (_data._CharSeq, null);
		}
	}


}
