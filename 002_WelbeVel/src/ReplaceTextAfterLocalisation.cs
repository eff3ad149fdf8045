/*
 * Replaces every occurrence of ReplaceText with ReplaceWith in the Text on this object.
 * OnTextLocalised starts a coroutine that waits until end of frame, after localisation has written
 * the text, and then edits it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ReplaceTextAfterLocalisation : MonoBehaviour
{
  private Text text;
  public string ReplaceText = string.Empty;
  public string ReplaceWith = string.Empty;

  public enum TextPosition { AfterText, BeforeText }

  void OnEnable()
  {
    GetText();
  }

  void GetText()
  {
    text = GetComponent<Text>();
  }

  public void OnTextLocalised()
  {
    StartCoroutine("AddText");
  }

  IEnumerator AddText()
  {
    string s;
    // Waiting until end of frame lets the localised string land before it is edited.
    yield return new WaitForEndOfFrame();

    if (!text)
      GetText();

    s = text.text;
    // ReplaceText must not be empty, because string.Replace throws on an empty search string.
    s = s.Replace(ReplaceText, ReplaceWith);
    text.text = s;
  }

}
