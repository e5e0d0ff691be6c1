/*
 * Ranged skill. After the base Enter, StartSkillAnimation plays skill clip 5 when there is a
 * target, caches the head and jaw bones on first use, and spawns a charge effect on the head. An
 * Attack animation event runs SpawnBullet, which launches a projectile from the jaw along the
 * owner's facing, with its own three-state machine and a ground shadow. All other events go to the
 * base handler, and Leave deletes the head effect.
 */
using UnityEngine;
using ActorCommonAniName = Constants.ActorCommonAniName;

public class KaiusSkillAction5State : MonsterSkillStateBase
{
  protected SimpleEffect _effect;
  protected Transform _head;
  protected Transform _jaw;

  public KaiusSkillAction5State(MonsterRootBase owner)
    : base(owner)
  {
  }

  public override string GetSkillAnimationName()
  {
    return _owner.GetSkillAnimationName(5);
  }

  public override void Enter()
  {
    base.Enter();
  }

  public override void StartSkillAnimation()
  {
    if (_owner._TargetObject != null)
    {
      _owner._MoveController.Stop();
      // Attack speed scales the clip only when it is above zero; otherwise the clip plays at its
      // default rate.
      if (_owner._AtkSpeed > 0.0)
        _owner._AnimationController.Play(GetSkillAnimationName(), _owner._AtkSpeed, WrapMode.Clamp, false);
      else
        _owner._AnimationController.Play(GetSkillAnimationName(), WrapMode.Clamp, false);
    }
    // Each bone is looked up only while unresolved, so a found bone is kept across casts; a
    // missing bone stays null and is searched for again next time.
    if (_head == null)
      _head = GameUtil.FindTransformByName(_owner.transform, "Bip001 Head");
    if (_jaw == null)
      _jaw = GameUtil.FindTransformByName(_owner.transform, "Bip001 Jaw01");
    // This effect is created on every call, whether or not a target was found.
    _effect = (SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("4lh"), "AssetBundleCacheAutoDelete", _head, null));
  }

  public override void Leave()
  {
    base.Leave();
    if (!(_effect != null))
      return;
    SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0.0f);
    _effect = null;
  }

  public override bool OnMessage(object sender, BaseEvent evt)
  {
    bool handled = false;
    switch (evt._commonEventType)
    {
      case CommonEventType.AnimationEvent:
        AnimationEvent animationEvent = evt as AnimationEvent;
        switch (animationEvent._AniEventType)
        {
          case AnimationEventType.Attack:
            SpawnBullet();
            handled = true;
            break;
        }
        break;
    }
    // Only the Attack event is consumed here; everything else, including other animation events,
    // falls through to the base.
    if (handled)
      return true;
    else
      return base.OnMessage(sender, evt);
  }

  private void SpawnBullet()
  {
    // Each bullet gets a new state machine with its own state objects.
    StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
    stateMachine.AddState(Constants.ObjectState.CommonStart, new ProjectileReadyState());
    stateMachine.AddState(Constants.ObjectState.CommonMove, new ProjectileMoveState());
    stateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinish2State());
    Vector3 position = _owner.transform.position;
    if (_jaw != null)
      position = _jaw.position;
    Proj.ProjectileInfo projectileInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
    projectileInfo._MoveDirection = _owner.transform.forward;
    projectileInfo._ExplosionEffectPathKey = _owner.GetEffectPathKey("4fb");
    // Life is shortened by the horizontal gap between jaw and body. A jaw 0.3 from the root
    // horizontally, at any height, cuts _LifeValue by 0.3.
    projectileInfo._LifeValue -= Vector3.Distance(new Vector3(position.x, _owner.transform.position.y, position.z), _owner.transform.position);
    Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("4f"), "AssetBundleCacheAutoDelete", position, projectileInfo, stateMachine, null, true, 0);
    GameObject shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(projectile.gameObject, 1.5f, 0.0f, Constants.ShadowType.Projectile);
    // The shadow's rotation is reset, and the shadow is lowered slightly below the projectile's
    // local origin.
    shadow.transform.localRotation = Quaternion.identity;
    Vector3 localPosition = shadow.transform.localPosition;
    localPosition.y = -0.016f;
    shadow.transform.localPosition = localPosition;
  }
}
