/*
 * Runs a treasure chest stage object with two states, closed and open. InitStateMachine registers
 * both and enters the closed state. InitMeshObjectComponent finds or adds the animation controller
 * on the mesh's first child and creates a shadow. SetNavmeshObstacle builds a tiny, disabled,
 * unparented obstacle at y -1000; on the first Update in which that obstacle exists, it is moved
 * under the box and enabled. Drop requests a gold drop and adds one to the find-treasure
 * achievement, and the open state calls it once per opening.
 */
using UnityEngine;

/// <summary>
/// Builds a new one-element array on every call, so callers never share it; the key is the same one
/// TreasureBoxOpenState passes to PlayObjectSound.
/// </summary>
public class TreasureBoxSound
{
    public static int[] GetSoundPaths()
    {
        return new int[]
        {
            454200
        };
    }
}

public class TreasureBox : StageObjectBase , IOpenCloseObject
{
    /// <summary>
    /// Stays false until Update has parented and enabled _NavMeshObstacle, so that attach step runs
    /// only once.
    /// </summary>
    protected bool _isSetObstacle;

    public override void InitStateMachine()
    {
        TreasureBoxCloseState idleState = new TreasureBoxCloseState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectClose, idleState);

        TreasureBoxOpenState attackState = new TreasureBoxOpenState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectOpen, attackState);

        // The closed state's Enter dereferences _AnimationController, so the controller must
        // already be set when this state is entered.
        ChangeState(Constants.ObjectState.StageObjectClose);
    }

    protected override void _Spawn()
    {
        // When auto-battle search is on, _IsDetect keeps whatever value it already had.
        if(_IsAutoBattleSearch == false)
        {
            _IsDetect = false;
        }
    }

    protected override void InitObjectRootComponent()
    {
        base.InitObjectRootComponent();
    }

    public override void InitMeshObjectComponent()
    {
        // With no mesh object, neither the animation controller nor the shadow is created, and
        // both box states then have no controller to play on.
        if (_PartsController._MeshObject == null)
        {
            return;
        }

        // Unlike the breakable objects, the controller lives on child index 0 of the mesh rather
        // than on the mesh itself, and it is added there if missing.
        _AnimationController = _PartsController._MeshObject.transform.GetChild(0).GetComponent<StageObjectAniController>();

		if( _AnimationController == null )
        {
            _AnimationController = _PartsController._MeshObject.transform.GetChild(0).gameObject.AddComponent<StageObjectAniController>();
        }

        _AnimationController.Initialize( this , "treasurebox_", "Background/prop/" +"model_treasurebox_001/Animation/"  );

        // The shadow is attached to this object's own game object, not to the mesh.
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 2.3f, 0.0f, Constants.ShadowType.Default);
    }

    protected override void Update()
    {
        base.Update();

        // Until this block runs, the obstacle made by SetNavmeshObstacle sits disabled at (0,
        // -1000, 0) with no parent. Here it takes the box's origin, identity rotation and unit
        // scale before it is enabled.
        if(_isSetObstacle == false && _NavMeshObstacle != null)
        {
            _NavMeshObstacle.gameObject.transform.parent = transform;
            _NavMeshObstacle.gameObject.transform.localPosition = new Vector3(0, 0, 0);

            _NavMeshObstacle.gameObject.transform.localRotation = Quaternion.identity;
            _NavMeshObstacle.gameObject.transform.localScale = Vector3.one;

            _NavMeshObstacle.enabled = true;
            _isSetObstacle = true;
        }
    }

    public override void SetNavmeshObstacle(bool bCarve = false)
    {
        GameObject obstacleObj = new GameObject("obstacle");
        // The starting position keeps the obstacle far below the stage until Update reparents it.
        obstacleObj.transform.position = new Vector3(0, -1000, 0);
        _NavMeshObstacle = obstacleObj.AddComponent<NavMeshObstacle>();
        _NavMeshObstacle.radius = 0.005f;
        // The height is scaled to one hundredth of the component's default, and the radius is set
        // to 0.005.
        _NavMeshObstacle.height *= 0.01f;
        _NavMeshObstacle.enabled = false;
        _NavMeshObstacle.carving = bCarve;
    }

    public override void Drop()
    {
        // Each call adds one to the achievement counter, so a second call would count the same box
        // twice; TreasureBoxOpenState's _dropComplete flag prevents that.
        Drop.DropOption dropOption = global::Drop.DropOption.Gold;
        SingletonGameObjectBase<ItemDropManager>.Instance.Drop(this, dropOption);
        SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_FindTreasureBox , 1 );

    }


}
