/// <summary>
/// Stun state with no behaviour of its own beyond the base monster stun state.
/// </summary>
public class KaiusStunState : MonsterStunState
{
  public KaiusStunState(MonsterRootBase owner)
    : base(owner)
  {
  }
}
