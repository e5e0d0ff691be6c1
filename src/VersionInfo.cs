/*
 * Holds what the client receives from the server before play: connection state, market link and
 * notice, season and weather, event banners, the expected client version and the list of
 * downloadable resource packs. Each Set method takes one part of the server reply, usually an
 * ArrayList read by position or LitJson data, and copies it into read-only properties.
 * SetResources rebuilds the nested ResourceVerionsInfo list. SetPack fills that list with file
 * names given an extension by pack type, and callers query it by name or PackType. IsValidVersion
 * compares the version set by SetVersion with ClientInfo's version string.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class VersionInfo : UnityEngine.Object
{
	/// <summary>
	/// _EventCount sizes _eventPages and _ResourceCount sizes _eventCodes; SetEvent writes the
	/// first three codes.
	/// </summary>
	private const int _EventCount  = 3;
	private const int _ResourceCount = 10;

    public enum PackType
    {
        Basic,  // BASIC PACK
        Update, // UPDATE PACK
        DataTable, // DATATABLE  PACK
        None
    }

    /// <summary>
    /// Describes one downloadable pack; its name already carries the extension added by SetPack.
    /// </summary>
    public class PackVersionInfo
    {
        public PackType packType = PackType.None;//패키지 타입
        public string   name  = string.Empty;	 //이름
        public string   md5   = string.Empty;	 //md5 체크섬
        public int      size  =  0;              //사이즈

        public PackVersionInfo( PackType type, string packName, string packMD5, int packSize )
        {
            packType = type;
            name     = packName;
            md5      = packMD5;
            size     = packSize;
        }
    }

    public class ResourceVerionsInfo
    {
        private List< PackVersionInfo > _PackList = new List< PackVersionInfo >();

        public ResourceVerionsInfo()
        {
        }

        /// <summary>
        /// Replaces the list with a new one, so a list obtained earlier from GetAllPack() keeps its
        /// old contents.
        /// </summary>
        public void SetInitialize()
        {
            _PackList = new List< PackVersionInfo >();
            _PackList.Clear();
        }
        public void SetPack( PackType packType, string packName, string packMD5, int packSize )
        {
            // Basic and Update packs get an extension: a name containing "intro" gets ".mp4", so
            // "intro_a" becomes "intro_a.mp4", and any other name gets ".pack". Other types log an
            // error but are still added with the name unchanged. Lookups by name must therefore
            // use the extended name.
            switch( packType )
            {
                case PackType.Basic:
                case PackType.Update:
                    if( packName.Contains("intro"))
                    {
                        packName = string.Format("{0}{1}" , packName,".mp4");
                    }
                    else
                    {
                        packName = string.Format("{0}{1}" , packName,".pack");
                    }
                    break;
                default:
					Debug.LogError( "Couldn't found pack ext type = " +  packName  );
                    break;
            }
            _PackList.Add( new PackVersionInfo( packType, packName, packMD5, packSize ) );
        }
        public PackVersionInfo GetPack( string packName )
        {
            // List.Find returns the first match, or null when there is none.
            return _PackList.Find(
                delegate( PackVersionInfo x ) 
                { 
                    return x.name == packName;
                } 
            );
        }
        public PackVersionInfo GetPack( PackType packType )
        {
            // Returns only the first pack of that type; GetAllPack(packType) returns every one.
            return _PackList.Find(
                delegate( PackVersionInfo x ) 
                { 
                    return x.packType == packType;
                } 
            );
        }
        public List< PackVersionInfo > GetAllPack( )
        {
            // Returns the internal list itself, so a caller's changes alter this object. The
            // filtered overload returns a new list.
            return _PackList;
        }
        public List< PackVersionInfo > GetAllPack( PackType packType )
        {
            return _PackList.FindAll(
                delegate( PackVersionInfo x ) 
                { 
                    return x.packType == packType;
                } 
            );
        }

    }
	
	// Constructor / Destructor.
	//--------------------------------------------------
    public VersionInfo()
    {
        // _clientVersion stays null until SetVersion runs, so IsValidVersion returns false before
        // then.
        _connectState = ConnectState.NotConnet;
        _marketURL    = string.Empty;
        _noticeMessage = string.Empty;

        _environmentSeason  = 0;
        _environmentWeather = 0;

        _eventImageURL = string.Empty;
        _eventPages   = new string[_EventCount];
        _eventCodes   = new int[_ResourceCount];

        _ResourceVerionsInfo = new ResourceVerionsInfo();
	}
	
	// Property. (get, set)
	//--------------------------------------------------
	public ConnectState _connectState { get; private set;}
	public string _marketURL { get; private set;}
    public string _noticeMessage { get; private set;}

    public int   _environmentSeason { get; private set; } // 상태
    public int   _environmentWeather { get; private set; } // 상태

    public string _eventImageURL{ get; private set;}
	public string[] _eventPages { get; private set;}
	public int[] _eventCodes { get; private set;}

	public System.Version _clientVersion { get; private set; }
    public ResourceVerionsInfo  _ResourceVerionsInfo { get; private set; }

    //기기 정보 리스트 . 0는 옜기기. 1는 중급기기. 2는 최신기기.
    public int _deviceLevel { get; private set; }

    //게임 내 점검 여부. 0 이면 정상진행. 1면 점검 중.

    public int _checkInspectionThings { get; private set; }
	
	// Public Method. (Set)
	//--------------------------------------------------
	public void SetConnect( ArrayList connectArray )
	{
		//라인 확인. 
		if( connectArray != null && connectArray.Count > 0 )
		{
            // Element 0 is the connection state, 1 the market URL and 2 the notice. Missing
            // elements become empty strings, and a non-string element becomes null through the
            // 'as' cast. A null or empty array leaves every value unchanged.
            _connectState = ( ConnectState )Convert.ToInt32( connectArray[ 0 ] );

            _marketURL    = ( connectArray.Count > 1 ) ? connectArray[ 1 ] as string : string.Empty;
            _noticeMessage = ( connectArray.Count > 2 ) ? connectArray[ 2 ] as string : string.Empty;

			// The notice arrives URL-escaped and is unescaped here; for example, "%20" becomes a
			// space.
			_noticeMessage = WWW.UnEscapeURL( _noticeMessage );
		}
	}

    //마켓으로 보낼 Url.
    public void SetMarketUrl( string marketUrl )
    {
        _marketURL = marketUrl;
    }
	
	public void SetAccess( string protocolUrl, string cheatUrl,string cdnUrl )
	{
		WebCommunicator.SetAddress( protocolUrl, cheatUrl, cdnUrl);
	}
	
	// 계절과 날씨.
	public void SetEnvironment( ArrayList environmentArray )
	{
		
		if( environmentArray != null && environmentArray.Count > 0 )
		{
            _environmentSeason   = ( environmentArray.Count > 0 ) ? Convert.ToInt32( environmentArray[ 0 ] ) : 0;
            // Weather falls back to 0 when only the season is sent.
            _environmentWeather  = ( environmentArray.Count > 1 ) ? Convert.ToInt32( environmentArray[ 1 ] ) : 0;
		}		
	}

	public void SetEvent( ArrayList eventArray )
	{
        // Reads by position as [image URL, page 0, page 1, page 2, code 0, code 1, code 2];
        // missing entries become empty strings or 0.
        if (eventArray != null && eventArray.Count > 0)
        {
            _eventImageURL = (eventArray.Count > 0) ? eventArray[0] as string : string.Empty;

            _eventPages[0] = (eventArray.Count > 1) ? (eventArray[1] as string) : string.Empty;
            _eventPages[1] = (eventArray.Count > 2) ? (eventArray[2] as string) : string.Empty;
            _eventPages[2] = (eventArray.Count > 3) ? (eventArray[3] as string) : string.Empty;

            _eventCodes[0] = (eventArray.Count > 4) ? (Convert.ToInt32(eventArray[4])) : 0;
            _eventCodes[1] = (eventArray.Count > 5) ? (Convert.ToInt32(eventArray[5])) : 0;
            _eventCodes[2] = (eventArray.Count > 6) ? (Convert.ToInt32(eventArray[6])) : 0;
        }
	}
	
	public bool IsValidVersion( )
	{
		// Requires an exact match. Version.CompareTo treats "1.2" and "1.2.0" as different,
		// because an absent build number counts as lower. A badly formatted ClientInfo version
		// string makes the Version constructor throw.
		if( _clientVersion == null || string.IsNullOrEmpty( SingletonGameObjectBase<ClientInfo>.Instance._Version )  == true )
		{
			return false;
		}
		
		if( _clientVersion.CompareTo( new Version( SingletonGameObjectBase<ClientInfo>.Instance._Version ) )== 0 )
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	// cache url로 받았을 경우에 사용.
	public void SetVersion( string versionString )
	{
		// Throws for a string that System.Version cannot parse, leaving the previous value in
		// place.
		_clientVersion = new System.Version( versionString );
	}
    
    public void SetResources( JsonData data )
    {
        // Expects a JSON object keyed by pack name, whose values are objects holding md5, size and
        // type. The list is cleared before the null check, so null data leaves it empty.
        _ResourceVerionsInfo.SetInitialize();

        IDictionary holder = data;

        if( holder == null )
            return;
		
		foreach ( string key in holder.Keys )
		{
            JsonData jholder = holder[key] as JsonData;

            // Skips entries that lack any of the three keys, as well as those with an empty md5 or
            // a size of zero or less.
            if ( !JsonDataContainsKey( jholder, "md5" ) || !JsonDataContainsKey( jholder, "size" ) || !JsonDataContainsKey( jholder, "type" ) ) 
            {
                continue;
            }

            string v_md5      = (string)jholder[ "md5"  ];
            // LitJson's explicit casts throw if size or type is not stored as an int, or md5 is
            // not a string.
            int    v_size     = (int   )jholder[ "size" ];
            int    v_packType = (int   )jholder[ "type" ];
            
            if ( string.IsNullOrEmpty( v_md5 ) || v_size <= 0 ) 
            {
                continue;
            }
			
            // The type number is cast without a range check, so an unknown value reaches SetPack's
            // default branch.
            _ResourceVerionsInfo.SetPack( ( PackType )v_packType, key, v_md5, v_size );
		}
    }
    private bool JsonDataContainsKey( JsonData data, string key )
    {
        // Returns false for null or non-object data, so SetResources skips array or scalar entries
        // instead of indexing them.
        if ( data == null )
            return false;

        if ( data.IsObject == false )
            return false;

        IDictionary holder = data;
        if ( holder == null )
            return false;

        return holder.Contains( key );	
    }

    public void SetDeviceLevel( int level )
    {
        _deviceLevel = level;
    }

    public void SetCheckInspectionThings( int checkState )
    {
        _checkInspectionThings = checkState;
    }

}
