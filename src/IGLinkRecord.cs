/// <summary>
/// Recording contract with paired start and stop calls that return nothing.
/// </summary>
public interface IGLinkRecord
{
	void startRecord();

	void stopRecord();
}
