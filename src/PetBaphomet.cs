/*
 * Defines the Baphomet pet: it sets the animation name prefix and folder, and it looks up effect
 * names in its own table before falling back to the base lookup. InitStateMachine wires the
 * global, start, active and end states. It passes the two active-skill buff lists to the active
 * state in the order that state reads them, then enters PetStart, which moves straight on to
 * PetActive.
 */
using UnityEngine;

public class PetBaphomet : PetBase
{
    protected string _aniPrefix;
    protected string _folderPrefix;

    protected override void Awake()
    {
        base.Awake();
        _aniPrefix = "ani_pet_baphomet_";
        _folderPrefix = "Pet/Baphomet/Animation/";
    }

    public override int GetEffectPathKey(string effectName)
    {
        // A key of zero means the Baphomet table has no such name, so the lookup falls back to the
        // base class.
        int key = PetBaphometEffect.GetEffectPathKey(effectName);
        if (0 < key)
            return key;
        return base.GetEffectPathKey(effectName);
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // Without a mesh, neither the shadow nor the animation controller is set up.
        if (_PartsController._MeshObject == null) return;

        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 1.8f);
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        }
        // Clip names use the "ani_pet_baphomet_" prefix and load from
        // "Characters/Pet/Baphomet/Animation/".
        _AnimationController.Initialize(this, _aniPrefix, "Characters/" + _folderPrefix);
    }

    public override void InitStateMachine()
    {
        _StateMachine.SetGlobalState(new PetBaphometGlobalState(this));

        PetBaphometStartState startState = new PetBaphometStartState(this);
        _StateMachine.AddState(Constants.ObjectState.PetStart, startState);
        PetBaphometActiveState activeState = new PetBaphometActiveState(this);
        _StateMachine.AddState(Constants.ObjectState.PetActive, activeState);
        // The active state reads index 0 as its main buffs (Active_1) and index 1 as its sub buffs
        // (Active_2).
        activeState.SetActionValue(
            new object[] { 
            GameUtil.GetBuffs(GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_1), this), 
            GameUtil.GetBuffs(GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_2), this),
            }
        );
        PetBaphometEndState endState = new PetBaphometEndState(this);
        _StateMachine.AddState(Constants.ObjectState.PetEnd, endState);
        ChangeState(Constants.ObjectState.PetStart);
    }

    protected override void SetSpawnPosition()
    {
        // With no summoner, the spawn position and facing are left unchanged.
        if (_Summoner != null)
        {
            this.transform.position = _Summoner.transform.position;
            this.transform.transform.forward = _Summoner.transform.forward;
        }
    }
}
