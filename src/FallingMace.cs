/*
 * A floor-button mace trap built on TrapBase. Awake switches off any navmesh obstacle and box
 * collider. InitMeshObjectComponent binds the shell model, floor button, animation controller and
 * optional shadow particle. InitStateMachine registers the idle, delay, attack and end states, and
 * party play adds a ready-order state. The idle state adds a trigger box; a trigger contact
 * latches _IsStepOn, and the machine then moves to the attack delay and the attack. The shared
 * attack states call the virtual hooks GetAtkAnimationName, PlayStepOnSound, AfterAttack,
 * GetAtkEffect and CreateWall, so subclasses change behaviour by overriding them.
 */
using UnityEngine;
using Constants;

public class FallingMace : TrapBase {
    public GameObject _Model { get; protected set; }
    public Animation _StoneAnimation { get; protected set; }
    public ParticleSystem _CrackParticle { get; protected set; }
    public GameObject _Bottom { get; protected set; }
    /// <summary>
    /// Set by the trigger callbacks and never cleared here; the idle states poll it to leave idle.
    /// </summary>
    public bool _IsStepOn { get; protected set; }
	public ParticleSystem _MaceShadow { get; protected set; }

    protected override void Awake()
    {
        base.Awake();

        _IsStepOn = false;

		// The trap starts neither blocking pathing nor catching triggers; CreateWall and
		// AddBoxCollider re-enable these components later.
		NavMeshObstacle obs = gameObject.GetComponent<NavMeshObstacle>();
		if (obs != null)
		{
			obs.enabled = false;
		}

		BoxCollider bc = gameObject.GetComponent<BoxCollider> ();
		if (bc != null)
		{
			bc.enabled = false;
		}
    }

    public override int GetEffectPathKey(string effectName)
    {
        int key = 0;
        // The name is lowercased, so "Effect" also matches; a key of zero means no match and
        // defers to the base lookup.
        switch (effectName.ToLower())
        {
            case "effect": key = 563909;    break;
        }
        if (key == 0) { return base.GetEffectPathKey(effectName); }
        return key;
    }

    public override void InitMeshObjectComponent()
    {
        // The lookup result is dereferenced directly, so the mesh must contain these named
        // children.
        _Model = GameUtil.FindTransformByName(_PartsController._MeshObject.transform, "region004_trap01_shell").gameObject;
        _StoneAnimation = null;
        _CrackParticle = null;

        _Bottom = GameUtil.FindTransformByName(_PartsController._MeshObject.transform, "trap_iron_mace_floor_button").gameObject;
        // Resting height of the button; StepOn lowers it to -0.0001 to show it pressed.
        _Bottom.transform.localPosition = new Vector3(0f, 0.002f, 0f);
		
        _AnimationController = _Model.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null) { _AnimationController = _Model.AddComponent<AnimationControllerBase>(); }

        _AnimationController.Initialize(this, "region004_trap01_", "Effects/Monster/00Trap/region004/");

		// 그림자 파티클. 파티클이 Mesh로만 존재해서 이 아래 부분에 파티클로 붙임(애니메이션 떄문에)
		Transform trans = GameUtil.FindTransformByName(_PartsController._MeshObject.transform, "trap_fallingmace_shadow");
		// The shadow is optional; when present it starts stopped, and the attack's hit event
		// starts it.
		if (trans != null)
		{
			_MaceShadow = trans.GetComponent<ParticleSystem>();
			_MaceShadow.Stop();
		}
    }

	public override void InitStateMachine()
    {
		// Solo play uses the plain idle and end states; party play swaps in the Obdenia idle and
		// end states and adds CommonReadyOrder, while the delay and attack states are the same in
		// both.
		if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
        {
            // State Machine
            _StateMachine.SetGlobalState(new FallingMaceGlobalState(this));

            _StateMachine.AddState(ObjectState.CommonIdle			, new FallingMaceIdleState(this));
            _StateMachine.AddState(ObjectState.CommonAttackDelay	, new FallingMaceBeforeAttackState(this));
            _StateMachine.AddState(ObjectState.CommonAttack			, new FallingMaceAttackState(this));
            _StateMachine.AddState(ObjectState.CommonEnd			, new FallingMaceEndGameState(this));
        }
        else
        {
            // State Machine
            _StateMachine.SetGlobalState(new FallingMaceGlobalState(this));

            _StateMachine.AddState(ObjectState.CommonIdle			, new ObdeniaFallingMaceIdleState(this));
            _StateMachine.AddState(ObjectState.CommonAttackDelay	, new FallingMaceBeforeAttackState(this));
            _StateMachine.AddState(ObjectState.CommonAttack			, new FallingMaceAttackState(this));
            _StateMachine.AddState(ObjectState.CommonEnd			, new ObdeniaFallingMaceEndGameState(this));
			_StateMachine.AddState(ObjectState.CommonReadyOrder		, new ObdeniaFallingMaceReadyOrderState(this));
        }
		ChangeState(ObjectState.CommonIdle);
    }

    public virtual string GetAtkAnimationName()
    {
        return "atk_bak";
    }

    public virtual void PlayStepOnSound()
    {
        SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play((int)OBTARIX.Audio.SoundPath.FIELD_TRAP01_LEVER01_SND, 1f, false, OBTARIX.Audio.MagnifyType.None);
    }

    public virtual void AfterAttack()
    {
        ChangeState(ObjectState.CommonEnd);
    }

    public virtual SimpleEffect GetAtkEffect()
    {
        return SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetEffectPathKey("effect"), "AssetBundleCacheAutoDelete", transform);
    }

    /// <summary>
    /// Turns the trap into a small non-carving obstacle (radius 0.013, height 0.03), reusing the
    /// component Awake disabled or adding one if none exists.
    /// </summary>
    public virtual void CreateWall() {
		NavMeshObstacle obs = gameObject.GetComponent<NavMeshObstacle>();
		if (obs == null)
		{
			obs = gameObject.AddComponent<NavMeshObstacle>();
		}
		obs.enabled = true;
		obs.radius = 0.013f;
		obs.height = 0.03f;
		obs.carving = false;
    }

    public void StepOn()
    {
        _Bottom.transform.localPosition = new Vector3(0f, -0.0001f, 0f);
    }

    /// <summary>
    /// Makes the trap a 0.04 x 0.01 x 0.04 trigger so a step can be detected; the idle states call
    /// this on Enter.
    /// </summary>
    public void AddBoxCollider()
    {
		BoxCollider box = gameObject.GetComponent<BoxCollider>();
		if (box == null)
		{
			box = gameObject.AddComponent<BoxCollider>();
		}
		box.enabled = true;
		box.isTrigger = true;
		box.size = new Vector3(0.04f, 0.01f, 0.04f);
    }

	#region Unity Event
	/// <summary>
	/// Any collider entering counts as a step; disabling this object's collider stops further
	/// trigger callbacks, so the step latches once.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		_IsStepOn = true;
		collider.enabled = false;
    }

	/// <summary>
	/// Same latch as OnTriggerEnter, for a collider that is already inside when the trigger is
	/// enabled.
	/// </summary>
	void OnTriggerStay(Collider col)
	{
		_IsStepOn = true;
		collider.enabled = false;
    }
    #endregion
}
