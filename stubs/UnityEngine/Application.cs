// Stand-in for the Unity engine: Application and Debug (console output).
using System;
using System.IO;

namespace UnityEngine;

public static class Application
{
    public static string loadedLevelName { get; internal set; } = "";

    /// <summary>GAME_DATA_PATH when set, else the folder "data" beside the program; created when missing.</summary>
    public static string persistentDataPath
    {
        get
        {
            string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
            if (string.IsNullOrEmpty(path))
                path = Path.Combine(AppContext.BaseDirectory, "data");
            Directory.CreateDirectory(path);
            return path;
        }
    }

    /// <summary>Loads at once through the builder given to Host.RegisterScene; the operation is already done.</summary>
    public static AsyncOperation LoadLevelAsync(string name) => Host.Load(name);

    public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL " + url);

    public static void Quit()
    {
        Host.Send("OnApplicationQuit");
        PlayerPrefs.Save();
        Host.QuitRequested = true;
    }
}

public static class Debug
{
    public static void Log(object message) => Console.Out.WriteLine(message);

    public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);

    public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
}
