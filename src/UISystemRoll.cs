/*
 * Shows a one-line rolling message through UIRollBase: Create builds the container and calls
 * Setup, which stores the callback, prepares clipping and, for a non-empty message, sets the text
 * and opens it.
 */
using UnityEngine;
using System.Text;

public class UISystemRoll : UIRollBase
{
    public static string GetDefaultName()
    {
        return "UISystemRoll";
    }

    public static UISystemRoll Create( string msg, System.Action onOver = null )
    {
        UISystemRoll systemRoll = UIContainerBase.Create<UISystemRoll>(GetDefaultName(), 1000009, false, null);

        systemRoll.Setup( msg, onOver );

        return systemRoll;
    }

    public void Setup( string msg, System.Action onOver )
    {
        _onRollOver = onOver;

        CalcClippingRect();

        if (msg == null || msg == string.Empty)
        {
            _length = 0.0f;
            return;
        }

        StringBuilder sb = new StringBuilder();
        sb.Length = 0;
        sb.Append("[#f1e6aa]");
        sb.Append(msg);

        _txtRoll.Text = sb.ToString();
        // Example: a text 600 wide gives a roll length of 1080.
        _length = _txtRoll.Size.x + 480.0f;
        _txtRoll.ClippingRect = _clippingRect;
        Open();
    }
}
