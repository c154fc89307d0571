/*
 * Base for game tests: each instance points the game's data folder at a fresh temporary folder,
 * starts the game and fails on any printed exception. Launch resets the static state of game and
 * stub classes by reflection before Program.Start, so calling it again mid-test acts as a restart
 * that keeps the saved files. Do runs one command and keeps its output in screen. Tests run one at
 * a time because this state and the environment variables are process-wide.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, on empty data, and plays it through the example's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A new GUID per instance keeps one test's saved data out of the next.
    /// </summary>
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    protected string screen;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        // Cleared so Skillz falls back to difficulty "1" even if an earlier test set it.
        Environment.SetEnvironmentVariable("SKILLZ_DIFFICULTY", null);
        Launch();
    }

    /// <summary>
    /// Starts the game as a new run of the program does, on the data kept so far.
    /// </summary>
    protected void Launch()
    {
        Host.Reset();
        Reset(typeof(UI), "instance", null);
        Reset(typeof(UI), "currentLevel", null);
        Reset(typeof(ProductInfo), "instance", null);
        Reset(typeof(Vellatix.Achievements), "instance", null);
        Reset(typeof(Vellatix.Achievements), "isInitialized", false);
        Reset(typeof(Social.GameNetwork), "OnLoginSuccess", null);
        // The private setter leaves only the auto-property's backing field to write.
        Reset(typeof(PlayGamesPlatform), "<IsAuthenticated>k__BackingField", false);
        Reset(typeof(PlayGamesPlatform), "reported", new System.Collections.Generic.List<string>());
        Reset(typeof(Skillz), "matchRules", null);
        Reset(typeof(Server), "data", null);
        Reset(typeof(GSAd), "ids", null);
        Reset(typeof(GSAd), "renderers", null);
        Reset(typeof(UIFail), "_failLevel", null);
        Reset(typeof(UIFail), "_failCount", 0);
        Reset(typeof(SfxQueue), "busyUntil", 0f);
        FB.Logout();
        Billing.AnswersPaid = false;
        UIPackageUnlock.IsInAppInProgress = false;
        GSRideController.checkpointData = null;
        GSRideController.restartDistanceTime = 0f;
        // Runs after all resets, so the game starts from cleared statics.
        screen = Program.Start();
        Assert.DoesNotContain("Exception", screen);
    }

    public void Dispose()
    {
        Host.Reset();
        // Recursive, removing every file the game saved under this path.
        Directory.Delete(dataPath, true);
    }

    /// <summary>
    /// One command of the example; keeps what it printed, which must tell of no exception.
    /// </summary>
    protected string Do(string command)
    {
        screen = Program.Execute(command);
        Assert.DoesNotContain("Exception", screen);
        return screen;
    }

    protected static T Panel<T>(string name) where T : Component
    {
        return UI.instance.transform.Find(name).GetComponent<T>();
    }

    protected static string Label(string path)
    {
        return Program.Find(path).GetComponent<UILabel>().text;
    }

    protected static bool Shown(string path)
    {
        GameObject found = Program.Find(path);
        return found != null && found.activeInHierarchy;
    }

    private static void Reset(Type type, string field, object value)
    {
        // A field name that no longer matches makes GetField return null, so this line throws.
        type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
    }
}
