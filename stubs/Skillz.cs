// Stand-in for the Skillz tournament SDK: a match runs on this machine; its difficulty rule comes from the
// setting SKILLZ_DIFFICULTY (an environment variable, "1" when unset).
using System;
using System.Collections;
using UnityEngine;

public static class Skillz
{
    private static Hashtable matchRules;

    /// <summary>
    /// Starts a match and tells the game through the object named SkillzDelegate, as the SDK does.
    /// </summary>
    public static void Launch()
    {
        matchRules = new Hashtable();
        matchRules["skillz_difficulty"] = Environment.GetEnvironmentVariable("SKILLZ_DIFFICULTY") ?? "1";
        Debug.Log("Skillz match started");
        GameObject.Find("SkillzDelegate").SendMessage("SkillzMatchStarted");
    }

    public static bool IsMatchInProgress()
    {
        return matchRules != null;
    }

    public static Hashtable GetMatchRules()
    {
        return matchRules;
    }

    public static void ReportScore(string score)
    {
        Debug.Log("Skillz score reported: " + score);
        endMatch();
    }

    public static void AbortMatch()
    {
        Debug.Log("Skillz match aborted");
        endMatch();
    }

    private static void endMatch()
    {
        matchRules = null;
        GameObject.Find("SkillzDelegate").SendMessage("SkillzExited");
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        /// <summary>
        /// An integer from min to max, max excluded, as Unity's Random.Range for integers.
        /// </summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }
}
