// Stand-in for the game's servers (ads, recorded rides, profiles): the data lives in memory, seeded from
// ServerData.json beside the program. No call leaves this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class Server
{
    private static JsonObject data;

    private static JsonObject Data
    {
        get
        {
            if (data == null)
            {
                data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ServerData.json"))).AsObject();
            }
            return data;
        }
    }

    public static void GetAdsIds(string country, Action<string[]> completed)
    {
        completed(Data["ads"].Deserialize<string[]>());
    }

    /// <summary>
    /// Puts the image of the ad whose id ends the URL on the renderer's own material. With cache, the
    /// image is kept as &lt;id&gt;.png under persistentDataPath/ads and read from there next time.
    /// </summary>
    public static void GetMaterial(Renderer renderer, string url, bool cache)
    {
        string id = url.Substring(url.LastIndexOf('/') + 1);
        string cached = Path.Combine(Application.persistentDataPath, "ads", id + ".png");
        byte[] image;
        if (cache && File.Exists(cached))
        {
            image = File.ReadAllBytes(cached);
        }
        else
        {
            image = Convert.FromBase64String((string)Data["adImages"][id]);
            if (cache)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(cached));
                File.WriteAllBytes(cached, image);
            }
        }

        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(image);
        texture.name = id;
        renderer.material = new Material(renderer.material);
        renderer.material.mainTexture = texture;
    }

    public static void LoadShadow(string scoreId, Action<ScoreInfo> completed)
    {
        JsonNode ride = Data["rides"][scoreId];
        if (ride == null)
        {
            Debug.LogError("Server: no ride " + scoreId);
            return;
        }
        completed(ride.Deserialize<ScoreInfo>(new JsonSerializerOptions { IncludeFields = true }));
    }

    /// <summary>
    /// Answers the stored profile of a signed-in player as JSON; a player never saved gets an empty one.
    /// </summary>
    public static void LoadProfile(string userId, string token, Action<string> completed, Action<string> failed)
    {
        if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(token))
        {
            failed("Not signed in");
            return;
        }
        JsonNode profile = Data["profiles"][userId];
        completed(profile != null ? profile.ToJsonString() : "{}");
    }

    public static void SaveProfile(string userId, string token, string profile, Action completed, Action<string> failed)
    {
        if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(token))
        {
            failed("Not signed in");
            return;
        }
        Data["profiles"][userId] = JsonNode.Parse(profile);
        completed();
    }

    internal static JsonArray Notifications
    {
        get { return Data["notifications"].AsArray(); }
    }
}
