/// <summary>
/// Damaged state with no behaviour of its own beyond the base monster damaged state.
/// </summary>
public class KaiusDamagedState : MonsterDamagedState
{
  public KaiusDamagedState(MonsterRootBase owner)
    : base(owner)
  {
  }
}
