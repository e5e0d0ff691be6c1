/// <summary>
/// Resource path keys of the small image containers (badges, locks, mode explanations); loaded
/// through a BundleInPath.
/// </summary>
public enum UIContainerList
{
	UIImgContentsLock = 351235,
	UIImgModeExplain = 349996,
	UIImgNewBadge = 351031,
}
