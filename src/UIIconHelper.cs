/*
 * Holds one reward slot that shows one of three child widgets for a code: an item icon, a pet icon
 * or a rune icon. Each SetData overload hides the other widgets, creates the chosen one on first
 * use and reuses it later. It then records the shown kind in _IconType, which GetIcon and
 * GetIconDefaultName read. SetRewardData turns a reward code into either a per-class item code or
 * a currency image key and forwards it to SetData.
 */
using UnityEngine;
using OBTARIX;
using Constants;

public class UIIconHelper : UIContainerRoot
{
    private eIconType	_IconType;
	public UIItem       _uiItem = null;
	public UIPetIcon    _uiPet = null;
	public UIItemRune   _uiRune = null;

	/// <summary>
	/// Data-table column names per hero class, indexed by class code minus 300000001. For example,
	/// class code 300000002 selects index 1, "get_code_archer".
	/// </summary>
	private static string[] _rewardItemId = new string[] { "get_code_knight", "get_code_archer", "get_code_wizard", "get_code_hammerlin", "get_code_assassin"};

	public static string GetDefaultName()
	{
		return "UIIconHelper";
	}

	/// <summary>
	///
	/// 보상(아이템)을 담는 슬롯 생성(게임 인벤토리, 상점 인벤토리, 기타 획득한 아이템 등)
	///
	/// 칸마다 Create UIIconHelper를 호출해 주어야 한다.
	///
	/// </summary>
	public static UIIconHelper Create(Transform parent, Vector2 pos = default(Vector2), float scale = 1f)
	{
		// Builds a bare object carrying this component at z -10 under the parent with uniform
		// scale. The icon widgets are only created later by SetData.
		GameObject obj = new GameObject();
		if(obj == null)
			return null;
		
		obj.name = GetDefaultName();
		
		UIIconHelper icon = obj.AddComponent<UIIconHelper>();
		
		icon.transform.parent = parent;
		icon.transform.localPosition = new Vector3(pos.x, pos.y, -10f);
		icon.transform.localScale = new Vector3(scale, scale, scale);
		
		return icon;
	}

	public void SetData(ItemBase item)
	{
		// Rune UI가 활성화 되어있다면 비활성화 시킨다.
		if( _uiRune != null )
			_uiRune.gameObject.SetActive(false);
	
		if( _uiPet != null )
			_uiPet.gameObject.SetActive(false);
	
		_IconType = eIconType.eItem;
	
		// The item widget is created once and cleared on reuse, so earlier item data does not
		// carry over.
		if( _uiItem == null )
			_uiItem = UIItem.Create(this.transform, Vector2.zero);
		else
			_uiItem.Clear();
        
        _uiItem.gameObject.SetActive(true);
        
        _uiItem.SetData(item);
	}

	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="tableCode">Table code</param>
    public void SetData(int tableCode, int Count = 0)
    {
        eIconType iconType = CheckIconType(tableCode);
        Vector2 pos = new Vector2(0f, 0f);
        
        if( _uiItem != null )
        	_uiItem.gameObject.SetActive(false);
        
        if( _uiRune != null )
            _uiRune.gameObject.SetActive(false);
        
        if( _uiPet != null )
            _uiPet.gameObject.SetActive(false);
        
        
        switch(iconType)
        {
        case eIconType.eItem:
        	if( _uiItem == null )
            	_uiItem = UIItem.Create(this.transform, pos);
            else
            	_uiItem.Clear();
            
            _uiItem.gameObject.SetActive(true);

			_uiItem.SetData( tableCode, Count );
            break;
            
        case eIconType.ePet:
            if( _uiPet == null )
            _uiPet = UIPetIcon.Create(this.transform, pos, 1.2f);

            _uiPet.gameObject.SetActive(true);
		
			_uiPet.SetData( 0, tableCode, false, false, true, Count );
            break;
            
        case eIconType.eRune:
            if( _uiRune == null )
            	_uiRune = UIItemRune.Create(this.transform, pos);
            
            _uiRune.gameObject.SetActive(true);

            _uiRune.SetInfo(tableCode, pos );
            break;
            
        case eIconType.eCostume:
        	if( _uiItem == null )
			    _uiItem = UIItem.Create(this.transform, pos);
			else
				_uiItem.Clear();

			_uiItem.gameObject.SetActive(true);
            
			// A costume set shows the item named in its get_code1 column. When that column is
			// absent, the item widget stays active but cleared.
			if(DataTable.Instance.HasData(tableCode, "get_code1"))
			{
				int itemCode = System.Convert.ToInt32( DataTable.Instance.GetData(tableCode, "get_code1" ) );
				_uiItem.SetData(itemCode, Count);
			}
			break;
		}
        
        _IconType = iconType;
    }
    
