using System;

/// <summary>
/// One ride's result, also the recorded ride of an opponent.
/// </summary>
[Serializable]
public class ScoreInfo
{
    public string level;
    public float time;
    public int points;
    public string shadow;
    public string character;
    public string bike;
    public string userId;
}
