using UnityEngine;
using UnityEngine.UI;

public class LoadingScreenTips : MonoBehaviour {

    public Text text;

    private static string[] Tips = new string[] {
        "You get a Daily Reward and a Daily Spin every time you log in on a new day!",
        "You can double your reward in the Result Screen by watching a video ad!",
        "You can buy a custom flag for your tank!",
        "You can get Assist Weapons by buying them in the shop, or picking them up in the game.",
        "Endless mode lets you fight an unlimited amount of enemies and places your score on a leaderboard.",
        "Starter packs are available for purchase to boost new players.",
        "Each Mission has 3 difficulties. A new difficulty is unlocked after completing a whole Episode."
    };

    /// <summary>
    /// Static, so the no-repeat rule holds across every instance and across GetTip.
    /// </summary>
    private static int lastTip = -1;

    private int adCounter = 0;

    void OnEnable() {
        // Temp var to store the next tip text
        string nextText = string.Empty;
        
        //===================================
        // Generate Next String to display
        //===================================

        adCounter++;

        // Get a random index and make sure the new random index is not the same as the last random index
        int index = -1;
        // Redraws until the index differs from the last tip; with only one tip after a tip was
        // shown, this loop would never end.
        while (index == -1 || index == lastTip) {
            index = Random.Range(0, Tips.Length);
        }
        lastTip = index;

        // Assign the next tip
        nextText = I2.Loc.ScriptLocalization.Get("Loading Screen Tips/Tip " + index);

        //=======================
        // Show next string
        //=======================
        text.text = nextText;
    }

    /// <summary>
    /// Get a random tip
    /// </summary>
    public static string GetTip()
    {
        int index = -1;
        while (index == -1 || index == lastTip)
        {
            index = Random.Range(0, Tips.Length);
        }
        lastTip = index;
        // Returns the untranslated English string, unlike OnEnable.
        return Tips[index];
    }
}
