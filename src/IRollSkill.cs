/// <summary>
/// Roll skills report and set their direction, where true means forward.
/// </summary>
public interface IRollSkill
{
	bool IsForwardDirection();

	void SetDirection(bool forward);
}
