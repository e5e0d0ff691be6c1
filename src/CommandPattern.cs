/// <summary>
/// A command object: a UI element keeps one and runs it with execute when it is used.
/// </summary>
public abstract class CommandPattern
{
	public abstract void execute();
}
