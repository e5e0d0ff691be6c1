/*
 * Represents another user's character in the scene. It stores that user's sequence, VIP level and
 * guild data, and builds a DummyPlayer actor from a loaded resource. SetOtherInfo has to come
 * before CreateActor for the VIP code to reach the parts controller. DestroyActor undoes the setup
 * by removing the passer entry, the billboard child and the managed object.
 */
using UnityEngine;

public class Puppet : CharacterBase
{
	public DummyPlayer	_DummyPlayer;
	private int _userSeq;
	public int _UserSeq{ get { return _userSeq; } }

	private int _vipLevel;
	private string _guildName = string.Empty;
	public string _GuildName { get { return _guildName; } }
	private int _guildEmblemCode;
	public int _GuildEmblemCode { get {return _guildEmblemCode;} }
	/// <summary>
	/// Only the VIP level is kept. CreateActor reads it later when it sets the parts controller.
	/// </summary>
	public void SetOtherInfo( int vipLevel, int weaponeForgeLevel )
	{
		_vipLevel = vipLevel;
	}

	public void SetGuildInfo( string guildName, int guildEmblemCode )
	{
		_guildName = guildName;
		_guildEmblemCode = guildEmblemCode;
	}

	/// <summary>
	/// Records the user sequence and turns the look vector into an Euler-angle rotation before
	/// taking the shared creation path.
	/// </summary>
	public void CreateActor(bool isOnlyDummy, int userSeq, Vector3 position, Vector3 look, System.Action completeAction)
	{
		_userSeq =userSeq;
		CreateActor (isOnlyDummy, position, Quaternion.Euler( look ), completeAction);
	}

	public void SetRenderType( DummyPlayer.RenderType renderType )
	{
		_DummyPlayer.SetRenderType( renderType );
	}

	public void CreateActor(bool isOnlyDummy,Vector3 respawnPos,Quaternion rotation, System.Action completeAction)
	{
		// Creation runs once per puppet. An existing actor or dummy turns the call into a no-op,
		// and completeAction is then not invoked.
		if ( _ActorRoot != null || _DummyPlayer != null )
			return ;

		GameObject gameObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource( 250004, null , true) as GameObject;
		NavMeshAgent navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
		// The agent stays off through placement, setup and Spawn, and is turned back on only at
		// the end.
		navMeshAgent.enabled = false;

		_ActorRoot = gameObject.GetComponent<Player>();

		_DummyPlayer = _ActorRoot as DummyPlayer;

		// If the loaded object is not a DummyPlayer, the method returns with the agent still
		// disabled and without calling completeAction.
		if ( _ActorRoot == null || _DummyPlayer == null )
			return ;

		_DummyPlayer.SetOnlyDummy( isOnlyDummy );

		SingletonGameObjectBase<ObjectManager>.Instance.AddObject( 0, _ActorRoot, false );

		_DummyPlayer.SetSpawnTransform(respawnPos,rotation);
		_DummyPlayer.PrepareAssets();

		// The VIP code is placed on the parts controller before the render type is created and
		// before Setup runs.
		if ( _DummyPlayer._HeroPartsContoller != null )
		{
			_DummyPlayer._HeroPartsContoller._Vipcode = SingletonGameObjectBase<VipBenefitInfo>.Instance.GetVipCode( _vipLevel );
		}

		_DummyPlayer.CreateRenderType( DummyPlayer.RenderType.Dummy );

		if ( _DummyPlayer != null )
		{	
			_DummyPlayer.Setup( this );
		}

		// The state handler is initialised with the dummy before Spawn, which comes next.
		_DummyPlayer._StateHandler.Init( _DummyPlayer );

		_DummyPlayer.Spawn();

		navMeshAgent.enabled = true;

		if ( completeAction != null )
			completeAction();
	}

	public override void DestroyActor()
	{
		SingletonBase<PasserManager>.Instance.RemovePasser( _Info._Sequence );

		// The unique code is read first so the managed object can still be destroyed by index
		// after the billboard search.
		int objectIndex = _ActorRoot._UniqueCode;

		SelfBillBoard selfBillBoard = null;
		// selfBillBoard의 부모는 Player GameObject 이므로, 1자식을 찾는다.
		if ( _ActorRoot != null )
		{
			for ( int i = 0; i < _ActorRoot.transform.childCount; i++ )
			{
				selfBillBoard = _ActorRoot.transform.GetChild(i).gameObject.GetComponent<SelfBillBoard>();
				if ( selfBillBoard != null )
				{
					SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject( selfBillBoard, 0f );
					break;
				}
			}
		}
		SingletonGameObjectBase<ObjectManager>.Instance.DestroyObject( objectIndex );
	}
}
