namespace Constants.Networks
{
	/// <summary>
	/// Result codes the server puts under "Request" in a failed reply. 0 is success.
	/// </summary>
	public enum ErrorCode
	{
		ERROR_INVALID_CHANNEL = 1,
		ERROR_SO_MANY_CHANNEL = 2,
		ERROR_SO_MANY_USER = 3,
	}
}
