/*
 * Holds a display duration, a camera position and an ad-hiding flag; its Activate does nothing.
 */
using UnityEngine;

public class UIFrame : MonoBehaviour
{
    public float duration;
    public Transform cameraPos;
    public bool hideAdMob = false;

    public UIFrame()
    {
        ;
    }

    protected void Activate()
    {
    }
}
