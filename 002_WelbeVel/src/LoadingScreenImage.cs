/*
 * Each time the object is enabled it shows the next texture in Screens, wrapping back to the first
 * after the last.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreenImage : MonoBehaviour {

    public Texture[] Screens;

    private int lastIndex;

    private RawImage image;

    void Awake() {
        image = GetComponent<RawImage>();
    }

    void OnEnable() {
        // Set screen visual
        image.texture = Screens[lastIndex];
        lastIndex++;

        if (lastIndex == Screens.Length)
        {
            lastIndex = 0;
        }
    }

}
