/*
 * Purple worm pet. It sets its animation name prefix and folder, resolves effect keys from its own
 * table before the base table, and builds a hidden shadow, an animation controller and a list of
 * body bones when the mesh is ready. It also registers its start, active and end states and enters
 * PetStart.
 */
using UnityEngine;

public class PetPurpleWorm : PetBase
{
	protected string _aniPrefix;
	protected string _folderPrefix;
	
	override protected void Awake()
	{
		base.Awake();

		_aniPrefix = "ani_pet_purple_worm_";
		_folderPrefix = "Pet/PurpleWorm/Animation/";
	}

	public override int GetEffectPathKey(string effectName)
	{
        // Skill의 EffectPath가 아니므로 Pet에 세팅된 EffectPath를 가져온다.
        int result = PetPurpleWormEffect.GetEffectPathKey(effectName);

        // PetPurpleWormEffect returns 0 for unknown names, so any non-positive result falls back
        // to the base lookup.
        if (0 < result)
        {
            return result;
        }

        return base.GetEffectPathKey(effectName);
	}

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        if (_PartsController._MeshObject == null)
            return;

        _Shadow = _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 4.0f, 0.0f, Constants.ShadowType.Default);
        // The shadow starts hidden.
        _Shadow.SetActive(false);

        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();

        if (_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

        // Clips load from "Characters/Pet/PurpleWorm/Animation/" with the "ani_pet_purple_worm_"
        // prefix.
        _AnimationController.Initialize(this, _aniPrefix, GameUtil.MakeString("Characters/", _folderPrefix));

        _Bones = new System.Collections.Generic.List<Transform>();
        if (_Bones.Count == 0)
        {
            int[] boneNames = { 3, 6, 8, 10 };
            for (int i = 0; i < boneNames.Length; ++i)
            {
                // The list holds Bone03, Bone06, Bone08 and Bone10 in that order ("00" pads, so 3
                // becomes "03"). The active state uses each neighbouring pair as one body segment.
                _Bones.Add(GameUtil.FindTransformByName(transform, "Bone" + boneNames[i].ToString("00")));
            }
        }
    }

    public override void InitStateMachine()
    {
        _StateMachine.SetGlobalState(new PetPurpleWormGlobalState(this));

        PetPurpleWormStartState start = new PetPurpleWormStartState(this);
        _StateMachine.AddState(Constants.ObjectState.PetStart, start);

        PetPurpleWormActiveState active = new PetPurpleWormActiveState(this);
        _StateMachine.AddState(Constants.ObjectState.PetActive, active);

        // Only the Active_1 buffs are given to the active state here; Active_2 buffs are fetched
        // when they are used.
        active.SetActionValue(GameUtil.GetBuffs(GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_1), this));

        PetPurpleWormEndState end = new PetPurpleWormEndState(this);
        _StateMachine.AddState(Constants.ObjectState.PetEnd, end);

        // PetStart immediately switches to PetActive when entered.
        ChangeState(Constants.ObjectState.PetStart);
    }

    public System.Collections.Generic.List<UnityEngine.Transform> _Bones { get; protected set; }
}
