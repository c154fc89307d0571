using UnityEngine;

/// <summary>
/// A checkpoint on the track; after a crash, Restart goes on from the last one reached.
/// </summary>
public class GSCheckpoint : MonoBehaviour
{
    void OnTriggerEnter()
    {
        GSRideController.checkpointData = this;
        GSRideController.restartDistanceTime = GSRideController.instance.distanceTime;
    }
}
