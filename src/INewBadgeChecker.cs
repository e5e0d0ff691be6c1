/// <summary>
/// Implementers return from NeedNewBadge whether a new badge is needed.
/// </summary>
public interface INewBadgeChecker
{
	bool NeedNewBadge();
}
