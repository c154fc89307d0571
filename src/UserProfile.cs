/*
 * Keeps the player's results per level as one JSON list in a PlayerPrefs string, and merges them
 * with a profile held by Server. Levels deserializes a new list on every read, so callers change
 * that list and assign it back to Levels to store it; AddScore and apply both do this.
 * LoadFacebook and SaveFacebook are coroutines that wait one frame, then call Server, which
 * answers through the given callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

/// <summary>
/// The player's level results, kept in PlayerPrefs and synced with the profile server.
/// </summary>
public class UserProfile
{
    [Serializable]
    public class LevelScore
    {
        public string scene;
        public bool IsPassed;
        public bool IsClear;
        public float BestTime;
    }

    private const string LevelsKey = "ProfileLevels";

    /// <summary>
    /// LevelScore and ScoreInfo hold public fields, which System.Text.Json skips unless
    /// IncludeFields is set.
    /// </summary>
    private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

    public List<LevelScore> Levels
    {
        // With nothing stored yet, the "[]" default gives an empty list.
        get { return JsonSerializer.Deserialize<List<LevelScore>>(PlayerPrefs.GetString(LevelsKey, "[]"), jsonOptions); }
        set { PlayerPrefs.SetString(LevelsKey, JsonSerializer.Serialize(value, jsonOptions)); }
    }

    /// <summary>
    /// Records a finished ride: the level is passed, clear when the ride was, and the best time kept.
    /// </summary>
    public void AddScore(ScoreInfo score, bool clear)
    {
        List<LevelScore> levels = Levels;
        LevelScore level = levels.Find(l => l.scene == score.level);
        if (level == null)
        {
            // A new entry starts at this ride's time, so the Min below does not keep a zero; for
            // example, 42 becomes 40 after a 40 ride and stays 40 after a 45.
            level = new LevelScore { scene = score.level, BestTime = score.time };
            levels.Add(level);
        }
        level.BestTime = Math.Min(level.BestTime, score.time);
        level.IsPassed = true;
        // OR keeps a level clear once any ride was clear.
        level.IsClear |= clear;
        // Levels handed out a copy, so the change is saved only by assigning it back.
        Levels = levels;

        ScoreInfo opponent = ProductInfo.Instance.GetLevel(score.level).OpponentScore;
        // Only an opponent ride with a userId counts as a duel.
        if (opponent != null && opponent.userId != null)
        {
            // A tie counts as no win.
            if (opponent.time > score.time)
            {
                GSApp.DuelsWon++;
            }
            Vellatix.Achievements.CheckAtMultiplayerLevelEnd();
        }
        Vellatix.Achievements.CheckAtLevelEnd();
    }

    /// <summary>
    /// Loads the stored profile and applies its bike, character and level results.
    /// </summary>
    public static IEnumerator LoadFacebook(string id, string token, Action onDone, Action<string> onError)
    {
        yield return null;
        Server.LoadProfile(id, token, delegate(string json)
        {
            apply(JsonNode.Parse(json));
            onDone();
        }, onError);
    }

    public static IEnumerator SaveFacebook(Action onDone, Action<string> onError)
    {
        yield return null;
        JsonObject profile = new JsonObject();
        profile["bike"] = GSApp.Bike;
        profile["character"] = GSApp.Character;
        profile["levels"] = JsonSerializer.SerializeToNode(GSApp.UserProfile.Levels, jsonOptions);
        Server.SaveProfile(Social.UserInfo.Id, Social.UserInfo.AccessToken, profile.ToJsonString(), onDone, onError);
    }

    /// <summary>
    /// Stored results join the local ones: a level passed or clear on either side stays so, and the
    /// better time wins.
    /// </summary>
    private static void apply(JsonNode profile)
    {
        if (profile["bike"] != null)
        {
            GSApp.Bike = (string)profile["bike"];
        }
        if (profile["character"] != null)
        {
            GSApp.Character = (string)profile["character"];
        }
        if (profile["levels"] != null)
        {
            List<LevelScore> levels = GSApp.UserProfile.Levels;
            foreach (LevelScore stored in profile["levels"].Deserialize<List<LevelScore>>(jsonOptions))
            {
                LevelScore level = levels.Find(l => l.scene == stored.scene);
                if (level == null)
                {
                    levels.Add(stored);
                }
                else
                {
                    // The time of an unpassed side is ignored; for example, a local 50 that is
                    // passed and a stored entry that is not passed keep 50, and 50 and 48 that are
                    // both passed give 48.
                    level.BestTime = level.IsPassed && stored.IsPassed ? Math.Min(level.BestTime, stored.BestTime) : (level.IsPassed ? level.BestTime : stored.BestTime);
                    level.IsPassed |= stored.IsPassed;
                    level.IsClear |= stored.IsClear;
                }
            }
            // Merged results are stored only when the profile has a levels entry.
            GSApp.UserProfile.Levels = levels;
        }
    }
}
