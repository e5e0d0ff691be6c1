/// <summary>
/// Input fields of the direct login screen, in the order of its slots; Size is their count.
/// </summary>
public enum InputKind
{
	MemType,
	SubscriberID,
	Npsntoken,
	Npsnid,
	Size,
}
