/*
 * Holds ranking data and the village statues built from server responses, each response carrying
 * its payload under the DataField key. Ranking responses go to MyRankingInfo or to the paged
 * RankingPageController. SetStatueList rebuilds one StatueInfo per statue class, falling back to
 * StatueController's built-in data when the server omits a class, reloads that character's
 * equipment and costume inventories, and then CreateStatue spawns an actor at each matching
 * village statue. Release destroys the actors before dropping its references.
 */
using System.Collections.Generic;
using StatueUtil;

public class StatueManager : SingletonBase<StatueManager>
{
	private MyRankingInfo 				_MyRankingInfo;
	public RankingPageController 		_RankingPageController { get; private set; }	//! 랭킹 리스트 구조체 - 페이지 컨트롤러 

	private List< StatueInfo > 			_statueInfoList;
	private List< Statue > _statueList;

	public StatueManager()
	{
		_MyRankingInfo 		= new MyRankingInfo();
		_RankingPageController = new RankingPageController();
		_statueInfoList		= new List<StatueInfo>();
		_statueList			= new List<Statue>();
	}

	#region RankingFunction

	public void SetMyRankingInfo( Dictionary<string, object> receivedData )
	{
		// Expects the DataField key to be present; a payload that is not a dictionary leaves the
		// current ranking unchanged.
		Dictionary<string, object> convertedValue = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object>;

		if( null == convertedValue )
		{
			return;
		}

		_MyRankingInfo.ParseData( convertedValue );
	}

	public MyRankingInfo GetMyRankingInfo()
	{
		return _MyRankingInfo; 
	}
	
	public void SetRankingList( Dictionary<string, object> receivedData )
	{
		Dictionary<string, object> convertedValue = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object>;
		
		if( null == convertedValue )
		{
			return;
		}

		_RankingPageController.SetRankingInfo( convertedValue );
	}
	#endregion
	

	#region StatueFunction

	public void SetStatueList( Dictionary<string, object> receivedData )
	{
		Dictionary<string, object> convertedValue = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object>;

		if( null == convertedValue )
		{
			return;
		}

		_statueInfoList.Clear();
		// Actors are destroyed while _statueList still references them; clearing the list first
		// would lose them.
		DestroyStatueActors();
		_statueList.Clear();

		// Walks the fixed class list rather than the response, so every class gets an entry even
		// when the server sends nothing for it.
		for( int i = 0; i < Constants.Networks.StatueProtocolKey.StatueClasses.Length; ++i )
		{
			string statueClass = Constants.Networks.StatueProtocolKey.StatueClasses[i];
			StatueInfo statueInfo = new StatueInfo();
			Dictionary<string, object> value = null;

			if( convertedValue.ContainsKey( statueClass ) )
			{
				value = convertedValue[ statueClass ] as Dictionary<string, object>;
			}
			else
			{
				//! 서버에서 값이 전달되지 않았다면 클라이언트에서 보유하고 있는 데이터값으로 대체해서 처리한다
				var statueController = new StatueController();
				statueController.SetClass( statueClass );
				value = statueController.GetStatueInfo();
			}


			if( null == value )
			{
				continue;
			}

			// The parsed character sequence decides below whether inventories are rebuilt.
			statueInfo._characterInfo.ParseData( value["character"] as Dictionary<string, object> );

			//! 동상이 자기 자신의 클래스일 경우 제외
			if( statueInfo._characterInfo._characterSeq == SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq )
			{
				// The player's own character keeps its inventory; only the statue info is added.
				_statueInfoList.Add( statueInfo );
			}
			else
			{
				System.Collections.ArrayList equipList 	= value["Equip".ToLower()] as System.Collections.ArrayList;
				// The statue character's inventory is emptied and rebuilt from the "equip" list,
				// each entry added as character equipment.
				SingletonBase<ItemManager>.Instance.RemoveInven( statueInfo._characterInfo._characterSeq  );
				
				for( int j = 0; j < equipList.Count; ++j )
				{
					SingletonBase<ItemManager>.Instance.CreateAndAddItem( statueInfo._characterInfo._characterSeq , equipList[j] as Dictionary<string, object>, InventoryCategory.CharacterEquip );
				}

				//! 코스튬 null값으 ㅣ경우가 있다..
				SingletonBase<CostumeManager>.Instance.RemoveInventory( statueInfo._characterInfo._characterSeq );
	
				// Costumes were removed just before, so a payload without a "costume" key leaves
				// the statue with none.
				if( value.ContainsKey( "costume" ) )
				{
					System.Collections.ArrayList costumeList 	= value["costume"] as System.Collections.ArrayList;

					if( null != costumeList )
					{
						for( int j = 0; j < costumeList.Count; ++j )
						{
							SingletonBase<CostumeManager>.Instance.AddItem( statueInfo._characterInfo._characterSeq , costumeList[j] as Dictionary<string, object> );
						}
					}
				}

				_statueInfoList.Add( statueInfo );
			}
		}

		// Existing entries and actors are cleared above before rebuilding.
		CreateStatue();
	}

