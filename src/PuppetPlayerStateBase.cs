/// <summary>
/// Base of the village puppet states: they act on the puppet through its PuppetStateHandler.
/// </summary>
public class PuppetPlayerStateBase : State<object>
{
	protected PuppetStateHandler _handler;

	public PuppetPlayerStateBase(PuppetStateHandler handler)
	{
		_handler = handler;
	}
}
