/*
 * Holds a map's path key, name and controller, and forwards trap setup and activation to that
 * controller, doing nothing when none was given.
 */
using UnityEngine;

public class SyncPvpMapInfo
{
	public MapController _mapControler;
    public int _mapPathKey;

	public SyncPvpMapInfo(int mapPathKey, string mapName, MapController mapContoler)
	{
        _mapPathKey = mapPathKey;
		_mapName = mapName;
		_mapControler = mapContoler;
	}
	
	public string _mapName { get; private set; }

	public void SetTrap()
	{
		if(_mapControler != null)
		{
			_mapControler.SetTrap();
		}
	}

	public void ActiveTrap( bool active )
	{
		if(_mapControler != null)
		{
			_mapControler.ActiveTrap(active);
		}
	}
}
