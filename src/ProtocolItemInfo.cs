/*
 * Converts an equipment item to and from a '_'-joined string, with one field per
 * ProtocolItemStatus slot. An instance is built either from an item, which is serialized lazily by
 * GetStatusListString, or from a received string, which is parsed into _statusList and turned into
 * an EquipmentItem lazily by GetItem. _isInit allows only one initialization, and both getters
 * return null until it is set.
 */
using System;
using UnityEngine;

public class ProtocolItemInfo  
{
	private string[] _statusList = null;
	private bool 	 _isInit = false;
	private EquipmentItem _item = null;
	
	/// <summary>
	/// This separator is used both for splitting received strings and for joining outgoing ones.
	/// </summary>
	private static readonly char _token = '_';
	
	public ProtocolItemInfo(EquipmentItem item)
	{
		if(item != null)
			InitStatusInfo(item);
	}
	
	
	public ProtocolItemInfo(string	statusInfoString) 
	{	
		//서버에 전송시에는 전체 string을 넣어준다. 
		if(!string.IsNullOrEmpty(statusInfoString))
		{
			//스트링 리스트를 초기화 해 준다  
			InitStatusList();
			//리시브 받은 translationString 파싱한다. 
			InitStatusInfo(statusInfoString);
		}
	}
	
	public void Clear()
	{
		_statusList = null;	
		_isInit = false;
		
		_item = null;
	}
	
	/// <summary>
	/// Splits a raw status string and returns the field at type's index. The string needs more
	/// fields than that index.
	/// </summary>
	public static string GetStatus(string status, ProtocolItemStatus type)
	{
		string[] infos = status.Split(new char[] {_token });
		return infos[(int)type];
	}
	
	/// <summary>
	/// Input with fewer than two fields leaves the instance uninitialized. Missing slots keep "0"
	/// and extra fields past MAX are ignored, so "7_12" fills slots 0 and 1 only.
	/// </summary>
	private void	InitStatusInfo(string statusInfo)
	{
		if(InitChecker())
		{
			return;
		}
		
		string[] infos = statusInfo.Split(new char[] {_token });
		if(infos.Length <= 1)
		{
			_statusList = null;
			return;
		}
		
		int statusLength = infos.Length;
		for(int i=0; i<(int)ProtocolItemStatus.MAX; i++)
		{
			if(i < statusLength)
				_statusList[i] = infos[i];
		}
		
		
		_isInit = true;
	}
	
	/// <summary>
	/// Stores the item itself. The field list is built from it only when GetStatusListString is
	/// first called.
	/// </summary>
	public void		InitStatusInfo(EquipmentItem item)
	{
		if(item == null)
		{
			Debug.LogError(item);
			return;
		}
		
		_item = item;
		_isInit = true;
	}
	
	private void	InitStatusList()
	{
		if(_statusList != null)
		{
			return;
		}
		// Every slot defaults to "0", so a short received string still parses as numbers in
		// GetItem.
		_statusList = new string[(int)ProtocolItemStatus.MAX];
		for(int i=0; i<(int)ProtocolItemStatus.MAX; i++)
		{
			_statusList[i] = "0";
		}
	}
	
	//초기화 여부가 맞는지 체크  
	private bool	InitChecker()
	{
		if(_isInit)
		{
			Debug.LogError("ChattingItemInfo : " + _isInit);
			return true;
		}
		
		return false;
	}
	
