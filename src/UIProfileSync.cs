/*
 * Loads the player profile from the server using the social user ID and access token, shows
 * progress, and on success saves the profile back. The static InProgress flag stays true while a
 * load or save runs. The success path clears it and then sets it again at once in
 * C_SaveToFacebook. Both outcomes stop the stopwatch, which reports the load time, and call Back
 * one second later.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;

public class UIProfileSync : MonoBehaviour
{
    public static bool InProgress = false;

    public UILabel State;
    public UIPanel back;

    void Activate()
    {
        StartCoroutine(C_LoadFromFacebook());
        // StartCoroutine runs the coroutine up to its first yield at once, so on the first
        // Activate StartWatch finds no watch and timing starts here instead.
        watch = Stopwatch.StartNew();
    }

    void ChangeState(string text)
    {
        State.text = text;
    }

    private IEnumerator C_LoadFromFacebook()
    {
        StartWatch();
        InProgress = true;
        ChangeState(Localizator.Get(LocalizatorStrings.InProgress) + "...");

        // load profile from server
        yield return StartCoroutine(UserProfile.LoadFacebook(Social.UserInfo.Id, Social.UserInfo.AccessToken,
            delegate
            {
                StopWatch();
                ChangeState("Done");

                // After loading, the bike and character messages are sent so listeners pick up the
                // loaded profile values.
                Messenger<string>.Invoke("BikeChanged", GSApp.Bike);
                Messenger<string>.Invoke("CharacterConfigChanged", GSApp.Character);

                InProgress = false;
                // save profile to the server after loading
                StartCoroutine(C_SaveToFacebook());
                Vellatix.Achievements.ForceSilenceCheck();
                // Back is invoked by name one second later, leaving the state text visible until
                // then.
                Invoke("Back", 1);
            },
            delegate (string error)
            {
                StopWatch();
                ChangeState(Localizator.Get(LocalizatorStrings.Error) + ".");
                InProgress = false;
                Invoke("Back", 1);
            })
        );
    }

    private void Back()
    {
        // Falls back to the initial panel when no back panel is set.
        UI.instance.ShowPanel(back != null ? back : UI.instance.initialPanel);
    }

    private IEnumerator C_SaveToFacebook()
    {
        InProgress = true;
        State.text = "Saving...";

        yield return StartCoroutine(UserProfile.SaveFacebook(
            delegate
            {
                UnityEngine.Debug.Log("Saving prtofile done!");
            },
            delegate(string error)
            {
                UnityEngine.Debug.Log("Saving prtofile fail!");
            })
        );
        InProgress = false;
    }

    private Stopwatch watch;

    private void StartWatch()
    {
        // Does nothing until a watch exists; otherwise the watch restarts from zero.
        if (watch != null)
        {
            if (watch.IsRunning)
                watch.Stop();

            watch.Reset();
            watch.Start();
        }
    }

    private void StopWatch(bool isReport = true)
    {
        if (watch != null)
        {
            if (watch.IsRunning)
                watch.Stop();

            // isReport defaults to true, in which case the elapsed milliseconds are printed and
            // sent to analytics.
            if (isReport)
            {
                print("######## time for loadProfile is " + watch.ElapsedMilliseconds);
                GALocal.LoadProfileTimer(watch.ElapsedMilliseconds);
            }
        }
    }
}
