/// <summary>
/// Party-play end state: the same as solo play.
/// </summary>
public class ObdeniaDragonHeadEndGameState : DragonHeadEndGameState
{
	public ObdeniaDragonHeadEndGameState(ObjectBase owner) : base(owner)
	{
	}
}
