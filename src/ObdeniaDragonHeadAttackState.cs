/// <summary>
/// Party-play fire breath: the same as solo play.
/// </summary>
public class ObdeniaDragonHeadAttackState : DragonHeadAttackState
{
	public ObdeniaDragonHeadAttackState(ObjectBase owner) : base(owner)
	{
	}
}
