/// <summary>
/// Clips of a monster magic circle (the index into its animation keys): start, idle loop and
/// destruction.
/// </summary>
public enum AnimationType
{
	Start,
	Idle,
	Destroy,
	Length,
}
