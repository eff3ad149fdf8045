/*
 * Fills briefing UI text for the mission chosen through a static setter. OnEnable copies the
 * static mission number, and SetBriefing reads index number minus one in both serialized lists, so
 * mission 1 uses element 0. Zero means unset and only logs a warning. When loadToMenu is set,
 * placeholder menu text and the hint are shown instead.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;

public class MissionBriefing : MonoBehaviour {

	[SerializeField]
	List<DialogueData> briefing;
	
	[SerializeField]
	List<MissionDataObjective> missionData;

	public Text briefingText;

	int currentMission;

	public static int staticCurrentMission;

    public GameObject hint;

    static bool loadToMenu;

	public Text missionName;

	public Text missionObjectives;

	/// <summary>
	/// Call this before the object is enabled, since the value is read only in OnEnable.
	/// </summary>
	public static void SetMissionLevel(int level)
	{
        loadToMenu = false;
        staticCurrentMission = level;
        
	}

	void OnEnable () {
		currentMission = staticCurrentMission;
        SetBriefing();
	}

	void SetBriefing ()
	{
		if ( currentMission == 0)
        {
            Debug.LogWarning("missionNumber not set, start from the startupscene to set this");
            return;
        }
        if (!loadToMenu)
        {
            MissionDataObjective mission = missionData[currentMission-1];
            StringBuilder objectiveString = new StringBuilder();
            
    		//Get the briefing text associated with mission
            briefingText.text = briefing[currentMission - 1].Dialogue.Dialogues[0].Text;
    		missionName.text = mission.MissionName;

    		//populate the objectives list
    		for(int i = 0; i < mission.Objectives.Length; i++)
    		{
    			// Each objective becomes its own dash-prefixed line; two objectives give two
    			// lines, each ending in the platform newline.
    			objectiveString.Append("- " + mission.Objectives[i] + System.Environment.NewLine);
    		}
      
			missionObjectives.text = objectiveString.ToString();
            hint.SetActive(false);
        }
		else
		{
			briefingText.text = "going to the menu";
			missionName.text = "going to menu";
			missionObjectives.text = string.Empty;
            hint.SetActive(true);
        }
	}
}
