/*
 * Starts a level when a Skillz match begins and returns to the main menu when the player leaves.
 * It reads the match rules and parses their skillz_difficulty value to an int. Difficulty 1–4
 * picks the easy list, 5–7 the medium list and 8 or more the hard list. One entry of that list,
 * chosen at random, is resolved through ProductInfo and loaded. Missing rules, a difficulty of 0
 * or below, or a name with no level info all send the player to the main menu.
 */
using System.Collections;
using UnityEngine;

public class SkillzDelegate : MonoBehaviour {
    
    public void SkillzMatchStarted() {
        string[] EasyLevels = { "Norway005", "Norway010", "Norway020", "Norway040", "LevelD80", "LevelD100", "LevelD365", "LevelD130", "LevelD140", "LevelD450" ,
            "LevelD390","LevelD180","LevelD510","Factory_010","Norway000"};

        string[] MediumLevels = { "Norway150", "Norway050", "Norway070", "Norway090","LevelD840","LevelD160","LevelD120","LevelD368" ,
            "LevelD430" ,"LevelD470","LevelD490","LevelD170","LevelD600","LevelD520","LevelD550"};


        string[] HardLevels = { "Norway050_new", "LevelD133", "LevelD150", "LevelD380", "LevelD480","LevelD400","LevelD500","LevelD430_New", "LevelD480_new",
            "LevelD270", "LevelD300","LevelD560","LevelD570","LevelD620","LevelD700"};

        //Get Rules
        Debug.Log("*********** start OnTournamentWillBegin");
        System.Collections.Hashtable matchRules = Skillz.GetMatchRules();
        Debug.Log("*********** got hashTable");

        // Without match rules there is no difficulty to choose from, so the player goes back to
        // the main menu.
        if (matchRules == null)
        {
            Debug.Log("*********** got empty hashTable");
            UI.instance.LoadMainMenu();
            return;
        }



        foreach (var key in matchRules.Keys)
        {
            Debug.Log("key:"+key.ToString());
        }
        // The difficulty arrives as an object in the rules table and is read through its string
        // form.
        object value = matchRules["skillz_difficulty"];
        string dif = value.ToString();
        Debug.Log("*********** Diff String " + dif);
        int diff = int.Parse(dif);

        Debug.Log("*********** Diff " + diff);
        // Sizes each 15-slot array and bounds the random index. Each name list holds exactly 15
        // entries, so a longer list would overflow the array built from it. The index is drawn
        // once, before the tier is known; for example, difficulty 6 with index 3 gives Norway090.
        int totalLevels = 15;
     
        LevelInfo levelInfo = null;
        //get a random level depends on the difficulty
        int randomIndex = Skillz.Random.Range(0, totalLevels);
        Debug.Log("******* random index "+randomIndex);
        //range easy
        if (diff > 0 && diff <= 4)
        {
            LevelInfo[] levels = new LevelInfo[totalLevels];
            for (int i = 0; i < EasyLevels.Length; i++)
            {
                string name = EasyLevels[i];
                levels[i] = ProductInfo.Instance.GetLevel(name);
            }
            levelInfo = levels[randomIndex];


        }
        else if(diff > 4 && diff <= 7)
        {
            LevelInfo[] levels = new LevelInfo[totalLevels];
            for (int i = 0; i < MediumLevels.Length; i++)
            {
                string name = MediumLevels[i];
                levels[i] = ProductInfo.Instance.GetLevel(name);
            }
            levelInfo = levels[randomIndex];
          

        }else if (diff > 7)
        {
            LevelInfo[] levels = new LevelInfo[totalLevels];
            for (int i = 0; i < HardLevels.Length; i++)
            {
                string name = HardLevels[i];
                levels[i] = ProductInfo.Instance.GetLevel(name);
            }
            levelInfo = levels[randomIndex];
        }
        else
        {
            Debug.Log("Error");
            UI.instance.LoadMainMenu();
        }

        // Null here means either that no tier matched or that the chosen name resolved to no level
        // info.
        if (levelInfo != null)
        {
            Debug.Log("Start Level index "+levelInfo.Title);
            UI.instance.LoadLevel(levelInfo,true);
        }
        else
        {
            Debug.Log("Start Level null ");
            UI.instance.LoadMainMenu();
        }
  
    }

    /// <summary>
    /// Leaving the match flow always returns to the main menu.
    /// </summary>
    public void SkillzExited()
    {
        UI.instance.LoadMainMenu();
    }
}
