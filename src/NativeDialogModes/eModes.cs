/*
 * Two native dialog modes: a webview dialog and a fast app switch share dialog.
 */
using UnityEngine;


namespace NativeDialogModes
{
    public enum eModes
    {
        WEBVIEW_DIALOG_MODE, // 과거버전
        FAST_APP_SWITCH_SHARE_DIALOG, // 신버전
    }
}
