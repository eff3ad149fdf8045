/*
 * Leaderboard button. On click, it opens the Social leaderboard UI when the local user is
 * authenticated, and otherwise starts authentication.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using WelbeVel.UI;

[RequireComponent(typeof(UIButton))]
public class ShowLeaderboardsUI : MonoBehaviour
{
  protected UIButton UIButton;

  protected virtual void Awake()
  {
    UIButton = GetComponent<UIButton>();
    UIButton.onClick.AddListener(OnClick);
  }

  protected virtual void OnClick()
  {
    if (Social.localUser.authenticated)
    {
      Social.ShowLeaderboardUI();
    }
    else
    {
      Debug.Log("Trying to activate");
      if (Social.localUser != null)
      {
        Debug.Log("Trying to authenticate");
        // Callback ignores the result, so a successful sign-in does not open the leaderboard. The
        // user has to click again.
        Social.localUser.Authenticate(Callback);
      }
    }
  }

  void Callback(bool success)
  {
  }
}
