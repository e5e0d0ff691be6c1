/// <summary>
/// Knock-back state for the worm, using MonsterKnockBackState behaviour unchanged.
/// </summary>
public class PurpleWormKnockBackState : MonsterKnockBackState
{
	public PurpleWormKnockBackState(MonsterRootBase owner) : base(owner)
	{
	}
}
