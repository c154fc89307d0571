using UnityEngine;

/// <summary>
/// The panel shown while riding; it opens the finish screen at the finish and the crash screen on a
/// crash.
/// </summary>
public class UIGame : MonoBehaviour
{
    public UIFinish finish;
    public UIFail fail;

    void OnEnable()
    {
        Messenger<GSFinishPoint>.AddListener("FinishPoint", OnFinishPoint);
        Messenger<GSBike>.AddListener("BikeDied", OnBikeDied);
    }

    void OnDisable()
    {
        Messenger<GSFinishPoint>.RemoveListener("FinishPoint", OnFinishPoint);
        Messenger<GSBike>.RemoveListener("BikeDied", OnBikeDied);
    }

    void OnFinishPoint(GSFinishPoint point)
    {
        finish.controller = GSRideController.instance;
        UI.instance.ShowPanel(finish);
    }

    void OnBikeDied(GSBike bike)
    {
        fail.target = bike.transform;
        UI.instance.ShowPanel(fail);
    }
}
