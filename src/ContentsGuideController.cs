using System;

/// <summary>
/// Singleton behind the contents guide (UIContentsGuide). The intro releases it with the other
/// singletons when the game goes back to its start; nothing else is held by it yet.
/// </summary>
public class ContentsGuideController : SingletonBase<ContentsGuideController>
{
}
