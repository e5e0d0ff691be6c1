/// <summary>
/// Return-to-spawn state that adds nothing to the base monster return-to-spawn state.
/// </summary>
public class KaiusReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
  public KaiusReturnToSpawnPosState(MonsterRootBase owner)
    : base(owner)
  {
  }
}
