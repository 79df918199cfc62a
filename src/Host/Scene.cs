// The host: does Unity's part for the game's scene and no more. It builds the manager object from the game's
// own classes, fills their Inspector fields, and calls Awake, Start and, at quit, OnDestroy as Unity does.
using System.Reflection;
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// Components are added in this order, and Send calls them in the same order, so each manager's
    /// Awake and Start run in this order.
    /// </summary>
    public static GameObject Build()
    {
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<MainScriptsController>();
        managers.AddComponent<SettingsManager>();
        managers.AddComponent<LevelsManager>();
        managers.AddComponent<LanguageManager>();
        managers.AddComponent<WeaponsManager>();
        SoundManager soundManager = managers.AddComponent<SoundManager>();
        soundManager.Theme = new GameObject("Theme").AddComponent<AudioSource>();
        soundManager.City = new GameObject("City").AddComponent<AudioSource>();
        soundManager.Shoot = new GameObject("Shoot").AddComponent<AudioSource>();
        managers.AddComponent<DiamondManager>();
        managers.AddComponent<IAPManager>();
        managers.AddComponent<ScreenManager>();
        return managers;
    }

    /// <summary>
    /// Every component's Awake finishes before any Start runs.
    /// </summary>
    public static GameObject Load()
    {
        GameObject managers = Build();
        Send(managers, "Awake");
        Send(managers, "Start");
        return managers;
    }

    public static void Quit(GameObject managers)
    {
        Send(managers, "OnDestroy");
    }

    /// <summary>
    /// The method is found by name, public or not, and called with no arguments. A component
    /// without that method is skipped.
    /// </summary>
    public static void Send(GameObject gameObject, string message)
    {
        foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(behaviour, null);
        }
    }

    static void Main()
    {
        Quit(Load());
    }
}