    /// <summary>
    /// Codes of zero or less are ignored. Item, pet, rune and their chest types resolve to the item
    /// code in the player's class column. Every other type becomes a currency image key through
    /// GetPathKey and goes to the three-argument SetData with grade 0.
    /// </summary>
    public void SetRewardData(int reawrdCode, int classCode = 0)
    {
    	if( reawrdCode <= 0 )
    		return;
    		
    	Constants.RewardType rewardType = (RewardType)DataTable.Instance.GetData(reawrdCode, "get_type");
        int count = (int)DataTable.Instance.GetData(reawrdCode, "get_count");
    	switch( rewardType )
    	{
    	case Constants.RewardType.Item :	
    	case Constants.RewardType.Pet :
    	case Constants.RewardType.Rune :

    	case Constants.RewardType.ItemChest :
    	case Constants.RewardType.PetChest :
		case Constants.RewardType.RuneChest :
			// When no class is passed, the current hero's class code is used.
			if( classCode == 0 )
				classCode = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
    
			// 300000001 - 300000005
			int idx = classCode - 300000000;
    		int itemCode = (int)DataTable.Instance.GetData(reawrdCode, _rewardItemId[idx-1]);
	   		SetData(itemCode, count);

			break;

		default :
			int castCode = GetPathKey(rewardType);
			SetData(castCode, count, 0);
			break;
		}
    }
	
	/// <summary>
	/// Maps a currency-like reward type to a fixed table row and returns that row's item_img_key.
	/// Every other type leaves castCode at 0 and returns 0 without a table lookup.
	/// </summary>
	public static int GetPathKey(Constants.RewardType t)
	{
		int castCode = 0;
		string key = "item_img_key";
		switch(t)
		{
		case Constants.RewardType.Gem : castCode = 100210002; break;
		case Constants.RewardType.Gold : castCode = 100210001; break;
		case Constants.RewardType.HeroCoin : castCode = 100210003; break;
		case Constants.RewardType.FairyPowder: castCode = 100210020; break;
		case Constants.RewardType.LuxuryFairyPowder: castCode = 100210021; break;
		case Constants.RewardType.PVPCoin: castCode = 100210022; break;
		case Constants.RewardType.AsyncPVPCoin: castCode = 100210023; break;
		case Constants.RewardType.GuildCoin: castCode = 100210024; break;
		case Constants.RewardType.FriendPoint: castCode = 100210025; break;
		case Constants.RewardType.Exp: castCode = 100210026; break;
		case Constants.RewardType.Stamina: castCode = 100210027; break;
		case Constants.RewardType.DailyDefense: break;
		case Constants.RewardType.Kill: break;
		case Constants.RewardType.PetExp: break;
		case Constants.RewardType.Chest: break;
		case Constants.RewardType.HeroExp: break;
		case Constants.RewardType.ElementShield: break;

			
		case Constants.RewardType.Item:
			break;
			
		case Constants.RewardType.VipGoodWillPoint:
			break;			
			
		case Constants.RewardType.MonsterCard:
			break;
		}
		
		if( castCode <= 0 )
			return 0;
		
		return (int)DataTable.Instance.GetData(castCode, key);
	}

	public eIconType GetIconType()
	{
		return this._IconType;
	}

