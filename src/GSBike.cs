using UnityEngine;

/// <summary>
/// The rider's bike: a crash kills it, as does giving up from the pause menu.
/// </summary>
public class GSBike : MonoBehaviour
{
    void OnEnable()
    {
        Messenger.AddListener("BikeDiedPause", Die);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("BikeDiedPause", Die);
    }

    /// <summary>
    /// The physics engine calls this when the rider hits the ground.
    /// </summary>
    void OnCollisionEnter()
    {
        Die();
    }

    private void Die()
    {
        Messenger<GSBike>.Invoke("BikeDied", this);
    }
}
