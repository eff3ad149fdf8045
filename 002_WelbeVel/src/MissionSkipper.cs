/*
 * Exposes MissionEvents.SkipMission as an instance method on a scene component.
 */
using UnityEngine;

public class MissionSkipper : MonoBehaviour
{
    public void SkipMission()
    {
        MissionEvents.SkipMission();
    }
}
