/*
 * The land shark pet is set up like the other pets: effect lookup falls back to the base, a shadow
 * and an animation controller are created once a mesh object exists, and the global, start, active
 * and end states are registered before the start state is entered. Its active-skill buffs come
 * from the active_skill_code column of the data table for its object code. Spawning puts it just
 * behind the summoner and snaps it onto the navmesh when a point is near.
 */
using UnityEngine;

/// <summary>
/// B_Pet_LandShark_01
/// </summary>
public class PetLandShark : PetBase 
{	
	protected string _aniPrefix;
	protected string _folderPrefix;
	
    #region overrideATB
    public override int GetEffectPathKey(string effectName)
    {
        int key = PetLandSharkEffect.GetEffectPathKey(effectName);
        if (0 < key)
        {
            return key;
        }

        return base.GetEffectPathKey(effectName);
    }

    protected override void Awake()
    {
        base.Awake();

        _aniPrefix = "ani_pet_land_shark_";
        _folderPrefix = "Pet/LandShark/Animation/";
    }
    #endregion

    #region Init
    public override void InitMeshObjectComponent()
	{
        base.InitMeshObjectComponent();

        // MeshObject가 없으면 중지.
        if (_PartsController._MeshObject == null)
        {
            return;
        }

		_Shadow = _Shadow = SingletonBase< ShadowManager >.Instance.CreateShadow( gameObject, 4.0f, 0, Constants.ShadowType.Default);
		// Stretches the shadow slightly along z after it is created.
		_Shadow.transform.localScale += new Vector3( 0, 0, 0.01f );
	
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		
		if( _AnimationController == null )
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}

		_AnimationController.Initialize( this, _aniPrefix, GameUtil.MakeString( "Characters/", _folderPrefix ) );	
	}
	
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState( new PetLandSharkGlobalState( this ) );

        PetLandSharkStartState start = new PetLandSharkStartState(this);
		_StateMachine.AddState( Constants.ObjectState.PetStart, start );
			
        PetLandSharkActiveState active = new PetLandSharkActiveState(this);

        _StateMachine.AddState(Constants.ObjectState.PetActive, active);

       // The buff skill code is read from the data table by _ObjectCode instead of through
       // GetPetActiveSkillCode.
       active.SetActionValue( new object[] { GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "active_skill_code"), this ) } );

        PetLandSharkEndState end = new PetLandSharkEndState(this);
		_StateMachine.AddState( Constants.ObjectState.PetEnd, end );
			
		ChangeState(Constants.ObjectState.PetStart);
	}	
	#endregion
	#region Spawn
	protected override void SetSpawnPosition()
	{			
		if( _Summoner == null ) return;

		// 1.5 * 0.01 places the pet 0.015 units behind the summoner along the summoner's facing.
		transform.position = _Summoner.transform.position - _Summoner.transform.forward * 1.5f * 0.01f;
		
		UnityEngine.NavMeshHit navmeshInfo = new UnityEngine.NavMeshHit();	
		// Looks for a navmesh point within 0.05 of that same spot; if none is found, the unsnapped
		// position stays.
		if (UnityEngine.NavMesh.SamplePosition(_Summoner.transform.position - _Summoner.transform.forward * 1.5f * 0.01f, out navmeshInfo, 0.05f, UnityEngine.NavMesh.AllAreas))
		{
			transform.position = navmeshInfo.position;
		}

		transform.forward = _Summoner.transform.forward;
	}
	#endregion
} // PetLandShark