	/// <summary>
	/// Appends to _statueList, relying on SetStatueList having cleared it first; called on its own
	/// it adds to the statues already there.
	/// </summary>
	public void CreateStatue()
	{
		for( int i = 0; i < _statueInfoList.Count; ++i )
		{
			var statueInfo = _statueInfoList[ i ];
			var characterInfo = statueInfo._characterInfo;
			// Village statue transforms are found by the character code as text; a class with no
			// placed statue is skipped.
			var statueTransform = SingletonGameObjectBase<VillageManager>.Instance.GetFindStatue( characterInfo._characterCode.ToString() );

			//! 동상이 존재 하지 않는 경우
			if( !statueTransform )
			{
				continue;
			}

			// Level codes are turned into levels through the data table, and both options are 0.
			int[] level = { characterInfo.GetLevel( LevelType.Normal ), characterInfo.GetLevel( LevelType.Paragon ) };
			int[] options = { 0, 0 }; 

			Statue statue = new Statue();
			statue.SetCharacterInfo( new CharacterInfo( characterInfo._characterSeq
		                                           ,characterInfo._characterCode
		                                           , characterInfo._characterName
		                                           , level
		                                           , options 
		                                           , characterInfo._characterGs) );
			statue.CreateActor( statueTransform.position, null );

			_statueList.Add( statue );
		}
	}

	//! 네트워크 캐릭터 코드 얻기
	public int GetNetworkClassCode( int classCode )
	{
		// Each class maps to a fixed negative sequence, which StatueController uses as the
		// character sequence of its built-in data; any other code gives 0.
		var result = 0;

		switch( (Constants.HeroClassCode)classCode )
		{
		case Constants.HeroClassCode.Knight:
			result = -100000001;
			break;
		case Constants.HeroClassCode.Archer:
			result = -100000002;
			break;
		case Constants.HeroClassCode.Wizard:
			result = -100000003;
			break;
		case Constants.HeroClassCode.Hammerlin:
			result = -100000004;
			break;
		case Constants.HeroClassCode.Assassin:
			result = -100000005;
			break;
		}

		return result;
	}

	public int GetClassCode( int classCode )
	{
		// Any code outside the five classes gives 0.
		var result = 0;

		switch( ( Constants.HeroClassCode )classCode )
		{
		case Constants.HeroClassCode.Knight:
			result = 1;
			break;
		case Constants.HeroClassCode.Archer:
			result = 2;
			break;
		case Constants.HeroClassCode.Wizard:
			result = 3;
			break;
		case Constants.HeroClassCode.Hammerlin:
			result = 4;
			break;
		case Constants.HeroClassCode.Assassin:
			result = 5;
			break;
		}
		
		return result;
	}

	#endregion

	#region NetworkFunction

	public void RequestRanking( int classCode, System.Action< bool > afterEvent = null )
	{
		ProtocolManager.Instance.characterProtocol.RequestRanking( classCode, afterEvent );
	}

	public void RequestStatueBest( System.Action< bool > afterEvent = null )
	{
		ProtocolManager.Instance.characterProtocol.RequestStatueBest( afterEvent );
	}
	#endregion

	public override void Release()
	{
		_MyRankingInfo = null;
		_RankingPageController = null;
		_statueInfoList = null;

		// Must run before _statueList is nulled, because DestroyStatueActors iterates that list.
		DestroyStatueActors();
		
		_statueList = null;

		base.Release();
	}

	private void DestroyStatueActors()
	{
		// Null entries are skipped.
		for( int i = 0; i < _statueList.Count; ++i )
		{
			if( null != _statueList[ i ] )
			{
				_statueList[ i ].DestroyActor();
			}
		}
	}
}
