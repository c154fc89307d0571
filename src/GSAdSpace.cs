/*
 * On Start, hands this object's renderer to GSAd to receive a random ad image.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class GSAdSpace : MonoBehaviour
{

    void Start()
    {
        GSAd.SetRandomAds(renderer);
    }
}
