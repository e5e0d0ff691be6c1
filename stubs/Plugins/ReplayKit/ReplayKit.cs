// Stand-in for the ReplayKit plug-in (iOS screen recording): nothing is captured; it keeps the recording
// state, so a stopped recording is there to preview or discard.
// RecordManager.cs has `using ReplayKitPlugin;` while the game names the class without it: the namespace
// holds an empty marker (a namespace exists in another assembly only through a public type).
namespace ReplayKitPlugin
{
    public static class PluginNamespace { }
}

public static class ReplayKit
{
    static bool s_recording, s_hasRecording;

    public static bool IsRecording() => s_recording;

    public static bool IsAvailablePreview() => s_hasRecording;

    public static void StartRec(bool withMic)
    {
        s_recording = true;
        s_hasRecording = false;
    }

    public static void StopRec()
    {
        if (!s_recording) return;
        s_recording = false;
        s_hasRecording = true;
    }

    /// <summary>Nothing is shown on this machine.</summary>
    public static void ShowPreview() { }

    public static void DiscardRecord() => s_hasRecording = false;
}
