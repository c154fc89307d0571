/*
 * Saves the player's choice between accelerometer and button controls, marks the choice as made,
 * and loads the first level of the first package.
 */
using UnityEngine;

public class UIDefaultControlChoice : MonoBehaviour
{

    public UIDefaultControlChoice()
    {
        ;
    }

    public void ChoiceAccelerometer()
    {
        UserPrefs.Set(UserPrefs.Options.Accelerometer, true);
        LoadNextPanel();
    }

    public void ChoiceButtons()
    {
        UserPrefs.Set(UserPrefs.Options.Accelerometer, false);
        LoadNextPanel();
    }

    private void LoadNextPanel()
    {
        GSApp.HasDefaultControlChoised = true;
        // Both packages and its levels must be non-empty.
        UI.instance.LoadLevel(ProductInfo.Instance.packages[0].levels[0], true);
    }
}
