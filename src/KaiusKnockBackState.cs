/// <summary>
/// Knock-back state with no behaviour of its own beyond the base monster knock-back state.
/// </summary>
public class KaiusKnockBackState : MonsterKnockBackState
{
  public KaiusKnockBackState(MonsterRootBase owner)
    : base(owner)
  {
  }
}
