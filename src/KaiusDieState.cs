/*
 * Death state that runs the base entry, then spawns a death effect at the monster if _dieEff is
 * still unset and reparents it under the effect manager's object. Each frame it calls the base
 * update step that matches the current die phase.
 */
using System;
using UnityEngine;

public class KaiusDieState : MonsterDieState
{
  public KaiusDieState(MonsterRootBase owner)
    : base(owner)
  {
  }

  public override void Enter()
  {
    base.Enter();
    if (!((UnityEngine.Object) this._dieEff == (UnityEngine.Object) null))
      return;
    this._dieEff = (SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("die"), "AssetBundleCacheAutoDelete", this._owner.transform, (Action) null));
    // Moves the effect under the effect manager's object instead of the monster transform it was
    // created on.
    this._dieEff.SetParent(((UnityEngine.Component) SingletonGameObjectBase<EffectManager>.Instance).gameObject.transform);
  }

  public override void Update()
  {
    // Phases other than Animation, Wait and Delete do nothing here.
    switch (this._state)
    {
      case MonsterDieState.State.Animation:
        this.UpdateAnimation();
        break;
      case MonsterDieState.State.Wait:
        this.UpdateWait();
        break;
      case MonsterDieState.State.Delete:
        this.UpdateDelete();
        break;
    }
  }
}
