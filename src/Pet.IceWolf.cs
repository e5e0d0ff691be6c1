/*
 * Sets up the ice wolf pet actor. Awake stores an animation prefix and folder, and
 * InitMeshObjectComponent uses them to initialise the animation controller on the mesh along with
 * a shadow. InitStateMachine registers a global state plus start, active and end states, hands the
 * active state the buffs of the first active skill, and then enters the start state. Effect
 * lookups try the ice wolf table first and fall back to the base lookup. The pet spawns at its
 * summoner's position, facing the same way.
 */
using OBTARIX;
using static OBTARIX.Audio;
using Holoville.HOTween;
using UnityEngine;

public class PetIceWolf : PetBase
{
    protected string _aniPrefix;
    protected string _folderPrefix;

    public PetIceWolf()
    {
    }

    public override int GetEffectPathKey(string effectName)
    {
        int effectPathKey = PetIceWolfEffect.GetEffectPathKey(effectName);
        // A key above zero means the ice wolf table knows the effect; zero or below defers to the
        // base lookup.
        if (effectPathKey > 0)
        {
            return effectPathKey;
        }
        return base.GetEffectPathKey(effectName);
    }

    protected override void Awake()
    {
        base.Awake();
        // InitMeshObjectComponent builds the animation controller from these two prefixes, so they
        // must be set before it runs.
        this._aniPrefix = "pet_lightning-wolf_";
        this._folderPrefix = "Pet/ice-wolf/Animation/";
    }

    protected override void SetTypes()
    {
        this._ExistType |= Constants.ActorExistType.Pet;
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();
        if (this._PartsController._MeshObject != null)
        {
            this._Shadow = this._Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(base.gameObject, 2f, 0f, Constants.ShadowType.Default);
            this._AnimationController = this._PartsController._MeshObject.GetComponent<AnimationControllerBase>();
            // Reuses an animation controller already on the mesh and adds one only when none
            // exists.
            if (this._AnimationController == null)
            {
                this._AnimationController = this._PartsController._MeshObject.AddComponent<AnimationControllerBase>();
            }
            this._AnimationController.Initialize(this, this._aniPrefix, GameUtil.MakeString(new object[] { "Characters/", this._folderPrefix }));
        }
    }

    public override void InitStateMachine()
    {
        this._StateMachine.SetGlobalState(new PetIceWolfGlobalState(this));
        PetIceWolfStartState startedState = new PetIceWolfStartState(this);
        this._StateMachine.AddState(Constants.ObjectState.PetStart, startedState);
        PetIceWolfActiveState activeState = new PetIceWolfActiveState(this);
        this._StateMachine.AddState(Constants.ObjectState.PetActive, activeState);
        // The buffs are computed once here, with this pet as the source, and stored on the active
        // state for its periodic ticks.
        activeState.SetActionValue(new object[] { GameUtil.GetBuffs(base.GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_1), this, null) });
        PetIceWolfEndState endState = new PetIceWolfEndState(this);
        this._StateMachine.AddState(Constants.ObjectState.PetEnd, endState);
        // Every state is registered before the first state change, so the start state can hand off
        // to the others.
        base.ChangeState(Constants.ObjectState.PetStart, true, new object[0]);
    }

    protected override void SetSpawnPosition()
    {
        // With no summoner, the position and facing are left as they are.
        if (this._Summoner != null)
        {
            base.transform.position = this._Summoner.transform.position;
            base.transform.transform.forward = this._Summoner.transform.forward;
        }
    }
}
