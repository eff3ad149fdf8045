using UnityEngine;
using WelbeVel.UI;

[RequireComponent (typeof (UIButton))]
public class PlayEndless : MonoBehaviour {
	protected UIButton UIButton;

	/// <summary>
	/// Listener is added once per instance; the button is guaranteed by RequireComponent.
	/// </summary>
	protected virtual void Awake()
	{
		this.UIButton = GetComponent<UIButton>();
		this.UIButton.onClick.AddListener(OnClick);
	}

	protected virtual void OnClick()
	{
		// Analytics event is sent before loading, while this object still exists.
		WelbeVel.Analytics.AnalyticsManager.CreateEvent("GameModes", "Endless");

		WelbeVel.Singleton<LoadInScenes>.Instance.LoadEndless();
	}
}
