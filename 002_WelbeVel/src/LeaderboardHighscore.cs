/*
 * Holds inspector references for a leaderboard panel: entries pairing each tank type with a
 * leaderboard ID string, objects for the logged-out and logged-in states, and text fields for
 * world rank, social rank and tank name.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LeaderboardHighscore : MonoBehaviour {

    public LeaderboardData[] LeaderboardIDs;

    public GameObject NotLoggedInState;
    public GameObject LoggedInState;

    public Text WorldRank;
    public Text SocialRank;
    public Text TankName;

    public bool PostScoreOnStart = false;

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    void Start ()
    {

    }

    public void LogIn()
    {

      
        
    }

    void LoggedIn(bool state)
    {

    }
	
	public void ShowLeaderboard ()
    {

    }

    void PostScore()
    {

    }

    string GetLeaderboardID()
    {
        // Returns null on every call, whatever LeaderboardIDs contains.
        return null;

    }
    void FetchScore()
    {

    }

    /// <summary>
    /// Serializable so each entry can be edited in the inspector inside the LeaderboardIDs array.
    /// </summary>
    [System.Serializable]
    public class LeaderboardData
    {
        public TankType TankType;
        public string LeaderBoardID;
    }
}
