/*
 * Data classes parsed from server dictionaries for rankings and statues. RankingInfo reads one
 * ranked entry, MyRankingInfo reads the player's own standing from a "character" sub-dictionary,
 * and StatueInfo.CharacterInfo reads a statue character and turns its level codes into levels
 * through the data table. Fields are read by direct dictionary lookup and Convert, so each listed
 * key must be present in the payload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StatueUtil
{
	#region RankingStruct
	public class RankingInfo 
	{
		/// <summary>
		/// Key under which RankingPageController stores this entry.
		/// </summary>
		public int _userSeq;
		public int _characterSeq;
		public int _characterCode;
		public string _name;
		public int _characterLevelCode;
		public int _characterParagonLevelCode;
		public int _characterGs;
		public int _VipCode;
		public int _Point;
		public int _Rank;

		public RankingInfo()
		{ 
		
		} 

		/// <summary>
		/// A null dictionary leaves every field at its previous value.
		/// </summary>
		public void ParseData( Dictionary<string, object> receivedData )
		{
			if( null == receivedData )
			{ 
				return; 
			}

			_userSeq 					= Convert.ToInt32( receivedData[ Constants.Networks.ProtocolKey.UserSeq ] );
			_characterSeq 				= Convert.ToInt32( receivedData[ Constants.Networks.ProtocolKey.CharacterSeq ] );
			_characterCode				= Convert.ToInt32( receivedData[ "character_code" ] );
			_name 						= Convert.ToString( receivedData[ "character_name" ] );
			_characterLevelCode 		= Convert.ToInt32( receivedData[ "character_level_code" ] );
			_characterParagonLevelCode	= Convert.ToInt32( receivedData[ "character_paragon_code" ] );
			_characterGs 				= Convert.ToInt32( receivedData[ "character_gs" ] );
			_VipCode 					= Convert.ToInt32( receivedData[ "vip_code" ] );
			_Point 						= Convert.ToInt32( receivedData[ "point" ] );
			_Rank 						= Convert.ToInt32( receivedData[ "rank" ] );
		}
	}

	public class MyRankingInfo 
	{
		public int _score;
		public int _rank;
		public int _rate;
		public int _participant;

		public MyRankingInfo() {} 

		public void ParseData( Dictionary<string, object> receivedData )
		{
			// receivedData must not be null; a "character" value that is not a dictionary leaves
			// the fields unchanged.
			Dictionary<string, object> character = receivedData[ "character" ] as Dictionary<string, object>;
			
			if( null == character )
			{
				return; 
			}

			// "Score".ToLower() gives the key "score".
			_score 			= Convert.ToInt32( character[ "Score".ToLower() ] );
			_rank			= Convert.ToInt32( character[ "rank" ] );
			_rate			= Convert.ToInt32( character[ "rate" ] );
			_participant	= Convert.ToInt32( character[ "participant" ] );

		}
	}
	#endregion
	
	#region StatueStruct
	public class StatueInfo
	{
		public class CharacterInfo
		{
			public int _characterSeq;
			public int _characterCode;
			public string _characterName;
			public int _characterLevelCode;
			public int _characterParagonLevelCode;
			public int _characterGs;

			public CharacterInfo() {}

			public void ParseData( Dictionary<string, object> receivedData )
			{
				if( null == receivedData )
				{ 
					return; 
				}

				_characterCode				= Convert.ToInt32( receivedData[ "character_code" ] );
				_characterSeq 				= Convert.ToInt32( receivedData[ Constants.Networks.ProtocolKey.CharacterSeq ] );
				_characterName 				= Convert.ToString( receivedData[ "character_name" ] );
				_characterLevelCode 		= Convert.ToInt32( receivedData[ "character_level_code" ] );
				_characterParagonLevelCode	= Convert.ToInt32( receivedData[ "character_paragon_code" ] );
				_characterGs 				= Convert.ToInt32( receivedData[ "character_gs" ] );
			}

			/// <summary>
			/// Looks up the stored level code in the data table's "cha_level" column; any LevelType
			/// other than Normal or Paragon returns 0.
			/// </summary>
			public int GetLevel( LevelType levelType )
			{
				var level = 0;

				switch( levelType )
				{
				case LevelType.Normal:
					level = Convert.ToInt32( SingletonGameObjectBase< OBTARIX.DataTable >.Instance.GetData( _characterLevelCode, "cha_level" ) );
					break;
				case LevelType.Paragon:
					level = Convert.ToInt32( SingletonGameObjectBase< OBTARIX.DataTable >.Instance.GetData( _characterParagonLevelCode, "cha_level" ) );
					break;
				}

				return level;
			}
		}

		/// <summary>
		/// Holds an equipment item and its costume; each setter stores the item and returns the
		/// same item.
		/// </summary>
		public class EquipItemInfo
		{
			public string 		_itemSerialCode;
			public int 			_itemCode;
			public int 			_itemCount;
			public int 			_itemEnchantCode;
			public EquipmentItem _equipItem;

			//코스튬
			public EquipmentItem _costumeItem;

			public EquipItemInfo() {}
			
			public EquipmentItem SetEquipItem( EquipmentItem equipItem ){ _equipItem = equipItem; return _equipItem; }
			public EquipmentItem SetCostume( EquipmentItem costume ){ _costumeItem = costume; return _costumeItem; }
		}

		/// <summary>
		/// Created by the constructor, so callers such as SetStatueList parse into it without a
		/// null check.
		/// </summary>
		public CharacterInfo 	_characterInfo;

		public StatueInfo()
		{
			_characterInfo = new CharacterInfo();
		}
	}
	#endregion

	public class StatueConst
	{
		public static readonly int TabCount = 5;
	}
}
