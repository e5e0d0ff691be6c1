/// <summary>
/// Values are separate bits from 1 to 64; None is 1, so zero names nothing.
/// </summary>
public enum ProgressDirection
{
	None = 1,
	LeftToRight = 2,
	RightToLeft = 4,
	FowardToBack = 8,
	BackToFoward = 16,
	UpToDown = 32,
	DownToUp = 64
}
