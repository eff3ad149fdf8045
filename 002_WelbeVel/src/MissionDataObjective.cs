/*
 * Asset holding a mission's name and objective lines, created from the editor asset menu.
 */
using UnityEngine;


[System.Serializable]
[CreateAssetMenu(fileName = "MissionObjective", menuName = "Warships/MissionObjective", order = 1)]
public class MissionDataObjective : ScriptableObject
{
    public string MissionName;
	public string[] Objectives = new string[3];
}
