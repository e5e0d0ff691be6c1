/*
 * Defines the leaf trap object and its static sound and effect id tables. InitMeshObjectComponent
 * turns a backward-facing trap to face forward, sorts mesh children into trap pieces and leaves by
 * name, and finds or attaches an AnimationControllerBase. SetObjectCode loads the buffs and sets a
 * 0.5 s attack start delay. InitStateMachine registers the LeafTrap states for solo play, or the
 * ObdeniaLeafTrap states plus a ReadyOrder state for party play, and then starts in CommonIdle.
 * The global state forces CommonEnd once the stage is complete, and the idle state moves to
 * CommonAttack when a target is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeafTrapSound
{
    static int[] _soundPaths = null;
    static void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[]
            {
                454400,		//잎 포켓
            };
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}

public class LeafTrapEffect
{
    static int[] _effectPaths = null;
    static void SetEffects()
    {
        if (_effectPaths == null)
        {
            _effectPaths = new int[]
            {
                563000,     //Objects/Effect/SideQuest_Effect/prefabs/LeafTrap_Actor   
            };
        }
    }

    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}

public class LeafTrap : TrapBase
{
    public List<GameObject> _ChildTraps { get; protected set; }
    public List<GameObject> _ChildLeafs { get; protected set; }
    public List<BuffEvent> _BuffEvents { get; protected set; }

    public float _AttackStartDelay { get; protected set; }

    public override void InitMeshObjectComponent()
    {
        if (_PartsController._MeshObject == null)
        {
            return;
        }

        // Only an exactly backward facing is flipped; every other direction is kept.
        if(transform.forward == -Vector3.forward)
        {
            transform.forward = Vector3.forward;
        }
        
        _ChildTraps = new List<GameObject>();
        _ChildLeafs = new List<GameObject>();

        for (int i = 0; i < _PartsController._MeshObject.transform.childCount - 1; i++)
        {
            if (_PartsController._MeshObject.transform.GetChild(i) != null)
            {
                // Children whose name contains "region001_trap" are treated as trap pieces; all
                // others are treated as leaves.
                if (_PartsController._MeshObject.transform.GetChild(i).name.Contains("region001_trap"))
                {
                    _ChildTraps.Add(_PartsController._MeshObject.transform.GetChild(i).gameObject);
                }
                else
                {
                    _ChildLeafs.Add(_PartsController._MeshObject.transform.GetChild(i).gameObject);
                }
            }
        }

        // Controller lookup order: on the mesh object, then in its children. If neither has one, a
        // new controller is added to the object holding an Animation component.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.GetComponentInChildren<AnimationControllerBase>();
        }

        if (_AnimationController == null)
        {
            Animation ani = _PartsController._MeshObject.GetComponent<Animation>();
            if (ani == null)
            {
                ani = _PartsController._MeshObject.GetComponentInChildren<Animation>();
            }

            // Assumes an Animation component exists on the mesh or one of its children at this
            // point.
            _AnimationController = ani.gameObject.AddComponent<AnimationControllerBase>();
        }

        _AnimationController.Initialize(this, "region001_trap02_", "Characters/Monster/00.Trap/region001_trap02/Animation/");
    }


    public override void SetObjectCode(int code)
    {
        base.SetObjectCode(code);

        _BuffEvents = GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "trap_skill1_code"), this);

        // Fixed at 0.5 s and not read from the data table.
        _AttackStartDelay = 0.5f;
    }

    public override void InitStateMachine()
    {
        // Party play uses the ObdeniaLeafTrap state classes and also registers CommonReadyOrder.
        if (!StageManager.Instance._IsPartyPlay)
        {
            _StateMachine.SetGlobalState(new LeafTrapGlobalState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonIdle, new LeafTrapIdleState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonAttack, new LeafTrapAttackState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonAttackDelay, new LeafTrapAttackDelayState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonEnd, new LeafTrapEndGameState(this));
        }
        else
        {
            _StateMachine.SetGlobalState(new ObdeniaLeafTrapGlobalState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonIdle, new ObdeniaLeafTrapIdleState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonAttack, new ObdeniaLeafTrapAttackState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonAttackDelay, new ObdeniaLeafTrapAttackDelayState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonEnd, new ObdeniaLeafTrapEndGameState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonReadyOrder, new ObdeniaLeafTrapReadyOrderState(this));
        }
        
        ChangeState(Constants.ObjectState.CommonIdle);
    }
    
    public override int GetEffectPathKey(string effectName)
    {
        int pathKey = 0;

        // The match ignores case, so "Effect" also maps to 563000, the id in LeafTrapEffect.
        switch (effectName.ToLower())
        {
            case "effect":
                pathKey = 563000;
                break;
        }

        // 0 means no local match, and the name is passed to the base class instead.
        if (pathKey == 0)
        {
            return base.GetEffectPathKey(effectName);
        }
        else
        {
            return pathKey;
        }
    }
}

public class LeafTrapBaseState : State<object>
{
    protected LeafTrap _owner;
    public LeafTrapBaseState(ObjectBase owner)
    {
        _owner = owner as LeafTrap;
    }
}

public class LeafTrapGlobalState : LeafTrapBaseState
{
    public LeafTrapGlobalState(ObjectBase owner) : base(owner)
    {

    }

    public override void Update()
    {
        // The CurrentKey check keeps CommonEnd from being re-entered on every update once the
        // stage is complete.
        if (_owner.IsStageComplete()
            && _owner._StateMachine._CurrentKey != Constants.ObjectState.CommonEnd)
        {
            _owner.ChangeState(Constants.ObjectState.CommonEnd);
            return;
        }
    }
}

public class LeafTrapIdleState : LeafTrapBaseState
{
    public LeafTrapIdleState(ObjectBase owner) : base(owner)
    {

    }

    public override void Update()
    {
        if (_owner.SettingTarget())
        {
            // Passes _AttackStartDelay, 0.5 s as set in SetObjectCode, to ChangeState together
            // with true.
            _owner.ChangeState(Constants.ObjectState.CommonAttack, true, _owner._AttackStartDelay);
        }
    }
}
