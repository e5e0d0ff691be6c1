/// <summary>
/// Base state that holds its owner cast to DragonHead, or null otherwise.
/// </summary>
public class DragonHeadBaseState : State<object>
{
	protected DragonHead _owner;

	public DragonHeadBaseState(ObjectBase owner)
	{
		_owner = owner as DragonHead;
	}
}
