/// <summary>
/// Resource path keys of the small image containers (badges, locks, mode explanations); loaded
/// through a BundleInPath.
/// </summary>
public enum UIContainerList
{
	UIImgContentsLock = 351930,
	UIImgModeExplain = 351931,
	UIImgNewBadge = 351932,
}
