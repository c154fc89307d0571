using UnityEngine;

/// <summary>
/// The end of the track; reached when the bike rides through it.
/// </summary>
public class GSFinishPoint : MonoBehaviour
{
    void OnTriggerEnter()
    {
        Messenger<GSFinishPoint>.Invoke("FinishPoint", this);
    }
}
