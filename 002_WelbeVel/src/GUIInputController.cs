/*
 * Gives global access to a UI root whose Awake stores the latest instance in a static field. The
 * two methods search below this transform by name with FindDeepChild, set the match active or
 * inactive and return it, or return null if nothing matches.
 */
using UnityEngine;

public class GUIInputController : MonoBehaviour {
    
    private static GUIInputController instance;
    public static GUIInputController Instance{ get{ return instance; } }

    void Awake()
    {
        instance = this;
    }

    public Transform TurnOffByName(string name)
    {
        Transform t = transform.FindDeepChild(name);
        if (t != null)
        {
            t.gameObject.SetActive(false);
            return t;
        }
        else
        {
            return null;
        }
    }
    public Transform TurnOnByName(string name)
    {
        Transform t = transform.FindDeepChild(name);
        if (t != null)
        {
            t.gameObject.SetActive(true);
            return t;
        }
        else
        {
            return null;
        }
    }
}
