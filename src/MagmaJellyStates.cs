/*
 * Magma Jelly versions of the common monster states. Most of them only pass the owner to their
 * base class. The stun state places its stun effect higher for bosses than for other monsters. The
 * die state runs its own Animation, then Wait, then Delete sequence: it spawns the "die" effect
 * when waiting begins, and allows deletion once a countdown or _cd finishes and the mesh has no
 * animation components left.
 */
using UnityEngine;

public class MagmaJellyAttackDelayState : MonsterAttackDelayState
{
    public MagmaJellyAttackDelayState(MonsterRootBase owner)
        : base(owner)
    {
    }
}

public class MagmaJellyReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
    public MagmaJellyReturnToSpawnPosState(MonsterRootBase owner)
        : base(owner)
    {
    }
}

public class MagmaJellyDamagedState : MonsterDamagedState
{
    public MagmaJellyDamagedState(MonsterRootBase owner)
        : base(owner)
    {
    }
}


public class MagmaJellyKnockBackState : MonsterKnockBackState
{
    public MagmaJellyKnockBackState(MonsterRootBase owner)
        : base(owner)
    {
    }
}

public class MagmaJellyStunState : MonsterStunState
{
    public MagmaJellyStunState(MonsterRootBase owner)
        : base(owner)
    {
    }

    protected override void SetAbnormalEffect()
    {
        float addHeight = 0f;
        if (_owner.IsBossMonster() == true)
        {
            // Boss offset is 0.0065 × scale and the normal offset is 0.005 × scale. For example,
            // scale 100 places the effect 0.65 or 0.5 above _Height.
            addHeight = 0.0065f * _owner._Scale;
        }
        else
        {
            addHeight = 0.005f * _owner._Scale;
        }
        _abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StunEffect), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform);
        // The effect is first parented at the owner's transform and then raised by the actor
        // height plus the offset chosen above.
        _abnormalEffect.transform.position += (new Vector3(0f, _owner._Height + addHeight, 0f));
    }
}

public class MagmaJellyDieState : MonsterDieState
{
    //Jelly에서는 사용
    protected float _t;
  
  
    public MagmaJellyDieState(MonsterRootBase owner)
        : base(owner)
    {
    }
    

    public override void Enter()
    {
        base.Enter();

        // Forces the state to Animation whatever base.Enter set. The 1.2 s countdown only starts
        // running once the state reaches Wait.
        _state = State.Animation;
       
         _t = 1.2f;
    }
   
  
    protected void UpdateJellyAnimation()
    {
        if (true == _isDied)
            return;

        // The die effect is created only once, on the first frame after UpdateAnimation has moved
        // the state to Wait.
        UpdateAnimation();

        if(_state == State.Wait && null == _dieEff)
        {
            _dieEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
                _owner.GetEffectPathKey("die"),
                Constants.AssetCacheType.AssetBundleCacheAutoDelete,
                _owner.transform
                );
        }
    }
    //Jelly에서는 사용
    protected void UpdateJellyWait()
    {
      
        _t -= Time.deltaTime;

        // Wait ends when _cd completes or when 1.2 s have passed in Wait. If the mesh still has an
        // AnimationControllerBase or AnimationMoving component, the state stays in Wait and checks
        // again next frame.
        if(_cd._IsComplete || 0f >= _t)
        {         
			if(  _owner._PartsController._MeshObject.GetComponent<AnimationControllerBase>()==null &&
				_owner._PartsController._MeshObject.GetComponent<AnimationMoving>() ==null
				)           

            {
                if(_dieEff != null)
                {
                    SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(
                        _dieEff.GetHashCode(),
                        0.0f
                    );
                    _dieEff = null;
                }

                _state = State.Delete;
            }

          
        }
    }

    public override void Update()
    {
        // Any other state value does nothing in this Update.
        switch(_state)
        {
            case State.Animation:
                UpdateJellyAnimation();
                break;
            case State.Wait:
                UpdateJellyWait();
                break;
            case State.Delete:
                UpdateDelete();
                break;
        }
    }
}
