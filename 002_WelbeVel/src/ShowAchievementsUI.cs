/*
 * Wires its required UIButton so that each click opens the platform achievements screen through
 * Unity's Social API.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using WelbeVel.UI;

[RequireComponent(typeof(UIButton))]
public class ShowAchievementsUI : MonoBehaviour
{
  protected UIButton UIButton;

  protected virtual void Awake()
  {
    // The required UIButton is fetched here, so the click listener exists from Awake on.
    UIButton = GetComponent<UIButton>();
    UIButton.onClick.AddListener(OnClick);
  }

  protected virtual void OnClick()
  {
    Social.ShowAchievementsUI();
  }
}