	//아이템 컨테츠 정리 
	public EquipmentItem GetItem()
	{
		if(!_isInit)
		{
			return null;
		}
		
		
		if(_item == null)
		{
			int itemSequence	= string.IsNullOrEmpty(_statusList[(int)ProtocolItemStatus.EquipmentItemSequence]) ? 0 : System.Convert.ToInt32(_statusList[(int)ProtocolItemStatus.EquipmentItemSequence]);
			int itemCode		= string.IsNullOrEmpty(_statusList[(int)ProtocolItemStatus.EquipmentItemCode]) ? 0 : System.Convert.ToInt32(_statusList[(int)ProtocolItemStatus.EquipmentItemCode]);
			string itemSerialCode	= string.IsNullOrEmpty(_statusList[(int)ProtocolItemStatus.EqipmentItemSerialCode]) ? string.Empty : System.Convert.ToString(_statusList[(int)ProtocolItemStatus.EqipmentItemSerialCode]);
			int Amount			= string.IsNullOrEmpty(_statusList[(int)ProtocolItemStatus.ItemAmount]) ? 0 :System.Convert.ToInt32(_statusList[(int)ProtocolItemStatus.ItemAmount]);
			int itemExp			= string.IsNullOrEmpty(_statusList[(int)ProtocolItemStatus.EquipmentItemExp]) ? 0 : System.Convert.ToInt32(_statusList[(int)ProtocolItemStatus.EquipmentItemExp]);
			int itemLevel		= string.IsNullOrEmpty(_statusList[(int)ProtocolItemStatus.EquipmentItemLevel]) ? 0 : System.Convert.ToInt32(_statusList[(int)ProtocolItemStatus.EquipmentItemLevel]);
			int enchantLevel	= string.IsNullOrEmpty(_statusList[(int)ProtocolItemStatus.EquipmentItemEnchantLevel]) ? 0 : System.Convert.ToInt32(_statusList[(int)ProtocolItemStatus.EquipmentItemEnchantLevel]);
			int enchantCode		= string.IsNullOrEmpty(_statusList[(int)ProtocolItemStatus.EquipmentItemEnchantCode]) ? 0 : System.Convert.ToInt32(_statusList[(int)ProtocolItemStatus.EquipmentItemEnchantCode]);
			
			if(itemLevel <= 0)
				itemLevel = 1;
			
			int optionCount = System.Convert.ToInt32(_statusList[(int)ProtocolItemStatus.EquipmentItemOptionCount]);
			
			int[] itemOption = null;
			// Options are read only for counts 1 to 4, from consecutive slots. A count of 2 reads
			// EquipmentItemOptionstart and the slot after it, and any other count gives a null
			// option array.
			if(0 < optionCount && optionCount < 5)
			{
				itemOption = new int[optionCount];
				for(int i=0; i<optionCount; i++)
				{			
					itemOption[i] = System.Convert.ToInt32(_statusList[(int)ProtocolItemStatus.EquipmentItemOptionstart + i]);
				}
			}
			
			
			_item = new EquipmentItem(0
			    ,itemSequence
			    ,itemSerialCode
			    ,itemCode
			    ,Amount
			    ,0
			    ,itemLevel
			    ,enchantCode
			    ,itemOption
			    ,0
			    ,0);
		}
		
		return _item;
	}
	
	//아이템 상세정보 string 얻어 오기
	public string	GetStatusListString()
	{
		if(!_isInit)
		{
			Debug.LogError(_isInit);
			return null;
		}
		
		string resultString = string.Empty;
		
		if(_statusList != null)
		{
			for(int i=0; i< (int)ProtocolItemStatus.MAX; i++)
			{
				resultString += _statusList[i];
				if(i < (int)ProtocolItemStatus.MAX - 1)
					resultString += _token;
			}	
		}
		else
		{
			InitStatusList();
			_statusList[(int)ProtocolItemStatus.EquipmentItemSequence] = _item._ItemSequence.ToString();
			_statusList[(int)ProtocolItemStatus.EquipmentItemCode] = _item._ItemCode.ToString();
			_statusList[(int)ProtocolItemStatus.EqipmentItemSerialCode] = _item._ItemSerialCode.ToString();
			_statusList[(int)ProtocolItemStatus.EquipmentItemEquipedParts] = Convert.ToInt32(_item._EquipedParts).ToString();
			_statusList[(int)ProtocolItemStatus.EquipmentItemLevel] = _item._Level.ToString();
			_statusList[(int)ProtocolItemStatus.EquipmentItemEnchantLevel] = _item._EnchantLevel.ToString();
			_statusList[(int)ProtocolItemStatus.EquipmentItemEnchantCode] = _item._EnchantCode.ToString();
			_statusList[(int)ProtocolItemStatus.ItemAmount] = _item._Amount.ToString();
			
			int itemOption = _item.GetOptionCount();
			
			_statusList[(int)ProtocolItemStatus.EquipmentItemOptionCount] = itemOption.ToString();
			// Exactly three option slots are written, and any slots past the item's option count
			// are padded with "0".
			for(int i =0; i<3; ++i)
			{
				if(i < itemOption)
					_statusList[(int)ProtocolItemStatus.EquipmentItemOptionstart + i] = _item.GetOptionCode(i).ToString();
				else
					_statusList[(int)ProtocolItemStatus.EquipmentItemOptionstart + i] = Convert.ToString(0);
			}
			
			//아이템을 뽑아낸후 다시 리스트 스트링을 구한다 . 
			return GetStatusListString();
		}
		
		return resultString;
	}
	
	/// <summary>
	/// Reads one field by slot. The list exists only after parsing or after GetStatusListString.
	/// </summary>
	public string GetStatus(ProtocolItemStatus status )
	{
		return _statusList[(int)status];
	}
}
