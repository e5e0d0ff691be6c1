using UnityEngine;

/// <summary>
/// The game's push button: an EZ GUI UIButton that its screens look up by child name and hand their
/// input delegates to (UIContainerRoot.SetInputDelegate&lt;BTButton&gt;).
/// </summary>
public class BTButton : UIButton
{
}
