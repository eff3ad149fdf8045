/*
 * Button component that deactivates its own GameObject in Awake and whose click handler does
 * nothing.
 */
using UnityEngine;
using WelbeVel.UI;

[RequireComponent(typeof(UIButton))]
public class FacebookButton : MonoBehaviour
{
  protected UIButton UIButton;

  protected virtual void Awake()
  {
    gameObject.SetActive(false);
  }

  protected virtual void OnClick()
  {

  }
}
