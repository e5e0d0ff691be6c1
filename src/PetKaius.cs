/*
 * A summoned pet that sets its animation name prefix and folder in Awake, resolves effect names
 * through PetKaiusEffect before falling back to the base lookup, and adds a shadow and an
 * animation controller once a mesh object exists. InitStateMachine registers the global, start,
 * active and end states and then enters the start state. Spawning places the pet exactly on its
 * summoner, facing the same way.
 */
using UnityEngine;

/// <summary>
/// B_Pet_Kaius_01
/// </summary>
public class PetKaius : PetBase 
{	
	protected string _aniPrefix;
	protected string _folderPrefix;
	
	protected override void Awake()
	{
		base.Awake();
		
		_aniPrefix = "ani_pet_kaius_";
		_folderPrefix = "pet/kaius/animation/";
		
	}
	#region override
	public override int GetEffectPathKey(string effectName) 
	{
		// PetKaiusEffect yields 0 for names it does not know, so only a positive key is taken as
		// this pet's own.
		int key = PetKaiusEffect.GetEffectPathKey(effectName);
		if(0<key)
		{
			return key;
		}
		
		return base.GetEffectPathKey(effectName);
	}	

	#region init
	public override void InitMeshObjectComponent()
	{
        base.InitMeshObjectComponent();

        // MeshObject가 없으면 중지.
        if (_PartsController._MeshObject == null)
        {
            return;
        }

		_Shadow = SingletonBase< ShadowManager >.Instance.CreateShadow( gameObject, 1.8f, 0, Constants.ShadowType.Default);
	
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		
		if( _AnimationController == null )
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		_AnimationController.Initialize( this, _aniPrefix, GameUtil.MakeString( "SP/", "Characters/", _folderPrefix ) );	
	}	
	
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState( new PetKaiusGlobalState( this ) );

        PetKaiusStartState start = new PetKaiusStartState(this);
		_StateMachine.AddState( Constants.ObjectState.PetStart, start );
			
        PetKaiusActiveState active = new PetKaiusActiveState(this);

        _StateMachine.AddState(Constants.ObjectState.PetActive, active);

		// The active state gets the buffs of the Active_1 skill as its action value before the
		// start state is entered.
		active.SetActionValue( new object[] { GameUtil.GetBuffs(GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_1), this ) } );

        PetKaiusEndState end = new PetKaiusEndState(this);
		_StateMachine.AddState( Constants.ObjectState.PetEnd, end );
			
		// Called last so that every state it can move to is already registered.
		ChangeState(Constants.ObjectState.PetStart);
	}	
	#endregion	
	#region spawn
	protected override void SetSpawnPosition()
	{			
		if( _Summoner == null ) return;

		transform.position = _Summoner.transform.position;

		transform.forward = _Summoner.transform.forward;
	}
	#endregion
	#endregion
} // PetKaius
