/*
 * Shows the results of a finished run. Activate records the run as a score, sets the buttons
 * according to ad mode and whether a Skillz match is running, and starts the animate coroutine.
 * That coroutine zeroes the labels, destroys the ride controller component, then in turn shows the
 * duel result, lights stars and the cup for earned bonuses, and counts up the time and best-time
 * labels. Next reports the time as the score during a match and otherwise moves on to the next
 * level.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class UIFinish : MonoBehaviour {

    public UIPanel game;
    public UIPanel menu;

    public AudioClip music;
    public AudioClip[] goods ;
    public AudioClip[] bads ;

    public GSRideController controller;

    public UILabel time;
    public UILabel points;
    public UILabel scores;
    public UILabel coins;
    public UILabel moneys;
    public UISlicedSprite[] stars;
    public UISlicedSprite cup;
    public UILabel rank;
    public UIAdvice advice;
    public UIButton videoShare;
    public UILevelScores levelScores;
    public GameObject ButtonsGroup;

    public UIButton restart;
    public UIButton back;
    public UIButton skillz;

    private Vector3 position;

    public void Activate() {

    	// In ad mode the button group is hidden and reappears after 2.5 seconds through
    	// C_DelayShowingButtons.
    	if (ProductInfo.Instance.IsShowAd) {
    		ButtonsGroup.SetActive(false);
    		StartCoroutine(C_DelayShowingButtons());
    	} else {
    		ButtonsGroup.SetActive(true);
    	}

        GSRideController.checkpointData = null;
        Time.timeScale = 1f;
        Music.PlayMusic(music);

        LevelInfo thisLevel = UI.CurrentLevel;
        advice.currentLevel = thisLevel;

        // The score is built from the run values on GSRideController.instance plus the current
        // character and bike, and distanceClear is passed to AddScore with it.
        ScoreInfo best = new ScoreInfo();

        best.level = thisLevel.scene;
        best.time = GSRideController.instance.distanceTime;
        best.points = GSRideController.instance.distancePoints;
        best.shadow = GSRideController.instance.distanceShadow;
        best.character = GSApp.Character;
        best.bike = GSApp.Bike;
        GSApp.UserProfile.AddScore(best, GSRideController.instance.distanceClear);

        // animateState overwrites this label later when there is an opponent.
        if (ProductInfo.Instance.IsShowAd) {
        	rank.text = Localizator.Get (LocalizatorStrings.Finish);
        } else {
        	rank.text = string.Empty;
        }

        // Restart, back and Skillz buttons are all shown outside a match and all hidden during
        // one.
        if (!Skillz.IsMatchInProgress())
        {
            restart.gameObject.SetActive(true);
            back.gameObject.SetActive(true);
            skillz.gameObject.SetActive(true);
        }
        else
        {
            restart.gameObject.SetActive(false);
            back.gameObject.SetActive(false);
            skillz.gameObject.SetActive(false);
        }
        



        StartCoroutine(animate());

        GSRideController.checkpointData = null;
    	GSRideController.restartDistanceTime = 0f;
    }

    private IEnumerator C_DelayShowingButtons() {
    	yield return new WaitForSeconds (2.5f);
    	ButtonsGroup.SetActive(true);
    }

    public void Exit()
    {
        GSRideController.checkpointData = null;
       UI.instance.LoadMainMenu();
    }

    public void Restart()
    {
        print("!!!!!!!!!!!!!!!!!! press restart");
        LevelInfo level = UI.CurrentLevel;
    UI.instance.ReloadLevel ();
    }

    public void Next()
    {
        if (Skillz.IsMatchInProgress())
        {
            // Sends the run's distance time as the score string; for example, 42.5 becomes "42.5".
            float score = GSRideController.instance.distanceTime;
            print("*********** score is " + score);
            Skillz.ReportScore("" + score);
        }
        else
        {
            GSRideController.checkpointData = null;
            UI.instance.CheckNextLevel(UI.CurrentLevel);
        }
    }

    public void StartSkillz()
    {
        Skillz.Launch();
    }

    private IEnumerator animate()
    {
        time.text = 0.ToString("#,##0.00");
        points.text = "0";
        scores.text = "0";
        coins.text = "0";
        moneys.text = "0";

        // The sound position, 5 units above the camera, is captured before the controller goes;
        // animateState plays its clips there.
        position = Camera.main.transform.position + Vector3.up * 5f;
        // From here the field is null, and later steps read run values through
        // GSRideController.instance instead.
        Destroy (controller);
        controller = null;

        foreach (UISlicedSprite star in stars)
        {
            star.spriteName = Const.StarOff;
        }
        cup.spriteName = Const.CupOff;
        // Each step is yielded in turn, so stars light only after the duel result, and the two
        // count-ups then run one after the other for 1 second each.
        yield return StartCoroutine(animateState());
        yield return StartCoroutine(animateStars());

        yield return StartCoroutine(animateTextValue(time, GSRideController.instance.distanceTime, "{0:#,##0.00}", 1f));
        // The points label counts up to the level's BestTime.
        yield return StartCoroutine(animateTextValue(points, UI.CurrentLevel.BestTime, "{0:#,##0.00}", 1f));
    }

    private IEnumerator animateState()
    {
        LevelInfo level = UI.CurrentLevel;
        // A duel result is shown only when the opponent score has a user id. The lower time wins;
        // for example, opponent 40.0 against 38.2 gives YouWin, and equal times give DeadHeat.
        if (level.OpponentScore != null && level.OpponentScore.userId != null)
        {
            if (level.OpponentScore.time > GSRideController.instance.distanceTime)
            {
                
                rank.text = Localizator.Get(LocalizatorStrings.YouWin);
                Sfx.PlayClipAtPoint(goods, position);
                GALocal.lastEvent = "Finish duel Win";
                
            }
            else if (level.OpponentScore.time == GSRideController.instance.distanceTime)
            {
                
                rank.text = Localizator.Get(LocalizatorStrings.DeadHeat);
                Sfx.PlayClipAtPoint(bads, position);
                GALocal.lastEvent = "Finish duel draw";
            }
            else
            {
                
                rank.text = Localizator.Get(LocalizatorStrings.YouLose);
                Sfx.PlayClipAtPoint(bads, position);
                GALocal.lastEvent = "Finish duel lose";
            }
        }
        else
        {
            print("!!!!!!!!!!! finish alone");
            GALocal.lastEvent = "Finish alone";
        }

        yield return 0;
    }

    private IEnumerator animateStars()
    {
        // Each earned bonus star lights with a 0.33-second pause, and unearned ones are set off
        // with no pause. The cup lights only when distanceClear is true.
        if (GSRideController.instance.distanceBonus.IsSet(GSBonusPositions.First))
        {
            stars[0].spriteName = Const.StarOn;
            yield return new WaitForSeconds(0.33f);
        }
        else
        {
            stars[0].spriteName = Const.StarOff;
        }

        if (GSRideController.instance.distanceBonus.IsSet(GSBonusPositions.Second))
        {
            stars[1].spriteName = Const.StarOn;     
            yield return new WaitForSeconds(0.33f);
        }
        else
        {
            stars[1].spriteName = Const.StarOff;
        }

        if (GSRideController.instance.distanceBonus.IsSet(GSBonusPositions.Third))
        {
            stars[2].spriteName = Const.StarOn;
            yield return new WaitForSeconds(0.33f);
        }
        else
        {
            stars[2].spriteName = Const.StarOff;
        }

        if (GSRideController.instance.distanceClear)
        {
            cup.spriteName = Const.CupOn;
            yield return new WaitForSeconds(0.33f);
        }
    }

    /// <summary>
    /// Interpolates from 0 to value over the duration, updating once per frame; for example, value
    /// 30 halfway through a 1-second duration shows 15.00. The final assignment makes the label
    /// show the exact value even if the last frame stopped short.
    /// </summary>
    private IEnumerator animateTextValue(UILabel label, float value, string format, float duration, float delay = 0)
    {

        if (delay > 0)
        {

            yield return new WaitForSeconds(delay);
        }

        float time = 0f;
        while (time < duration)
        {


            label.text = string.Format(format, Mathf.Lerp(0f, value, time / duration));
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;

        }

        label.text = string.Format(format, value);

    }

    private void Shop()
    {
        GSRideController.checkpointData = null;
        GALocal.CharacterShopFromMenu = false;
        UI.instance.ShowCustomization(false);
    }

    private void Upgrade()
    {
        GSRideController.checkpointData = null;
       
        GALocal.BikeShopFromMenu = false;
        UI.instance.ShowUpgrade();
    }

    private void VideoShare()
    {
    }
}
