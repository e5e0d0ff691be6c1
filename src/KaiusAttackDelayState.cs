/// <summary>
/// Attack-delay state that keeps the base behaviour but sets _isTraceMove to false when it is
/// built.
/// </summary>
public class KaiusAttackDelayState : MonsterAttackDelayState
{
  public KaiusAttackDelayState(MonsterRootBase owner)
    : base(owner)
  {
    this._isTraceMove = false;
  }
}
