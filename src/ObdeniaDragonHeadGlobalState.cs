/// <summary>
/// Party-play global state of the dragon head: the same as solo play.
/// </summary>
public class ObdeniaDragonHeadGlobalState : DragonHeadGlobalState
{
	public ObdeniaDragonHeadGlobalState(ObjectBase owner) : base(owner)
	{
	}
}
