/*
 * Scene component holding a stage code, a respawn point and an init flag that only subclasses can
 * set.
 */
using UnityEngine;

public class StageModeBase : MonoBehaviour 
{
	public bool _IsInit { get; protected set; }
	
	public int _StageCode = 0x00;
	public Vector3 _RespawnPoint = new Vector3( 0.0f, 0.0f, 0.0f  );
}
