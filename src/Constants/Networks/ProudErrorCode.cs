namespace Constants.Networks
{
	/// <summary>
	/// Codes of the ProudNet reports sent to the game server. A long report is sent in chunks and
	/// the code goes up by one for each chunk, so the kinds are 1000 apart.
	/// </summary>
	public enum ProudErrorCode
	{
		OnError = 1000,
		OnWarning = 2000,
		OnInformation = 3000,
		OnException = 4000,
	}
}
