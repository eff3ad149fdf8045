/*
 * Static event hub for scene-loading requests. Callers use the static methods, and listeners
 * subscribe to the matching static events. Each raiser invokes its event only when it has at least
 * one subscriber, so calling it with no listeners does nothing.
 */
using System.Xml.Serialization;
using UnityEngine;
using DG.Tweening;
using BehaviorDesigner.Runtime;

public class LoadInScenesEvents : MonoBehaviour {

    /// <summary>
    /// Generic one-argument delegate used for the campaign, mission and difficulty events.
    /// </summary>
    public delegate void GenericDelegate<T>(T item);
    public delegate void Event();

    /// <summary>
    /// Static events keep their subscribers across scenes, so listeners must remove themselves when
    /// destroyed or they stay referenced.
    /// </summary>
    static public event GenericDelegate<int> SetCampaign;

    static public event GenericDelegate<int> SetMission;

    static public event GenericDelegate<SharedInt> SetDifficulty;

    static public event Event loadNextMission;

    static public event Event restartMission;

    static public void Campain(int value)
    {
        if (LoadInScenesEvents.SetCampaign != null)
        {
            LoadInScenesEvents.SetCampaign(value);
        }
    }

    static public void Mission(int value)
    {
        if (LoadInScenesEvents.SetMission != null)
        {
            LoadInScenesEvents.SetMission(value);
        }
    }

    /// <summary>
    /// The int is passed to a SharedInt-typed event through SharedInt's implicit conversion from
    /// int.
    /// </summary>
    static public void Difficulty(int value)
    {
        if (LoadInScenesEvents.SetDifficulty != null)
        {
            LoadInScenesEvents.SetDifficulty(value);
        }
    }

    static public void NextMission()
    {
        if (LoadInScenesEvents.loadNextMission != null)
        {
            LoadInScenesEvents.loadNextMission();
        }
    }

    /// <summary>
    /// Raises restartMission, the event behind the restart request.
    /// </summary>
    static public void RestartLevel()
    {
        if (LoadInScenesEvents.restartMission != null)
        {
            LoadInScenesEvents.restartMission();
        }
    }

}
