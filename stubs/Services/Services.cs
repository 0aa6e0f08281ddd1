// Stand-ins for the ad (ManagerGoogle, AdmobManager), analytics (GoogleAnalytics) and push (PsvPushService) services:
// no service is reached; each call that a player would notice is printed.
using UnityEngine;
using UnityStub;

public class AdmobManager : MonoBehaviour
{
    private static AdmobManager _instance;

    public bool isAdvertsDisabled;

    public static AdmobManager Instance
    {
        get { return _instance ? _instance : (_instance = Service.Create<AdmobManager>()); }
    }
}

public class ManagerGoogle : MonoBehaviour
{
    private static ManagerGoogle _instance;

    public static ManagerGoogle Instance
    {
        get { return _instance ? _instance : (_instance = Service.Create<ManagerGoogle>()); }
    }

    public void ShowFullscreenBanner()
    {
        if (!AdmobManager.Instance.isAdvertsDisabled) Engine.Print("[ad] fullscreen banner");
    }

    public void DisableAdmob()
    {
        AdmobManager.Instance.isAdvertsDisabled = true;
    }
}

public class GoogleAnalytics : MonoBehaviour
{
    private static GoogleAnalytics _instance;

    public static GoogleAnalytics Instance
    {
        get { return _instance ? _instance : (_instance = Service.Create<GoogleAnalytics>()); }
    }

    public void LogScreen(string title)
    {
        Engine.Print("[analytics] " + title);
    }
}

public class PsvPushService : MonoBehaviour
{
    private static PsvPushService _instance;

    public static PsvPushService Instance
    {
        get { return _instance ? _instance : (_instance = Service.Create<PsvPushService>()); }
    }

    public void PSInit(string icon, string title, string message)
    {
        Engine.Print("[push] " + title);
    }
}

internal static class Service
{
    public static T Create<T>() where T : Component
    {
        var gameObject = new GameObject(typeof(T).Name);
        Object.DontDestroyOnLoad(gameObject);
        return gameObject.AddComponent<T>();
    }
}
