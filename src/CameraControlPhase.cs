/// <summary>
/// Three camera control phases in order: Begin 0, Update 1, End 2.
/// </summary>
public enum CameraControlPhase
{
	Begin,
	Update,
	End
}
