/*
 * Serializable settings for one condition. GlobalMissionObjective reads the fields its
 * ConditionType needs, for example Destructibles and RequiredTargets for DestroyTargets, or
 * TimeLimit and SuccessOnZero for TimeLimit.
 */
using UnityEngine;

[System.Serializable]
public class ObjectiveConditionData
{
    [SerializeField] public ConditionType ConditionType;
    public MissionDestructibles[] Destructibles;
    public uint RequiredTargets;
    public uint[] GroupRequiredTargets;
    public bool UseSeperateRequiredTargets;

    public Transform Destination;

    public float TimeLimit;
    public bool SuccessOnZero;

    public string SpawnerTag;

    public int GlobalIndex;

    public GameObject[] EnableGameObjects;
    public string ObjectiveDescriptionKey;
}
