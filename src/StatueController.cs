/*
 * Builds a fixed statue payload for one hero class, in the same dictionary shape StatueManager
 * reads from the server. SetClass picks a subclass whose constructor sets the class code, name
 * code and five equipment item codes; GetStatueInfo then returns a "character" section and an
 * "equip" list built from those values.
 */
using System.Collections.Generic;
using Constants;
using Networks = Constants.Networks;
using StatueUtil;

public class StatueController 
{
	public class StatueHeroControll 
	{
		private HeroClassCode 	_heroClassCode;
		private List<int> 		_itemCodeList;
		private string 			_className;
		private int 			_nameCode;

		public StatueHeroControll()
		{
			_heroClassCode 	= HeroClassCode.None;
			_itemCodeList 	= new List<int>();
		}

		/// <summary>
		/// "Equip".ToLower() gives "equip", the same lowered key StatueManager uses to read the
		/// equipment list.
		/// </summary>
		public Dictionary<string, object> GetStatueInfoTable()
		{ 
			return new Dictionary<string, object> { { "character", GetCharacterInfo()},
				{ "Equip".ToLower (), GetEquipmentList ()}}; 
		}
		
		public void SetClassName(string className) { _className = className; }

		private Dictionary<string, object> GetCharacterInfo()
		{ 
			// The character sequence comes from StatueManager.GetNetworkClassCode, so a Knight
			// gets -100000001; the level and paragon codes are fixed and the gear score is 0.
			return new Dictionary<string, object> { { Networks.ProtocolKey.CharacterSeq, SingletonBase<StatueManager>.Instance.GetNetworkClassCode ( (int)_heroClassCode) },
				{ "character_code", (int)_heroClassCode },
				{ "character_name", LocalizationUtil.GetName(_nameCode) },
				{ "character_level_code", 310110001 },
				{ "character_paragon_code", 310210000 },
				{ "character_gs", 0 },
			}; 
		}
		
		/// <summary>
		/// Produces one entry per item code, each equipped with count 1 and zeroed level, enchant
		/// and options; serial_code is the list index as text, "0" through "4" for five codes.
		/// </summary>
		private System.Collections.ArrayList GetEquipmentList()
		{
			System.Collections.ArrayList result = new System.Collections.ArrayList();

			for( int i = 0; i < _itemCodeList.Count; ++i )
			{
				var 	item = new Dictionary<string, object>();

						item.Add( "serial_code", i.ToString() );
						item.Add( "item_idx", 0 );
						item.Add( "item_seq", 0 );
						item.Add( "item_code", _itemCodeList[ i ] );
						item.Add( "item_count", 1 );
						item.Add( "item_exp", 0 );
						item.Add( "item_level", 0 );
						item.Add( "item_enchant_code", 0 );
						item.Add( "item_option1", 0 );
						item.Add( "item_option2", 0 );
						item.Add( "item_option3", 0 );
						item.Add( "item_option4", 0 );
						item.Add( "item_option5", 0 );
						item.Add( "option_change_count", 0 );
						item.Add( "item_equip", 1 );

				result.Add( item );
			}

			return result;
		}

		protected void SetHero( HeroClassCode heroClassCode ){ _heroClassCode = heroClassCode; }
		protected void SetNameCode( ClassNameType type ){ _nameCode = (int)type; }
		/// <summary>
		/// Appends rather than replaces, so each subclass constructor supplies the full list once.
		/// </summary>
		protected void SetEquipmentList( int[] itemCodes ) { _itemCodeList.AddRange ( itemCodes ); }		
	}

	public class StatueKnight : StatueHeroControll
	{
		/// <summary>
		/// Field initializers run before the constructor body, so this array is filled by the time
		/// the constructor passes it to SetEquipmentList.
		/// </summary>
		private int[] itemCodes =
		{
			101010001, 101020001, 101030001, 101040001, 101060001
		};

		public StatueKnight (){

			SetHero( HeroClassCode.Knight );
			SetNameCode( ClassNameType.Knight );
			SetEquipmentList( itemCodes );
		}
	}

	public class StatueArcher : StatueHeroControll
	{
		private int[] itemCodes =
		{
			102010001,102020001,102030001,102040001,102060001
		};

		public StatueArcher (){
		
			SetHero( HeroClassCode.Archer );
			SetNameCode( ClassNameType.Archer );
			SetEquipmentList( itemCodes );
		}
	}

	public class StatueWizard : StatueHeroControll
	{
		private int[] itemCodes =
		{
			103010001,103020001,103030001,103040001,103060001
		};

		public StatueWizard (){

			SetHero( HeroClassCode.Wizard );
			SetNameCode( ClassNameType.Wizard );
			SetEquipmentList( itemCodes );
		}
	}

	public class StatueHammerlin : StatueHeroControll
	{
		private int[] itemCodes =
		{
			104010001,104020001,104030001,104040001,104060001
		};

		public StatueHammerlin (){
		
			SetHero( HeroClassCode.Hammerlin );
			SetNameCode( ClassNameType.Hammerlin );
			SetEquipmentList( itemCodes );
		}
	}

	public class StatueAssassin : StatueHeroControll
	{
		private int[] itemCodes =
		{
			105010001,105020001,105030001,105040001,105060001
		};

		public StatueAssassin (){

			SetHero( HeroClassCode.Assassin );
			SetNameCode( ClassNameType.Assassin );
			SetEquipmentList( itemCodes );
		}
	}


	/// <summary>
	/// Chosen by SetClass and read by GetStatueInfo, so SetClass has to run first.
	/// </summary>
	private StatueHeroControll _StatueHeroControll;

	public StatueController() { }

	/// <summary>
	/// Compares the protocol class name with the five known classes, builds the matching payload
	/// source and remembers the name on it.
	/// </summary>
	public void SetClass(string className)
	{
		switch (className) 
		{
		case Networks.StatueProtocolKey.Class.knight:
			{
				_StatueHeroControll = 	new StatueKnight();
				break;
			}
		case Networks.StatueProtocolKey.Class.archer:
			{
				_StatueHeroControll = 	new StatueArcher();
				break;
			}
		case Networks.StatueProtocolKey.Class.wizard:
			{
				_StatueHeroControll = 	new StatueWizard();
				break;
			}
		case Networks.StatueProtocolKey.Class.hammerlin:
			{
				_StatueHeroControll = 	new StatueHammerlin();
				break;
			}
		case Networks.StatueProtocolKey.Class.assassin:
			{
				_StatueHeroControll = 	new StatueAssassin();
				break;
			}
		}

		_StatueHeroControll.SetClassName( className );
	}

	public Dictionary<string, object> GetStatueInfo( ) 
	{
		return _StatueHeroControll.GetStatueInfoTable(); 
	}
	
	static Dictionary<string, int> cot;
}
