/*
 * Prepares the app at startup. Awake fixes sleep, frame rate and the recorded screen size and
 * starts native services, then Start stores the detected language, switches to the intro scene
 * state and removes this bootstrap object.
 */
using UnityEngine;

public class IntroEntry : MonoBehaviour
{
    public string RemoteLogIP = "10.250.200.131";

    void Awake()
    {
        IgaworksManager.Instance.DoNothing();

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 45;

        // Only a screen 2560 pixels wide is scaled down, by 1.3, so 2560 becomes 1969 after
        // truncation; any other size is recorded unchanged.
        if (Screen.width == 2560)
        {
            ClientInfo.Instance._ScreenWidth    = (int)(Screen.width / 1.3);
            ClientInfo.Instance._ScreenHeight   = (int)(Screen.height / 1.3);
            Screen.SetResolution(ClientInfo.Instance._ScreenWidth, ClientInfo.Instance._ScreenHeight, true);
        }
        else
        {
            ClientInfo.Instance._ScreenWidth = Screen.width / 1;
            ClientInfo.Instance._ScreenHeight = Screen.height / 1;
        }



        ClientInfo.Instance._DevToken = string.Empty;


        NativeManager.Instance.Init();
        NativeManager.Instance.CancelSelfNotificationAll();
    }

    void Start()
    {
        string lang = LocalizationUtil.GetLanguage();

        PlayerPrefs.SetString("Language", lang);
        LocalizationUtil.Language = lang;

        OBTARIX.DataTable.Instance.Release();

        SceneManager.Instance.ChangeState(SceneType.Intro);
        UIManager.instance.ChangeLanguage(GetLanguage(lang));

        ResourceManager.Instance.DestroyObject(gameObject);

		GameCenterManager.Instance.InitGameCenter();
    }

    private string GetLanguage(string lang)
    {
        // Maps the "id" language value to "us" for the UI language only; the stored preference
        // keeps the original value.
        if (lang.CompareTo(LocalizationUtil.e_Language.id.ToString()) == 0) return LocalizationUtil.e_Language.us.ToString();
        else return lang.ToString();
    }
}
