/*
 * Small panel scripts: several only hold a back target that Back shows through
 * UI.instance.ShowPanel, a few are empty or carry one field, and UICameraRotator spins
 * Camera.main. Initialize must run before C_RotateToInitial, because the return goes to the
 * rotation it saved. C_RotateToInitial is an IEnumerator and runs only when started as a
 * coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The coin store.
/// </summary>
public class UIInapp : MonoBehaviour
{
    public GameObject back;

    void Back()
    {
        UI.instance.ShowPanel(back);
    }
}

public class UIBikeCustomize : MonoBehaviour
{
    public GameObject back;

    void Back()
    {
        UI.instance.ShowPanel(back);
    }
}

public class UIScores : MonoBehaviour
{
    public GameObject back;

    void Back()
    {
        UI.instance.ShowPanel(back);
    }
}

public class UIUpgrade : MonoBehaviour
{
    public GameObject back;
    public Action Callback;

    void Back()
    {
        UI.instance.ShowPanel(back);
    }
}

public class UILevelScores : MonoBehaviour
{
}

public class UITeaser : MonoBehaviour
{
}

public class UIUpdate : MonoBehaviour
{
}

public class UIRevmobItem : MonoBehaviour
{
}

/// <summary>
/// Tips for the level just played.
/// </summary>
public class UIAdvice : MonoBehaviour
{
    [HideInInspector]
    public LevelInfo currentLevel;
}

/// <summary>
/// Slowly turns the camera around while its panel is shown; it turns back before the camera leaves.
/// </summary>
public class UICameraRotator : MonoBehaviour
{
    public float speed = 5f;
    public float returnDuration = 0.3f;

    private Quaternion initialRotation;
    private bool rotating;

    public void Initialize()
    {
        initialRotation = Camera.main.transform.rotation;
        rotating = true;
    }

    void Update()
    {
        if (rotating)
        {
            Transform cameraTrans = Camera.main.transform;
            // Left-multiplying turns the camera around world up by speed degrees per second; with
            // speed 5 and a 0.02 s frame that is 0.1 degrees.
            cameraTrans.rotation = Quaternion.AngleAxis(speed * Time.deltaTime, Vector3.up) * cameraTrans.rotation;
        }
    }

    public IEnumerator C_RotateToInitial()
    {
        // Stops Update's spin first so it does not fight the interpolation below.
        rotating = false;
        Transform cameraTrans = Camera.main.transform;
        Quaternion startRotation = cameraTrans.rotation;
        float time = 0f;
        while (time < returnDuration)
        {
            // The fraction grows from 0 toward 1; with returnDuration 0.3 and 0.1 s gone, the
            // camera is one third of the way back.
            cameraTrans.rotation = Quaternion.Lerp(startRotation, initialRotation, time / returnDuration);
            time += Time.deltaTime;
            yield return null;
        }
        // The loop ends before the fraction reaches 1, so the saved rotation is set exactly here.
        cameraTrans.rotation = initialRotation;
    }
}
