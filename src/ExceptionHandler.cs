/*
 * Reports uncaught exceptions to the server and shuts the app down. The log callback is registered
 * on Awake and again by Enable; Disable clears it. Only Exception-type log messages are acted on.
 * Each one sends a crash report with the hero's sequence, client version, device model and OS,
 * then quits. Separate helpers store a condition, stack trace or process name in PlayerPrefs under
 * fixed keys.
 */
using UnityEngine;

public class ExceptionHandler : SingletonGameObjectBase<ExceptionHandler>
{
    private const string ConditionPrefsName = "condition";
    private const string StackTracePrefsName = "stackTrace";

    public const string DetectProcess = "DetectProcess";

    protected override void _Awake()
    {
        base._Awake();
        Application.RegisterLogCallback(ExceptionHandle);
    }

    public const int LogLength = 2;

    /// <summary>
    /// Registering again replaces the single log handler rather than adding a second one.
    /// </summary>
    public void Enable()
    {
        Application.RegisterLogCallback(ExceptionHandle);
    }

    public void Disable()
    {
        Application.RegisterLogCallback(null);
    }

    public void WriteLog(string condition, string stackTrace)
    {
        PlayerPrefs.SetString(ConditionPrefsName, condition);
        PlayerPrefs.SetString(StackTracePrefsName, stackTrace);
    }

    public void WriteLogDetectProcess(string processName)
    {
        PlayerPrefs.SetString(DetectProcess, processName);
    }
    // 크래시데이터
    private static void ExceptionHandle(string condition, string stackTrace, LogType type)
    {
        // Errors, warnings and ordinary logs are ignored; only exceptions are reported and end the
        // app.
        if (type == LogType.Exception)
        {
            string platformType = string.Empty;
            string clientVersion = SingletonGameObjectBase<ClientInfo>.Instance._Version;
            ProtocolData postData = new ProtocolData(true);

            int userSeq = 0;
            // The user sequence stays 0 when the exception happens before a hero exists.
            if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
                userSeq = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Sequence;

            postData.AddData(Constants.Networks.ProtocolKey.UserSeq, userSeq);
            postData.AddData("platform_type", platformType);
            postData.AddData("cause", condition); // 종류
            postData.AddData("trace", stackTrace);
            postData.AddData("version", clientVersion);

            postData.AddData("hardware", SystemInfo.deviceModel);
            postData.AddData("software", SystemInfo.operatingSystem);
            postData.AddData("req", string.Empty);
            postData.AddData("res", string.Empty);

            NetworkManager.instance._web.SendCrash(postData);

            // Runs right after the send call, so delivery of the report depends on SendCrash
            // acting before the app exits.
            Application.Quit();
        }
    }
}
