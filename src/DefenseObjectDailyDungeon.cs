/*
 * Adds a daily-dungeon variant of the defense object, along with a shared table of its effect
 * keys. On Awake it registers with ModeDailyDungeonManager, takes the shared effect keys and fixed
 * animation names, and joins the player side as a defense object hostile to monsters. Its state
 * machine replaces the destroy state and adds a special-action state; both store their
 * continuation in _CompleteAction instead of running it at once. Mesh setup loads the prop and
 * starts the looping idle animation and idle effect. Damage also pushes HP to the manager while
 * the daily dungeon scene is active.
 */
using UnityEngine;
using Constants;

public class DefenseObjectDailyDungeonEffect
{
    /// <summary>
    /// Built on first request and then returned as the same array every time. Writing into it
    /// changes the keys for every object that holds it.
    /// </summary>
    private static int[] _effectPaths = null;

    private static void SetEffects()
    {
        if (_effectPaths == null)
        {
            // Three keys, which GetEffectKey indexes by action type. The array therefore needs at
            // least DefenseObjectActionType.MAX entries.
            _effectPaths = new int[] { 550145, 550147, 550146 };
        }
    }

    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}



public class DefenseObjectDailyDungeon : DefenseObjectBase
{
    /// <summary>
    /// Null until the daily dungeon destroy or special-action state assigns its CompleteAction.
    /// Invoking it runs that state's base Enter.
    /// </summary>
    public System.Action _CompleteAction = null;

    protected override void Awake()
    {
        base.Awake();

        // 싱글톤에 방어 오브젝트 등록
        SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.SetDefenseObject(this);

        // 이펙트 리스트 셋팅
        int index = 0;

        // Replaces the array allocated in base.Awake with the shared static array.
        _EffectPathKey = DefenseObjectDailyDungeonEffect.GetEffectPaths();
        if (_AnimaionPathKey != null)
        {
            // The middle slot is empty, so GetAnimationKey returns an empty string for that
            // action. The loop copies MAX entries from this three-entry array, so MAX must not
            // exceed 3.
            string[] ani = new string[] { "defenseobj_002_idle_001", string.Empty, "defenseobj_002_broken_001" };

            for (index = 0; index < (int)DefenseObjectActionType.MAX; index++)
            {
                _AnimaionPathKey[index] = ani[index];
            }
        }

        // 타겟팅 셋팅
        ChangeForceGroup(Constants.ForceGroupType.Player);
        // The object stays in the Player force group and is also added to the DefenseObject group.
        AddForceGroup(Constants.ForceGroupType.DefenseObject);
        ChangeHostileForceGroup(Constants.ForceGroupType.Monster);
    }

    public override void InitStateMachine()
    {
        StageObjectGlobalStateBase globalState = new StageObjectGlobalStateBase(this);
        _StateMachine.SetGlobalState(globalState);

        DefenseObjectIdleState dfObjectIdle = new DefenseObjectIdleState(this);
        _StateMachine.AddState(ObjectState.StageObjectIdle, dfObjectIdle);

        DefenseObjectDamegedState dfObjectDamaged = new DefenseObjectDamegedState(this);
        _StateMachine.AddState(ObjectState.StageObjectDamaged, dfObjectDamaged);

        DefenseObjectDailyDungeonDestroyState dfObjectDie = new DefenseObjectDailyDungeonDestroyState(this);
        _StateMachine.AddState(ObjectState.StageObjectDestroy, dfObjectDie);

        DefenseObjectDailyDungeonSpecialAction dfObjectSpecialActionDailyDungeon = new DefenseObjectDailyDungeonSpecialAction(this);
        _StateMachine.AddState(ObjectState.StageObjectSpecialAction, dfObjectSpecialActionDailyDungeon);

        ChangeState(ObjectState.StageObjectIdle, true);
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // 일일던전에서는씬전환 안하고 바로 프랍 로드
        _AnimationController.Initialize(this, string.Empty, "Background/" + "prop/defenseobj_001");
        // The idle animation loops, and the idle effect is created at this object's own transform.
        _AnimationController.Play(GetAnimationKey((int)DefenseObjectActionType.IDLE), WrapMode.Loop);
        CreateSimpleEffect((int)DefenseObjectActionType.IDLE, transform);
    }

    public override void TakeDamage(BuffEvent buffEvent, bool effect = true)
    {
        base.TakeDamage(buffEvent, effect);

        // 체력 갱신
        if (IsDefenseObject() && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeDailyDungeon)
        {
            // Besides the base percentage update, the dungeon manager receives raw current and max
            // HP, but only in the daily dungeon scene.
            SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.SetDefenseObjectHealthPoint(_CurrentHp, _MaxHp);
        }
    }

    public override void CreateHpBar(float height, float scale)
    {
        if (_UIHpbar != null)
        {
            return;
        }

        // Ignores height and scale and always builds the daily dungeon bar type.
        _UIHpbar = UICtnHpBarDefenseObjectDailyDungeon.Create(this);
    }

    protected override void _Spawn()
    {
        // Height scales with _Scale, so a scale of 2 gives 0.036. It is set before base._Spawn,
        // which calls CreateHpBar with it.
        _Height = 0.018f * _Scale;
        base._Spawn();

        // The hit radius is set after spawning and stays fixed at 0.025 whatever the scale.
        _HitRadius = 0.025f;
    }

    /// <summary>
    /// 스테이지의 비동기 이벤트 연출 관련
    /// </summary>
    public override void StageEventAction(StageEventState type)
    {
    }
}