	/// <summary>
	/// Returns the widget for the kind last shown. A costume shares the item widget, and eNone
	/// returns null.
	/// </summary>
	public GameObject GetIcon()
	{
		if( _IconType == eIconType.eItem )
			return _uiItem.gameObject;
		else if( _IconType == eIconType.eRune )
			return _uiRune.gameObject;
		else if( _IconType == eIconType.ePet )
			return _uiPet.gameObject;
		else if( _IconType == eIconType.eCostume )
			return _uiItem.gameObject;
		
		return null;
	}

	/// <summary>
	/// Returns the default name that matches _IconType, or an empty string for eNone.
	/// </summary>
	public string GetIconDefaultName()
	{
		if( _IconType == eIconType.eItem )
			return UIItem.GetDefaultName();
		else if( _IconType == eIconType.eRune )
			return UIRune.GetDefaultName();
		else if( _IconType == eIconType.ePet )
			return UIPetIcon.GetDefaultName();
		else if( _IconType == eIconType.eCostume )
			return UIItem.GetDefaultName();
	
		return string.Empty;
	}

	/// <summary>
	/// Shows a plain item image from a path key, count and grade. _IconType becomes eItem whatever
	/// the key refers to.
	/// </summary>
	public void SetData(int imgPathKey, int Count, int Grade)
	{
		// 기존거 지우기
		if (_uiItem != null)
		{
			_uiItem.Clear();
		}
		else
			_uiItem = UIItem.Create(this.transform, new Vector2(0,0));
		if (_uiPet != null)
		{
			_uiPet.gameObject.SetActive(false);
		}
		if (_uiRune != null)
		{
			_uiRune.gameObject.SetActive(false);
		}
		
		_IconType = eIconType.eItem;
		_uiItem.gameObject.SetActive(true);
		_uiItem.SetData(imgPathKey, Count, Grade);
	}

	/// <summary>
	/// The pet widget is destroyed and nulled, so the next pet SetData creates a new one. The item
	/// and rune widgets are only cleared and keep their objects.
	/// </summary>
	public void Clear()
	{
		if( _uiItem != null )
			_uiItem.Clear();
			
		if( _uiPet != null )
		{
			GameObject.DestroyObject( _uiPet.gameObject );
			_uiPet = null;
		}
			
		if( _uiRune != null )
			_uiRune.Clear();
	}

	/// <summary>
	/// Sets the tool tip.
	/// </summary>
	/// <param name="bShow">If set to <c>true</c> b show.</param>
	/// <param name="eUIType">E user interface type.</param>
	/// <param name="ui">User interface. UI 를 부모로 가지고 있지 않을 경우, UIManager 의 동적 UI 및 엔진 UI 는 null 이어도 됨</param>
	public void SetToolTip(bool bShow, eUI_TYPE eUIType, Transform ui = null)
	{
		// Applies to every widget that exists, whether shown or hidden.
		if( _uiItem != null )
			_uiItem.SetToolTip(bShow, eUIType, ui);
		if( _uiRune != null )
			_uiRune.SetToolTip(bShow, eUIType, ui);
		if( _uiPet != null )
			_uiPet.SetToolTip(bShow, eUIType, ui);
	}
	
	/// <summary>
	/// The category comes from Constans.GetCategory. Categories other than item, rune, pet and
	/// costume set give eNone.
	/// </summary>
	private eIconType CheckIconType(int Code)
	{
	  	eIconType type = eIconType.eNone;        
        
    	CodeTableCategory category = Constans.GetCategory(Code);
		
		switch(category)
		{
		case CodeTableCategory.Item:            
			type = eIconType.eItem;
            break;
	        
        case CodeTableCategory.Rune:
            type = eIconType.eRune;
            break;
	        
        case CodeTableCategory.Pet:
            type = eIconType.ePet;
            break;
	        
        case CodeTableCategory.CostumeSet:
            type = eIconType.eCostume;
            break;
		}

        return type;
    }
}
