/*
 * Holds the server list received for login, its recommended subset, and the last-used and
 * currently selected servers. AddServerList fills both lists. The lazy getters CurSelectInfo and
 * LastLoginInfo resolve a null selection from _LastLoginServer; when nothing matches, they fall
 * back to the first server and write its id back. GetContainerCount gives how many groups of
 * _groupCount servers the list needs.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerListManager : SingletonBase< ServerListManager >
{
	private int _lastLoginServer;
	public	int	_LastLoginServer
	{
		get
		{
			return _lastLoginServer;
		}
		set
		{
			_lastLoginServer = value;

			// Setting the id also re-resolves _lastLoginInfo by matching _serverConfigIdx. Zero or
			// an unmatched id leaves the previous info in place.
			if( _lastLoginServer != 0 )
			{
				for( int i = 0; i < _serverInfoList.Count; ++i )
				{
					if( _serverInfoList[i]._serverConfigIdx == _lastLoginServer )
					{
						_lastLoginInfo = _serverInfoList[i];
						break;
					}
				}
			}
		}
	}
	public ServerInfo _curSelectInfo;
	public ServerInfo CurSelectInfo
	{
		get
		{
			if( _curSelectInfo == null )
			{
				int lastLogin = _LastLoginServer;
				// With no remembered server, the first list entry is chosen and its server_id
				// becomes the remembered id. That write also runs the setter lookup above.
				if( lastLogin == 0 && _serverInfoList != null && _serverInfoList.Count > 0 )
				{
					_curSelectInfo = _serverInfoList[0];
					_LastLoginServer = (int)_curSelectInfo.server_id;
				}
				else
				{
					// Otherwise the remembered id is matched against server_id. If nothing
					// matches, the first entry is used and remembered.
					for( int i = 0; i < _serverInfoList.Count; ++i )
					{
						if( _serverInfoList[i].server_id == lastLogin )
						{
							_curSelectInfo = _serverInfoList[i];
							break;
						}
					}
					if( _curSelectInfo == null )
					{
						_curSelectInfo = _serverInfoList[0];
						_LastLoginServer = (int)_curSelectInfo.server_id;
					}
				}
			}

			if( _curSelectInfo == null )
			{
				Debug.LogError("can not find selectServer");
			}
			return _curSelectInfo;
		}
		set
		{
			_curSelectInfo = value;
		}
	}

	public ServerInfo _lastLoginInfo;
	/// <summary>
	/// Resolves the same way as CurSelectInfo but caches into _lastLoginInfo, so the two selections
	/// can differ once either is set directly.
	/// </summary>
	public ServerInfo LastLoginInfo
	{
		get
		{
			if( _lastLoginInfo == null )
			{
				int lastLogin = _LastLoginServer;
				if( lastLogin == 0 && _serverInfoList != null && _serverInfoList.Count > 0 )
				{
					_lastLoginInfo = _serverInfoList[0];
					_LastLoginServer = (int)_lastLoginInfo.server_id;
				}
				else
				{
					for( int i = 0; i < _serverInfoList.Count; ++i )
					{
						if( _serverInfoList[i].server_id == lastLogin )
						{
							_lastLoginInfo = _serverInfoList[i];
							break;
						}
					}
					if( _lastLoginInfo == null )
					{
						_lastLoginInfo = _serverInfoList[0];
						_LastLoginServer = (int)_lastLoginInfo.server_id;
					}
				}
			}

			if( _lastLoginInfo == null )
			{
				Debug.LogError("can not find selectServer");
			}
			return _lastLoginInfo;
		}
		set
		{
			_lastLoginInfo = value;
		}
	}

	public int _newServerIndex;

	public List<ServerInfo> _serverInfoList = new List<ServerInfo>();
	public List<ServerInfo> _serverInfoRecommendList = new List<ServerInfo>();

	/// <summary>
	/// Both tables have three entries and pair up by index: a text code with a display color.
	/// </summary>
	public int	[]		ServerStateTextCode	= new int[]{ 920103308 ,  920103306 ,   920103307 };
	public Color32[]	ServerStateColor	= new Color32[]{ new Color32(150,150,150,255) , new Color32(81,236,0,255) , new Color32(255,28,0,255) };

	public int _groupCount = 10;

	
	public void AddServerList( ServerInfo _serverInfo )
	{
		_serverInfoList.Add( _serverInfo );

		// Recommended servers end up in both lists.
		if( _serverInfo._recommend == true )
		{
			AddRecommendServerList( _serverInfo );
		}
	}

	public void AddRecommendServerList( ServerInfo _serverInfo )
	{
		_serverInfoRecommendList.Add( _serverInfo );
	}

	public void ClearServerList()
	{
		// Clears both lists but leaves the cached selections and the remembered id as they are.
		_serverInfoList.Clear();
		_serverInfoRecommendList.Clear();
	}

	public int GetContainerCount()
	{
		// This is ceiling division. With 25 servers and _groupCount 10, the division gives 2 and
		// the remainder adds 1, so 3 containers. An empty list gives 0.
		int count = _serverInfoList.Count / _groupCount;


		if( _serverInfoList.Count % _groupCount != 0 )
		{
			count++;
		}

		return count;
	}
}
