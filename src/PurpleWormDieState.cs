/*
 * Death state that runs the base die phases and, in the Delete phase, also deletes the _hole_stone
 * effect of a PurpleWorm or ObdeniaPurpleWorm owner.
 */
using UnityEngine;


public class PurpleWormDieState : MonsterDieState
{
	public PurpleWormDieState(MonsterRootBase owner) : base(owner)
	{
	}
	
	public override void Update ()
	{
		switch(_state)
		{
		case MonsterDieState.State.Animation:
			{
				UpdateAnimation();
			}
			break;
		case MonsterDieState.State.Wait:
			{
				UpdateWait();
			}
			break;
		case MonsterDieState.State.Delete:
			{
				UpdateDelete();

				if(_owner != null)
				{
					PurpleWorm pw = _owner as PurpleWorm;
					ObdeniaPurpleWorm npw = _owner as ObdeniaPurpleWorm;
					// Only the first matching owner type is handled. Nulling the field makes the
					// null check skip the delete on later Delete frames.
					if(pw != null && pw._hole_stone != null)
					{
						SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( pw._hole_stone.GetHashCode(), 0 );
						pw._hole_stone = null;
					}
					else if(npw != null && npw._hole_stone != null)
					{
						SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( npw._hole_stone.GetHashCode(), 0 );
						npw._hole_stone = null;
					}	
				}
			}
			break;
		}
	}
}
