/// <summary>
/// The community plug-in (GLinkConfig holds its settings). A plain stand-in: there is no
/// community page on this machine, so opening it does nothing.
/// </summary>
public class GLink
{
	private static GLink _sharedInstance;

	public static GLink sharedInstance()
	{
		if (_sharedInstance == null)
		{
			_sharedInstance = new GLink();
		}
		return _sharedInstance;
	}

	public void executeHome()
	{
	}
}
