/*
 * Activates a fixed set of game objects when begun and succeeds when the mission raises
 * OnClearEnableGameObjectsCondition. Its only progress text is the description key.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnableGameObjectsCondition : ObjectiveCondition
{
    private GameObject[] enableGameObjects;
    public readonly string ObjectiveDescriptionKey;

    public EnableGameObjectsCondition(GameObject[] _enableGameObjects, string objectiveDescriptionKey)
    {
        enableGameObjects = _enableGameObjects;
        ObjectiveDescriptionKey = objectiveDescriptionKey;
    }

    public override void Begin()
    {
        base.Begin();

        for (int i = 0; i < enableGameObjects.Length; i++)
        {
            enableGameObjects[i].SetActive(true);
        }

        // Subscribed after the objects are activated, so the clear event completes this condition
        // only between Begin and Stop.
        MissionEvents.OnClearEnableGameObjectsCondition += OnClearEnableGameObjectsCondition;
    }

    public override void Stop()
    {
        base.Stop();

        MissionEvents.OnClearEnableGameObjectsCondition -= OnClearEnableGameObjectsCondition;
    }

    private void OnClearEnableGameObjectsCondition()
    {
        // Raises only the local success event, not GlobalConditionSuccess, so a GlobalCondition
        // wrapping this condition hears nothing from it.
        ConditionSuccess();
    }

    public override List<string> GetPrefixes()
    {
        List<string> result = new List<string>();

        result.Add(ObjectiveDescriptionKey);

        return result;
    }

    public override List<string> GetSuffix()
    {
        List<string> result = new List<string>();

        // The one empty entry pairs with the single prefix and the default condition amount of
        // one.
        result.Add(string.Empty);

        return result;
    }
}
