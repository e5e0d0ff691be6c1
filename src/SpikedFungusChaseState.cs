/// <summary> 스파이크 피칸 추적 상태
/// </summary>
public class SpikedFungusChaseState : MonsterChaseState
{
	/// <summary>
	/// Adds nothing to the base chase behaviour.
	/// </summary>
	public SpikedFungusChaseState(MonsterRootBase owner)
	:base(owner)
	{
	}	
}
