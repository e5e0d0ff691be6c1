/*
 * The Lamia pet sets its animation prefix and folder in Awake, resolves effect names first through
 * PetLamiaEffect, and adds the Pet flag to its existence type. Once a mesh object exists, it gets
 * a shadow and an animation controller loaded from the Characters folder. InitStateMachine
 * registers the global, start, active and end states, hands the active state the Active_1 buffs
 * and enters the start state. Spawning copies the summoner's position and facing.
 */
using UnityEngine;

/// <summary>
/// B_Pet_Lamia
/// </summary>
public class PetLamia : PetBase 
{	
	protected string _aniPrefix;
	protected string _folderPrefix;
	
    #region Override
    public override int GetEffectPathKey(string effectName)
    {
        int key = PetLamiaEffect.GetEffectPathKey(effectName);
        if (0 < key)
        {
            return key;
        }

        return base.GetEffectPathKey(effectName);
    }

    protected override void Awake()
    {
        base.Awake();

        _aniPrefix = "ani_pet_lamia_";
        _folderPrefix = "Pet/lamia_spear/animation/";
    }
    #endregion

    #region Init
    protected override void SetTypes()
    {
        // The OR keeps any type bits already set while adding Pet.
        _ExistType |= Constants.ActorExistType.Pet;
    }

	public override void InitMeshObjectComponent()
	{
        base.InitMeshObjectComponent();

        // MeshObject가 없으면 중지.
        if (_PartsController._MeshObject == null)
        {
            return;
        }

		_Shadow = _Shadow = SingletonBase< ShadowManager >.Instance.CreateShadow( gameObject, 2.0f, 0, Constants.ShadowType.Default);
	
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		
		if( _AnimationController == null )
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}

		// Unlike Kaius, the path has no SP/ segment ahead of Characters/.
		_AnimationController.Initialize( this, _aniPrefix, GameUtil.MakeString( "Characters/", _folderPrefix ) );	
	}
	
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState( new PetLamiaGlobalState( this ) );

        PetLamiaStartState start = new PetLamiaStartState(this);
		_StateMachine.AddState( Constants.ObjectState.PetStart, start );
			
        PetLamiaActiveState active = new PetLamiaActiveState(this);

        _StateMachine.AddState(Constants.ObjectState.PetActive, active);

        active.SetActionValue(new object[] { GameUtil.GetBuffs(GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_1), this) });

        PetLamiaEndState end = new PetLamiaEndState(this);
		_StateMachine.AddState( Constants.ObjectState.PetEnd, end );
			
		// Entered last, after every state is registered.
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
} // PetLamia
