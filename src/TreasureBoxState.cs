/*
 * Holds the treasure box's two states. The closed state plays the closed idle animation and
 * attaches an idle effect. Every Update it then searches for player-force objects near the box and
 * opens when a qualifying one is found. In real party play any player qualifies; otherwise only a
 * hero does. The open state attaches an outline effect, plays the opening animation once with its
 * sound, marks the box dead and sets HP to 0. Its Update then waits for the animation to stop
 * before calling Drop exactly once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared parent of both treasure box states; it adds nothing to StageObjectStateBase.
/// </summary>
public class TreasureBoxBaseState : StageObjectStateBase
{
    public TreasureBoxBaseState(StageObjectBase owner)
        : base(owner)
    {
    }
}


public class TreasureBoxCloseState : TreasureBoxBaseState
{
    /// <summary>
    /// Loaded again on every Enter and parented to the box; it is hidden once an opener is found.
    /// </summary>
    private GameObject _effectIdle;

	/// <summary>
	/// This is the search distance passed to FindObjectList each frame while the box is closed.
	/// </summary>
	private float _interectionDistance = 0.02f;

	public TreasureBoxCloseState(StageObjectBase owner)
		: base(owner)
    {
    }

    public override void Enter()
    {
        _owner._AnimationController.Play(Constants.StageObjectCommonAniName.closeidle_001.ToString(), false);
        _effectIdle = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(567101) as GameObject;
        _effectIdle.transform.parent = _owner.transform;
        _effectIdle.transform.localPosition = new Vector3(0, 0.005f, 0);
    }

    public override void Update()
    {
		// The query runs on every Update of the closed state, using the force-group filter Player
		// and object type All.
		List<ObjectBase> touchingList = SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList( _owner, _interectionDistance, Constants.ForceGroupType.Player, 360, 2f, Constants.ObjectType.All);

		foreach ( ObjectBase enemy in touchingList )
		{ 
			// 파티 플레이 중인가?
            if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party && !SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty)
            {
                if (enemy.IsPlayer())
                {
                    // 이펙트 끄기,
                    _effectIdle.gameObject.SetActive(false);
                    // The effect is deactivated, not destroyed, before the switch to the open
                    // state.
                    _owner.ChangeState(Constants.ObjectState.StageObjectOpen);
                }
            }
            else
            {
                // 영웅이 닿을 경우
                if (enemy.IsHero())
                {
                    // 이펙트 끄기,
                    _effectIdle.gameObject.SetActive(false);
                    _owner.ChangeState(Constants.ObjectState.StageObjectOpen);
                }
            }
        }
    }

    #region 아이템 드롭테이블..
    /// <summary>
    /// Reads drop_item1 through drop_item3 for this object code from the data table, in order, into
    /// a local list.
    /// </summary>
    private void DropItem()
    {
        List<int> dropItem = new List<int>();
        for (int i = 1; i <= 3; i++)
        {
            dropItem.Add((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "drop_item" + i));
        }
    }
    #endregion
}


public class TreasureBoxOpenState : TreasureBoxBaseState
{
    /// <summary>
    /// Reset to false in Enter and set to true by the first Update after the animation ends, so
    /// Drop runs once per opening.
    /// </summary>
    private bool _dropComplete;

	public TreasureBoxOpenState(StageObjectBase owner)
		: base(owner)
    {
    }

    public override void Enter()
    {
        GameObject effectOutline = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(567100) as GameObject;

        // A null outline effect is skipped, and the rest of Enter still runs.
        if (effectOutline != null)
        {

            // 오픈이펙트의 앵글는 회전되있으면 안되기 때문에 바디에 넣기전에 기존값을 보관한다.
            Quaternion angle = effectOutline.transform.rotation;
            Vector3 scale = effectOutline.transform.localScale;

            effectOutline.transform.parent = _owner.transform;
            effectOutline.transform.localPosition = new Vector3(0, 0, 0);
            // The world rotation saved before parenting is written back after it, and the old
            // local scale value is restored, so only the position snaps to the box's origin.
            effectOutline.transform.rotation = angle;
            effectOutline.transform.localScale = scale;
        }

        // WrapMode.Once lets _IsPlaying turn false when the clip ends, which is what Update waits
        // for.
        _owner._AnimationController.Play(Constants.StageObjectCommonAniName.openning_001.ToString(), WrapMode.Once , false);
        _dropComplete = false;
        
        PlayObjectSound(454200);

        // The box is registered as dead with ObjectManager before its HP is zeroed.
        SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);

        _owner.SetHp(0);
	}

    public override void Update()
    {
        // While the animation plays nothing happens. On the first frame after it stops, the flag
        // is set and Drop is called, and later frames only return.
        if(_owner._AnimationController._IsPlaying == false)
        {
            if(_dropComplete == false)
            {
                _dropComplete = true;
                _owner.Drop();
            }
            return;
        }
    }
}
