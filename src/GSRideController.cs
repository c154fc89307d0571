using UnityEngine;

/// <summary>
/// Keeps the results of the ride being played: time, bonuses and whether it was clear of crashes.
/// </summary>
public class GSRideController : MonoBehaviour
{
    public static GSRideController instance;
    public static object checkpointData;
    /// <summary>
    /// Set for a reload of the same level; with checkpoint data the ride time then goes on from
    /// restartDistanceTime, and the ride is no longer clear.
    /// </summary>
    public static bool restart;
    public static float restartDistanceTime;

    public float distanceTime;
    public int distancePoints;
    public string distanceShadow;
    public GSBonusPositions distanceBonus;
    public bool distanceClear = true;

    private bool riding = true;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        Messenger<GSFinishPoint>.AddListener("FinishPoint", OnFinishPoint);
        Messenger<GSBike>.AddListener("BikeDied", OnBikeDied);
        Messenger<GSBonus>.AddListener("OnBonus", OnBonus);
    }

    void OnDisable()
    {
        Messenger<GSFinishPoint>.RemoveListener("FinishPoint", OnFinishPoint);
        Messenger<GSBike>.RemoveListener("BikeDied", OnBikeDied);
        Messenger<GSBonus>.RemoveListener("OnBonus", OnBonus);
    }

    void Start()
    {
        if (restart && checkpointData != null)
        {
            distanceTime = restartDistanceTime;
            distanceClear = false;
        }
        restart = false;
        Messenger<GSRideController>.Invoke("ControllerStarted", this);
    }

    void Update()
    {
        if (riding)
        {
            distanceTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Starts the level again from the beginning, with time running and sound on.
    /// </summary>
    public void Restart()
    {
        Time.timeScale = 1f;
        AudioListener.volume = 1f;
        checkpointData = null;
        UI.instance.ReloadLevel();
    }

    void OnFinishPoint(GSFinishPoint finish)
    {
        riding = false;
    }

    void OnBikeDied(GSBike bike)
    {
        riding = false;
        distanceClear = false;
    }

    void OnBonus(GSBonus bonus)
    {
        distanceBonus |= bonus.Position;
    }
}
