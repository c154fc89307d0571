/*
 * Starts the analytics session on Start and ends it on application quit. Between those calls it
 * tracks each level attempt: it counts bike deaths, ORs each collected bonus position into a flag
 * set, and commits both with the level title. A commit happens with false on a forced exit or with
 * true at the finish point, and the counters reset after each commit so the next attempt starts
 * from zero.
 */
using UnityEngine;

public class GAController : MonoBehaviour
{
    private int deathCount;
    /// <summary>
    /// Flags, not a count: picking up the same bonus position twice sets the same bit, so it counts
    /// once.
    /// </summary>
    private GSBonusPositions stars;

    void Start()
    {
        GALocal.Start();
    }

    void OnApplicationQuit()
    {
        GALocal.End();
    }

    void OnEnable()
    {
        Messenger.AddListener("OnForceLevelExit", OnExit);
        Messenger<GSFinishPoint>.AddListener("FinishPoint",OnFinishPoint);
        Messenger<GSBonus>.AddListener("OnBonus", OnBonus);
        Messenger<GSBike>.AddListener("BikeDied", OnBikeDied);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("OnForceLevelExit", OnExit);
        Messenger<GSFinishPoint>.RemoveListener("FinishPoint", OnFinishPoint);
        Messenger<GSBonus>.RemoveListener("OnBonus", OnBonus);
        Messenger<GSBike>.RemoveListener("BikeDied", OnBikeDied);
    }

    void OnExit()
    {
        GALocal.LevelEndInfoCommit(false, UI.CurrentLevel.Title, deathCount, stars.GetFlagsCount());
        ClearValues();
    }

    void OnFinishPoint(GSFinishPoint dummy)
    {
        GALocal.LevelEndInfoCommit(true, UI.CurrentLevel.Title, deathCount, stars.GetFlagsCount());
        ClearValues();
    }

    void OnBonus(GSBonus bonus)
    {
        stars |= bonus.Position;
    }

    void OnBikeDied(GSBike dummy)
    {
        deathCount++;
    }

    void ClearValues()
    {
        deathCount = 0;
        stars = GSBonusPositions.None;
    }
}
