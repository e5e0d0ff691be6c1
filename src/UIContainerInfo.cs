/*
 * Per-container settings that UIContainerBase reads at creation and on Open and Close;
 * UIContainerBase adds one when a prefab lacks it.
 */
using UnityEngine;

public class UIContainerInfo : MonoBehaviour
{
    public UIConstants.Anchor _Anchor = UIConstants.Anchor.None;
    public UIConstants.UILayer _UILayer;
    public bool _IsResizingByResolution = true;
    public bool _IsAutoClosing = false;
    public bool _IsCloseAllAutoClosingContainer = false;
    public bool _IsAddUIControllManager = true;
    public bool _IsWaitAwake = true;
}
