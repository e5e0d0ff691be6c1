/*
 * Drives one raid season card in a scroll list, backed by a pooled UIRaidListSlot prefab.
 * InsertItem stores the season code and craft flag, enables the child and refreshes clipping.
 * Initialize fills in the name, the season label and the art only for a positive season code. A
 * tap opens UIEquipCraft for the season, but only when crafting is enabled. DetachChildObject
 * returns the prefab to PrefabPoolManager under its type name, the key GetChildResource reads.
 */
using UnityEngine;

public class UIRaidListSlotBase : UILItemChildContainerBase
{
	protected UIRaidListSlot _uiRoot = null;
	
	protected UIButton 		 _btn 			= null;
	protected UIButton 		 _btnCraft 		= null;
	protected SpriteText 	 _txtCraft 		= null;
	protected PackedSprite 	 _imgLock 		= null;
	protected SimpleSprite 	 _imgRaid 		= null;
	protected SpriteText 	 _txtName 		= null;
	protected SpriteText 	 _txtSeason 	= null;
	
	// Innfomation
	public 	int 			_SeasonCode;
	public  bool			_EnableCraft;
	
	public UIRaidListSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
	{}

	protected override void DetachChildObject()
	{
		if(_uiRoot == null)
			_uiRoot = _child.GetComponent<UIRaidListSlot>();
		
		if(_uiRoot != null)
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIRaidListSlot).ToString(), _uiRoot);
			_uiRoot.TryUnloadPathKey();			
		}
	}
	
	protected override int GetChildObjectPathKey()
	{
		return UIRaidListSlot.GetPrefabPathKey();
	}
	
	protected override GameObject GetChildResource()
	{
		UIRaidListSlot newRes = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIRaidListSlot).ToString()) as UIRaidListSlot;
		if(newRes == null)
			return null;
		
		return newRes.gameObject;
	}
	
	protected override void SetChildObject()
	{
		if(_child == null)
			return;
		
		_uiRoot = _child.GetComponent<UIRaidListSlot>();
		
		_btn 			= UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btn");
		// The card button and the inner craft button share one handler, so a tap anywhere on the
		// card acts the same way.
		_btn.SetInputDelegate(OnClickCraft);
		
		_btnCraft 		= UIContainerRoot.FindChildComponent<UIButton>(_btn.transform, "_btnCraft");
		_btnCraft.SetInputDelegate(OnClickCraft);
		_txtCraft 		= UIContainerRoot.FindChildComponent<SpriteText>(_btnCraft.transform, "_txtCraft");
		_imgLock 		= UIContainerRoot.FindChildComponent<PackedSprite>(_btn.transform, "_imgLock");
		_imgRaid 		= UIContainerRoot.FindChildComponent<SimpleSprite>(_btn.transform, "_imgRaid");
		_txtName 		= UIContainerRoot.FindChildComponent<SpriteText>(_btn.transform, "_txtName");
		_txtSeason 		= UIContainerRoot.FindChildComponent<SpriteText>(_btn.transform, "_txtSeason");
	}
	
	protected override void Initialize()
	{
		// A season code of 0 or less leaves the card unfilled.
		if(_SeasonCode > 0)
		{
			SetBtnState();	
		}
	}
	
	public void InsertItem(int seasonCode, bool enableCraft)
	{
		_SeasonCode = seasonCode;
		_EnableCraft = enableCraft;
		_isInit = true;
		
		EnableChildObject();
		
		_uiLitemRoot.RefreshClipedRect();
	}
	
	private void SetBtnState()
	{
		if(_child == null)
			return;
		
		if(_SeasonCode > 0)
		{
			_txtName.Text 	= LocalizationUtil.FindName(_SeasonCode);		
			_txtCraft.Text	= LocalizationUtil.GetMent(920278601);
			
			string seasonFormat		= LocalizationUtil.GetMent(920278602);
			Constants.StringReplace 
									seasonNumber	= new Constants.StringReplace(seasonFormat, new string[1]{(_SeasonCode % 100).ToString()});
			_txtSeason.Text					= seasonNumber._NewText;
			
			// Enabled cards show the table icon (cleared if the key is 0 or less), hide the lock
			// and enable crafting. Locked cards show the lock, disable the craft button and always
			// clear the art.
			if(_EnableCraft)
			{
				int iconKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_SeasonCode, "icon_img_key");
				
				if(iconKey > 0)
					_uiRoot.ChangeSimpleSprite(_imgRaid, iconKey, 294, 369, false);
				else
					_uiRoot.ClearSimpleSprite(_imgRaid);
				
				_imgLock.gameObject.SetActive(false);
				_btnCraft.controlIsEnabled = true;
			}
			else
			{
				_imgLock.gameObject.SetActive(true);
				_btnCraft.controlIsEnabled = false;
				_uiRoot.ClearSimpleSprite(_imgRaid);
			}
		}
	}
	
	private void ResetBtnState()
	{
		if(_child == null)
			return;
		
		_txtName.Text 	= string.Empty;
		_uiRoot.ClearSimpleSprite(_imgRaid);		
	}
	
	protected void OnClickCraft(ref POINTER_INFO ptr)
	{
		// _EnableCraft is checked again here because the outer _btn is never disabled.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && _EnableCraft)
		{
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			UIEquipCraft.Create(_SeasonCode);
		}
	}
}
