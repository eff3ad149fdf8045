using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class LoadingText : MonoBehaviour
{
    public Text textComponent;
    protected string text;
    public float waitTime = 3f;

    // Use this for initialization
    void OnEnable()
    {
        // The base caption is captured on each enable, less the dots left from the last one, and the
        // dots are appended to it.
        text = textComponent.text.TrimEnd('.');
        StartCoroutine(loadingTextEffect(2.0f));
    }

    /// <summary>
    /// Shows ".", "..", "..." for waitTime seconds each. At 2 seconds a cycle lasts 6 seconds, then
    /// it starts again.
    /// </summary>
    IEnumerator loadingTextEffect(float waitTime)
    {
        textComponent.text = text + ".";
        yield return new WaitForSeconds(waitTime);
        textComponent.text = text + "..";
        yield return new WaitForSeconds(waitTime);
        textComponent.text = text + "...";
        yield return new WaitForSeconds(waitTime);
        StartCoroutine(loadingTextEffect(2.0f));
    }

}
