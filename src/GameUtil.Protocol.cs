/// <summary>
/// GameUtil: a request ready to send.
/// </summary>
public static partial class GameUtil
{
	public static ProtocolData AllocSendProtocolData()
	{
		return new ProtocolData(true);
	}
}
