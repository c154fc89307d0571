/*
 * Options panel: Activate copies saved preferences into the music, effects and accelerometer
 * checkboxes, and OnClose writes them back. It also offers clearing progress, Facebook logout and
 * opening the support URL.
 */
using UnityEngine;

public class UIOptions : MonoBehaviour
{
    public UICheckbox music;
    public UICheckbox effects;
    public UICheckbox accel;
    public UICheckbox largeButtons;
    public UIButton facebookLogout;

    protected void Activate()
    {
        // The logout button is offered only while the social login is active.
        facebookLogout.gameObject.SetActive(Social.IsLoggedIn);
        music.isChecked = UserPrefs.Get(UserPrefs.Options.Music);
        effects.isChecked = UserPrefs.Get(UserPrefs.Options.Effects);
        accel.isChecked = UserPrefs.Get(UserPrefs.Options.Accelerometer);
    }

    private void OnClose()
    {
        UserPrefs.Set(UserPrefs.Options.Music, music.isChecked);
        UserPrefs.Set(UserPrefs.Options.Effects, effects.isChecked);
        UserPrefs.Set(UserPrefs.Options.Accelerometer, accel.isChecked);
    }

    public void ClearAllData()
    {
        // On confirmation, product data is cleared, the control-choice and tutorial flags are
        // reset, and a success message appears; if the player declines, nothing changes.
        UI.instance.Quest(
            Localizator.Get(LocalizatorStrings.ClearData),
            Localizator.Get(LocalizatorStrings.ClearProgressRequest),
            res =>
            {
                if (res)
                {
                    ProductInfo.Instance.Clear();
                    GSApp.HasDefaultControlChoised = false;
                    GSApp.HasEverTutorialShow = false;
                    UI.instance.Message(Localizator.Get(LocalizatorStrings.ClearData), Localizator.Get(LocalizatorStrings.ClearDataSuccess));
                }
            }
            , false
        );
    }

    public void RestorePurchases()
    {
    }

    private void FacebookLogout()
    {
        // Auto-connect is turned off before logging out, and the button is hidden right away
        // instead of waiting for a callback.
        GSApp.FacebookAutoConnect = false;
		Social.Logout();
		facebookLogout.gameObject.SetActive(false);
    }

    private void Support()
    {
        Application.OpenURL(ProductInfo.Instance.supportUrl);
    }
}
