/// <summary>
/// Seven touch phases numbered 0 to 6, from Begin through Swipe_Excute.
/// </summary>
public enum TouchInfoPhase
{
	Begin,
	Press,
	Move,
	Release,
	Tap,
	Swipe,
	Swipe_Excute
}
