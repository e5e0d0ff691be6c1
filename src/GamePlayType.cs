/// <summary>
/// Play types: Service is 0 and the default, and Test is 1.
/// </summary>
public enum GamePlayType
{
	Service,
	Test
}
